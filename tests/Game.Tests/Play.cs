using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game for a test as the example does (a fresh engine and data folder, the level scene, the preload
// chain, the managers), and the small things every test needs.
static class Play {
	// A fresh engine with an empty data folder of its own.
	public static string Fresh() {
		Host.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "car-chase-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Host.dataPath = dir;
		return dir;
	}

	// Starts at the level scene, goes through the preload chain and steps until the managers have started.
	public static void Start(string level = "peaks", Action<GameObject> gameManager = null) {
		StartScenes.Register(level, gameManager);
		Host.LoadScene(level);
		Host.Step(5);
	}

	// Chooses the level and goes through the loading screen (its LevelLoader and the pad manager that the menus
	// leave behind), passing it with Space as a player does.
	public static void EnterLevel(string level, Action build) {
		Host.RegisterScene("loading", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			new GameObject("LevelLoader").AddComponent<LevelLoader>();
		});
		Host.RegisterScene(level, build);
		PlayerPrefs.SetString("CurrentLevel", level);
		MySceneLoader.LoadLevel("loading");
		Host.Step(8);
		Host.SetKey(KeyCode.Space, true);
		Host.Step();
		Host.SetKey(KeyCode.Space, false);
		Host.Step(3);
	}

	// The live (not destroyed, active) components of that type.
	public static T[] All<T>() where T : UnityEngine.Object { return Engine.FindAll<T>().ToArray(); }
}
