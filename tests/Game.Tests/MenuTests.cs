using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

// J12 menus and options, J13 level select, J14 sound, J16 tutorial, J19 HUD texts.
public class MenuTests {
	// J12: a level's HUD pause button and its pause menu, clicked with the mouse and walked with the arrows and Submit;
	// the option chosen is read back by the next start.
	[Fact]
	public void PauseMenuPausesChangesSettingsResumesAndQuits() {
		string dir = Play.Fresh();
		Play.Start();
		ButtonScriptCS pause = null, quality = null, videoFx = null, resume = null, quit = null;
		VignetteAndChromaticAberration vignette = null;
		Host.RegisterScene("title", () => { });
		Host.RegisterScene("testdrive", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			GameObject cam = new GameObject("Main Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<ClickButtons>();
			cam.AddComponent<ClickButtons>().pausedOnly = true;
			vignette = FxCamera();
			pause = Button("PauseButton", ButtonScriptCS.ButtonType.Pause, 4f, false);
			quality = Button("Quality", ButtonScriptCS.ButtonType.Quality, 2f);
			videoFx = Button("VideoFX", ButtonScriptCS.ButtonType.VideoFX, 0f);
			resume = Button("Resume", ButtonScriptCS.ButtonType.Pause, -2f);
			quit = Button("Quit", ButtonScriptCS.ButtonType.Quit, -4f);
		});
		MySceneLoader.LoadLevel("testdrive");
		Host.Step(3);
		Assert.True(vignette.enabled);
		int level = QualitySettings.GetQualityLevel();

		Click(pause);
		Assert.True(GameManager.Instance.isPaused);
		Assert.Equal(0f, Time.timeScale);

		Press(KeyCode.DownArrow);
		Assert.True(quality.active);
		Press(KeyCode.Return);
		Assert.Equal((level + 1) % 3, PlayerPrefs.GetInt("Quality"));
		Assert.Equal("QUALITY: " + QualitySettings.names[(level + 1) % 3], quality.myText.text);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.False(PlayerPrefsX.GetBool("VideoFX"));
		Assert.False(vignette.enabled);
		Assert.Equal("VIDEO FX: LOW", videoFx.myText.text);

		Click(resume);
		Assert.False(GameManager.Instance.isPaused);
		Assert.Equal(1f, Time.timeScale);

		Click(pause);
		Click(quit);
		Host.Step(3);
		Assert.Equal("title", SceneManager.GetActiveScene().name);
		Assert.Empty(Host.Errors);

		Host.Reset();
		Host.dataPath = dir;
		Play.Start();
		Host.RegisterScene("title", () => vignette = FxCamera());
		MySceneLoader.LoadLevel("title");
		Host.Step(3);
		Assert.False(vignette.enabled);
	}

	// J12: the title's vehicle choice skips the cars not owned; the hard reset deletes the four saves and reloads.
	[Fact]
	public void TitleMenuChoosesOwnedCarsAndHardResetDeletesTheSaves() {
		string dir = Play.Fresh();
		Play.Start(gameManager: prefab => prefab.GetComponent<GameManager>().vehicles = new[] { Host.Prefab("Sedan"), Host.Prefab("Pickup"), Host.Prefab("Van") });
		GameManager.Instance.GainMoney(5000);
		UpgradeManager.Instance.CurrentVehicle(2);
		UpgradeManager.Instance.PrepareCarPurchase(2);
		UpgradeManager.Instance.ConfirmPurchase();
		ChallengeManager.Instance.Save();
		GameManager.Instance.setCompleteStatus("tutorial", true);
		ButtonScriptCS vehicle = null, sfx = null, reset = null;
		Host.RegisterScene("title", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			GameObject cam = new GameObject("Main Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<ClickButtons>().titleOnly = true;
			vehicle = Button("Vehicle", ButtonScriptCS.ButtonType.Vehicle, 2f, false);
			sfx = Button("SFX", ButtonScriptCS.ButtonType.SFXVolume, 0f, false);
			reset = Button("Reset", ButtonScriptCS.ButtonType.Reset, -2f, false);
		});
		MySceneLoader.LoadLevel("title");
		Host.Step(3);
		Assert.Equal("CAR: Van", vehicle.myText.text);

		Click(vehicle);
		Assert.Equal("CAR: Sedan", vehicle.myText.text);
		Click(vehicle);
		Assert.Equal("CAR: Van", vehicle.myText.text);
		Assert.Equal(2, UpgradeManager.Instance.getCurrentVehicleIndex());
		Click(sfx);
		Assert.Equal("SFX: OFF", sfx.myText.text);

		string[] saves = { "playerInfo.dat", "challengeInfo.dat", "audioInfo.dat", "upgradeInfo.dat" };
		foreach (string save in saves) Assert.True(File.Exists(Path.Combine(dir, save)), save);
		Click(reset);
		foreach (string save in saves) Assert.False(File.Exists(Path.Combine(dir, save)), save);
		Assert.Equal("title", SceneManager.GetActiveScene().name);
		Assert.Equal("CAR: Sedan", vehicle.myText.text);
		Assert.Equal(0, GameManager.Instance.getStashMoney());
		Assert.StartsWith("COMPLETED: 0/10", ChallengeManager.Instance.ListAll());
		Assert.False(GameManager.Instance.isTutorialDone() || GameManager.Instance.getCompleteStatus("tutorial"));
		Assert.Empty(Host.Errors);
	}

	// J13: the level sets step with E, the arrows, the pad's trigger and Q, each writing its level and showing its
	// records; in the level the obstacles come and go with the wave and the bags.
	[Fact]
	public void LevelSelectStepsThroughLevelsAndObstaclesFollowWaveAndBags() {
		Play.Fresh();
		Play.Start();
		GameManager.Instance.maps["peaks"].RoundEnds(61f, 1, true, 300, 4, 0);
		Renderer wall = null, gate = null;
		Host.RegisterScene("title", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			new GameObject("SelectLevel").AddComponent<SelectLevel>().levelGos = new[] { LevelSet("tutorial"), LevelSet("testdrive"), LevelSet("peaks") };
		});
		Host.RegisterScene("testdrive", () => {
			wall = Obstacle(false, false);
			gate = Obstacle(true, true);
		});
		MySceneLoader.LoadLevel("title");
		Host.Step(3);
		Assert.Equal("tutorial", PlayerPrefs.GetString("CurrentLevel"));
		Press(KeyCode.E);
		Assert.Equal("testdrive", PlayerPrefs.GetString("CurrentLevel"));
		Press(KeyCode.RightArrow);
		Assert.Equal("peaks", PlayerPrefs.GetString("CurrentLevel"));
		InputDevice pad = InputManager.ActiveDevice = new InputDevice("XBox One");
		pad.RightTrigger.SetValue(1f);
		Host.Step(2);
		Assert.Equal("tutorial", PlayerPrefs.GetString("CurrentLevel"));
		Press(KeyCode.Q);
		Assert.Equal("peaks", PlayerPrefs.GetString("CurrentLevel"));
		LevelData shown = Assert.Single(Play.All<LevelData>());
		Assert.Equal("PEAKS", shown.myTitle.text);
		Assert.Equal("61", shown.timeRecord.text);
		Assert.Equal("300", shown.scoreRecord.text);

		MySceneLoader.LoadLevel("testdrive");
		Host.Step(3);
		GameManager.Instance.LoadingDone(true);
		GameManager.Instance.GameStart();
		GameManager.Instance.MoneyBagCount(1);
		Host.Seconds(1.5f);
		Assert.False(wall.enabled);
		Assert.True(gate.enabled);
		GameManager.Instance.WaveUp();
		GameManager.Instance.WaveUp();
		Host.Seconds(1.5f);
		Assert.True(wall.enabled && wall.GetComponent<Collider>().enabled);
		Assert.True(gate.enabled);
		GameManager.Instance.MoneyUp();
		Host.Seconds(1.5f);
		Assert.False(gate.enabled || gate.GetComponent<Collider>().enabled);
		Assert.Empty(Host.Errors);
	}

	// J14: intro music at the round's start, chase music and ambience with the cops, the effects asked for, the
	// volumes saved and read back by the next start, the menu music and the random pitches following them.
	[Fact]
	public void SoundSwitchesPhasesPlaysEffectsAndKeepsVolumes() {
		string dir = Play.Fresh();
		AudioClip moneyUp = new AudioClip();
		Play.Start(gameManager: prefab => prefab.GetComponent<GameManager>().moneyUpSFX = moneyUp);
		SoundManager sound = SoundManager.Instance;
		GameManager.Instance.LoadingDone(true);
		GameManager.Instance.GameStart();
		Assert.True(sound.musicSource.isPlaying);
		Assert.Same(sound.ambientStart, sound.musicSource.clip);
		GameManager.Instance.AlertCops();
		Assert.Contains(sound.musicSource.clip, sound.musicTrack);
		Assert.True(sound.musicSource.isPlaying && sound.ambientSource.isPlaying);
		Assert.Same(sound.ambientCops, sound.ambientSource.clip);
		GameManager.Instance.MoneyUp();
		Assert.Contains(sound.kanava, k => k.clip == moneyUp && k.isPlaying);

		sound.SFXVolume(-1);
		sound.MusicVolume(-1);
		sound.MusicVolume(-1);
		Host.Reset();
		Host.dataPath = dir;
		Play.Start();
		Assert.Equal(80, SoundManager.Instance.getSFXVolume());
		Assert.Equal(60, SoundManager.Instance.getMusicVolume());
		AudioSource menuMusic = null, honk = null, siren = null;
		Host.RegisterScene("title", () => {
			menuMusic = new GameObject("MenuMusic").AddComponent<AudioSource>();
			menuMusic.gameObject.AddComponent<MenuMusicVolume>().myAudio = menuMusic;
			honk = new GameObject("Honk").AddComponent<AudioSource>();
			honk.gameObject.AddComponent<randomPitch>();
			siren = new GameObject("Siren").AddComponent<AudioSource>();
			siren.gameObject.AddComponent<randomPitch>();
		});
		MySceneLoader.LoadLevel("title");
		Host.Step(3);
		Assert.Equal(0.6f, menuMusic.volume, 3);
		Assert.True(menuMusic.ignoreListenerVolume);
		Assert.InRange(honk.pitch, 0.6f, 1.2f);
		Assert.InRange(siren.pitch, 0.6f, 1.2f);
		Assert.NotEqual(honk.pitch, siren.pitch);
		Assert.Empty(Host.Errors);
	}

	// J16: each trigger the player's car enters shows the next phase's texts (for an XBox pad, then for a pad it does
	// not know) and slows the game down until the delay has run out.
	[Fact]
	public void TutorialTriggersShowNextPhaseAndPauseForTheDelay() {
		Play.Fresh();
		Play.Start();
		InputManager.ActiveDevice = new InputDevice("XBox 360 Controller");
		Tutoriaali tutorial = null;
		Collider car = null, first = null, second = null;
		Host.RegisterScene("tutorial", () => {
			tutorial = new GameObject("Tutoriaali").AddComponent<Tutoriaali>();
			tutorial.gameObject.AddComponent<TextMesh>();
			tutorial.subtitle = Text(tutorial.gameObject);
			tutorial.bg = new GameObject("Bg").AddComponent<MeshRenderer>();
			tutorial.nappi = new GameObject("Continue");
			tutorial.napinTeksti = tutorial.nappi.AddComponent<TextMesh>();
			tutorial.nappi.SetActive(false);
			car = new GameObject("Car").AddComponent<BoxCollider>();
			car.tag = "Player";
			first = Trigger(new Vector3(0f, 0f, 20f));
			second = Trigger(new Vector3(0f, 0f, 60f));
		});
		MySceneLoader.LoadLevel("tutorial");
		Host.Step(3);
		GameManager.Instance.LoadingDone(true);
		GameManager.Instance.GameStart();

		Host.Trigger(first, car);
		Host.Step(2);
		Assert.Equal("MOVING AROUND: BASICS", tutorial.maintitle.text);
		Assert.Equal("Drive your car with gamepad TRIGGERS and LEFT STICK", tutorial.subtitle.text);
		Assert.True(tutorial.getPauseStatus() && tutorial.nappi.activeSelf && tutorial.bg.enabled);
		Assert.Equal(0.17f, Time.timeScale, 3);
		Assert.StartsWith("Continue...", tutorial.napinTeksti.text);
		Host.Seconds(7.5f);
		Assert.False(tutorial.getPauseStatus() || tutorial.nappi.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", tutorial.maintitle.text);

		// A pad the tutorial does not know gets the general instructions.
		InputManager.ActiveDevice = new InputDevice("Generic Gamepad");
		Host.Seconds(1f);
		Host.Trigger(second, car);
		Host.Step(2);
		Assert.Equal("MOVING AROUND: ADVANCED", tutorial.maintitle.text);
		Assert.Equal("Use TURBO by pressing [ACTION1] \nand HANDBRAKE by pressing [ACTION3]", tutorial.subtitle.text);
		Assert.Empty(Host.Errors);
	}

	// J19: the HUD of a test drive shows the speed, the bank notice, the beta bar, the fps, the odometer, the picked
	// money rising and hiding, the headlines turning in the chase and the all-bags notice.
	[Fact]
	public void HudShowsItsTexts() {
		Play.Fresh();
		Play.Start();
		TextMesh speed = null, news = null, bank = null, odo = null;
		GUIText fps = null;
		GameObject car = null, allBags = null;
		Host.RegisterScene("testdrive", () => {
			new GameObject("GUIPooler").AddComponent<GUIPooler>().smallText = Host.Prefab("SmallText", go =>
				go.AddComponent<ShowText>().myText = go.AddComponent<TextMesh>());
			car = new GameObject("Car");
			car.AddComponent<MoneyReceiver>();
			speed = new GameObject("Speed").AddComponent<TextMesh>();
			speed.gameObject.AddComponent<textSpeed>();
			news = new GameObject("News").AddComponent<TextMesh>();
			news.gameObject.AddComponent<NewsText>();
			bank = new GameObject("Bank").AddComponent<TextMesh>();
			bank.text = "BANK";
			bank.gameObject.AddComponent<BankGuide>().myText = bank;
			allBags = new GameObject("AllBags");
			new GameObject("AllBagsShow").AddComponent<AllBagsCollectedShow>().target = allBags;
			odo = new GameObject("Odo").AddComponent<TextMesh>();
			odo.gameObject.AddComponent<DebugTextMileage>().myText = odo;
			fps = new GameObject("Fps").AddComponent<GUIText>();
			fps.gameObject.AddComponent<DebugFps>();
			new GameObject("Beta").AddComponent<BetaInfo>().doRender = true;
		});
		MySceneLoader.LoadLevel("testdrive");
		Host.Step(3);
		GameManager.Instance.LoadingDone(true);
		GameManager.Instance.GameStart();
		GameManager.Instance.MoneyBagCount(1);
		GameManager.Instance.playerMagnitude = 87.6f;
		UpgradeManager.Instance.UpdateMileage(1234);
		Host.Seconds(0.6f);
		Assert.Equal("88 km/h", speed.text);
		Assert.Equal("TUTORIAL LEVELS DO NOT ACCUMULATE MONEY", bank.text);
		Assert.Equal("ODO 1234", odo.text);
		Assert.Equal(50f.ToString("f1") + "FPS", fps.text);
		Assert.StartsWith("PAKO 2 BETA v1.0 --- GAME PROGRESS WILL BE RESET", Assert.Single(Host.GuiLabels));
		Press(KeyCode.Y);
		Assert.Equal("PAKO 2 BETA v1.0", Assert.Single(Host.GuiLabels));

		Assert.Equal("SHOTGUN BLAST FIRED AT HONEST HANK'S STORE", news.text);
		car.SendMessage("PickedMoney", 150);
		ShowText money = Assert.Single(Play.All<ShowText>());
		float y = money.transform.position.y;
		Host.Seconds(0.3f);
		Assert.Equal("$150", money.myText.text);
		Assert.True(money.transform.position.y > y + 1f);
		Host.Seconds(0.7f);
		Assert.False(money.gameObject.activeSelf);
		Host.Seconds(7f);
		Assert.Equal("UNIDENTIFIED VEHICLE CAUSES HAVOC AT NEARBY MALL", news.text);

		Assert.False(allBags.activeSelf);
		GameManager.Instance.MoneyUp();
		Host.Seconds(1.5f);
		Assert.True(allBags.activeSelf);
		Assert.Empty(Host.Errors);
	}

	static Collider Trigger(Vector3 position) {
		BoxCollider box = new GameObject("TutorialTrigger").AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.transform.position = position;
		box.gameObject.AddComponent<TutorialTrigger>();
		return box;
	}

	// A level set of the level select: its LevelData with the texts it fills.
	static GameObject LevelSet(string level) {
		return Host.Prefab(level, go => {
			LevelData data = go.AddComponent<LevelData>();
			data.levelName = level;
			data.myTitle = Text(go);
			data.timeRecord = Text(go);
			data.scoreRecord = Text(go);
			data.myChallenges = Text(go);
		});
	}

	static TextMesh Text(GameObject parent) {
		GameObject go = new GameObject("Text");
		go.transform.parent = parent.transform;
		return go.AddComponent<TextMesh>();
	}

	// An obstacle that waits for wave 3 (bags false) or for all the bags; remove makes it go instead of come.
	static Renderer Obstacle(bool bags, bool remove) {
		LevelDependentObstacle obstacle = new GameObject("Obstacle").AddComponent<LevelDependentObstacle>();
		obstacle.allBagsCollected = bags;
		obstacle.remove = remove;
		return obstacle.GetComponent<Renderer>();
	}

	// The SoundManager prefab's clips, as its Inspector holds them.
	// A menu button as the scene holds it: a text, a collider tagged "Button", in a column in front of the camera.
	static ButtonScriptCS Button(string name, ButtonScriptCS.ButtonType type, float y, bool pausedOnly = true) {
		GameObject go = new GameObject(name);
		go.tag = "Button";
		go.transform.position = new Vector3(0f, y, 10f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<TextMesh>();
		ButtonScriptCS button = go.AddComponent<ButtonScriptCS>();
		button.buttonType = type;
		button.disableIfNotPaused = pausedOnly;
		return button;
	}

	static VignetteAndChromaticAberration FxCamera() {
		GameObject fx = new GameObject("Camera_FX");
		CameraTransition transition = fx.AddComponent<CameraTransition>();
		transition.myPostVHS = fx.AddComponent<postVHSPro>();
		return transition.myVignet = fx.AddComponent<VignetteAndChromaticAberration>();
	}

	// A left click at the button's point on the screen of the camera at the origin looking along +z.
	static void Click(ButtonScriptCS button) {
		Vector3 p = button.transform.position;
		float tanHalf = Mathf.Tan(30f * Mathf.Deg2Rad);
		Host.SetMousePosition(new Vector3((p.x / p.z / tanHalf * Screen.height / Screen.width + 1f) * 0.5f * Screen.width,
			(p.y / p.z / tanHalf + 1f) * 0.5f * Screen.height, 0f));
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Seconds(0.3f);
	}

	static void Press(KeyCode key) {
		Host.SetKey(key, true);
		Host.Step();
		Host.SetKey(key, false);
		Host.Seconds(0.3f);
	}
}
