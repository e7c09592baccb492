/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Speedometer : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
