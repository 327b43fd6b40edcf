using System;
using System.Collections.Generic;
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

	// A player car prefab: body, two axles of wheels (made by wheel, at their places), gun, hitpoints and cash
	// receiver; more adds what a test's car also carries.
	public static GameObject PlayerCar(string name, Func<GameObject, CarControl, Vector3, WheelCollider> wheel, Action<GameObject> more) {
		return Host.Prefab(name, car => {
			car.tag = "Player";
			car.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
			car.AddComponent<AudioSource>();
			CarControl drive = car.AddComponent<CarControl>();
			drive.isPlayer = true;
			drive.rb = car.AddComponent<Rigidbody>();
			drive.skidit = new List<SkidmarkerCS>();
			drive.brakeLights = drive.reverseLights = new Renderer[0];
			drive.axleInfos = new List<AxleInfo>();
			foreach (float z in new[] { 1.3f, -1.3f })
				drive.axleInfos.Add(new AxleInfo { leftWheel = wheel(car, drive, new Vector3(-0.8f, 0.35f, z)), rightWheel = wheel(car, drive, new Vector3(0.8f, 0.35f, z)), motorized = z < 0, steering = z > 0 });
			GameObject gunPart = new GameObject("Gun");
			gunPart.transform.parent = car.transform;
			gunPart.transform.localPosition = Vector3.up;
			GunControl gun = gunPart.AddComponent<GunControl>();
			gun.isPlayer = true;
			gun.shooterMeshes = new Renderer[0];
			Hitpoints hp = car.AddComponent<Hitpoints>();
			hp.isPlayer = true;
			hp.parts = new Transform[0];
			PC pc = car.AddComponent<PC>();
			pc.carCtrl = drive;
			pc.gunCtrl = gun;
			pc.hp = hp;
			car.AddComponent<MoneyReceiver>();
			more(car);
		});
	}

	// The live (not destroyed, active) components of that type.
	public static T[] All<T>() where T : UnityEngine.Object { return Engine.FindAll<T>().ToArray(); }
}
