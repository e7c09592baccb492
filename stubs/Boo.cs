// A plain stand-in for Boo's runtime and UnityScript's library, which the two scripts
// converted from UnityScript name: only what they use.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition (string left, string right) { return left + right; }
	}
}

namespace UnityScript.Lang { }
