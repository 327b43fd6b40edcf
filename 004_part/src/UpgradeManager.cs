using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// What upgradeInfo.dat holds: one entry per car (owned flag, upgrade levels, paint, odometer)
/// and the selected car. The money is not here, it stays in GameManager's playerInfo.dat.
/// </summary>
[Serializable]
class UpgradeData {
	public bool[] purchased;
	public int[] speed;
	public int[] armor;
	public int[] firepower;
	public int[] paint;
	public int[] mileage;
	public int currentVehicle;
}

/// <summary>
/// Keeps the player's cars: which ones are owned, the selected one, their upgrade levels, paint
/// and odometer, and the garage purchases (prepare, popup, confirm). Saved to upgradeInfo.dat.
/// </summary>
public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager Instance = null;

	//per-car settings, one entry per vehicle in GameManager.vehicles (same order)
	[SerializeField] private string[] carNames = new string[] {"sedan","pickup","van","muscle","sports","armored"};
	[SerializeField] private int[] carPrices = new int[] {0,1500,3000,6000,12000,25000}; //car 0 is owned from the start
	[SerializeField] private int[] maxSpeed = new int[] {3,4,3,5,6,4};
	[SerializeField] private int[] maxArmor = new int[] {3,4,5,3,3,6};
	[SerializeField] private int[] maxFirepower = new int[] {3,3,4,4,5,6};
	[SerializeField] private int[] priceStep = new int[] {200,300,400,500,750,1000}; //next level costs priceStep * (level+1)

	//per-car state, saved
	bool[] purchased = new bool[0];
	int[] speedLevel = new int[0];
	int[] armorLevel = new int[0];
	int[] firepowerLevel = new int[0];
	int[] paintIndex = new int[0];
	int[] mileage = new int[0];
	int currentVehicle;

	//garage state, not saved
	bool popupPhase;
	bool valuesChanged;
	const int nothingPrepared = -1;
	int preparedSkill = nothingPrepared; //(int)UpgradeButton.CarSkill of the asked purchase
	int preparedCar;

	//Ensures that there is only one UpgradeManager (singleton pattern), kept across scenes.
	void Awake () {
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad (gameObject);
		ResetState();
	}

	void Start () {
		Debug.Log("UpgradeManager initialize");
		Load();
	}

	/* +++++++++++ Cars ++++++++++++++ */
	public int getCarCount () {
		if (GameManager.Instance != null && GameManager.Instance.vehicles != null) {
			return GameManager.Instance.getVehicleCount();
		}
		return carNames.Length;
	}

	public string getCarName (int index) {
		Fit();
		if (index < 0 || index >= carNames.Length) {
			return "car " + (index + 1);
		}
		return carNames[index];
	}

	public string getCVName () {
		return getCarName(Selected());
	}

	public void CurrentVehicle (int index) {
		Fit();
		index = Mathf.Clamp(index, 0, Mathf.Max(getCarCount(), 1) - 1);
		if (index == currentVehicle) {
			return;
		}
		currentVehicle = index;
		MyDebug.Log("UpgradeManager: current vehicle " + currentVehicle);
		Save();
	}

	public int getCurrentVehicleIndex () {
		return Selected();
	}

	public int getCVIndex () {
		return Selected();
	}

	public int getMyCarID () {
		return Selected();
	}

	public bool getVehiclePurchaseStatus (int index) {
		Fit();
		if (index < 0 || index >= purchased.Length) {
			return false;
		}
		return purchased[index];
	}

	public bool getCurrentVehiclePurchaseStatus () {
		return getVehiclePurchaseStatus(Selected());
	}

	public int getCurrentVehiclePrice () {
		return carPrices[Selected()];
	}

	public int getPurchaseCount () {
		Fit();
		int count = 0;
		for (int i = 0; i < getCarCount() && i < purchased.Length; i++) {
			if (purchased[i]) {
				count++;
			}
		}
		return count;
	}

	/* +++++++++++ Upgrades of the selected car ++++++++++++++ */
	public int getCVSpeed () {
		return speedLevel[Selected()];
	}

	public int getCVArmor () {
		return armorLevel[Selected()];
	}

	public int getCVFirepower () {
		return firepowerLevel[Selected()];
	}

	public int getCurrentMaxSpeed () {
		return maxSpeed[Selected()];
	}

	public int getCurrentMaxArmor () {
		return maxArmor[Selected()];
	}

	public int getCurrentMaxFirepower () {
		return maxFirepower[Selected()];
	}

	public int getSpeedPrice () {
		return UpgradePrice(Selected(), speedLevel[Selected()]);
	}

	public int getArmorPrice () {
		return UpgradePrice(Selected(), armorLevel[Selected()]);
	}

	public int getFirepowerPrice () {
		return UpgradePrice(Selected(), firepowerLevel[Selected()]);
	}

	// skill is (int)UpgradeButton.CarSkill. Handling has no levels, so it is always maxed; paint
	// is free and never maxed; a vehicle is "maxed" once it is owned.
	public bool isMaxed (int skill) {
		int car = Selected();
		if (skill == (int)UpgradeButton.CarSkill.paint) {
			return false;
		}
		if (skill == (int)UpgradeButton.CarSkill.vehicle) {
			return purchased[car];
		}
		int[] levels = Levels(skill);
		if (levels == null) {
			return true;
		}
		return levels[car] >= MaxLevel(skill, car);
	}

	/* +++++++++++ Paint ++++++++++++++ */
	public int getCurrentVehiclePaint () {
		int car = Selected();
		int textures = TextureCount();
		if (paintIndex[car] < 0 || paintIndex[car] >= textures) {
			return 0;
		}
		return paintIndex[car];
	}

	// Free: steps the selected car's paint by one, wrapping at both ends.
	public void Paint (int step) {
		int car = Selected();
		int textures = TextureCount();
		step = Mathf.Clamp(step, -1, 1);
		if (textures < 1) {
			paintIndex[car] = 0;
			return;
		}
		int paint = getCurrentVehiclePaint() + step;
		if (paint < 0) {
			paint = textures - 1;
		} else if (paint > textures - 1) {
			paint = 0;
		}
		paintIndex[car] = paint;
		MyDebug.Log("UpgradeManager: car " + car + " paint " + paint);
		Save();
	}

	/* +++++++++++ Purchases ++++++++++++++ */
	public bool CreditOK (int price) {
		if (GameManager.Instance == null) {
			return false;
		}
		return GameManager.Instance.getStashMoney() >= price;
	}

	// Remembers which upgrade of the selected car the popup asks about.
	public void Prepare (int skill) {
		preparedSkill = skill;
		preparedCar = Selected();
		MyDebug.Log("UpgradeManager: prepared skill " + skill + " for car " + preparedCar);
	}

	// Remembers which car the popup asks to buy.
	public void PrepareCarPurchase (int carIndex) {
		Fit();
		preparedSkill = (int)UpgradeButton.CarSkill.vehicle;
		preparedCar = Mathf.Clamp(carIndex, 0, purchased.Length - 1);
		MyDebug.Log("UpgradeManager: prepared purchase of car " + preparedCar);
	}

	public string getPurchaseText () {
		Fit();
		if (preparedSkill == nothingPrepared) {
			return string.Empty;
		}
		int car = Mathf.Clamp(preparedCar, 0, purchased.Length - 1);
		string carName = "\"" + getCarName(car).ToUpper() + "\"";
		if (preparedSkill == (int)UpgradeButton.CarSkill.vehicle) {
			if (purchased[car]) {
				return carName + " IS ALREADY YOURS.";
			}
			return "BUY " + carName + "\nFOR $" + carPrices[car] + "?";
		}
		int[] levels = Levels(preparedSkill);
		if (levels == null) {
			return string.Empty;
		}
		string skillName = SkillName(preparedSkill);
		if (levels[car] >= MaxLevel(preparedSkill, car)) {
			return skillName + " OF " + carName + " IS MAXED.";
		}
		return "UPGRADE " + skillName + " OF " + carName + "\nTO LEVEL " + (levels[car] + 1) + "/" + MaxLevel(preparedSkill, car)
			+ " FOR $" + UpgradePrice(car, levels[car]) + "?";
	}

	// Popup YES: pays through GameManager.SpendMoney and applies what was prepared. A purchase that
	// is maxed, already owned or not affordable changes nothing.
	public void ConfirmPurchase () {
		Fit();
		bool bought = false;
		int car = Mathf.Clamp(preparedCar, 0, purchased.Length - 1);
		if (preparedSkill == (int)UpgradeButton.CarSkill.vehicle) {
			int price = carPrices[car];
			if (!purchased[car] && CreditOK(price)) {
				GameManager.Instance.SpendMoney(price);
				purchased[car] = true;
				currentVehicle = car;
				bought = true;
				Debug.Log("UpgradeManager: bought car " + car + " (" + carNames[car] + ") for $" + price);
			}
		} else if (Levels(preparedSkill) != null) {
			int[] levels = Levels(preparedSkill);
			int price = UpgradePrice(car, levels[car]);
			if (levels[car] < MaxLevel(preparedSkill, car) && CreditOK(price)) {
				GameManager.Instance.SpendMoney(price);
				levels[car]++;
				bought = true;
				Debug.Log("UpgradeManager: " + SkillName(preparedSkill) + " of car " + car + " to level " + levels[car] + " for $" + price);
			}
		}
		if (!bought) {
			Debug.Log("UpgradeManager: purchase refused");
		}
		preparedSkill = nothingPrepared;
		ValuesChanged(true);
		if (bought) {
			Save();
		}
	}

	public bool PopupPhase () {
		return popupPhase;
	}

	public void PopupPhase (bool phase) {
		popupPhase = phase;
	}

	public void ValuesChanged (bool changed) {
		valuesChanged = changed;
	}

	/* +++++++++++ Mileage ++++++++++++++ */
	// Adds to the selected car's odometer and hands the metres on to the map mileage.
	public void UpdateMileage (int meters) {
		if (meters < 0) {
			meters = 0;
		}
		int car = Selected();
		mileage[car] += meters;
		MyDebug.Log("UpgradeManager: car " + car + " mileage +" + meters + " = " + mileage[car]);
		if (GameManager.Instance != null) {
			GameManager.Instance.UpdateMileage(meters);
		}
		Save();
	}

	public int getCurrentMileage () {
		return mileage[Selected()];
	}

	/* +++++++++++ Saving ++++++++++++++ */
	void Save () {
		Debug.Log("saving upgrade data..");
		Fit();
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/upgradeInfo.dat");
		UpgradeData data = new UpgradeData ();
		data.purchased = purchased;
		data.speed = speedLevel;
		data.armor = armorLevel;
		data.firepower = firepowerLevel;
		data.paint = paintIndex;
		data.mileage = mileage;
		data.currentVehicle = currentVehicle;
		bf.Serialize (file, data);
		file.Close ();
	}

	void Load () {
		Debug.Log("loading upgrade data from " + Application.persistentDataPath);
		if (!File.Exists (Application.persistentDataPath + "/upgradeInfo.dat")) {
			return;
		}
		UpgradeData data = null;
		FileStream file = File.Open (Application.persistentDataPath + "/upgradeInfo.dat", FileMode.Open);
		try {
			BinaryFormatter bf = new BinaryFormatter ();
			data = bf.Deserialize (file) as UpgradeData;
		} catch (Exception e) {
			// An unreadable file is ignored and the defaults are kept.
			Debug.Log("upgradeInfo.dat could not be read: " + e.Message);
		} finally {
			file.Close ();
		}
		if (data == null) {
			return;
		}
		ResetState();
		// Entries of cars that GameManager no longer lists are kept, not dropped.
		if (data.purchased != null) {
			Fit(data.purchased.Length);
		}
		Copy(data.purchased, purchased);
		Copy(data.speed, speedLevel);
		Copy(data.armor, armorLevel);
		Copy(data.firepower, firepowerLevel);
		Copy(data.paint, paintIndex);
		Copy(data.mileage, mileage);
		purchased[0] = true;
		for (int i = 0; i < purchased.Length; i++) {
			speedLevel[i] = Mathf.Clamp(speedLevel[i], 0, maxSpeed[i]);
			armorLevel[i] = Mathf.Clamp(armorLevel[i], 0, maxArmor[i]);
			firepowerLevel[i] = Mathf.Clamp(firepowerLevel[i], 0, maxFirepower[i]);
		}
		currentVehicle = Mathf.Clamp(data.currentVehicle, 0, purchased.Length - 1);
		// A car left selected while browsing the shop is not driven unless it is owned.
		if (!purchased[currentVehicle]) {
			currentVehicle = 0;
		}
	}

	// Hard reset: removes upgradeInfo.dat and goes back to the starting garage (car 0 only).
	public void Delete () {
		Debug.Log("DELETE ../upgradeInfo.dat");
		if (File.Exists (Application.persistentDataPath + "/upgradeInfo.dat")) {
			File.Delete (Application.persistentDataPath + "/upgradeInfo.dat");
		}
		ResetState();
	}

	/* +++++++++++ Helpers ++++++++++++++ */
	void ResetState () {
		int count = Mathf.Max(getCarCount(), 1);
		purchased = new bool[count];
		speedLevel = new int[count];
		armorLevel = new int[count];
		firepowerLevel = new int[count];
		paintIndex = new int[count];
		mileage = new int[count];
		currentVehicle = 0;
		popupPhase = false;
		valuesChanged = false;
		preparedSkill = nothingPrepared;
		preparedCar = 0;
		Fit();
	}

	// Makes every per-car array hold at least getCarCount() entries. Cars past the defaults get
	// a plain name, a price 5000 above the previous car and the previous car's limits.
	void Fit () {
		Fit(getCarCount());
	}

	void Fit (int count) {
		count = Mathf.Max(count, 1);
		if (carNames == null) carNames = new string[0];
		if (carNames.Length < count) {
			string[] names = new string[count];
			for (int i = 0; i < count; i++) {
				names[i] = i < carNames.Length ? carNames[i] : "car " + (i + 1);
			}
			carNames = names;
		}
		carPrices = Grow(carPrices, count, 0, 5000);
		maxSpeed = Grow(maxSpeed, count, 5, 0);
		maxArmor = Grow(maxArmor, count, 5, 0);
		maxFirepower = Grow(maxFirepower, count, 5, 0);
		priceStep = Grow(priceStep, count, 250, 0);
		if (purchased == null) purchased = new bool[0];
		if (purchased.Length < count) {
			bool[] owned = new bool[count];
			Array.Copy(purchased, owned, purchased.Length);
			purchased = owned;
		}
		purchased[0] = true;
		speedLevel = Grow(speedLevel, count, 0, 0);
		armorLevel = Grow(armorLevel, count, 0, 0);
		firepowerLevel = Grow(firepowerLevel, count, 0, 0);
		paintIndex = Grow(paintIndex, count, 0, 0);
		mileage = Grow(mileage, count, 0, 0);
	}

	static int[] Grow (int[] values, int count, int first, int step) {
		if (values == null) values = new int[0];
		if (values.Length >= count) {
			return values;
		}
		int[] grown = new int[count];
		for (int i = 0; i < count; i++) {
			if (i < values.Length) {
				grown[i] = values[i];
			} else if (i == 0) {
				grown[i] = first;
			} else {
				grown[i] = grown[i - 1] + step;
			}
		}
		return grown;
	}

	static void Copy (Array from, Array to) {
		if (from == null) {
			return;
		}
		Array.Copy(from, to, Mathf.Min(from.Length, to.Length));
	}

	// The selection, always a valid index into GameManager.vehicles and the per-car arrays.
	int Selected () {
		Fit();
		int count = Mathf.Max(getCarCount(), 1);
		if (currentVehicle < 0 || currentVehicle >= count) {
			currentVehicle = Mathf.Clamp(currentVehicle, 0, count - 1);
		}
		return currentVehicle;
	}

	int[] Levels (int skill) {
		if (skill == (int)UpgradeButton.CarSkill.speed) return speedLevel;
		if (skill == (int)UpgradeButton.CarSkill.armor) return armorLevel;
		if (skill == (int)UpgradeButton.CarSkill.firepower) return firepowerLevel;
		return null;
	}

	int MaxLevel (int skill, int car) {
		if (skill == (int)UpgradeButton.CarSkill.speed) return maxSpeed[car];
		if (skill == (int)UpgradeButton.CarSkill.armor) return maxArmor[car];
		if (skill == (int)UpgradeButton.CarSkill.firepower) return maxFirepower[car];
		return 0;
	}

	string SkillName (int skill) {
		if (skill == (int)UpgradeButton.CarSkill.speed) return "TURBO"; //the garage meter calls speed "turbo"
		if (skill == (int)UpgradeButton.CarSkill.armor) return "ARMOR";
		if (skill == (int)UpgradeButton.CarSkill.firepower) return "FIREPOWER";
		return ((UpgradeButton.CarSkill)skill).ToString().ToUpper();
	}

	int UpgradePrice (int car, int level) {
		return priceStep[car] * (level + 1);
	}

	int TextureCount () {
		if (GameManager.Instance == null) {
			return 0;
		}
		return GameManager.Instance.getTextureCount();
	}
}
