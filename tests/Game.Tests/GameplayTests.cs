/*
 * Plays whole rounds of the "peaks" level through the Host and Play helpers and checks what a
 * player would see and feel. Each test calls Round, which starts "testdrive" with a GameManager
 * prefab given the car, explosion, fire and bullet prefabs, then enters "peaks", whose scene Peaks
 * builds from Targets, Police and Streets. The tests feed keys, axes, pad triggers, the mouse,
 * collisions and triggers through Host and advance the game with Host.Step or Host.Seconds before
 * asserting on component state. Spawned objects are found through Live by their "(Clone)" name.
 * Each test ends with NoErrors, so any error Host has collected fails it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

// J3, J4, J5, J7, J17: a round of "peaks" played as a player plays it: driving, shooting, loot, the chase, the streets.
public class GameplayTests {
	/// <summary>
	/// Takes the car through a launch with both triggers, a boosted right turn, handbrake and skid,
	/// braking, pad throttle, and a fall onto the cliff that ends the round.
	/// </summary>
	[Fact]
	public void DrivingInputSteersDrivesBoostsHandbrakesSkidsAndReportsTheMileage() {
		PC car = Round();
		CarControl drive = car.carCtrl;
		WheelCollider front = drive.axleInfos[0].leftWheel, rear = drive.axleInfos[1].rightWheel;
		// Both pad triggers held at the start spin the wheels: the front grip drops, and comes back once the car is away.
		InputDevice pad = InputManager.ActiveDevice = new InputDevice("XBox");
		pad.RightTrigger.SetValue(1f);
		pad.LeftTrigger.SetValue(1f);
		Host.Seconds(1.5f);
		// With both triggers held for 1.5 s, the front forward grip must be below 0.45. Once the
		// left trigger is released, it must be back at exactly 1.
		Assert.True(front.forwardFriction.stiffness < 0.45f);
		pad.LeftTrigger.SetValue(0f);
		Host.Seconds(1.5f);
		Assert.Equal(1f, front.forwardFriction.stiffness);
		pad.RightTrigger.SetValue(0f);

		// The start z is kept so that one second of W, with boost and full right steering, must
		// move the car more than 3 units forward.
		float z = car.transform.position.z;
		Host.SetKey(KeyCode.W, true);
		// LeftShift is the boost key here: drive.boost must be true afterwards and the boost meter
		// at 0 to three decimals.
		Host.SetKey(KeyCode.LeftShift, true);
		Host.SetAxis("Horizontal", 1f);
		Host.Seconds(1);

		Assert.True(drive.boost);
		// Car sets maxSteeringAngle to 25, so a full Horizontal axis of 1 should give a steer
		// angle near 25, hence the 20 to 30 range.
		Assert.InRange(front.steerAngle, 20f, 30f);
		// The rear wheel must get more motor torque than the front one, and the front one must
		// still get some.
		Assert.True(rear.motorTorque > front.motorTorque && front.motorTorque > 0f);
		Assert.Equal(0f, GameManager.Instance.boostMeter, 3);
		Assert.True(car.transform.position.z > z + 3f);

		// Space is the handbrake: two frames later the rear wheel must hold a brake torque of 120
		// and its sideways grip must have fallen to 0.4.
		Host.SetKey(KeyCode.Space, true);
		Host.Step(2);
		Assert.Equal(120f, rear.brakeTorque, 3);
		Assert.Equal(0.4f, rear.sidewaysFriction.stiffness, 3);
		// A slip of 0.8 forced on the rear wheel for three frames must leave at least one live
		// SkidMark clone.
		Host.SetWheelSlip(rear, 0f, 0.8f);
		Host.Step(3);
		Assert.NotEmpty(Live("SkidMark"));
		// The next mark is a pooled one, refilled in its own mesh.
		GameObject mark = SkidPooler.current.GetPooledObject();
		Mesh mesh = mark.GetComponent<MeshFilter>().mesh;
		Host.Step();
		Assert.True(mark.activeSelf);
		// Assert.Same compares references, so a mesh replaced by a new one would fail here.
		Assert.Same(mesh, mark.GetComponent<MeshFilter>().mesh);

		// Swapping W for S must give a full brake with no throttle, so the rear wheel gets no
		// motor torque.
		Host.SetKey(KeyCode.W, false);
		Host.SetKey(KeyCode.S, true);
		Host.Step(2);
		Assert.Equal(1f, drive.brake);
		Assert.Equal(0f, drive.accel);
		Assert.Equal(0f, rear.motorTorque);
		// The pad's right trigger passes its 0.7 straight to accel, even though S is still held.
		pad.RightTrigger.SetValue(0.7f);
		Host.Step(2);
		Assert.Equal(0.7f, drive.accel);

		// The distance from the world origin, taken before the cliff, is what the mileage must
		// match, within 1 below and 2 above.
		float distance = Vector3.Distance(car.transform.position, Vector3.zero);
		// Touching the Cliff collider, which Peaks puts on layer 17, must end the round within two
		// frames.
		Host.Trigger(Place("Cliff"), car.GetComponent<BoxCollider>());
		Host.Step(2);
		Assert.True(GameManager.Instance.gameOver);
		Assert.InRange(UpgradeManager.Instance.getCurrentMileage(), distance - 1f, distance + 2f);
		// The same mileage must also be stored on the "peaks" entry of the manager's maps.
		Assert.Equal(UpgradeManager.Instance.getCurrentMileage(), GameManager.Instance.maps["peaks"].mileage);
		NoErrors();
	}

	[Fact]
	public void MouseFireShootsATargetDeadIntoCashAndARamBreaksACrate() {
		PC car = Round();
		Hitpoints van = GameObject.Find("Van").GetComponent<Hitpoints>();
		GameObject crate = GameObject.Find("Crate");
		// The point (640, 360) is the centre of the stub's default 1280 x 720 screen. The overhead
		// camera looks straight down onto the van there.
		Host.SetMousePosition(new Vector3(640f, 360f, 0f));
		Host.SetMouseButton(0, true);
		Host.Seconds(0.2f);
		// The van starts with 2 hit points, set in Targets. After 0.2 s one shot has landed,
		// leaving 1 and a single Hit clone.
		Assert.Equal(1, van.hp);
		Assert.Single(Live("Hit"));

		Host.Seconds(0.5f);
		// By 0.7 s the second hit has killed the van: it is switched off, one Blast clone is live,
		// and its giveMoney flag has dropped five active cash clones.
		Assert.False(van.gameObject.activeSelf);
		Assert.Single(Live("Blast"));
		Assert.Equal(5, Live("Cash").Count(cash => cash.activeSelf));

		// A collision at 15 along x breaks the one-hit-point crate, a large fiery Breakable, which
		// adds the second Blast.
		Host.Collide(crate.GetComponent<Collider>(), car.GetComponent<BoxCollider>(), Vector3.right * 15f);
		Assert.False(crate.activeSelf);
		Assert.Equal(2, Live("Blast").Length);

		// Each shot spends a round, 30 at 0.5 s a shot; the empty gun fires nothing until its 2 s reload has refilled it.
		Host.Seconds(15f);
		// By 15.7 s, at 0.5 s a shot, all 30 rounds are spent.
		Assert.Equal(0, car.gunCtrl.magazine);
		Host.Seconds(1f);
		// One second into the reload, currentBullets still reads 0.
		Assert.Equal(0, GameManager.Instance.currentBullets);
		Host.Seconds(1f);
		// Two seconds after the magazine emptied, it is full again. The 28 to 29 range allows for
		// the one or two shots fired since the refill.
		Assert.InRange(car.gunCtrl.magazine, 28, 29);
		NoErrors();

		// A car made without a crosshair still aims while the mouse is held.
		car = Round(false);
		// Round runs Play.Fresh again, so this second car is built in a new round without a
		// crosshair prefab.
		Host.SetMousePosition(new Vector3(640f, 360f, 0f));
		Host.SetMouseButton(0, true);
		Host.Step(2);
		Assert.Equal(1f, car.gunCtrl.aimX);
		NoErrors();
	}

	[Fact]
	public void RammedCashTruckScattersLootThatIsCountedShownAlertsCopsAndLeaksInTheChase() {
		PC car = Round();
		Collider body = car.GetComponent<BoxCollider>();
		Host.Seconds(1f);
		// The truck is rammed at 40 backwards. Its Wreck replacement carries a MoneyExplosion of
		// value 4, matching the four cash clones expected 1.5 s later.
		Host.Collide(Place("Truck"), body, Vector3.back * 40f);
		Host.Seconds(1.5f);
		CollectableValue[] loot = Live("Cash").Select(cash => cash.GetComponent<CollectableValue>()).ToArray();
		Assert.Equal(4, loot.Length);

		// The text pool holds three texts: the fourth pickup is counted without one.
		foreach (CollectableValue cash in loot) Host.Collide(cash.GetComponent<Collider>(), body, Vector3.zero);
		int sum = loot.Sum(cash => cash.value);
		// Each pickup adds its own CollectableValue to currentMoney. The sum is read from the live
		// clones rather than assumed from the prefab's 30.
		Assert.Equal(sum, GameManager.Instance.currentMoney);
		Assert.Equal(loot.Take(3).Select(cash => "$" + cash.value), Play.All<ShowText>().Select(text => text.myText.text));
		// The pickups alone put the round into the Chase phase, because the wreck was set not to
		// alert cops.
		Assert.Equal(GameManager.GamePhase.Chase, GameManager.Instance.currentPhase);
		Assert.Empty(Live("Cash"));

		Host.Seconds(2f);
		// During the chase, LoseMoney must have taken exactly 2 off the total after 2 s.
		Assert.Equal(sum - 2, GameManager.Instance.currentMoney);
		NoErrors();
	}

	[Fact]
	public void RammedCopStartsAChaseThatGunnersSirensSpawnsAndTheHelicopterJoin() {
		PC car = Round();
		Transform heli = GameObject.Find("Helicopter").transform, blue = GameObject.Find("Blue").transform;
		GunControl gunner = GameObject.Find("Gunner").GetComponent<Shooting>().gunCtrl;
		// After 5.5 s there is one WalkerCop, between z 20 and 29.9, which puts it near SpawnA at
		// z 30. The near chase spawnpoint must report ready.
		Host.Seconds(5.5f);
		WalkerCop cop = Play.All<WalkerCop>().Single();
		Assert.InRange(cop.transform.position.z, 20f, 29.9f);
		Assert.True(GameObject.Find("NearSpawnpoint").GetComponent<ChaseSpawnpoint>().ready);
		// FarSpawnpoint, placed at z -500 in Police, must by now have been moved to within 30 of
		// the origin.
		Assert.InRange(GameObject.Find("FarSpawnpoint").transform.position.magnitude, 0f, 30f);
		// Before the chase the sleeping gunner does not aim, and the siren's blue light keeps a
		// scale of one.
		Assert.Equal(0f, gunner.aimX);
		Assert.Equal(Vector3.one, blue.localScale);

		Host.Seconds(2f);
		// Two seconds later the cop must have walked to between z 0 and 2.1.
		Assert.InRange(cop.transform.position.z, 0f, 2.1f);
		// Ramming the cop must start the chase, leave one Ragdoll clone, wake the gunner to aim
		// forward and change the blue light's scale. The helicopter has not yet left (0, 20, -30).
		Host.Collide(cop.GetComponent<Collider>(), car.GetComponent<BoxCollider>(), Vector3.back * 5f);
		Host.Step(2);
		Assert.Equal(GameManager.GamePhase.Chase, GameManager.Instance.currentPhase);
		Assert.Single(Live("Ragdoll"));
		Assert.Equal(1f, gunner.aimX);
		Assert.InRange(gunner.relativePos.z, 0.99f, 1f);
		Assert.NotEqual(Vector3.one, blue.localScale);
		Assert.Equal(new Vector3(0f, 20f, -30f), heli.position);

		// Twelve seconds into the chase, the helicopter must be active, within 5 to 20 of the car,
		// and firing HeliBullet clones and missiles.
		Host.Seconds(12f);
		Assert.True(GameManager.Instance.helicopters);
		Assert.InRange(Vector3.Distance(heli.position, car.transform.position), 5f, 20f);
		Assert.NotEmpty(Live("HeliBullet"));
		Missile missile = Play.All<Missile>().Last();
		// The newest missile falls under gravity at first. After 0.4 s gravity is off and its
		// smoke emits at a rate of 20.
		Assert.True(missile.rb.useGravity);
		Host.Seconds(0.4f);
		Assert.False(missile.rb.useGravity);
		Assert.Equal(20f, missile.mySmoke.GetEmissionRate());
		Host.Seconds(2f);
		// The missile is set to home at speed 30 in Police. Two seconds on, it must move faster
		// than 20 with its nose pointing down.
		Assert.True(missile.rb.velocity.magnitude > 20f && missile.transform.forward.y < -0.1f);
		NoErrors();
	}

	[Fact]
	public void WalkerWalksTheWaypointsRunsWhenAlertedAndARamMakesARagdollThatCostsMoney() {
		PC car = Round();
		Walker walker = Play.All<Walker>().Single();
		UnityEngine.AI.NavMeshAgent legs = walker.navigator;
		// The walker first heads for the first waypoint made in Streets. After 5 s it heads for
		// the second, at a walking speed near 2.8.
		Assert.Equal(new Vector3(-8f, 0f, -20f), legs.destination);
		Host.Seconds(5f);
		Assert.Equal(new Vector3(-20f, 0f, -20f), legs.destination);
		Assert.InRange(legs.speed, 2.8f, 2.9f);
		// The 70 wallet is picked up before money is read, so the 50 loss below is measured from
		// the total after the pickup.
		Host.Collide(Place("Wallet"), car.GetComponent<BoxCollider>(), Vector3.zero);
		int money = GameManager.Instance.currentMoney;

		// The crate's Blast clone carries Alert, added in Round. Half a second later the walker
		// must run at 11 to 12.
		Host.Collide(Place("Crate"), car.GetComponent<BoxCollider>(), Vector3.right * 15f);
		Host.Seconds(0.5f);
		Assert.InRange(legs.speed, 11f, 12f);
		// Ramming the walker swaps it for one Ragdoll clone, costs 50 and starts the chase.
		Host.Collide(walker.GetComponent<Collider>(), car.GetComponent<BoxCollider>(), Vector3.right * 5f);
		Assert.False(walker.gameObject.activeSelf);
		Assert.Single(Live("Ragdoll"));
		Assert.Equal(money - 50, GameManager.Instance.currentMoney);
		Assert.True(GameManager.Instance.getChaseStatus());
		NoErrors();
	}

	[Fact]
	public void TrafficPathGetsWaypointsAndCarsThatTheyPassOnAndAnAgentDrivesItsSplineToTheEnd() {
		Round();
		// CivilianPathCreator must lay 19 markers along Nodes(100, 205). All of them must sit at y
		// 0, on layer 15 ground, though the nodes are 2 above it.
		PathAgent1 agent = Play.All<PathAgent1>().Single();
		GameObject[] markers = Play.All<Waypoint>().Select(w => w.gameObject).OrderBy(m => m.transform.position.z).ToArray();
		Assert.Equal(19, markers.Length);
		Assert.All(markers, m => Assert.Equal(0f, m.transform.position.y, 3));
		// The marker farthest along z teleports cars back to the first one, closing the loop.
		Waypoint last = markers[18].GetComponent<Waypoint>();
		Assert.True(last.teleport && last.nextTarget == markers[0].transform);
		// The three traffic cars are named civilian_1 to civilian_3. The second starts aimed at
		// marker 8; after 3 s the first must aim at marker 2.
		Civilian[] cars = Play.All<Civilian>().OrderBy(c => c.name).ToArray();
		Assert.Equal(new[] { "civilian_1", "civilian_2", "civilian_3" }, cars.Select(c => c.name));
		Assert.Equal(markers[8].transform, cars[1].target);
		Host.Seconds(3f);
		Assert.Equal(markers[2].transform, cars[0].target);
		// The agent car, placed at x 200 with its own path, must drive along z while keeping x at
		// 200.
		Assert.InRange(agent.transform.position.z, 10f, 30f);
		Assert.Equal(200f, agent.transform.position.x, 1);

		Host.Seconds(4f);
		// After 7 s in all, the agent must be switched off between z 40 and 60, near the end of
		// its 60 path.
		Assert.False(agent.gameObject.activeSelf);
		Assert.InRange(agent.transform.position.z, 40f, 60f);
		NoErrors();
	}

	// --- the round: the game started, "peaks" chosen, the loading screen passed with Space ---

	static PC Round(bool crosshair = true) {
		Play.Fresh();
		// Before the game starts, the callback edits the GameManager prefab: one player car,
		// explosions Hit, Hit and an alerting Blast, fire, and the player and helicopter bullet
		// prefabs.
		Play.Start("testdrive", prefab => {
			GameManager manager = prefab.GetComponent<GameManager>();
			manager.vehicles = new[] { Car(crosshair) };
			manager.explosion = new[] { Host.Prefab("Hit"), Host.Prefab("Hit"), Host.Prefab("Blast", blast => blast.AddComponent<Alert>()) };
			manager.mediumFire = Host.Prefab("Fire");
			manager.playerBullets = new[] { Host.Prefab("Bullet", bullet => bullet.AddComponent<ExplosionDamage>()) };
			manager.helicopterBullets = new[] { Host.Prefab("HeliBullet") };
		});
		// Peaks builds the scene as "peaks" is entered. The car under test is the manager's player
		// afterwards.
		Play.EnterLevel("peaks", Peaks);
		return GameManager.Instance.player.GetComponent<PC>();
	}

	/// <summary>
	/// The tests rely on these layers: 15 for the ground, which the traffic path and agent find
	/// with the mask 1 &lt;&lt; 15; 17 for the cliff that ends the round; and 12 for the van and
	/// the walker.
	/// </summary>
	static void Peaks() {
		new GameObject("Preloader").AddComponent<Preloader>();
		GameObject ground = Thing("Ground", Vector3.down * 0.5f, new Vector3(2000f, 1f, 2000f), "Ground");
		ground.layer = 15;
		Thing("Cliff", new Vector3(0f, 0f, -50f), Vector3.one * 10f).layer = 17;
		new GameObject("Respawn") { tag = "Respawn" };
		new GameObject("PlayerSpawn").AddComponent<PlayerSpawn2>();
		SkidPooler skids = new GameObject("SkidPooler").AddComponent<SkidPooler>();
		// SkidMark clones need a MeshFilter, whose mesh the pooled-mark check compares.
		skids.skidMark = Host.Prefab("SkidMark", mark => { mark.AddComponent<MeshFilter>(); mark.AddComponent<MeshRenderer>(); });
		Targets();
		Police();
		Streets();
	}

	// The mouse camera over a van to shoot, a cash truck to ram, a crate, the cash and text pools.
	static void Targets() {
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		// Placed 50 above (8, 0, 0) and turned 90 about x, the camera looks straight down, so the
		// screen centre falls on the van at (8, 2, 0).
		camera.transform.position = new Vector3(8f, 50f, 0f);
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameObject van = Thing("Van", new Vector3(8f, 2f, 0f), new Vector3(2f, 4f, 2f));
		van.layer = 12;
		Hitpoints hp = van.AddComponent<Hitpoints>();
		// With two hit points the van dies on the second shot, and giveMoney makes it drop cash.
		hp.hp = 2;
		hp.giveMoney = true;
		hp.parts = new Transform[0];
		GameObject truck = Thing("Truck", new Vector3(-10f, 1f, -10f), new Vector3(2f, 2f, 5f));
		Hitpoints armor = truck.AddComponent<Hitpoints>();
		armor.parts = new Transform[0];
		armor.myMesh = truck.AddComponent<CurrentVisibility>();
		truck.AddComponent<MeshRenderer>();
		// The truck's wreck is a MoneyExplosion of value 4 that does not alert cops, so only the
		// pickups can start the chase.
		armor.deadReplacement = Host.Prefab("Wreck", wreck => wreck.AddComponent<MoneyExplosion>().value = 4);
		armor.deadReplacement.GetComponent<MoneyExplosion>().alertCops = false;
		GUIPooler texts = new GameObject("GUIPooler").AddComponent<GUIPooler>();
		texts.smallText = Host.Prefab("Text", text => text.AddComponent<ShowText>().myText = text.AddComponent<TextMesh>());
		// Three pooled texts limit the shown pickup texts to three.
		texts.pooledAmount = 3;
		Breakable crate = Thing("Crate", new Vector3(-6f, 0.5f, -10f), Vector3.one).AddComponent<Breakable>();
		crate.hitpoints = 1;
		crate.explosive = Breakable.ExplosionType.fiery;
		crate.mySize = Breakable.Size.large;
		// Each cash clone gets a box collider, a rigidbody and a value of 30.
		new GameObject("ScorePooler").AddComponent<ScorePooler>().pooledObject = Host.Prefab("Cash", cash => {
			cash.AddComponent<BoxCollider>();
			cash.AddComponent<Rigidbody>();
			cash.AddComponent<CollectableValue>().value = 30;
		});
	}

	// The cops on foot and their spawns, a gunner, a siren and the helicopter.
	static void Police() {
		spawnerJS spawner = new GameObject("CopSpawner").AddComponent<spawnerJS>();
		// Cops on foot spawn at two points, z 30 and z -80.
		spawner.spawnpoint = new[] { Thing("SpawnA", new Vector3(0f, 0f, 30f), Vector3.one).transform, Thing("SpawnB", new Vector3(0f, 0f, -80f), Vector3.one).transform };
		spawner.enemy = Host.Prefab("Cop", cop => {
			cop.tag = "Enemy";
			cop.AddComponent<CapsuleCollider>();
			cop.AddComponent<Rigidbody>();
			cop.AddComponent<UnityEngine.AI.NavMeshAgent>();
			cop.AddComponent<Animation>();
			cop.AddComponent<MeshRenderer>();
			WalkerCop walker = cop.AddComponent<WalkerCop>();
			walker.currentVisibility = cop.AddComponent<CurrentVisibility>();
			walker.ragdoll = Host.Prefab("Ragdoll");
		});
		// The names follow z: the point at -60 is near and the one at -500 is far.
		foreach (float z in new[] { -60f, -500f }) {
			GameObject point = new GameObject(z > -100f ? "NearSpawnpoint" : "FarSpawnpoint");
			point.transform.position = new Vector3(0f, 0f, z);
			point.AddComponent<ChaseSpawnpoint>().currVis = point.AddComponent<CurrentVisibility>();
		}
		Shooting gunner = new GameObject("Gunner").AddComponent<Shooting>();
		gunner.transform.position = new Vector3(0f, 0f, -6f);
		// The gunner starts asleep, so its aimX stays 0 until the chase.
		gunner.sleeping = true;
		gunner.gunCtrl = Gun(gunner.gameObject);
		copLight siren = new GameObject("Siren").AddComponent<copLight>();
		siren.blue = new GameObject("Blue");
		siren.red = new GameObject("Red");
		siren.blue.AddComponent<MeshRenderer>();
		siren.red.AddComponent<MeshRenderer>();
		Helicopter heli = new GameObject("Helicopter").AddComponent<Helicopter>();
		heli.transform.position = new Vector3(0f, 20f, -30f);
		heli.gunCtrl = Gun(heli.gameObject);
		// The helicopter's gun is marked as a helicopter gun with a manual fire rate and a 30
		// shooting distance.
		heli.gunCtrl.helicopter = heli.gunCtrl.manualFireRate = true;
		heli.gunCtrl.shootDistance = 30f;
		heli.missileWave = 1;
		heli.shootDist = 25f;
		// Missiles home at speed 30 and carry a Smoke child with a ParticleSystem, whose emission
		// rate the chase test reads.
		heli.missile = Host.Prefab("Missile", missile => {
			missile.AddComponent<CapsuleCollider>();
			Missile rocket = missile.AddComponent<Missile>();
			rocket.rb = missile.AddComponent<Rigidbody>();
			rocket.speed = 30f;
			rocket.homing = true;
			rocket.mySmoke = Part(missile, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
			rocket.deathPrefab = Host.Prefab("MissileBlast");
		});
	}

	// A walker between waypoints, a wallet, a traffic path with its cars, and a car driving a spline.
	static void Streets() {
		// These three Waypoint-tagged points are what the walker walks between.
		foreach (Vector3 at in new[] { new Vector3(-8f, 0f, -20f), new Vector3(-20f, 0f, -20f), new Vector3(-20f, 0f, -8f) })
			new GameObject("Waypoint") { tag = "Waypoint" }.transform.position = at;
		GameObject man = Thing("Walker", new Vector3(-8f, 1f, -8f), new Vector3(0.6f, 2f, 0.6f), "Civilian");
		man.layer = 12;
		man.AddComponent<Rigidbody>();
		man.AddComponent<Animation>();
		man.AddComponent<UnityEngine.AI.NavMeshAgent>();
		man.AddComponent<MeshRenderer>();
		Walker walker = man.AddComponent<Walker>();
		walker.currentVisibility = man.AddComponent<CurrentVisibility>();
		walker.ragdoll = Host.Prefab("Ragdoll");
		walker.exploPrefab = Host.Prefab("Blood", blood => blood.AddComponent<CivilianDeath>());
		Thing("Wallet", new Vector3(-2f, 0.5f, 5f), Vector3.one).AddComponent<CollectableValue>().value = 70;
		CivilianPathCreator traffic = new GameObject("Traffic").AddComponent<CivilianPathCreator>();
		// The traffic control path is three nodes at x 100, spanning 205 along z, dropped onto
		// ground layer 15.
		traffic.controlPath = Nodes(100f, 205f);
		traffic.groundLayer = 1 << 15;
		traffic.waypointList = new List<GameObject>();
		traffic.markeri = Host.Prefab("Marker", marker => marker.AddComponent<Waypoint>());
		traffic.markeri.transform.localScale = Vector3.one * 5f;
		traffic.vehicle = Host.Prefab("TrafficCar", civilian => {
			civilian.tag = "Civilian";
			civilian.AddComponent<BoxCollider>();
			civilian.AddComponent<Rigidbody>();
			// Each traffic car's target starts as its own child one unit ahead.
			civilian.AddComponent<Civilian>().target = Part(civilian, "Ahead", Vector3.forward).transform;
		});
		// The traffic car is a prefab instance in the scene.
		UnityEngine.Object.Instantiate(Host.Prefab("AgentCar", agentCar => {
			// The agent prefab has four wheels at ±0.8 x and ±1.3 z. Its control path, Nodes(200,
			// 60), is set on the instance placed at (200, 0, 0) by Instantiate.
			agentCar.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
			agentCar.AddComponent<MeshRenderer>();
			PathAgent1 agent = agentCar.AddComponent<PathAgent1>();
			agent.rb = agentCar.AddComponent<Rigidbody>();
			agent.carCtrl = agentCar.AddComponent<CarControl>();
			agent.carCtrl.isCivilian = true;
			agent.carCtrl.rb = agent.rb;
			agent.carCtrl.skidit = new List<SkidmarkerCS>();
			agent.carCtrl.axleInfos = new List<AxleInfo>();
			foreach (float z in new[] { 1.3f, -1.3f })
				agent.carCtrl.axleInfos.Add(new AxleInfo { leftWheel = Wheel(agentCar, agent.carCtrl, new Vector3(-0.8f, 0.35f, z)), rightWheel = Wheel(agentCar, agent.carCtrl, new Vector3(0.8f, 0.35f, z)) });
			agent.hp = agentCar.AddComponent<Hitpoints>();
			agent.hp.parts = new Transform[0];
			// A pathLength of 60 equals the z span of its nodes.
			agent.pathLength = 60f;
			agent.speed = 10f;
			agent.groundLayer = 1 << 15;
		}), new Vector3(200f, 0f, 0f), Quaternion.identity).GetComponent<PathAgent1>().controlPath = Nodes(200f, 60f);
	}

	// The player's car, its wheels with skid markers, its crosshair (unless made without) and its money leak in a chase.
	static GameObject Car(bool crosshair) {
		// Play.PlayerCar builds the car using Wheel for each wheel. The callback then sets a 25
		// steering limit, the crosshair when wanted, and the Banknotes particle prefab that
		// LoseMoney uses.
		return Play.PlayerCar("Sedan", Wheel, car => {
			car.GetComponent<CarControl>().maxSteeringAngle = 25f;
			if (crosshair) car.GetComponent<PC>().crosshairPrefab = Host.Prefab("Crosshair");
			car.AddComponent<LoseMoney>().seteliPartikkeli = Host.Prefab("Banknotes", notes => notes.AddComponent<ParticleSystem>());
		});
	}

	// A wheel collider with its skid marker, and the wheel mesh two levels below it (CarCrash throws it off).
	static WheelCollider Wheel(GameObject car, CarControl drive, Vector3 at) {
		GameObject wheel = Part(car, "Wheel", at);
		Part(Part(wheel, "Visual", Vector3.zero), "Mesh", Vector3.zero);
		SkidmarkerCS skid = wheel.AddComponent<SkidmarkerCS>();
		skid.CorrespondingCollider = wheel.AddComponent<WheelCollider>();
		skid.skidMat = new Material((Shader)null);
		skid.carCtrl = drive;
		return skid.CorrespondingCollider;
	}

	static GunControl Gun(GameObject holder) {
		GameObject gun = new GameObject("Gun");
		gun.transform.parent = holder.transform;
		// localPosition is set after parenting so that it is relative to the holder. SetParent
		// keeps world position, so setting it first would leave a world offset instead.
		gun.transform.localPosition = Vector3.zero;
		GunControl control = gun.AddComponent<GunControl>();
		// No shooter meshes are given: an empty array is passed rather than null.
		control.shooterMeshes = new Renderer[0];
		return control;
	}

	// Path nodes 2 above the ground along z at that x.
	static Transform[] Nodes(float x, float length) {
		// For example, Nodes(100, 205) gives nodes at z 0, 102.5 and 205, all at x 100 and y 2.
		return new[] { 0f, 0.5f, 1f }.Select(f => { Transform node = new GameObject("Node").transform; node.position = new Vector3(x, 2f, f * length); return node; }).ToArray();
	}

	static GameObject Part(GameObject parent, string name, Vector3 at) {
		GameObject part = Host.Prefab(name);
		part.transform.parent = parent.transform;
		// This is set after the parent for the same reason as in Gun: it must be relative to the
		// parent.
		part.transform.localPosition = at;
		return part;
	}

	static GameObject Thing(string name, Vector3 at, Vector3 size, string tag = "Untagged") {
		GameObject thing = new GameObject(name) { tag = tag };
		thing.transform.position = at;
		// The box collider given here is the one Place and the collision calls use.
		thing.AddComponent<BoxCollider>().size = size;
		return thing;
	}

	static Collider Place(string name) { return GameObject.Find(name).GetComponent<Collider>(); }

	/// <summary>
	/// The collected errors are joined into the failure message.
	/// </summary>
	static void NoErrors() { Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors)); }

	// The live objects made from the prefab of that name.
	static GameObject[] Live(string prefab) { return Play.All<GameObject>().Where(go => go.name == prefab + "(Clone)").ToArray(); }
}
