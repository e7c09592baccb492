// The start: plays the engine's part. It builds a scene's objects in code, runs frames, hands
// over a player's triggers and clicks, and prints what the scripts in src/ made of them.
using System;
using System.Linq;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Set by BuildRace and read by Lap, so Lap works only after a race was built. Each new
	/// BuildRace replaces it, as every race test does.
	/// </summary>
	static Collider checkpoint;
	
	public static int Main (string[] args)
	{
		var mode = args.Length == 2 ? args[1] : "NormalRace";
		// Levels and garage take exactly one argument. Race takes one or two and only these three
		// mode names, so Checkpoints and BeatThemAll can't be chosen here and Enum.Parse never
		// meets an unknown name.
		if (args.Length == 1 && args[0] == "levels")
			LevelsScene();
		else if (args.Length == 1 && args[0] == "garage")
			GarageScene();
		else if (args.Length > 0 && args.Length < 3 && args[0] == "race" && new[] { "NormalRace", "Elimination", "TimeAttack" }.Contains(mode))
			RaceScene(Enum.Parse<GameMode>(mode));
		else
		{
			Console.WriteLine("usage: dotnet run --project example -- race [NormalRace|Elimination|TimeAttack] | levels | garage");
			// Any other argument list, none included, prints the usage and exits with 1.
			return 1;
		}
		return 0;
	}
	
	public static GameModes BuildRace (GameMode mode)
	{
		var gameModes = new GameObject("finish line").AddComponent<GameModes>();
		gameModes.gameMode = mode;
		// The time-attack test reads "14 s" after one second of this 15-second clock.
		gameModes.lapQuantity = 2;
		gameModes.timeAttackDuration = 15;
		gameModes.winStateText = new GameObject("win state").AddComponent<GUIText>();
		gameModes.MenuObject = Menu("RESTART", "MENU");
		// The engine skips OnGUI of a disabled behaviour, so the menu draws nothing until the race
		// enables it.
		gameModes.MenuObject.enabled = false;
		gameModes.checkpointCounters = new[] { "player", "car A", "car B" }.Select(Car).ToArray();
		checkpoint = new GameObject("checkpoint") { tag = "checkpoint" }.AddComponent<Collider>();
		return gameModes;
	}
	
	/// <summary>
	/// The player is built first, and RaceScene and the tests take index 0 as the player. Lap sends
	/// this Collider, EndRace looks up this Car, and the tests read this Rigidbody.
	/// </summary>
	static CheckpointCounter Car (string name)
	{
		var car = new GameObject(name) { tag = "car" };
		car.AddComponent<Collider>();
		car.AddComponent<Car>();
		car.AddComponent<Rigidbody>();
		return car.AddComponent<CheckpointCounter>();
	}
	
	public static MenuWindow Menu (params string[] labels)
	{
		var menu = new GameObject("menu").AddComponent<MenuWindow>();
		// Levels count from 1 in label order: Menu("RESTART", "MENU") gives RESTART level 1 and
		// MENU level 2.
		menu.Elements = labels.Select((label, i) => new MenuElement { label = label, level = i + 1 }).ToArray();
		return menu;
	}
	
	// Drives the car through the checkpoint, then over the finish line, a second each.
	public static void Lap (CheckpointCounter car, GameModes gameModes)
	{
		// SendMessage reaches every component of the car, and CheckpointCounter counts this
		// trigger because the collider's object is tagged checkpoint.
		car.gameObject.SendMessage("OnTriggerEnter", checkpoint);
		Run(1);
		gameModes.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
		Run(1);
	}
	
	public static void Run (float seconds)
	{
		// Ten frames of 0.1 s per second. A time that isn't whole tenths rounds up, so Run(0.15f)
		// plays two frames and Run(0.1f) one.
		for (var i = 0; i < seconds * 10; i++)
			Engine.Frame(0.1f);
	}
	
	// Three waypoints at the origin, which a PathRandomizer on the same object offsets.
	public static WaypointsHolder BuildPath ()
	{
		var path = new GameObject("path").AddComponent<WaypointsHolder>();
		path.waypoints = Enumerable.Range(0, 3).Select(i => new GameObject("waypoint").transform).ToArray();
		path.gameObject.AddComponent<PathRandomizer>().randomizeArea = new Vector3(2, 0, 1);
		return path;
	}
	
	public static LevelComplete BuildLevels ()
	{
		var levels = new GameObject("level select").AddComponent<LevelComplete>();
		levels.levelWindow = Menu("LEVEL 1", "LEVEL 2", "LEVEL 3");
		return levels;
	}
	
	public static Garage BuildGarage ()
	{
		var garage = new GameObject("garage").AddComponent<Garage>();
		garage.colors = new[] { "red", "green", "blue" }.Select(color => new Texture { name = color }).ToArray();
		garage.cars = new[] { "Coupe", "Truck" }.Select(name =>
		{
			var car = new GameObject(name);
			// Each car gets its own texture per colour, named after car and colour, such as "Truck
			// blue".
			var textures = garage.colors.Select(color => new Texture { name = name + " " + color.name }).ToArray();
			return new CustomizableCar { name = name, car = car, body = car.AddComponent<MeshRenderer>(), colorTextures = textures };
		}).ToArray();
		garage.cars[1].car.SetActive(false);
		return garage;
	}
	
	static void RaceScene (GameMode mode)
	{
		var gameModes = BuildRace(mode);
		var cars = gameModes.checkpointCounters.ToArray();
		var player = cars[0].GetComponent<Car>();
		var path = BuildPath();
		var effect = new GameObject("effect");
		effect.AddComponent<TimedDestruction>().lifeTime = 3;
		Func<string> waypoints = () => "waypoints: " + string.Join(" ", path.waypoints.Select(w => w.position));
		Console.WriteLine(waypoints());
		Run(0.1f);
		PrintScreen();
		// Each lap the cars drive in the order of the array, until the player's race is over.
		for (var lap = 1; lap <= 5 && !player.handbrake; lap++)
		{
			// Inactive cars are eliminated and skipped. TakeWhile stops the lap once the player's
			// handbrake is set, so no car drives after the player's race is over.
			foreach (var car in cars.Where(c => c.gameObject.activeSelf).TakeWhile(c => !player.handbrake))
				Lap(car, gameModes);
			var places = cars.Select(c => c.gameObject.name + (c.gameObject.activeSelf ? " P" + c.polePosition : " out"));
			// GUI.drawn[0] is the first text the last frame drew; the tests show it is the lap
			// counter.
			Console.WriteLine("lap {0} driven: {1}; {2}; win state: {3}", lap, GUI.drawn[0].text, string.Join(", ", places), gameModes.winStateText.text);
		}
		// The wait outlasts the timed work: the kinematic switch two seconds after the end, the
		// three-second effect and the one-second waypoint move.
		Run(8);
		Console.WriteLine("8 s later: win state: {0}; player handbrake: {1}, kinematic: {2}", gameModes.winStateText.text, player.handbrake, player.gameObject.rigidbody.isKinematic);
		PrintScreen();
		Console.WriteLine(waypoints());
		// Object's implicit bool is false once destroyed, so this prints true after destruction.
		Console.WriteLine("effect with a lifetime of 3 s gone: " + !effect);
	}
	
	static void LevelsScene ()
	{
		// Saved before the level select is built and its first frame runs, so LEVEL 3 is already
		// drawn locked when clicked.
		PlayerPrefs.SetInt("LockedLevel2", 1);
		BuildLevels();
		Run(0.1f);
		PrintScreen();
		foreach (var button in new[] { "LEVEL 3 (LOCKED)", "LEVEL 1" })
		{
			Click(button);
			Console.WriteLine("clicked {0}: level asked {1}", button, Application.loadedLevel);
		}
	}
	
	static void GarageScene ()
	{
		var garage = BuildGarage();
		Run(0.1f);
		PrintScreen();
		foreach (var button in new[] { "Truck", "blue", "< BACK" })
		{
			Click(button);
			Console.WriteLine("clicked {0}: car {1} with {2}; saved car {3}, colour {4}; level asked {5}", button,
				garage.cars.First(c => c.car.activeSelf).name, garage.cars[garage.currentCar].body.material.mainTexture?.name ?? "no colour",
				PlayerPrefs.GetInt("CurrentCar"), PlayerPrefs.GetInt("CurrentColor"), Application.loadedLevel);
		}
	}
	
	public static void Click (string text)
	{
		// Engine.Click aims at a button the previous frame drew, so a frame must have run first.
		// An undrawn text clicks at (0, 0). The one frame of Run(0.1f) handles the click.
		Engine.Click(text);
		Run(0.1f);
	}
	
	static void PrintScreen ()
	{
		Console.WriteLine("screen: " + string.Join(" | ", GUI.drawn.Select(d => d.text)));
	}
}
