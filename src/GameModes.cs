/*
 * Runs the race rules for one track. Each frame it re-sorts the car counters by checkpoints passed
 * and hands out race positions. The trigger on this object counts a lap for each car crossing it
 * and applies the chosen mode's end condition. The ChangeWinState coroutine shows the result,
 * stops the player's car and toggles the menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameModes : MonoBehaviour
{
	public GameMode gameMode;
	public CheckpointCounter[] checkpointCounters;
	public int lapQuantity;
	public GUIText winStateText;
	public float timeAttackDuration;
	public MenuWindow MenuObject;
	public GUISkin skin;
	
	private int eliminatedCars = 0;
	private int winState;
	/// <summary>
	/// Set from the first array entry in Start, before Update reorders the array, so the car placed
	/// first in the inspector is the player.
	/// </summary>
	private CheckpointCounter playerCheckpointCounter;
	private float finishingTime;
	
	/// <summary>
	/// A positive value means a win and a negative one a loss. After two seconds of handbrake the
	/// player's rigidbody becomes kinematic.
	/// </summary>
	public IEnumerator ChangeWinState (int newWinState)
	{
		winState = newWinState;
		
		if (winState != 0) {
			winStateText.gameObject.SetActive(true);
			
			if (winState > 0)
				winStateText.text = "YOU WIN!";
			else
				winStateText.text = "GAME OVER";
			
			playerCheckpointCounter.gameObject.GetComponent<Car>().CheckHandbrake(true);
			
			yield return new WaitForSeconds(2);

			playerCheckpointCounter.gameObject.rigidbody.isKinematic = true;
			
			if (MenuObject)
				MenuObject.enabled = !MenuObject.enabled;
		}
		else
			winStateText.gameObject.SetActive(false);
	}
	
	void Start ()
	{
		playerCheckpointCounter = checkpointCounters[0];
		
		if (gameMode == GameMode.TimeAttack)
		{
			// Absolute deadline in game time; once Update sees it has passed, the race is lost.
			finishingTime = Time.time + timeAttackDuration;
			winStateText.gameObject.SetActive(true);
			winStateText.text = string.Empty;
		}
	}
	
	void OnGUI ()
	{
		if (skin)
			GUI.skin = skin;
		
		// Draw Laps
		GUI.Label (new Rect (100, 10, 200, 20), "LAPS: " + playerCheckpointCounter.currentLap.ToString() + "/" + lapQuantity.ToString());
	}
	
	void Update ()
	{
		if (gameMode == GameMode.TimeAttack)
		{
			if (winState == 0 && Time.time > finishingTime)
				StartCoroutine(ChangeWinState(-1));
			else if (winState == 0)
			{
				// The cast truncates toward zero, so 12.7 seconds left shows as 12 s.
				var time = (int)(finishingTime - Time.time);
				winStateText.text = time.ToString() + " s";
			}
		}
		
		// Place CheckpointCounters
		CheckpointCounter pseudoCheckpointCounter = null;
		bool repeat = false;
		
		// Bubble sort that repeats until a pass swaps nothing, ordering counters from most to
		// fewest passed checkpoints.
		do
		{
			repeat = false;
			
			for (var i=1; i < checkpointCounters.Length; i++)
			{
				if (checkpointCounters[i-1].passedCheckpoints < checkpointCounters[i].passedCheckpoints)
				{
					pseudoCheckpointCounter = checkpointCounters[i-1];
					checkpointCounters[i-1] = checkpointCounters[i];
					checkpointCounters[i] = pseudoCheckpointCounter;
					repeat = true;
				}
				
				// Index k ends up with position k+1, so the leader at index 0 gets 1.
				checkpointCounters[i-1].ChangePolePosition(i);
				checkpointCounters[i].ChangePolePosition(i+1);
			}
		}
		while (repeat);
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "car")
		{
			var cc = collider.gameObject.GetComponent<CheckpointCounter>();
			
			cc.NextLap();
			
			switch (gameMode)
			{
			case GameMode.NormalRace:
				if (cc.currentLap > lapQuantity)
				{
					StartCoroutine(cc.EndRace());
					
					if (cc == playerCheckpointCounter)
					{
						if (cc.polePosition == 1)
							StartCoroutine(ChangeWinState(1));
						else
							StartCoroutine(ChangeWinState(-1));
					}
				}
				break;
			case GameMode.Elimination:
				// Only the last car among those not yet eliminated counts; with four cars the
				// index checked is 3, then 2.
				if (cc.currentLap > 1 && cc == checkpointCounters[checkpointCounters.Length-1-eliminatedCars])
				{
					// At index 0 only one car is left, so it finishes instead of being removed.
					if (checkpointCounters.Length-1-eliminatedCars > 0)
					{
						cc.gameObject.SetActive(false);
						eliminatedCars++;
						
						if (cc == playerCheckpointCounter)
							StartCoroutine(ChangeWinState(-1));
					}
					else
					{
						StartCoroutine(cc.EndRace());
					
						if (cc == playerCheckpointCounter)
							StartCoroutine(ChangeWinState(1));
					}
				}
				break;
			case GameMode.TimeAttack:
				if (winState == 0 && cc.currentLap > lapQuantity)
				{
					if (Time.time < finishingTime)
						StartCoroutine(ChangeWinState(1));
					else
						StartCoroutine(ChangeWinState(-1));
				}
				break;
			case GameMode.Checkpoints:
				break;
			case GameMode.BeatThemAll:
				break;
			}
		}
	}
}
