/*
 * Keeps each car's ownership, upgrade levels, paint and odometer, plus the selected car, in one
 * UpgradeData object. After every change it writes that object whole to upgradeInfo.dat under
 * Application.persistentDataPath with BinaryFormatter. Awake fills in defaults and Start replaces
 * them with the saved file if one exists, so anything read before Start sees the defaults. A
 * purchase takes two steps: Prepare or PrepareCarPurchase records the offer, getPurchaseText words
 * it for the popup, and ConfirmPurchase checks it again and pays. Money, the vehicle count and the
 * paint count all come from GameManager.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// What upgradeInfo.dat holds: per car the owned flag, the upgrade levels, the paint and the odometer, and the
// selected car. The money stays GameManager's.
[Serializable]
class UpgradeData {
	public bool[] purchased;
	/// <summary>
	/// Every array holds one entry per car, indexed like carNames, and NewData sizes each one to
	/// carNames.Length.
	/// </summary>
	public int[] speed, armor, firepower, paint, mileage;
	public int currentVehicle;
}

// The garage: the player's cars, their upgrades and paint, and the purchases asked through the popup.
public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager Instance = null;

	// Per car, in the order of GameManager.vehicles. Car 0 is owned from the start.
	public string[] carNames = new string[] { "Sedan", "Pickup", "Van", "Muscle", "Sports", "Armored" };
	/// <summary>
	/// ConfirmPurchase charges carPrices[i] for car i, so car 1 costs 1500.
	/// </summary>
	public int[] carPrices = new int[] { 0, 1500, 3000, 6000, 12000, 25000 };
	/// <summary>
	/// These three arrays hold the highest level each car can reach, and isMaxed and
	/// ConfirmPurchase compare the stored level against them.
	/// </summary>
	public int[] maxSpeed = new int[] { 3, 4, 3, 5, 6, 4 };
	public int[] maxArmor = new int[] { 3, 4, 5, 3, 3, 6 };
	public int[] maxFirepower = new int[] { 3, 3, 4, 4, 5, 6 };
	public int[] priceStep = new int[] { 200, 300, 400, 500, 750, 1000 }; // the next level costs priceStep * (level + 1)

	UpgradeData data;
	/// <summary>
	/// These hold the offer waiting for the popup's answer, copied at Prepare time so that the
	/// offer does not follow later changes to currentVehicle.
	/// </summary>
	int preparedSkill, preparedCar;
	bool popupPhase, valuesChanged;

	//Ensures that there is only one UpgradeManager, kept across scenes.
	void Awake () {
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad (gameObject);
		// Every instance starts from default data here, and Load in Start then overwrites it with
		// the saved file.
		NewData();
	}

	void Start () {
		Debug.Log("UpgradeManager initialize");
		Load();
	}

	/* +++++++++++ Cars ++++++++++++++ */
	public int getCarCount () {
		return GameManager.Instance.getVehicleCount();
	}

	public string getCarName (int index) {
		return carNames[index];
	}

	public string getCVName () {
		return carNames[data.currentVehicle];
	}

	public void CurrentVehicle (int index) {
		// Selecting the car that is already selected returns early, so the save file is not
		// rewritten.
		if (data.currentVehicle == index) {
			return;
		}
		data.currentVehicle = index;
		Save();
	}

	public int getCurrentVehicleIndex () {
		return data.currentVehicle;
	}

	public int getCVIndex () {
		return data.currentVehicle;
	}

	public int getMyCarID () {
		return data.currentVehicle;
	}

	public bool getVehiclePurchaseStatus (int index) {
		return data.purchased[index];
	}

	public bool getCurrentVehiclePurchaseStatus () {
		return data.purchased[data.currentVehicle];
	}

	public int getCurrentVehiclePrice () {
		return carPrices[data.currentVehicle];
	}

	public int getPurchaseCount () {
		// This counts the true flags, so with only the starting car owned it returns 1.
		return Array.FindAll(data.purchased, owned => owned).Length;
	}

	/* +++++++++++ Upgrades of the selected car ++++++++++++++ */
	public int getCVSpeed () {
		return data.speed[data.currentVehicle];
	}

	public int getCVArmor () {
		return data.armor[data.currentVehicle];
	}

	public int getCVFirepower () {
		return data.firepower[data.currentVehicle];
	}

	public int getCurrentMaxSpeed () {
		return maxSpeed[data.currentVehicle];
	}

	public int getCurrentMaxArmor () {
		return maxArmor[data.currentVehicle];
	}

	public int getCurrentMaxFirepower () {
		return maxFirepower[data.currentVehicle];
	}

	public int getSpeedPrice () {
		return Price(data.currentVehicle, data.speed);
	}

	public int getArmorPrice () {
		return Price(data.currentVehicle, data.armor);
	}

	public int getFirepowerPrice () {
		return Price(data.currentVehicle, data.firepower);
	}

	// skill is (int)UpgradeButton.CarSkill: speed, armor or firepower.
	public bool isMaxed (int skill) {
		// Levels and MaxLevels map skill to arrays, and any value other than speed or armor is
		// treated as firepower.
		return Levels(skill)[data.currentVehicle] >= MaxLevels(skill)[data.currentVehicle];
	}

	/* +++++++++++ Paint ++++++++++++++ */
	public int getCurrentVehiclePaint () {
		return data.paint[data.currentVehicle];
	}

	// Free: one step through GameManager's paints, wrapping around at both ends.
	public void Paint (int step) {
		int paints = GameManager.Instance.getTextureCount();
		// Adding paints before the modulo keeps a backward step in range: with 5 paints, stepping
		// -1 from 0 gives (0 - 1 + 5) % 5 = 4, and stepping +1 from 4 gives (4 + 1 + 5) % 5 = 0.
		data.paint[data.currentVehicle] = (data.paint[data.currentVehicle] + step + paints) % paints;
		Save();
	}

	/* +++++++++++ Purchases ++++++++++++++ */
	public bool CreditOK (int price) {
		// A stash exactly equal to the price counts as enough.
		return GameManager.Instance.getStashMoney() >= price;
	}

	public void Prepare (int skill) {
		preparedSkill = skill;
		// This copies the car selected right now, so the offer stays on that car even if the
		// selection changes before YES is pressed.
		preparedCar = data.currentVehicle;
	}

	public void PrepareCarPurchase (int carIndex) {
		// The vehicle value marks a car purchase, and both getPurchaseText and ConfirmPurchase
		// branch on it.
		preparedSkill = (int)UpgradeButton.CarSkill.vehicle;
		preparedCar = carIndex;
	}

	public string getPurchaseText () {
		if (preparedSkill == (int)UpgradeButton.CarSkill.vehicle) {
			return "BUY " + carNames[preparedCar].ToUpper() + " FOR $" + carPrices[preparedCar] + "?";
		}
		// The text shows the next level and its price: speed at level 2 on car 1 reads "TO LEVEL 3
		// FOR $900", because Price gives 300 * (2 + 1).
		return "UPGRADE " + ((UpgradeButton.CarSkill)preparedSkill).ToString().ToUpper() + " OF " + carNames[preparedCar].ToUpper()
			+ " TO LEVEL " + (Levels(preparedSkill)[preparedCar] + 1) + " FOR $" + Price(preparedCar, Levels(preparedSkill)) + "?";
	}

	// The popup's YES: pays through GameManager.SpendMoney, then raises the level or marks the car owned.
	public void ConfirmPurchase () {
		bool car = preparedSkill == (int)UpgradeButton.CarSkill.vehicle;
		// The price is worked out before the level is raised, so the amount charged matches the
		// price the popup showed.
		int price = car ? carPrices[preparedCar] : Price(preparedCar, Levels(preparedSkill));
		// Ownership and the maximum level are checked again here, so a car already owned or a
		// skill already maxed is refused even after the popup was shown.
		bool available = car ? !data.purchased[preparedCar] : Levels(preparedSkill)[preparedCar] < MaxLevels(preparedSkill)[preparedCar];
		if (available && CreditOK(price)) {
			GameManager.Instance.SpendMoney(price);
			if (car) {
				data.purchased[preparedCar] = true;
			} else {
				Levels(preparedSkill)[preparedCar]++;
			}
			Save();
		} else {
			Debug.Log("UpgradeManager: purchase refused");
		}
		// This line runs on both the paid path and the refused path.
		ValuesChanged(true);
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
	public void UpdateMileage (int meters) {
		// The meters are added both to this car's odometer and to GameManager's own total.
		data.mileage[data.currentVehicle] += meters;
		GameManager.Instance.UpdateMileage(meters);
		Save();
	}

	public int getCurrentMileage () {
		return data.mileage[data.currentVehicle];
	}

	int Price (int car, int[] levels) {
		// For example, car 4 has a priceStep of 750, so level 0 costs 750 to raise and level 2
		// costs 750 * 3 = 2250.
		return priceStep[car] * (levels[car] + 1);
	}

	int[] Levels (int skill) {
		switch ((UpgradeButton.CarSkill)skill) {
			case UpgradeButton.CarSkill.speed: return data.speed;
			case UpgradeButton.CarSkill.armor: return data.armor;
			// The default branch catches firepower and every other value, vehicle included.
			default: return data.firepower;
		}
	}

	int[] MaxLevels (int skill) {
		switch ((UpgradeButton.CarSkill)skill) {
			case UpgradeButton.CarSkill.speed: return maxSpeed;
			case UpgradeButton.CarSkill.armor: return maxArmor;
			default: return maxFirepower;
		}
	}

	/* +++++++++++ Saving ++++++++++++++ */
	void NewData () {
		int cars = carNames.Length;
		data = new UpgradeData ();
		data.purchased = new bool[cars];
		// Only car 0 starts owned, and all levels, paints and mileage start at 0.
		data.purchased[0] = true;
		data.speed = new int[cars];
		data.armor = new int[cars];
		data.firepower = new int[cars];
		data.paint = new int[cars];
		data.mileage = new int[cars];
	}

	void Save () {
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create replaces any earlier save completely.
		FileStream file = File.Create (Application.persistentDataPath + "/upgradeInfo.dat");
		bf.Serialize (file, data);
		file.Close ();
	}

	void Load () {
		if (File.Exists (Application.persistentDataPath + "/upgradeInfo.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/upgradeInfo.dat", FileMode.Open);
			try {
				// The loaded object replaces data completely, array lengths included, and the
				// finally block closes the file even if Deserialize throws, though the exception
				// still leaves Load and Start.
				data = (UpgradeData)bf.Deserialize (file);
			} finally {
				file.Close ();
			}
		}
	}

	public void Delete () {
		Debug.Log("DELETE ../upgradeInfo.dat");
		if (File.Exists (Application.persistentDataPath + "/upgradeInfo.dat")) {
			File.Delete (Application.persistentDataPath + "/upgradeInfo.dat");
		}
		// The in-memory data goes back to the defaults without being written, so no file exists
		// until the next Save creates one.
		NewData();
	}
}
