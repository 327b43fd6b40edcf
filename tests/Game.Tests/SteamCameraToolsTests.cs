/*
 * Drives the game through Host and Play to check three areas: Steam stats, achievements and
 * leaderboards after a lost round; the camera rig and effects cameras; and the developer tools.
 * Static helpers register builders that recreate each scene's objects. StartGame then opens the
 * title with a car prefab, and StartRound loads peaks through the loading scene. Each test begins
 * with Play.Fresh, whose returned folder some tests reuse, then advances frames with Host.Step or
 * Host.Seconds. Assertions read component fields, Steam stats and files, and each test ends by
 * requiring Host.Errors to be empty.
 */
using System;
using System.IO;
using System.Linq;
using InControl;
using Steamworks;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// J15 Steam stats, achievements and leaderboards; J18 camera and effects; J22 developer tools.
public class SteamCameraToolsTests {
	// The level as its scene file holds it: the pad, the player's spawn spot, a police car parked far off, the
	// safe zone, the camera rig with its shaking camera, the effects camera and a bullet-time volume.
	static void RegisterPeaks() {
		Host.RegisterScene("peaks", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			new GameObject("Spawn") { tag = "Respawn" };
			new GameObject("PlayerSpawn").AddComponent<PlayerSpawn2>();
			GameObject cop = new GameObject("Cop") { tag = "Enemy" };
			cop.AddComponent<BoxCollider>();
			// The cop starts 1000 units along x, so the arrest check cannot fire until BustedRound
			// moves it onto the player.
			cop.transform.position = Vector3.right * 1000f;
			// The compass check measures direction and distance from the car to this position.
			new GameObject("safeZone").transform.position = Vector3.forward * 100f;
			GameObject rig = new GameObject("CameraRig");
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.parent = rig.transform;
			// The shake check compares against this local offset, which must come back exactly
			// once the shake ends.
			camera.transform.localPosition = new Vector3(0f, 40f, -40f);
			camera.AddComponent<Camera>();
			camera.AddComponent<Shake>();
			rig.AddComponent<Follower>().myCamera = camera.transform;
			FXCameraObject();
			GameObject slowMo = new GameObject("BulletTime");
			slowMo.AddComponent<BoxCollider>().isTrigger = true;
			slowMo.AddComponent<BulletTimeTrigger>();
		});
		Host.RegisterScene("loading", () => new GameObject("LevelLoader").AddComponent<LevelLoader>());
	}

	/// <summary>
	/// Builds the effects camera shared by peaks and garage. The transition reads the VHS and
	/// vignette components through the fields set here.
	/// </summary>
	static void FXCameraObject() {
		GameObject fx = new GameObject("Camera_FX");
		fx.AddComponent<FXCamera>();
		CameraTransition transition = fx.AddComponent<CameraTransition>();
		transition.myPostVHS = fx.AddComponent<postVHSPro>();
		transition.myPostVHS.screenLinesNum = 240f;
		transition.myVignet = fx.AddComponent<VignetteAndChromaticAberration>();
	}

	// The garage as its scene file holds it: the pad, the effects camera and the menu camera over the car on show.
	static void RegisterGarage() {
		Host.RegisterScene("garage", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			FXCameraObject();
			new GameObject("MenuCamera").AddComponent<MenuCamera>().target = new GameObject("ShowCar").transform;
		});
	}

	// The developers' test scene: each tool with the objects and Inspector values it reads.
	static void RegisterDevScene(string dataFolder) {
		Host.RegisterScene("devtools", () => {
			GunDebug gun = new GameObject("GunDebug").AddComponent<GunDebug>();
			gun.isPlayer = true;
			gun.aimX = 1f;
			// A three-round magazine with a one-second reload drives the gun check: two rounds and
			// one hole after 0.2 s, zero rounds and three holes 0.6 s later, still zero after 0.5
			// s more, and reloaded after a further 0.6 s.
			gun.magazine = 3;
			gun.reloadTime = 1f;
			gun.shootParticles = gun.gameObject.AddComponent<ParticleSystem>();
			gun.luoti = Host.Prefab("BulletHole");
			GameObject target = new GameObject("Target") { tag = "Breakable" };
			// The target sits 8 units along Vector3.back, which is where the gun is expected to
			// aim, so shots land on it and leave BulletHole clones.
			target.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
			target.transform.position = Vector3.back * 8f;
			GameObject marker = new GameObject("Marker");
			DebugDrawMe drawMe = new GameObject("DebugDrawMe").AddComponent<DebugDrawMe>();
			drawMe.drawable = marker;
			// Caps the drawn copies: the tools check expects exactly three Marker clones, both at
			// 0.75 s and after later frames.
			drawMe.maxCopies = 3;
			GameObject tools = new GameObject("Tools");
			tools.AddComponent<AdjustScript>();
			tools.AddComponent<AsciiTester>().myText = tools.AddComponent<TextMesh>();
			tools.AddComponent<videoCapture>().folder = Path.Combine(dataFolder, "movie");
			tools.AddComponent<CameraAnimTest>().myPostVHS = tools.AddComponent<postVHSPro>();
			new GameObject("Lift").AddComponent<LerpOnSpacebarScript>();
			new GameObject("Curve").AddComponent<CurvTest>().pallo = new GameObject("Ball");
			iTweenPath path = new GameObject("EnemyPath").AddComponent<iTweenPath>();
			path.pathName = "EnemyPath";
			// Three nodes: the walker is expected near the second one at 0.75 s and exactly on the
			// third after the trigger is held.
			path.nodes.AddRange(new[] { Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f) });
			new GameObject("Walker").AddComponent<itweenTest>();
		});
	}

	/// <summary>
	/// Clones carry the "(Clone)" suffix in their names, so callers pass names such as
	/// "BulletHole(Clone)".
	/// </summary>
	static int Count(string name) { return Play.All<Transform>().Count(t => t.name == name); }

	static void StartGame() {
		RegisterPeaks();
		GameObject car = Host.Prefab("Car", prefab => {
			prefab.tag = "Player";
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<Rigidbody>();
			// The car needs a collider and rigidbody so the camera test can push it by velocity
			// and trigger the bullet-time volume with it.
			prefab.AddComponent<PoliceArrest>().arrestSymbol = Host.Prefab("ArrestSymbol");
			CompassHome compass = prefab.AddComponent<CompassHome>();
			compass.obuHimaan = Host.Prefab("Arrow");
			compass.tekstiHimaan = Host.Prefab("Distance", text => text.AddComponent<TextMesh>());
		});
		// The callback hands the car prefab to GameManager as its only vehicle.
		Play.Start("title", manager => manager.GetComponent<GameManager>().vehicles = new[] { car });
	}

	static void StartRound() {
		// The loading scene's LevelLoader brings in the level named here. The ten frames give it
		// time, since callers then look up peaks objects.
		PlayerPrefs.SetString("CurrentLevel", "peaks");
		MySceneLoader.LoadLevel("loading");
		Host.Step(10);
	}

	// A round in peaks: the cops are alerted, the police car reaches the player after the given seconds
	// and the arrest check busts them; returns the chase time.
	static float BustedRound(float escapeSeconds) {
		StartRound();
		GameManager.Instance.AlertCops();
		Host.Seconds(escapeSeconds);
		// Moving the cop onto the player lets the arrest check end the round. The loop is capped
		// at 1000 frames, and gameOver is asserted afterwards.
		GameObject.Find("Cop").transform.position = GameManager.Instance.playerTransform.position;
		for (int i = 0; i < 1000 && !GameManager.Instance.gameOver; i++) Host.Step();
		// The stats are stored and the four boards found and uploaded one at a time.
		Host.Step(40);
		return GameManager.Instance.getChaseTime();
	}

	static float Stat(string name) {
		SteamUserStats.GetStat(name, out float value);
		return value;
	}

	static int IntStat(string name) {
		SteamUserStats.GetStat(name, out int value);
		return value;
	}

	[Fact]
	public void LostRoundStoresStatsUnlocksBustedAndUploadsBestScores() {
		// The reset clears stats and achievements but the leaderboard is read separately, so the
		// expected best is the higher of the earlier board score and this chase in milliseconds; a
		// 5.3 s chase gives 5300.
		SteamUserStats.ResetAllStats(true);
		string dir = Play.Fresh();
		int before = SteamUserStats.BestScore("peaks_time") ?? 0;
		StartGame();
		float firstChase = BustedRound(5f);

		Assert.True(GameManager.Instance.gameOver);
		Assert.Equal(1, IntStat("NumGamesBusted"));
		Assert.Equal(firstChase, Stat("MaxSecondsPeaks"));
		SteamUserStats.GetAchievement("ACH_BUSTED", out bool busted);
		Assert.True(busted);
		int best = Math.Max(before, (int)(firstChase * 1000f));
		Assert.Equal(best, SteamUserStats.BestScore("peaks_time"));
		Assert.NotNull(SteamUserStats.BestScore("ratio_max"));
		Assert.NotNull(SteamUserStats.BestScore("robbery_total"));
		Assert.NotNull(SteamUserStats.BestScore("reward_max"));

		// A new run reads the stored stats back; its shorter chase keeps the longest one and the best score.
		Host.Reset();
		Host.dataPath = dir;
		StartGame();
		// With no escape time the chase is shorter, so MaxSecondsPeaks and the best score must
		// stay at the first run's values while both game counters reach two.
		float secondChase = BustedRound(0f);

		Assert.True(secondChase < firstChase);
		Assert.Equal(2, IntStat("NumGamesBusted"));
		Assert.Equal(2, IntStat("NumGames"));
		Assert.Equal(firstChase, Stat("MaxSecondsPeaks"));
		Assert.Equal(best, SteamUserStats.BestScore("peaks_time"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CameraFollowsThePlayerShakesSlowsTimeAndPointsHome() {
		Play.Fresh();
		StartGame();
		StartRound();
		GameObject car = GameManager.Instance.player;
		Transform rig = GameObject.Find("CameraRig").transform;
		Transform camera = Camera.main.transform;
		Vector3 cameraAt = camera.localPosition;

		car.GetComponent<Rigidbody>().velocity = Vector3.forward * 10f;
		Host.Seconds(3f);
		Assert.True(car.transform.position.z > 25f);
		// At 10 units per second for 3 s the car passes z 25, and the rig must have followed to
		// within 10 units.
		Assert.True(Vector3.Distance(rig.position, car.transform.position) < 10f);

		// ShakeMe moves the camera off its local offset on the next frame; within 0.3 s it is back
		// exactly.
		camera.gameObject.SendMessage("ShakeMe");
		Host.Step();
		Assert.NotEqual(cameraAt, camera.localPosition);
		Host.Seconds(0.3f);
		Assert.Equal(cameraAt, camera.localPosition);

		// Entering the bullet-time volume sets the time scale to 0.17, and it returns to 1 within
		// 3 s.
		Host.Trigger(GameObject.Find("BulletTime").GetComponent<Collider>(), car.GetComponent<Collider>());
		Host.Step();
		Assert.Equal(0.17f, Time.timeScale);
		Host.Seconds(3f);
		Assert.Equal(1f, Time.timeScale);

		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Holding E shows the arrow 20 units from the car toward safeZone, with the floored
		// distance plus "m" as its text; a car at z 30 would read "70m". Releasing E hides the
		// arrow.
		Host.SetKey(KeyCode.E, true);
		Host.Step();
		CompassHome compass = car.GetComponent<CompassHome>();
		Vector3 home = GameObject.Find("safeZone").transform.position;
		Assert.True(compass.pointMeHome.activeSelf);
		Assert.Equal(car.transform.position + (home - car.transform.position).normalized * 20f, compass.pointMeHome.transform.position);
		Assert.Equal(Mathf.Floor(Vector3.Distance(home, car.transform.position)) + "m", compass.distHome.GetComponent<TextMesh>().text);
		Host.SetKey(KeyCode.E, false);
		Host.Step();
		Assert.False(compass.pointMeHome.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EffectsCameraPlaysItsTransitionsAndMenuCameraOrbits() {
		Play.Fresh();
		StartGame();
		RegisterGarage();
		MySceneLoader.LoadLevel("garage");
		Host.Seconds(1f);
		FXCamera fx = FXCamera.Instance;
		postVHSPro vhs = fx.GetComponent<postVHSPro>();
		VignetteAndChromaticAberration vignette = fx.GetComponent<VignetteAndChromaticAberration>();
		Transform camera = GameObject.Find("MenuCamera").transform, car = GameObject.Find("ShowCar").transform;
		// The menu camera starts more than 3 units from the car along z. After the car turns, the
		// camera should sit at the same offset rotated with the car.
		Vector3 offset = camera.position - car.position;
		Assert.True(offset.z > 3f);

		car.Rotate(Vector3.up * 180f);
		Host.Seconds(8f);
		Assert.True(Vector3.Distance(car.position + car.rotation * offset, camera.position) < 0.05f);
		Assert.True(Vector3.Angle(camera.forward, car.position - camera.position) < 1f);

		// Snadi drops tapeNoiseAmount below 0.6 on the next frame and settles it at 0.64 within
		// 0.5 s.
		fx.gameObject.SendMessage("Snadi");
		Host.Step();
		Assert.True(vhs.tapeNoiseAmount < 0.6f);
		Host.Seconds(0.5f);
		Assert.Equal(0.64f, vhs.tapeNoiseAmount);

		// Reloading the garage switches tape noise on for under a second. The same FXCamera
		// instance is kept as the only one.
		MySceneLoader.LoadLevel("garage");
		Assert.True(vhs.tapeNoiseOn);
		Host.Seconds(1f);
		Assert.False(vhs.tapeNoiseOn);
		Assert.Same(fx, Assert.Single(Play.All<FXCamera>()));

		// Each VideoFX(1) call flips the vignette: the first turns it off, the second back on.
		// Vaihto between them leaves tape noise off.
		NaviManager.Instance.VideoFX(1);
		Assert.False(vignette.enabled);
		fx.gameObject.SendMessage("Vaihto");
		Assert.False(vhs.tapeNoiseOn);
		NaviManager.Instance.VideoFX(1);
		Assert.True(vignette.enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GunDebugAimsShootsAndReloads() {
		string dir = Play.Fresh();
		Play.Start("title");
		RegisterDevScene(dir);
		MySceneLoader.LoadLevel("devtools");
		Host.Seconds(0.2f);
		GunDebug gun = Play.All<GunDebug>()[0];

		Assert.True(Vector3.Angle(Vector3.back, gun.transform.forward) < 0.1f);
		Assert.Equal(2, gun.magazine);
		Assert.Equal(1, Count("BulletHole(Clone)"));
		Host.Seconds(0.6f);
		Assert.Equal(0, gun.magazine);
		Assert.Equal(3, Count("BulletHole(Clone)"));
		Host.Seconds(0.5f);
		Assert.Equal(0, gun.magazine);
		Host.Seconds(0.6f);
		// After the reload GameManager reports three bullets, matching the magazine size set in
		// the scene.
		Assert.Equal(3, GameManager.Instance.currentBullets);
		Assert.True(gun.magazine > 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DebugToolsDrawPrintCaptureAdjustAndFollowTheirInput() {
		string dir = Play.Fresh();
		Play.Start("title");
		RegisterDevScene(dir);
		InputDevice pad = new InputDevice("XBox");
		// The pad becomes the active device before the scene loads, so later trigger values on it
		// reach the tools.
		InputManager.ActiveDevice = pad;
		MySceneLoader.LoadLevel("devtools");
		Host.Step(2);
		GameObject tools = GameObject.Find("Tools");
		Transform walker = GameObject.Find("Walker").transform, ball = GameObject.Find("Ball").transform;
		LerpOnSpacebarScript lift = Play.All<LerpOnSpacebarScript>()[0];
		postVHSPro vhs = tools.GetComponent<postVHSPro>();

		// videoCapture sets captureFramerate to 25: each frame is 0.04 s of game time.
		Host.Seconds(0.75f);
		// 0.75 s is then about nineteen frames of fixed 0.04 s steps.
		Assert.Equal(0.04f, Time.deltaTime, 5);
		Assert.True(Vector3.Distance(new Vector3(10f, 0f, 0f), walker.position) < 0.2f);
		Assert.Equal(3, Count("Marker(Clone)"));
		// AsciiTester is expected to have written this exact five-character text into the
		// TextMesh.
		Assert.Equal("\u25AE\u25AE\u25AE\u25AE\u25AE", tools.GetComponent<TextMesh>().text);
		// The VHS noise follows PingPong of the game time over 0.5, and the screen line count is
		// always 24 times that noise.
		Assert.Equal(Mathf.PingPong(Time.time, 0.5f), vhs.tapeNoiseAmount);
		Assert.Equal(vhs.tapeNoiseAmount * 24f, vhs.screenLinesNum);
		Assert.Equal(38, Directory.GetFiles(Path.Combine(dir, "movie")).Length);
		// Frames are saved as "shot " plus the four-digit frame count plus ".png"; frame 38 gives
		// "shot 0038.png".
		Assert.True(File.Exists(Path.Combine(dir, "movie", "shot " + Time.frameCount.ToString("D4") + ".png")));

		float low = ball.position.y;
		// Holding the right trigger sends the walker to the last node, sets the lift speed to 10
		// and raises the ball past four times its height.
		pad.RightTrigger.SetValue(1f);
		Host.Seconds(0.8f);
		Assert.Equal(new Vector3(10f, 0f, 10f), walker.position);
		Assert.Equal(3, Count("Marker(Clone)"));
		Assert.Equal(10f, lift.currSpeed);
		Assert.True(ball.position.y > low * 4f);
		float top = ball.position.y, liftAt = lift.transform.position.y;
		Host.Step();
		Assert.True(lift.transform.position.y > liftAt);
		// Releasing the trigger sets the lift speed to -10, and the ball starts falling from its
		// top.
		pad.RightTrigger.SetValue(0f);
		Host.Seconds(0.6f);
		Assert.Equal(-10f, lift.currSpeed);
		Assert.True(ball.position.y < top);

		// SAVE must recreate the deleted file. LOAD then restores the saved incomplete status over
		// the one set after saving.
		File.Delete(Path.Combine(dir, "playerInfo.dat"));
		Host.ClickGUI("SAVE");
		Host.Step();
		Assert.True(File.Exists(Path.Combine(dir, "playerInfo.dat")));
		GameManager.Instance.setCompleteStatus("peaks", true);
		Host.ClickGUI("LOAD");
		Host.Step();
		Assert.False(GameManager.Instance.getCompleteStatus("peaks"));
		int health = GameManager.Instance.currentHitpoints;
		// Each health button changes hitpoints by one, so up then down returns to the start value.
		Host.ClickGUI("Health up");
		Host.Step();
		Assert.Equal(health + 1, GameManager.Instance.currentHitpoints);
		Host.ClickGUI("Health down");
		Host.Step();
		Assert.Equal(health, GameManager.Instance.currentHitpoints);
		Assert.Empty(Host.Errors);
	}
}
