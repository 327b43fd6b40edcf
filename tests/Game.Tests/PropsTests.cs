/*
 * Builds small levels of props, hazards and cars by hand, loads each as a scene, then feeds the
 * props trigger and collision messages through Host to check how they react. Start boots the game
 * with an explosion prefab on the GameManager. Level registers the builder as a scene and steps
 * two frames so the props start. Body, Zone, Child, Traffic and PlayerCar make the colliders and
 * rigidbodies the props are given. Objects are created inside the builder, so the tests keep them
 * in locals that are filled only once Level returns. Timing rests on one Host.Step per 0.02
 * seconds, the step Stay counts with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J20: the level's props and hazards react to the player's car, the traffic and the triggers the engine reports.
public class PropsTests {
	[Fact]
	public void PropsAndHazardsReactToTheCarsThatReachThem() {
		Start();
		CarControl car = null;
		GameObject splash = Host.Prefab("Splash"), van = Host.Prefab("Van"), limo = Host.Prefab("Limo");
		BreakableBridge bridge = null;
		BreakableBuilding building = null;
		Collider spikes = null, water = null, killZone = null, border = null, cliff = null;
		Hitpoints swimmer = null, doomed = null, rammed = null;
		Pushable crate = null;
		LinkedCollision pole = null;
		ParkedCar parked = null;
		Level(() => {
			car = PlayerCar(Vector3.zero);
			bridge = Body("Bridge", "Untagged", new Vector3(0, -1, 0), 0, true).AddComponent<BreakableBridge>();
			bridge.rb = bridge.GetComponent<Rigidbody>();
			building = Body("Building", "Untagged", new Vector3(10, 0, 0)).AddComponent<BreakableBuilding>();
			building.colli = building.GetComponent<Collider>();
			building.myParts = new[] { Child(building, "Wall"), Child(building, "Roof") };
			spikes = Zone("SpikeMat", new Vector3(0, 0, 20), 21);
			water = Zone("Lake", new Vector3(50, 0, 0));
			water.gameObject.AddComponent<WaterSplash>().splashParticle = splash;
			swimmer = Traffic(new Vector3(50, 0, 0));
			killZone = Zone("KillZone", new Vector3(60, 0, 0));
			killZone.gameObject.AddComponent<triggerDestroy>();
			doomed = Traffic(new Vector3(60, 0, 0));
			cliff = Zone("Cliff", new Vector3(80, 0, 0), 17);
			rammed = Traffic(new Vector3(80, 0, 0));
			rammed.myMesh = rammed.gameObject.AddComponent<CurrentVisibility>();
			rammed.gameObject.AddComponent<MeshRenderer>();
			crate = Body("Crate", "Untagged", new Vector3(0, 0, 30)).AddComponent<Pushable>();
			pole = Body("Pole", "Untagged", new Vector3(0, 0, 40)).AddComponent<LinkedCollision>();
			pole.linkedRB = Child(pole, "Sign");
			border = Zone("SnowBank", new Vector3(0, 0, 60));
			BorderObstacle snow = border.gameObject.AddComponent<BorderObstacle>();
			snow.snowdust = new GameObject("Snowdust").transform;
			snow.snowdust.parent = snow.transform;
			parked = new GameObject("ParkingSpot").AddComponent<ParkedCar>();
			parked.transform.position = new Vector3(70, 0, 0);
			// Rarity 2 with the Limo only in the rare list: the check below expects a Limo clone,
			// so the rare list is the one drawn from.
			parked.rarity = 2;
			parked.common = new[] { van };
			parked.uncommon = new[] { van };
			parked.rare = new[] { limo };
		});
		Collider body = car.GetComponent<Collider>();

		// The parking spot has put a rare car in its place; the bridge and the building stand frozen.
		GameObject parkedCar = GameObject.Find("Limo(Clone)");
		// The clone stands at the spot's position, (70, 0, 0), and the spot itself is deactivated;
		// until a car arrives the bridge has no gravity and every building part is kinematic.
		Assert.Equal(new Vector3(70, 0, 0), parkedCar.transform.position);
		Assert.False(parked.gameObject.activeSelf);
		Assert.False(bridge.rb.useGravity);
		Assert.True(building.myParts.All(p => p.isKinematic));

		// The player's car drives at half throttle while standing on the bridge for over two seconds: it breaks.
		car.accel = 0.5f;
		// 110 steps of 0.02 s are 2.2 s of unbroken contact, just past the two seconds the bridge
		// needs; the stay is sent before each step so the contact never lapses.
		for (int i = 0; i < 110; i++) {
			Host.Trigger(bridge.GetComponent<Collider>(), body, "OnTriggerStay");
			Host.Step();
		}
		Assert.True(bridge.broken);
		Assert.True(bridge.rb.useGravity);
		Assert.Equal(RigidbodyConstraints.None, bridge.rb.constraints);

		// Over the spike mat the car keeps only 37 % of its motor.
		float torque = car.axleInfos[0].leftWheel.motorTorque;
		// Torque above 1 shows the half throttle reached the front left wheel before the mat, so
		// the ratio below is measured against a real value.
		Assert.True(torque > 1f);
		Host.Trigger(body, spikes);
		Host.Step();
		// Compared to three decimal places; for example a torque of 200 must fall to 74.
		Assert.Equal(torque * 0.37f, car.axleInfos[0].leftWheel.motorTorque, 3);

		// The car rams the building, the crate and the pole: each lets its loose bodies fall.
		Host.Collide(body, building.colli, new Vector3(0, 0, 20));
		Host.Collide(body, crate.GetComponent<Collider>(), new Vector3(0, 0, 20));
		Host.Collide(pole.GetComponent<Collider>(), body, new Vector3(0, 0, 20));
		Host.Step();
		Assert.True(building.broken);
		Assert.False(building.colli.enabled);
		Assert.True(building.myParts.All(p => !p.isKinematic && p.useGravity));
		Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
		Assert.False(pole.linkedRB.isKinematic);

		// Traffic driving into the lake splashes and is wrecked; the kill zone kills what reaches it.
		Host.Trigger(water, swimmer.GetComponent<Collider>());
		Host.Trigger(killZone, doomed.GetComponent<Collider>());
		Host.Step();
		// One Splash clone appears at the lake's position and both traffic cars are deactivated;
		// GameManager counts each as one destruction, giving 2.
		Assert.Equal(new Vector3(50, 0, 0), GameObject.Find("Splash(Clone)").transform.position);
		Assert.False(swimmer.gameObject.activeSelf);
		Assert.False(doomed.gameObject.activeSelf);
		Assert.Equal(2, GameManager.Instance.destruction);

		// Traffic bumped just before it goes over the cliff dies in the fall all the same.
		Host.Collide(rammed.GetComponent<Collider>(), body, Vector3.forward * 25);
		Host.Trigger(cliff, rammed.GetComponent<Collider>());
		Host.Step();
		Assert.False(rammed.gameObject.activeSelf);

		// In the snow bank the car loses its grip, carries the snow dust and is pushed back toward where it came in.
		car.transform.position = new Vector3(0, 0, 55);
		Host.Trigger(border, body);
		car.transform.position = new Vector3(0, 0, 65);
		Host.Trigger(border, body, "OnTriggerStay");
		Host.Step();
		Assert.True(car.underAttack);
		Transform dust = GameObject.Find("Snowdust").transform;
		Assert.Same(car.transform, dust.parent);
		Assert.True(car.rb.velocity.z < 0);
		// On exit the snow dust is parented back to the bank it came from.
		Host.Trigger(border, body, "OnTriggerExit");
		Assert.Same(border.transform, dust.parent);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BridgeBreaksOnlyAfterTwoUnbrokenSecondsOfThePlayerOrOfLayer19() {
		Start();
		BreakableBridge bridge = null;
		Collider player = null, traffic = null, rock = null, truck = null;
		Level(() => {
			bridge = Body("Bridge", "Untagged", Vector3.zero).AddComponent<BreakableBridge>();
			bridge.rb = bridge.GetComponent<Rigidbody>();
			player = Body("PlayerCar", "Player", Vector3.up).GetComponent<Collider>();
			traffic = Traffic(Vector3.up).GetComponent<Collider>();
			rock = Body("Rock", "Untagged", Vector3.up).GetComponent<Collider>();
			truck = Body("Truck", "Untagged", Vector3.up, 19).GetComponent<Collider>();
		});
		Collider deck = bridge.GetComponent<Collider>();

		// Two stays of 1.5 s add up to 3 s, but the exit between them restarts the count, so
		// neither breaks the bridge; traffic and the rock stay 3 s without effect either.
		Stay(deck, player, "OnTriggerStay", 1.5f);
		Host.Trigger(deck, player, "OnTriggerExit");
		Stay(deck, player, "OnTriggerStay", 1.5f);
		Host.Trigger(deck, player, "OnTriggerExit");
		Stay(deck, traffic, "OnTriggerStay", 3f);
		Stay(deck, rock, "OnCollisionStay", 3f);
		Assert.False(bridge.broken);
		Assert.False(bridge.rb.useGravity);

		// A layer 19 body in collision for 2.1 s, about 105 steps, is enough to break it.
		Stay(deck, truck, "OnCollisionStay", 2.1f);
		Assert.True(bridge.broken);
		Assert.True(bridge.rb.useGravity);
	}

	[Fact]
	public void PropsIgnoreWhatTheyDoNotListenTo() {
		Start();
		GameObject splash = Host.Prefab("Splash");
		BreakableBuilding building = null;
		Pushable crate = null;
		LinkedCollision pole = null;
		Collider water = null, killZone = null, traffic = null, player = null, scenery = null, money = null, wheel = null, ground = null;
		Level(() => {
			building = Body("Building", "Untagged", Vector3.zero).AddComponent<BreakableBuilding>();
			building.colli = building.GetComponent<Collider>();
			building.myParts = new[] { Child(building, "Wall") };
			crate = Body("Crate", "Untagged", Vector3.zero).AddComponent<Pushable>();
			pole = Body("Pole", "Untagged", Vector3.zero).AddComponent<LinkedCollision>();
			pole.linkedRB = Child(pole, "Sign");
			water = Zone("Lake", Vector3.zero);
			water.gameObject.AddComponent<WaterSplash>().splashParticle = splash;
			killZone = Zone("KillZone", Vector3.zero);
			killZone.gameObject.AddComponent<triggerDestroy>();
			traffic = Traffic(Vector3.up).GetComponent<Collider>();
			player = Body("PlayerCar", "Player", Vector3.up).GetComponent<Collider>();
			player.gameObject.AddComponent<Hitpoints>().parts = new Transform[0];
			scenery = Body("Rock", "Untagged", Vector3.up).GetComponent<Collider>();
			money = Body("Money", "Score", Vector3.up).GetComponent<Collider>();
			wheel = Zone("Wheel", Vector3.up);
			wheel.transform.parent = Body("Bike", "Untagged", Vector3.up, 12).transform;
			ground = Body("Ground", "Ground", Vector3.down, 15).GetComponent<Collider>();
		});

		// Only the player breaks the building; the crate waits for a car; the pole ignores the ground and its own sign.
		Host.Collide(building.colli, traffic, Vector3.forward * 20);
		Host.Collide(crate.GetComponent<Collider>(), scenery, Vector3.forward * 20);
		Host.Collide(pole.GetComponent<Collider>(), ground, Vector3.forward * 20);
		// A BoxCollider is added to the pole's own linked sign only for this hit, which the pole
		// must ignore.
		Host.Collide(pole.GetComponent<Collider>(), pole.linkedRB.gameObject.AddComponent<BoxCollider>(), Vector3.forward * 20);
		Assert.False(building.broken);
		Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
		Assert.True(pole.linkedRB.isKinematic);
		// The same crate falls once a car, here traffic, hits it.
		Host.Collide(crate.GetComponent<Collider>(), traffic, Vector3.forward * 20);
		Assert.False(crate.GetComponent<Rigidbody>().isKinematic);

		// Water splashes for tagged objects and wheels, never for money or scenery; the kill zone spares the player.
		Host.Trigger(water, scenery);
		Host.Trigger(water, money);
		Host.Trigger(water, wheel);
		Host.Trigger(killZone, player);
		Host.Step();
		// Exactly one Splash clone must exist, the wheel's, since the rock and the money may not
		// splash.
		Assert.Single(Play.All<Transform>(), t => t.name == "Splash(Clone)");
		Assert.True(player.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Sends the stay message once per 0.02 s step until the given seconds pass, e.g. about 75
	/// calls for 1.5 s; trigger stays go through Host.Trigger, any other message through
	/// Host.Collide with Vector3.zero.
	/// </summary>
	static void Stay(Collider prop, Collider other, string message, float seconds) {
		for (float t = 0; t < seconds; t += 0.02f) {
			if (message == "OnTriggerStay") Host.Trigger(prop, other, message); else Host.Collide(prop, other, Vector3.zero, message);
			Host.Step();
		}
	}

	// The game started with its explosions, ready for a level.
	static void Start() {
		Play.Fresh();
		Play.Start("peaks", gm => gm.GetComponent<GameManager>().explosion = new[] { Host.Prefab("Explosion") });
	}

	// A level of the test's own props, loaded as the game loads a level.
	static void Level(Action build) {
		Host.RegisterScene("props", build);
		SceneManager.LoadScene("props");
		// Two frames let the builder's objects run their start-up, so the first checks see their
		// initial state.
		Host.Step(2);
	}

	/// <summary>
	/// Every Body has a Rigidbody and a BoxCollider; trigger makes the collider a trigger, as for
	/// the first test's bridge deck, while the second test's bridge stays solid and receives both
	/// trigger and collision stays.
	/// </summary>
	static GameObject Body(string name, string tag, Vector3 position, int layer = 0, bool trigger = false) {
		GameObject go = new GameObject(name) { tag = tag, layer = layer };
		go.transform.position = position;
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// A zone has no Rigidbody, only a trigger BoxCollider, so it is a fixed area that reacts when
	/// Host reports something inside it.
	/// </summary>
	static Collider Zone(string name, Vector3 position, int layer = 0) {
		GameObject go = new GameObject(name) { layer = layer };
		go.transform.position = position;
		BoxCollider zone = go.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		return zone;
	}

	/// <summary>
	/// Returns the child's Rigidbody so it can be stored as a loose part, such as the building's
	/// myParts or the pole's linkedRB.
	/// </summary>
	static Rigidbody Child(Component parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// Traffic is an Enemy-tagged body with 3 hitpoints and no parts.
	/// </summary>
	static Hitpoints Traffic(Vector3 position) {
		Hitpoints hp = Body("Traffic", "Enemy", position).AddComponent<Hitpoints>();
		hp.parts = new Transform[0];
		hp.hp = 3;
		return hp;
	}

	/// <summary>
	/// The player car carries both markers, Hitpoints.isPlayer and CarControl.isPlayer, plus its
	/// Rigidbody, an empty skid mark list and an AudioSource, all set before the scene starts.
	/// </summary>
	static CarControl PlayerCar(Vector3 position) {
		GameObject go = Body("PlayerCar", "Player", position);
		Hitpoints hp = go.AddComponent<Hitpoints>();
		hp.parts = new Transform[0];
		hp.isPlayer = true;
		go.AddComponent<AudioSource>();
		CarControl car = go.AddComponent<CarControl>();
		car.isPlayer = true;
		car.rb = go.GetComponent<Rigidbody>();
		car.skidit = new List<SkidmarkerCS>();
		// The front axle comes first and is the motorized and steering one; axleInfos[0] is that
		// axle, whose left wheel the torque checks read.
		car.axleInfos = new List<AxleInfo> { Axle(go, true), Axle(go, false) };
		return car;
	}

	static AxleInfo Axle(GameObject car, bool front) {
		return new AxleInfo { leftWheel = Wheel(car), rightWheel = Wheel(car), motorized = front, steering = front };
	}

	static WheelCollider Wheel(GameObject car) {
		GameObject go = new GameObject("Wheel");
		go.transform.parent = car.transform;
		return go.AddComponent<WheelCollider>();
	}
}
