/*
 * Builds one town level of many small decorative behaviours, lets it run for three seconds of 150
 * steps, and checks what each did. The checks cover one-time painting and placement at start,
 * steady rotation, blinking and pulsing, colour cycling, fading pop-ups, and objects hidden while
 * unseen. A second test follows CurrentVisibility's removal timer through hidden and shown phases.
 * Level registers the builder as a scene and steps two frames; Thing makes the objects with their
 * renderers. Runs and RunStart turn the per-step blink samples into run lengths. All timings
 * assume one Host.Step is 0.02 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J21: the small behaviours of a level's props, signs and decorations, stepped together for a few seconds.
public class SmallBehaviourTests {
	[Fact]
	public void SmallBehavioursPaintTurnBlinkAndHideTheirObjects() {
		Play.Fresh();
		Play.Start();
		// The vehicle paints the GameManager holds; the taxi's manual pick is expected to use the
		// third of them.
		Texture2D[] paints = GameManager.Instance.vehiclePaints;
		Texture[] decals = { new Texture2D(8, 8), new Texture2D(8, 8) };
		AnimateScale pop = null;
		Blinky blinky = null;
		Vilkutus beacon = null;
		RandomColor house = null;
		RandomTexture taxi = null;
		paintCarParts truck = null;
		MaterialColorChange lamp = null;
		GraveRandomizer graveyard = null;
		Transform ctrl = null, cam = null, spinner = null, looker = null, axis = null;
		CurrentVisibility wreck = null;
		VisibilityCheck decor = null;
		GameObject detail = null;
		MyName home = null, shop = null;
		Level(() => {
			pop = Thing("Pop").AddComponent<AnimateScale>();
			pop.gameObject.AddComponent<SpriteRenderer>();
			pop.fade = true;
			pop.fadeSpeed = 0.5f;
			blinky = Thing("Blinky", 2).AddComponent<Blinky>();
			beacon = Thing("Beacon", 1).AddComponent<Vilkutus>();
			house = Thing("House", 2).AddComponent<RandomColor>();
			house.paints = new[] { Color.red, Color.blue };
			// Probability 1 forces a repaint, so the house's colour must be one of the two given.
			house.repaintProbability = 1f;
			house.meshes = house.GetComponentsInChildren<Renderer>();
			taxi = Thing("Taxi", 2).AddComponent<RandomTexture>();
			taxi.myType = RandomTexture.PaintType.manualPick;
			taxi.specified = RandomTexture.Specified.keltainen;
			truck = Thing("Truck", 2).AddComponent<paintCarParts>();
			truck.replaceTexs = decals;
			// dontRandomize with manualColor 1 fixes the truck's decal choice to decals[1].
			truck.dontRandomize = true;
			truck.manualColor = 1;
			lamp = Thing("Lamp", 1).AddComponent<MaterialColorChange>();
			graveyard = Thing("Graveyard").AddComponent<GraveRandomizer>();
			// Three graves and three stones, so each stone can take its own grave; the one fresh
			// grave goes to one of them.
			graveyard.graves = new[] { Thing("Grave").transform, Thing("Grave").transform, Thing("Grave").transform };
			graveyard.stones = new[] { Thing("Stone").transform, Thing("Stone").transform, Thing("Stone").transform };
			graveyard.freshGraves = new[] { Thing("Fresh").transform };
			ctrl = Thing("Turntable").AddComponent<rotateCtrl>().transform;
			cam = Thing("MenuCamera").AddComponent<rotateCam>().transform;
			spinner = Thing("Coin").AddComponent<RotateConstantly>().transform;
			looker = Thing("Guard").AddComponent<LookAt>().transform;
			looker.GetComponent<LookAt>().target = Thing("Target").transform;
			looker.GetComponent<LookAt>().target.position = new Vector3(10, 5, 0);
			AxisLookAtCamera sign = Thing("Sign").AddComponent<AxisLookAtCamera>();
			sign.target = Thing("Goal").transform;
			sign.target.position = new Vector3(0, 0, 10);
			sign.cameraToLookAt = Thing("Camera").AddComponent<Camera>();
			sign.cameraToLookAt.transform.position = new Vector3(10, 0, 0);
			axis = sign.transform;
			wreck = Thing("Wreck", 1).AddComponent<CurrentVisibility>();
			wreck.removeNotVisible = true;
			wreck.removeAfter = 1f;
			decor = Thing("Decor", 1).AddComponent<VisibilityCheck>();
			detail = Thing("Detail");
			detail.transform.parent = decor.transform;
			home = Thing("Home").AddComponent<MyName>();
			home.transform.position = new Vector3(500, 0, 0);
			Thing("Maple Street").AddComponent<BoxCollider>().transform.position = new Vector3(510, 0, 0);
			shop = Thing("Shop").AddComponent<MyName>();
			shop.setManually = true;
			shop.myName = "Corner Shop";
		});

		// Painted once, at the start.
		Color housePaint = house.meshes[0].material.color;
		Assert.Contains(housePaint, house.paints);
		Assert.All(house.meshes, m => Assert.Equal(housePaint, m.material.color));
		Assert.All(taxi.GetComponentsInChildren<Renderer>(), r => Assert.Same(paints[2], r.material.mainTexture));
		// The RandomTexture component is removed after painting, so the taxi is painted only once.
		Assert.Null(taxi.GetComponent<RandomTexture>());
		Assert.All(truck.GetComponentsInChildren<Renderer>(), r => Assert.Same(decals[1], r.material.mainTexture));
		// Each stone on its own grave, the fresh grave in front of one.
		Assert.Equal(3, graveyard.stones.Select(s => s.parent).Intersect(graveyard.graves).Count());
		Assert.All(graveyard.stones, s => Assert.InRange(s.localPosition.y, -0.4f, 0.4f));
		Assert.Contains(graveyard.freshGraves[0].parent, graveyard.graves);
		Near(new Vector3(0, 0, -3.46f), graveyard.freshGraves[0].localPosition);
		// Addresses: the street nearby, or the name set by hand.
		Assert.Equal("Maple Street", home.getMyName());
		Assert.Equal("Corner Shop", shop.name);

		// Three seconds with the stick right and "u" held; the wreck and the decoration go out of sight.
		Host.SetAxis("Horizontal", 1);
		Host.SetKey("u", true);
		Host.SetVisible(wreck.GetComponent<Renderer>(), false);
		Host.SetVisible(decor.GetComponent<Renderer>(), false);
		float spun = spinner.eulerAngles.y;
		List<bool> blinks = new List<bool>();
		float beaconMax = 0;
		bool beaconLooped = false;
		// Each step samples whether the blinking mesh is shown and the beacon's scale;
		// beaconLooped turns true once the scale drops back to 0.1 after having been higher.
		for (int i = 0; i < 150; i++) {
			Host.Step();
			blinks.Add(blinky.visibleMeshes[0].enabled);
			float s = beacon.transform.localScale.x;
			beaconLooped |= s < beaconMax && Math.Abs(s - 0.1f) < 1e-4f;
			beaconMax = Math.Max(beaconMax, s);
		}

		// Over 3 s this is 10 degrees a second for the turntable and the coin, and 6 for the menu
		// camera.
		Assert.Equal(30f, ctrl.eulerAngles.y, 2);
		Assert.Equal(18f, cam.eulerAngles.y, 2);
		Assert.Equal(spun + 30f, spinner.eulerAngles.y, 2);
		// The guard's target is at (10, 5, 0) but its forward is plain right, so the height is
		// ignored; the sign faces the goal on +z with its up toward the camera on +x.
		Near(Vector3.right, looker.forward);
		Near(Vector3.forward, axis.forward);
		Near(Vector3.right, axis.up);
		// Time.time is read after the loop; for example a time of 3.4 s gives PingPong 0.6, a
		// colour 60 % of the way from red to green.
		Color expected = Color.Lerp(Color.red, Color.green, Mathf.PingPong(Time.time, 1));
		Assert.Equal(expected, lamp.GetComponent<Renderer>().material.color);
		// Blinky: shown 0.7 s, hidden 0.35 s.
		List<int> runs = Runs(blinks);
		Assert.True(runs.Count >= 4);
		// The first and last runs are skipped because the loop may cut them off; at 0.02 s a step,
		// 0.7 s shown is 35 steps and 0.35 s hidden is 17 or 18, each allowed up to two steps of
		// slack.
		for (int i = 1; i < runs.Count - 1; i++) Assert.InRange(runs[i], blinks[RunStart(runs, i)] ? 35 : 17, blinks[RunStart(runs, i)] ? 37 : 19);
		// The beacon must grow to about 12 before restarting at 0.1.
		Assert.True(beaconMax > 11.99f && beaconLooped);
		Assert.Equal(1.5f, pop.transform.localScale.x, 3);
		Assert.InRange(pop.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
		// Both unseen objects are gone: the wreck itself after its 1 s removeAfter, and the
		// decoration's child detail.
		Assert.False(wreck.gameObject.activeSelf);
		Assert.False(detail.activeSelf);

		// The pop-up is put away after its lifespan, ready to pop again; the beacon goes dark when the round ends.
		Host.Seconds(2);
		Assert.False(pop.gameObject.activeSelf);
		Assert.Equal(0.5f, pop.transform.localScale.x, 3);
		// The decoration's details come back into sight with it; the pop-up, popped again, fades and goes again.
		Host.SetVisible(decor.GetComponent<Renderer>(), true);
		pop.gameObject.SetActive(true);
		Host.Step();
		Assert.True(detail.activeInHierarchy);
		// Reactivated, the pop-up starts fully opaque again.
		Assert.Equal(1f, pop.GetComponent<SpriteRenderer>().color.a);
		Host.Seconds(5);
		Assert.False(pop.gameObject.activeSelf);
		// CarCrash ends the round; one step later the beacon's renderer must be off.
		GameManager.Instance.CarCrash();
		Host.Step();
		Assert.False(beacon.GetComponent<Renderer>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CurrentVisibilityRemovesOnlyWhatWasSeenThenUnseenLongerThanRemoveAfter() {
		Play.Fresh();
		Play.Start();
		CurrentVisibility neverSeen = null, glimpsed = null, gone = null, kept = null;
		Level(() => {
			neverSeen = Seen("NeverSeen", true);
			// NeverSeen is hidden while the scene is still being built, before it could ever be
			// seen.
			Host.SetVisible(neverSeen.GetComponent<Renderer>(), false);
			glimpsed = Seen("Glimpsed", true);
			gone = Seen("Gone", true);
			kept = Seen("Kept", false);
		});
		// Gone starts visible, so it counts as seen before being hidden.
		Assert.True(gone.isVisible);

		// The removal timer starts here for three objects; at 0.6 s glimpsed is shown for one
		// step, which restarts its own timer.
		Hide(glimpsed, gone, kept);
		Host.Seconds(0.6f);
		Host.SetVisible(glimpsed.GetComponent<Renderer>(), true);
		Host.Step();
		Assert.True(glimpsed.isVisible);
		Hide(glimpsed);
		// Gone has now been hidden about 1.0 s (0.6 + one step + 0.38) and is still active; 0.04 s
		// more takes it past removeAfter and it is deactivated, while glimpsed, hidden again only
		// since about 0.62 s, stays.
		Host.Seconds(0.38f);
		Assert.True(gone.gameObject.activeSelf);
		Host.Seconds(0.04f);
		Assert.False(gone.isVisible);
		Assert.False(gone.gameObject.activeSelf);
		Assert.True(glimpsed.gameObject.activeSelf);

		// After 1.5 s more, glimpsed is past its restarted timer and removed; neverSeen, never
		// seen, and kept, with removal off, remain.
		Host.Seconds(1.5f);
		Assert.True(neverSeen.gameObject.activeSelf);
		Assert.False(glimpsed.gameObject.activeSelf);
		Assert.True(kept.gameObject.activeSelf);
	}

	/// <summary>
	/// Every case gets removeAfter 1 second; remove decides whether an unseen object is removed at
	/// all.
	/// </summary>
	static CurrentVisibility Seen(string name, bool remove) {
		CurrentVisibility v = Thing(name, 1).AddComponent<CurrentVisibility>();
		v.removeNotVisible = remove;
		v.removeAfter = 1f;
		return v;
	}

	static void Hide(params CurrentVisibility[] objects) {
		foreach (CurrentVisibility v in objects) Host.SetVisible(v.GetComponent<Renderer>(), false);
	}

	// A level of the test's own objects, loaded as the game loads a level, its objects started.
	static void Level(Action build) {
		Host.RegisterScene("town", build);
		SceneManager.LoadScene("town");
		Host.Step(2);
	}

	// An object with a renderer of its own (meshes 1) or with that many rendered children.
	static GameObject Thing(string name, int meshes = 0) {
		GameObject go = new GameObject(name);
		if (meshes == 1) go.AddComponent<MeshRenderer>();
		// The loop runs only when meshes is above 1, so meshes 1 adds just the renderer on the
		// object itself and 0 adds none.
		for (int i = 0; i < meshes && meshes > 1; i++) {
			GameObject part = new GameObject(name + " part");
			part.transform.parent = go.transform;
			part.AddComponent<MeshRenderer>();
		}
		return go;
	}

	/// <summary>
	/// Unity's Vector3 == compares within a small tolerance, so float noise from rotations still
	/// passes; on failure the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	// Lengths of the runs of equal values.
	static List<int> Runs(List<bool> values) {
		// A new run starts at index 0 and at each change of value; for example true, true, false,
		// true gives 2, 1, 1.
		List<int> runs = new List<int>();
		for (int i = 0; i < values.Count; i++) {
			if (i == 0 || values[i] != values[i - 1]) runs.Add(0);
			runs[runs.Count - 1]++;
		}
		return runs;
	}

	/// <summary>
	/// The index of a run's first sample is the sum of the lengths before it; for example run 2 of
	/// 2, 1, 1 starts at index 3.
	/// </summary>
	static int RunStart(List<int> runs, int run) { return runs.Take(run).Sum(); }
}
