using System.IO;
using UnityEngine;
using Xunit;

// J11: the garage's upgrade button, its popup and UpgradeManager spend the stash on car upgrades and keep them.
public class GarageTests {
	static UpgradeButton speedButton;

	// The garage as its scene holds it: the pad manager, a focused speed upgrade button and its popup, which closes
	// itself when the scene wakes.
	static void OpenGarage(int stash) {
		Play.Fresh();
		Play.Start();
		GameManager.Instance.GainMoney(stash);
		Host.RegisterScene("garage", () => {
			new GameObject("GamepadManager").AddComponent<GamepadManager>();
			GameObject button = new GameObject("upgradeSpeed");
			button.tag = "Button";
			button.AddComponent<TextMesh>();
			ButtonScriptCS script = button.AddComponent<ButtonScriptCS>();
			script.active = true;
			speedButton = button.AddComponent<UpgradeButton>();
			speedButton.carSkill = UpgradeButton.CarSkill.speed;
			GameObject popup = new GameObject("pop01");
			popup.AddComponent<TextMesh>();
			popup.AddComponent<Popup>().myText = popup.GetComponent<TextMesh>();
			speedButton.popupGO = popup;
			speedButton.buttonScript = script;
			speedButton.teksti = new GameObject("meter").AddComponent<TextMesh>();
			speedButton.tekstiBG = new GameObject("meterBG").AddComponent<TextMesh>();
		});
		MySceneLoader.LoadLevel("garage");
		Host.Step(5);
	}

	static void Press(KeyCode key) {
		Host.SetKey(key, true);
		Host.Step(2);
		Host.SetKey(key, false);
		Host.Step(2);
	}

	[Fact]
	public void ConfirmedUpgradeRaisesTheLevelSpendsTheStashAndIsKept() {
		OpenGarage(1000);
		int price = UpgradeManager.Instance.getSpeedPrice();

		Press(KeyCode.Return);
		Assert.True(speedButton.popupGO.activeSelf);
		Assert.True(UpgradeManager.Instance.PopupPhase());
		Press(KeyCode.Return);

		Assert.False(speedButton.popupGO.activeSelf);
		Assert.Equal(1, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(1000 - price, GameManager.Instance.getStashMoney());
		Assert.Empty(Host.Errors);

		string dir = Host.dataPath;
		Host.Reset();
		Host.dataPath = dir;
		Play.Start();
		Assert.Equal(1, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(1000 - price, GameManager.Instance.getStashMoney());
	}

	[Fact]
	public void PriceAboveTheStashIsRefused() {
		OpenGarage(10);

		Press(KeyCode.Return);

		Assert.False(speedButton.popupGO.activeSelf);
		UpgradeManager.Instance.Prepare((int)UpgradeButton.CarSkill.speed);
		UpgradeManager.Instance.ConfirmPurchase();
		Assert.Equal(0, UpgradeManager.Instance.getCVSpeed());
		Assert.Equal(10, GameManager.Instance.getStashMoney());
		Assert.False(File.Exists(Path.Combine(Host.dataPath, "upgradeInfo.dat")));
	}
}
