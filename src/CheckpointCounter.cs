/*
 * Tracks one car's race: laps counted from 1, and checkpoints passed, counted on entering a
 * collider tagged checkpoint. It also holds a pole position set by others. EndRace needs a Car
 * component on the same object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CheckpointCounter : MonoBehaviour
{
	public int currentLap = 1;
	public int passedCheckpoints;
	public int polePosition;
	
	public void NextLap ()
	{
		currentLap++;
	}
	
	public void ChangePolePosition (int newPolePosition)
	{
		polePosition = newPolePosition;
	}
	
	public IEnumerator EndRace ()
	{
		GetComponent<Car>().CheckHandbrake(true);
		yield break;
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "checkpoint")
			passedCheckpoints++;
	}
}
