/*
 * Builds each scene with Scene's builders and drives it with frames, triggers and clicks, then
 * reads win text, pole positions, active flags, saved prefs and the requested level. The engine's
 * objects, coroutines, clock and prefs are static, so xUnit's new instance per test resets them
 * first. A lap takes two seconds of game time, which the time-attack tests count on against the
 * 15-second clock.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes are built as the example builds them; one class, so the tests share the engine in turn.
public class GameTests
{
	public GameTests ()
	{
		Engine.Reset();
	}
	
	static void AssertMenuStaysOn (GameModes race, string winState)
	{
		// Thirty frames, three seconds, checking on every frame that nothing overwrites the ended
		// race.
		for (var i = 0; i < 30; i++)
		{
			Engine.Frame(0.1f);
			Assert.Equal(winState, race.winStateText.text);
			Assert.True(race.MenuObject.enabled);
		}
	}
	
	[Fact]
	public void NormalRaceRanksByCheckpointsAndTheLeaderWinsAtTheLastLap ()
	{
		var race = Scene.BuildRace(GameMode.NormalRace);
		var cars = race.checkpointCounters.ToArray();
		// One frame so OnGUI draws the lap counter.
		Scene.Run(0.1f);
		Assert.Equal("LAPS: 1/2", GUI.drawn[0].text);
		Scene.Lap(cars[2], race);
		// Car B passed one checkpoint and leads; the player and car A, tied at none, come out 2
		// and 3.
		Assert.Equal(new[] { 2, 3, 1 }, cars.Select(c => c.polePosition));
		Scene.Lap(cars[0], race);
		Scene.Lap(cars[0], race);
		// The second finish takes the counter past the two laps and ends the race.
		Assert.Equal("LAPS: 3/2", GUI.drawn[0].text);
		Assert.Equal("YOU WIN!", race.winStateText.text);
		Assert.True(cars[0].GetComponent<Car>().handbrake);
		Assert.False(cars[0].gameObject.rigidbody.isKinematic);
		Scene.Run(2);
		// The handbrake is set at once, but the car turns kinematic only after the two seconds.
		Assert.True(cars[0].gameObject.rigidbody.isKinematic);
		Assert.True(race.MenuObject.enabled);
		Assert.Contains("[RESTART]", GUI.drawn.Select(d => d.text));
	}
	
	[Fact]
	public void NormalRaceIsLostInSecondPlace ()
	{
		var race = Scene.BuildRace(GameMode.NormalRace);
		var cars = race.checkpointCounters.ToArray();
		Scene.Lap(cars[1], race);
		Scene.Lap(cars[1], race);
		// Car A finishing first sets no text; the player's later finish reads GAME OVER.
		Assert.Null(race.winStateText.text);
		Scene.Lap(cars[0], race);
		Scene.Lap(cars[0], race);
		Assert.Equal("GAME OVER", race.winStateText.text);
	}
	
	[Fact]
	public void EliminationDropsTheLastLiveCarEachLapUntilOneIsLeft ()
	{
		var race = Scene.BuildRace(GameMode.Elimination);
		var cars = race.checkpointCounters.ToArray();
		foreach (var car in cars)
			Scene.Lap(car, race);
		// After one lap each, car B, last of three, is deactivated.
		Assert.Equal(new[] { true, true, false }, cars.Select(c => c.gameObject.activeSelf));
		Scene.Lap(cars[0], race);
		// Of the two live cars, car A finishes this lap last and drops out.
		Scene.Lap(cars[1], race);
		Assert.False(cars[1].gameObject.activeSelf);
		Assert.Null(race.winStateText.text);
		Scene.Lap(cars[0], race);
		Assert.True(cars[0].gameObject.activeSelf);
		Assert.Equal("YOU WIN!", race.winStateText.text);
	}
	
	[Fact]
	public void TimeAttackCountsDownAndAWinInTimeStaysAfterTheClockRunsOut ()
	{
		var race = Scene.BuildRace(GameMode.TimeAttack);
		Scene.Run(1);
		Assert.Equal("14 s", race.winStateText.text);
		Scene.Lap(race.checkpointCounters[0], race);
		Scene.Lap(race.checkpointCounters[0], race);
		Assert.Equal("YOU WIN!", race.winStateText.text);
		// About 17 s have passed, beyond the 15-second clock.
		Scene.Run(12);
		AssertMenuStaysOn(race, "YOU WIN!");
	}
	
	[Fact]
	public void TimeAttackRunningOutEndsTheRaceOnceEvenIfTheCarThenSlidesOverTheLine ()
	{
		var race = Scene.BuildRace(GameMode.TimeAttack);
		Scene.Lap(race.checkpointCounters[0], race);
		// At 14.5 s the checkpoint is passed, but the finish line is crossed at about 15.5 s,
		// after time ran out.
		Scene.Run(12.5f);
		Scene.Lap(race.checkpointCounters[0], race);
		Scene.Run(1.5f);
		AssertMenuStaysOn(race, "GAME OVER");
	}
	
	[Fact]
	public void GarageChoosesAndSavesCarAndColourAndGoesBack ()
	{
		var garage = Scene.BuildGarage();
		// A frame must draw the buttons before Click can find them.
		Scene.Run(0.1f);
		Scene.Click("Truck");
		Scene.Click("blue");
		Assert.Equal(new[] { false, true }, garage.cars.Select(c => c.car.activeSelf));
		Assert.Equal("Truck blue", garage.cars[1].body.material.mainTexture.name);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentCar"));
		// Blue is the third colour, index 2, and the Truck is car 1.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentColor"));
		Assert.Equal(-1, Application.loadedLevel);
		Scene.Click("< BACK");
		Assert.Equal(0, Application.loadedLevel);
	}
	
	[Fact]
	public void LevelSelectLocksFromSavedDataAndLoadsOnlyOpenLevels ()
	{
		PlayerPrefs.SetInt("LockedLevel2", 1);
		PlayerPrefs.SetInt("LockedLevel0", 0);
		var levels = Scene.BuildLevels();
		levels.levelWindow.Elements[0].Locked(true);
		Scene.Run(0.1f);
		// The first frame matches the saved values, leaving element 0 unlocked despite the
		// hand-set lock.
		Assert.Equal(new[] { false, false, true }, levels.levelWindow.Elements.Select(e => e.locked));
		Scene.Click("LEVEL 3 (LOCKED)");
		Assert.Equal(-1, Application.loadedLevel);
		Scene.Click("LEVEL 1");
		Assert.Equal(1, Application.loadedLevel);
		Engine.keyUp = KeyCode.O;
		Scene.Run(0.1f);
		// Releasing O deletes the saved lock.
		Assert.False(PlayerPrefs.HasKey("LockedLevel2"));
	}
	
	[Fact]
	public void PathRandomizerMovesEveryWaypointButTheLastWithinTheAreaAfterOneSecond ()
	{
		var path = Scene.BuildPath();
		Scene.Run(0.9f);
		// Nothing moves before one second.
		Assert.All(path.waypoints, w => Assert.Equal(new Vector3(), w.position));
		Scene.Run(0.2f);
		Assert.All(path.waypoints.Take(2), w => Assert.True(w.position.x != 0 && Math.Abs(w.position.x) <= 2 && w.position.y == 0 && Math.Abs(w.position.z) <= 1));
		// The last waypoint stays at the origin.
		Assert.Equal(new Vector3(), path.waypoints[2].position);
	}
	
	[Fact]
	public void TimedDestructionDestroysAfterTheLifetimeAndOnlyIfNotVisibleWaitsUntilHidden ()
	{
		var effect = new GameObject("effect");
		effect.AddComponent<TimedDestruction>().lifeTime = 3;
		var visible = new GameObject("visible effect");
		var timed = visible.AddComponent<TimedDestruction>();
		timed.lifeTime = 3;
		timed.onlyIfNotVisible = true;
		Scene.Run(2.9f);
		visible.SendMessage("OnBecameVisible");
		Assert.True(effect);
		Scene.Run(0.3f);
		// The plain effect is gone between 2.9 and 3.2 s.
		Assert.False(effect);
		Assert.True(visible);
		visible.SendMessage("OnBecameInvisible");
		Scene.Run(0.1f);
		// The visible one lasts until hidden, then goes within a frame.
		Assert.False(visible);
	}
}
