// A plain stand-in for the Unity engine: no rendering, physics, sound or input device.
// Only what the game's scripts call, and the engine's part of running them (Engine.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		/// <summary>
		/// Marks the object destroyed at once, so it tests false immediately, unlike Unity, which
		/// destroys it after the current update loop.
		/// </summary>
		public static void Destroy (Object o) => o.destroyed = true;
	}
	
	public class GameObject : Object
	{
		public string tag;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T> () where T : Component => (T) GetComponent(typeof(T));
		public Component GetComponent (Type type) => components.Find(type.IsInstanceOfType);
		public void SetActive (bool value) => activeSelf = value;
		
		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		
		// Calls the method on each component that has one, as physics and the renderer would.
		public void SendMessage (string methodName, object value = null)
		{
			// When no component has the method, nothing happens here, while Unity's SendMessage by
			// default logs an error.
			foreach (var c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}
	
	public class Behaviour : Component { public bool enabled = true; }
	
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Run(routine);
	}
	
	public class Transform : Component { public Vector3 position; }
	public class Collider : Component { }
	public class Rigidbody : Component { public bool isKinematic; }
	public class GUIText : Component { public string text; }
	public class MeshRenderer : Component { public Material material = new Material(); }
	public class Material : Object { public Texture mainTexture; }
	public class Texture : Object { }
	public class GUISkin : Object { }
	
	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}
	
	public struct Vector2 { public float x, y; }
	
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
	}
	
	public static class Time
	{
		public static float time, timeScale = 1;
	}
	
	public static class Random
	{
		static readonly System.Random random = new System.Random();
		
		public static float value => (float) random.NextDouble();
		public static float Range (float min, float max) => min + value * (max - min);
		
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
					p = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
				while (p.x * p.x + p.y * p.y + p.z * p.z > 1);
				return p;
			}
		}
	}
	
	// Keeps what the current frame draws, buttons in brackets.
	public static class GUI
	{
		public static GUISkin skin;
		public static readonly List<(Rect rect, string text)> drawn = new List<(Rect, string)>();
		
		public static void Label (Rect rect, string text) => drawn.Add((rect, text));
		public static void Box (Rect rect, string text) => drawn.Add((rect, text));
		public static bool Button (Rect rect, Texture image) => Button(rect, image.name);
		
		public static bool Button (Rect rect, string text)
		{
			drawn.Add((rect, "[" + text + "]"));
			return Engine.click is Vector2 c && c.x >= rect.x && c.x < rect.x + rect.width && c.y >= rect.y && c.y < rect.y + rect.height;
		}
	}
	
	public static class Screen { public static int height = 480; }
	
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, whose PlayerPrefs persist between
		/// sessions.
		/// </summary>
		static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		
		public static bool HasKey (string key) => prefs.ContainsKey(key);
		public static int GetInt (string key) => prefs.GetValueOrDefault(key);
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static void DeleteAll () => prefs.Clear();
	}
	
	public static class Application
	{
		// The level last asked for, -1 while none was.
		public static int loadedLevel = -1;
		/// <summary>
		/// Only records the index; unlike Unity, no scene is loaded and the current objects stay.
		/// </summary>
		public static void LoadLevel (int index) => loadedLevel = index;
	}
	
	public enum KeyCode { O }
	
	public static class Input
	{
		public static bool GetKeyUp (KeyCode key) => Engine.keyUp == key;
	}
	
	// The engine's loop, driven by the host that plays a scene.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();
		// What the mouse clicks and which key is released in the next frame.
		public static Vector2? click;
		public static KeyCode? keyUp;
		
		// Clicks the middle of the button that the last frame drew with this text.
		public static void Click (string text)
		{
			var r = GUI.drawn.Find(d => d.text == "[" + text + "]").rect;
			click = new Vector2 { x = r.x + r.width / 2, y = r.y + r.height / 2 };
		}
		
		public static void Frame (float seconds)
		{
			Time.time += seconds;
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine)
					Run(routine);
			}
			foreach (var b in Behaviours())
				Call(b, "Update");
			var due = waiting.FindAll(w => w.at <= Time.time);
			waiting.RemoveAll(due.Contains);
			foreach (var w in due)
				Run(w.routine);
			GUI.drawn.Clear();
			// OnGUI runs once per frame here, while Unity may call it several times a frame, once
			// per GUI event.
			foreach (var b in Behaviours())
				Call(b, "OnGUI");
			click = null;
			keyUp = null;
		}
		
		// A new, empty scene.
		public static void Reset ()
		{
			objects.Clear();
			waiting.Clear();
			Time.time = 0;
			PlayerPrefs.DeleteAll();
			Application.loadedLevel = -1;
		}
		
		// Runs a coroutine to its next yield; a WaitForSeconds holds it back that long.
		internal static void Run (IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
		
		static List<MonoBehaviour> Behaviours () => objects.Where(o => o && o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		
		internal static object Call (Component c, string methodName, object value = null)
		{
			var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
