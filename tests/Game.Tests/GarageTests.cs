/*
 * Drives the garage scene with simulated key presses and checks the upgrade flow end to end. A
 * purchase goes through only after the popup is opened and confirmed with another Return. It
 * spends the upgrade price from the stash and survives a restart from the same data path.
 * OpenGarage starts a fresh game with a single sedan, funds the stash, registers a garage scene
 * built from Button, and loads it. Each test then reads the result through the UpgradeManager and
 * GameManager singletons, after Press or Host.Step has advanced frames so the behaviours have run.
 */
using System.IO;
using UnityEngine;
using Xunit;

// J11: the garage's upgrade button, its popup and UpgradeManager spend the stash on car upgrades and keep them.
public class GarageTests {
	/// <summary>
	/// Assigned inside the scene builder, so it points at the new button only once LoadLevel has
	/// built the garage; every test reaches the popup through it.
	/// </summary>
	static UpgradeButton focusedButton;

	// The garage as its scene holds it: the pad manager, a focused upgrade button (speed unless asked) and its popup,
	// which closes itself when the scene wakes, and the showroom's vehicle button, which shows the car.
	static void OpenGarage(int stash, UpgradeButton.CarSkill skill = UpgradeButton.CarSkill.speed) {
		Play.Fresh();
		// The GameManager prefab gets a single vehicle, a Sedan whose child Body carries the
		// MeshRenderer that the paint test inspects.
		Play.Start(gameManager: prefab => prefab.GetComponent<GameManager>().vehicles = new[] { Host.Prefab("Sedan", car => {
			GameObject body = new GameObject("Body");
			body.transform.parent = car.transform;
			body.AddComponent<MeshRenderer>();
		}) });
		GameManager.Instance.GainMoney(stash);
		Host.RegisterScene("garage", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			focusedButton = Button("upgrade", skill, true);
			GameObject popup = new GameObject("pop01");
			popup.AddComponent<TextMesh>();
			popup.AddComponent<Popup>().myText = popup.GetComponent<TextMesh>();
			focusedButton.popupGO = popup;
			Button("vehicle", UpgradeButton.CarSkill.vehicle, false).paikka = new GameObject("CarPlace").transform;
		});
		// Five frames let the scene's objects wake and the popup close itself before any key is
		// pressed.
		MySceneLoader.LoadLevel("garage");
		Host.Step(5);
	}

	/// <summary>
	/// Only the focused button's ButtonScriptCS starts active; both meter TextMeshes are created
	/// here because the button's teksti and tekstiBG fields are left for the caller to fill.
	/// </summary>
	static UpgradeButton Button(string name, UpgradeButton.CarSkill skill, bool focused) {
		GameObject button = new GameObject(name);
		button.tag = "Button";
		button.AddComponent<TextMesh>();
		ButtonScriptCS script = button.AddComponent<ButtonScriptCS>();
		script.active = focused;
		UpgradeButton upgrade = button.AddComponent<UpgradeButton>();
		upgrade.carSkill = skill;
		upgrade.buttonScript = script;
		upgrade.teksti = new GameObject("meter").AddComponent<TextMesh>();
		upgrade.tekstiBG = new GameObject("meterBG").AddComponent<TextMesh>();
		return upgrade;
	}

	/// <summary>
	/// Holds the key for two frames and releases it for two more, so consecutive calls arrive as
	/// separate presses.
	/// </summary>
	static void Press(KeyCode key) {
		Host.SetKey(key, true);
		Host.Step(2);
		Host.SetKey(key, false);
		Host.Step(2);
	}

	// The popup opened a second time waits for its own Return; Esc cancels it.
	[Fact]
	public void ConfirmedUpgradeRaisesTheLevelSpendsTheStashAndIsKept() {
		OpenGarage(1000);
		int price = UpgradeManager.Instance.getSpeedPrice();
		// This first Return and Escape leave the popup closed, which is the state the checks below
		// start from.
		Press(KeyCode.Return);
		Press(KeyCode.Escape);
		Assert.False(focusedButton.popupGO.activeSelf);

		Press(KeyCode.Return);
		Assert.True(focusedButton.popupGO.activeSelf);
		Assert.Equal(1000, GameManager.Instance.getStashMoney());
		Press(KeyCode.Escape);
		Assert.False(focusedButton.popupGO.activeSelf);
		Assert.Equal(0, UpgradeManager.Instance.getCVSpeed());

		// The third opening is confirmed: PopupPhase reports the popup waiting, and the next
		// Return buys one speed level at the price read before any press.
		Press(KeyCode.Return);
		Assert.True(focusedButton.popupGO.activeSelf);
		Assert.True(UpgradeManager.Instance.PopupPhase());
		Press(KeyCode.Return);

		Assert.False(focusedButton.popupGO.activeSelf);
		Assert.Equal(1, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(1000 - price, GameManager.Instance.getStashMoney());
		Assert.Empty(Host.Errors);

		// Host.Reset clears the game but the data path is put back, so Play.Start reloads what the
		// purchase saved; the level and the reduced stash must match.
		string dir = Host.dataPath;
		Host.Reset();
		Host.dataPath = dir;
		Play.Start();
		Assert.Equal(1, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(1000 - price, GameManager.Instance.getStashMoney());
	}

	[Fact]
	public void PriceAboveTheStashIsRefused() {
		// A stash of 10 is below the speed price here, so Return must not open the popup.
		OpenGarage(10);

		Press(KeyCode.Return);

		Assert.False(focusedButton.popupGO.activeSelf);
		// Calling Prepare and ConfirmPurchase directly must still refuse: no level gained, nothing
		// spent and no upgradeInfo.dat written.
		UpgradeManager.Instance.Prepare((int)UpgradeButton.CarSkill.speed);
		UpgradeManager.Instance.ConfirmPurchase();
		Assert.Equal(0, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(10, GameManager.Instance.getStashMoney());
		Assert.False(File.Exists(Path.Combine(Host.dataPath, "upgradeInfo.dat")));
	}

	[Fact]
	public void ChosenPaintShowsOnTheShowroomCar() {
		// With a stash of 0, Return on the paint button still sets paint 1 and the showroom
		// sedan's Body renderer shows GameManager texture 1.
		OpenGarage(0, UpgradeButton.CarSkill.paint);

		Press(KeyCode.Return);

		Assert.Equal(1, UpgradeManager.Instance.getCurrentVehiclePaint());
		Assert.Same(GameManager.Instance.getTexture(1), GameObject.Find("Body").GetComponent<Renderer>().material.mainTexture);
		Assert.Empty(Host.Errors);
	}
}
