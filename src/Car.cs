/*
 * Holds a car's handbrake flag, which CheckpointCounter.EndRace sets to end the car's race.
 */
using UnityEngine;

[System.Serializable]
public class Car : MonoBehaviour
{
	public bool handbrake;
	
	public void CheckHandbrake (bool state)
	{
		handbrake = state;
	}
}
