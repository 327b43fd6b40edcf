/*
 * Plays rounds of the "peaks" level end to end through the game's own managers. Each test starts
 * the engine at "testdrive" with the Inspector values from Managers, enters peaks through the
 * loading screen, then acts as a player by moving the car onto places and reporting the contacts
 * to the host. The helpers share state only through the engine and the GameManager,
 * ChallengeManager and UpgradeManager instances, so StartRound or EnterPeaks must run before
 * PickUpCash, Rob, Reach or EscapeToResults, which find level objects by name. Tests that check
 * the save reset the host, point it at the same data folder and start again, so the values read
 * back come from that folder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J2, J6, J8, J9, J10: a round of "peaks" from the loading screen to the results, as a player plays it.
public class RoundTests {
	[Fact]
	public void LoadingSceneSpawnsTheChosenCarWithItsUpgrades() {
		Play.Fresh();
		Play.Start("testdrive", Managers);
		// CurrentVehicle(1) picks the pickup, the second car in Managers with 180 km/h, and each
		// Prepare is followed by ConfirmPurchase before the next. The checks then expect the
		// spawned car's topSpeedKMH to hold 180 / 3.6 = 50 and its hitpoints to be 4.
		GameManager.Instance.GainMoney(2000);
		UpgradeManager.Instance.CurrentVehicle(1);
		UpgradeManager.Instance.PrepareCarPurchase(1);
		UpgradeManager.Instance.ConfirmPurchase();
		UpgradeManager.Instance.Prepare((int)UpgradeButton.CarSkill.armor);
		UpgradeManager.Instance.ConfirmPurchase();

		PC car = EnterPeaks();

		Assert.Equal("peaks", SceneManager.GetActiveScene().name);
		Assert.Same(GameManager.Instance.player, car.gameObject);
		Assert.Equal(new Vector3(5f, 0.03f, 5f), car.transform.position);
		Assert.Equal(180f / 3.6f, car.carCtrl.topSpeedKMH, 3);
		Assert.Equal(4, car.hp.hp);
		Assert.Equal(4f, GameManager.Instance.maxHitpoints);
		Assert.Equal(GameManager.GamePhase.Freeride, GameManager.Instance.currentPhase);
		Assert.Equal("0/2", GameManager.Instance.strRobberies());
		Assert.Empty(Host.Errors);
	}

	// The kiosk's crew, called off when the bank's boards, is back after its spot's cooldown for a second robbery.
	[Fact]
	public void CrewDeliveredToTheHeistGoalPaysAndCountsTheRobbery() {
		PC car = StartRound();

		int crew = Rob(car, "Bank");
		GameObject goal = GameObject.Find("HeistGoal");
		Assert.Equal(new Vector3(0f, 0f, 150f), goal.transform.position);
		// The game draws the crew size, so the test only bounds it and expects 40 per member: a
		// crew of 3 pays 120.
		Assert.InRange(crew, 2, 5);
		Reach(car, goal.GetComponent<Collider>());

		Assert.Equal(40 * crew, GameManager.Instance.currentMoney);
		Assert.Equal(1f, GameManager.Instance.moneyMultiplier);
		Assert.Equal("1/2", GameManager.Instance.strRobberies());
		Assert.False(GameManager.Instance.playerCarPopulated);
		Assert.Null(GameObject.Find("Kiosk"));

		// Ten seconds equals the cooldown of 10 that Peaks gives each RobberySpot.
		Host.Seconds(10);
		crew += Rob(car, "Kiosk");
		// The first goal stood at Main Street (z 150) and this one at Harbour (z -1100), the two
		// Finish-tagged places in Peaks.
		Assert.Equal(new Vector3(0f, 0f, -1100f), goal.transform.position);
		Reach(car, goal.GetComponent<Collider>());
		Assert.Equal(40 * crew, GameManager.Instance.currentMoney);
		Assert.Equal("2/2", GameManager.Instance.strRobberies());
		Assert.Empty(Host.Errors);
	}

	// J9: a level whose truck spawns the player starts its round, and the truck takes the loot home.
	[Fact]
	public void TruckSpawnedRoundStartsAndTheTruckTakesTheLootHome() {
		Play.Fresh();
		Play.Start("testdrive", Managers);
		Play.EnterLevel("peaks", () => Peaks(true));
		PC car = GameManager.Instance.player.GetComponent<PC>();
		Assert.Equal(GameManager.GamePhase.Freeride, GameManager.Instance.currentPhase);

		// The truck stands where the car spawned, so reaching it with the cash ends the round, and
		// the stash must equal what was picked up.
		int cash = PickUpCash(car);
		Reach(car, Place("Truck"));
		Assert.True(GameManager.Instance.win);
		Assert.Equal(cash, GameManager.Instance.getStashMoney());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CopsAroundASlowPlayerBustHimAndHalfTheCashIsKept() {
		PC car = StartRound();
		int cash = PickUpCash(car);
		// Three Enemy-tagged boxes, 2.5 units to the left, right and front of the car, surround it
		// while it stands still.
		foreach (Vector3 side in new[] { Vector3.left, Vector3.right, Vector3.forward })
			Thing("Cop", car.transform.position + side * 2.5f, Vector3.one, "Enemy");

		// The arrest, then the results title after the restart delay.
		Host.Seconds(13);

		Assert.True(GameManager.Instance.gameOver);
		int stash = GameManager.Instance.getStashMoney();
		// Both roundings of half are accepted: cash 100 gives bounds 50 and 50, cash 101 gives 50
		// and 51.
		Assert.InRange(stash, cash / 2, (cash + 1) / 2);
		// The ratio is the stash over the chase time, truncated to an int; for example, 50 over
		// 12.5 s gives 4.
		Assert.Equal((int)(stash / GameManager.Instance.getChaseTime()), GameManager.Instance.maps["peaks"].thisRoundRatio);
		Assert.Equal("BUSTED!", Object.FindObjectOfType<WinResultTitle>().myText.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EscapingHomeBanksTheCashAndSavesIt() {
		string dir = Play.Fresh();
		PC car = StartRound(false);
		int cash = PickUpCash(car);

		Reach(car, Place("Safezone"));
		Assert.True(GameManager.Instance.playerOnSafezone);
		Reach(car, Place("Home"));
		Host.Seconds(5);

		Assert.True(GameManager.Instance.win);
		Assert.Equal(cash, GameManager.Instance.getStashMoney());
		Assert.Equal("ESCAPED!", Object.FindObjectOfType<WinResultTitle>().myText.text);
		Assert.Empty(Host.Errors);
		// The second start reads the save from the same folder, so the stash has to survive it.
		Host.Reset();
		Host.dataPath = dir;
		Play.Start("testdrive", Managers);
		Assert.Equal(cash, GameManager.Instance.getStashMoney());
	}

	// A round with the compass and an 11 s chase wins neither Pathfinder nor QuickRun; the next, quick one without it
	// wins both.
	[Fact]
	public void ResultsButtonRecordsListsAndSavesTheChallengesWon() {
		string dir = Play.Fresh();
		PC car = StartRound(false);
		// E is held for just one step.
		Host.SetKey(KeyCode.E, true);
		Host.Step();
		Host.SetKey(KeyCode.E, false);
		PickUpCash(car);
		Host.Seconds(11);
		EscapeToResults(car);
		// After the first round only these three are won, in this order.
		Assert.Equal(new[] { "peaks;No Bullets Shot", "peaks;Untouchable", "peaks;Small Time Crook" }, ChallengeManager.Instance.achievements);

		// EnterPeaks without Fresh keeps the money and the challenges from the first round.
		car = EnterPeaks();
		PickUpCash(car);
		EscapeToResults(car);

		Assert.Equal(GameManager.GamePhase.WinResult, GameManager.Instance.currentPhase);
		string[] won = { "peaks;No Bullets Shot", "peaks;Untouchable", "peaks;Small Time Crook", "peaks;QuickRun", "peaks;Pathfinder" };
		Assert.Equal(won, ChallengeManager.Instance.achievements);
		// Calling QuickRun again must not add it a second time.
		ChallengeManager.Instance.QuickRun();
		Assert.Equal(won, ChallengeManager.Instance.achievements);
		string list = ChallengeManager.Instance.ListAll();
		// Five won out of ten challenges shows as 50%.
		Assert.StartsWith("COMPLETED: 5/10 - 50%", list);
		Assert.Contains("Untouchable: \tTrue", list);
		Assert.Contains("Homerun: \tFalse", list);
		Assert.Empty(Host.Errors);
		Host.Reset();
		Host.dataPath = dir;
		Play.Start("testdrive", Managers);
		Assert.Equal(won, ChallengeManager.Instance.achievements);
	}

	// --- the round: the game started, the level chosen, the loading screen passed with Space ---

	static PC StartRound(bool fresh = true) {
		// Tests that restart from their own data folder call Fresh themselves and pass false, so
		// the folder they hold is the one in use.
		if (fresh) Play.Fresh();
		Play.Start("testdrive", Managers);
		return EnterPeaks();
	}

	static PC EnterPeaks() {
		Play.EnterLevel("peaks", () => Peaks(false));
		return GameManager.Instance.player.GetComponent<PC>();
	}

	// The cash lying on the road, picked up once it has warmed up; the pickup alerts the cops.
	static int PickUpCash(PC car) {
		Host.Seconds(1.5f);
		Host.Collide(Place("Cash"), car.GetComponent<BoxCollider>(), Vector3.forward * 5f);
		Host.Step();
		// The chase status confirms that the pickup alerted the cops. The money returned is what
		// the tests later compare the stash with.
		Assert.True(GameManager.Instance.getChaseStatus());
		return GameManager.Instance.currentMoney;
	}

	// The player, on foot beside the named bag's spot, calls its crew, who board; returns the crew's size.
	static int Rob(PC car, string bag) {
		// The car is put 5 units to the side of the bag and 15 behind it, then the bag's trigger
		// is reported.
		car.transform.position = GameObject.Find(bag).transform.position + new Vector3(5f, 0f, -15f);
		Host.Trigger(Place(bag), car.GetComponent<BoxCollider>());
		// Three seconds give the crew time to board before the check.
		Host.Seconds(3);
		Assert.True(GameManager.Instance.playerCarPopulated);
		return GameManager.Instance.getCrewCount();
	}

	// Safe zone, home, and the results with Return.
	static void EscapeToResults(PC car) {
		Reach(car, Place("Safezone"));
		Reach(car, Place("Home"));
		Host.Seconds(3);
		Host.SetKey(KeyCode.Return, true);
		Host.Step();
		Host.SetKey(KeyCode.Return, false);
	}

	// The player drives into a place; physics reports the contact.
	static void Reach(PC car, Collider place) {
		// The car is moved first, so that it stands at the place when its trigger is reported, and
		// one step lets the game react.
		car.transform.position = place.transform.position;
		Host.Trigger(place, car.GetComponent<BoxCollider>());
		Host.Step();
	}

	static Collider Place(string name) { return GameObject.Find(name).GetComponent<Collider>(); }

	// --- the Inspector values of the managers and the scenes ---

	static void Managers(GameObject prefab) {
		GameManager manager = prefab.GetComponent<GameManager>();
		// Index 0 is the sedan at 150 km/h and index 1 the pickup at 180 km/h.
		manager.vehicles = new[] { Car("sedan", 150f), Car("pickup", 180f) };
		manager.heistGoalPrefab = Host.Prefab("HeistGoalPrefab", goal => {
			goal.AddComponent<BoxCollider>().isTrigger = true;
			goal.AddComponent<HeistGoal>();
		});
	}

	// A player car with the cops' catch meter.
	static GameObject Car(string name, float topSpeedKMH) {
		// The wheels are bare WheelCollider parts placed at the positions PlayerCar passes in.
		return Play.PlayerCar(name, (car, drive, at) => Part<WheelCollider>(car, at), car => {
			car.GetComponent<CarControl>().topSpeedKMH = topSpeedKMH;
			car.AddComponent<PoliceArrest>().arrestSymbol = Host.Prefab("ArrestSymbol");
			CompassHome compass = car.AddComponent<CompassHome>();
			compass.obuHimaan = Host.Prefab("Arrow");
			compass.tekstiHimaan = Host.Prefab("Distance", text => text.AddComponent<TextMesh>());
		});
	}

	static T Part<T>(GameObject car, Vector3 at) where T : Component {
		GameObject part = Host.Prefab(typeof(T).Name);
		part.transform.parent = car.transform;
		part.transform.localPosition = at;
		return part.AddComponent<T>();
	}

	// The level, its player spawned by PlayerSpawn2 at the respawn spot or by the truck.
	static void Peaks(bool truck) {
		GameObject ground = Thing("Ground", Vector3.zero, new Vector3(2000f, 1f, 2000f), "Ground");
		ground.layer = 15;
		ground.GetComponent<BoxCollider>().center = Vector3.down * 0.5f;
		Thing("Respawn", new Vector3(5f, 0f, 5f), Vector3.one, "Respawn").GetComponent<Collider>().enabled = false;
		// The spawn wakes before the bags, which look for the player when they wake.
		if (truck) {
			// The truck's trigger box stands on the Respawn spot, and its back and autopilot
			// target are both its own transform.
			PlayerSpawn spawn = Thing("Truck", new Vector3(5f, 0f, 5f), Vector3.one * 6f, "Untagged", true).AddComponent<PlayerSpawn>();
			spawn.playerVehicles = GameManager.Instance.vehicles;
			spawn.backOfTruck = spawn.autoPilotTarget = spawn.transform;
		} else new GameObject("PlayerSpawn").AddComponent<PlayerSpawn2>();
		GUIPooler texts = new GameObject("GUIPooler").AddComponent<GUIPooler>();
		texts.smallText = FloatingText();
		texts.largeText = FloatingText();
		GameObject robber = Host.Prefab("Robber", r => {
			Robber man = r.AddComponent<Robber>();
			man.anim = r.AddComponent<Animation>();
			man.rb = r.AddComponent<Rigidbody>();
		});
		// The Bank at z 20 and the Kiosk at z -600 each sit under their own RobberySpot with a
		// cooldown of 10 and share one Robber prefab.
		foreach (GameObject bag in new[] { Thing("Bank", new Vector3(0f, 0f, 20f), Vector3.one * 16f, "Untagged", true), Thing("Kiosk", new Vector3(0f, 0f, -600f), Vector3.one * 16f, "Untagged", true) }) {
			RobberySpot robbery = new GameObject(bag.name + " spot").AddComponent<RobberySpot>();
			robbery.cooldown = 10f;
			bag.transform.parent = robbery.transform;
			bag.AddComponent<MoneyBag>().robber = robber;
		}
		Thing("Main Street", new Vector3(0f, 0f, 150f), Vector3.one, "Finish").AddComponent<MyName>().setManually = true;
		Thing("Harbour", new Vector3(0f, 0f, -1100f), Vector3.one, "Finish").AddComponent<MyName>().setManually = true;
		// The cash lies 20 units behind the spawn and is worth 100.
		Thing("Cash", new Vector3(0f, 0.5f, -20f), Vector3.one).AddComponent<CollectableValue>().value = 100;
		// The safe zone is 40 units wide at x 300, with its single start spot at its centre; Home
		// lies 30 units further along x.
		GameObject safezone = Thing("Safezone", new Vector3(300f, 0f, 0f), Vector3.one * 40f, "Untagged", true);
		Transform spot = new GameObject("safeZone").transform;
		spot.position = safezone.transform.position;
		safezone.AddComponent<moneySafezone>().startspots = new[] { spot };
		Thing("Home", new Vector3(330f, 0f, 0f), Vector3.one * 10f, "Untagged", true).AddComponent<moneyHome>();
		new GameObject("Title").AddComponent<WinResultTitle>().myText = new GameObject("TitleText").AddComponent<TextMesh>();
		new GameObject("ButtonBusted").AddComponent<ButtonBusted>();
	}

	/// <summary>
	/// Every named object gets a box collider of the given size, solid unless trigger is set.
	/// </summary>
	static GameObject Thing(string name, Vector3 at, Vector3 size, string tag = "Untagged", bool trigger = false) {
		GameObject thing = new GameObject(name) { tag = tag };
		thing.transform.position = at;
		BoxCollider box = thing.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return thing;
	}

	static GameObject FloatingText() {
		// Each floating text prefab points its ShowText at the TextMesh on the same object.
		return Host.Prefab("Text", text => text.AddComponent<ShowText>().myText = text.AddComponent<TextMesh>());
	}
}
