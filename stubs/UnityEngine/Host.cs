// Host-facing entry of the engine stand-in: what the Unity player does around the scripts. The host (the example
// program or a test) registers scene builders, loads a scene, sets input and visibility, sends the contacts that
// physics would report, steps frames and reads the log.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		// Everything is destroyed and the clock, input and log start anew (for tests); the prefs are those of the data
		// folder set next, read at their first use.
		public static void Reset() {
			Engine.Reset();
			Engine.scenes.Clear();
			Engine.activeScene = "";
			Time.Reset();
			Input.Reset();
			InControl.InputManager.ActiveDevice = null;
			GUI.clicks.Clear();
			GUI.lastLabels.Clear();
			Debug.log.Clear();
			Debug.errors.Clear();
			Steamworks.SteamAPI.Reset();
		}

		public static string dataPath {
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; }
		}

		public static bool echoLog { get { return Debug.echo; } set { Debug.echo = value; } }
		public static IReadOnlyList<string> Log { get { return Debug.log; } }
		public static IReadOnlyList<string> Errors { get { return Debug.errors; } }
		public static IReadOnlyList<string> GuiLabels { get { return GUI.lastLabels; } }

		// Scenes in build order; the builder makes the scene's objects as the scene file would hold them.
		public static void RegisterScene(string name, Action build) {
			Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadScene(string name) { Engine.LoadSceneNow(name); }

		// A prefab: an object kept out of the scene, never woken or updated, that Instantiate copies. The objects
		// that setup makes (its children) belong to the prefab too.
		public static GameObject Prefab(string name, Action<GameObject> setup = null) {
			bool outer = Engine.buildingAsset;
			Engine.buildingAsset = true;
			GameObject go;
			try {
				go = new GameObject(name);
				setup?.Invoke(go);
			} finally {
				Engine.buildingAsset = outer;
			}
			return go;
		}

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		public static void Seconds(float seconds) { Step((int)Math.Ceiling(seconds / Time.frameTime)); }

		public static void SetKey(KeyCode key, bool held) { Input.Set(Input.KeyName(key), held); }
		public static void SetKey(string name, bool held) { Input.Set(name, held); }
		public static void SetButton(string name, bool held) { Input.Set("button " + name, held); }
		public static void SetMouseButton(int button, bool held) { Input.Set("mouse " + button, held); }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
		public static void ClickGUI(string text) { GUI.clicks.Add(text); }
		public static void SetVisible(Renderer renderer, bool visible) { renderer.hiddenByHost = !visible; }
		public static bool QuitRequested { get { return Application.quitRequested; } }

		public static void Trigger(Collider a, Collider b, string message = "OnTriggerEnter") {
			foreach (var pair in new[] { (a, b), (b, a) })
				foreach (GameObject receiver in Receivers(pair.Item1))
					receiver.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
		}

		// The tyre slip that physics would report for the wheel while it touches the ground.
		public static void SetWheelSlip(WheelCollider wheel, float forward, float sideways) {
			wheel.forwardSlip = forward;
			wheel.sidewaysSlip = sideways;
		}

		public static void Collide(Collider a, Collider b, Vector3 relativeVelocity, string message = "OnCollisionEnter") {
			Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
			foreach (GameObject receiver in Receivers(a))
				receiver.SendMessage(message, new Collision(b, relativeVelocity, point), SendMessageOptions.DontRequireReceiver);
			foreach (GameObject receiver in Receivers(b))
				receiver.SendMessage(message, new Collision(a, -relativeVelocity, point), SendMessageOptions.DontRequireReceiver);
		}

		// The collider's object, and the object of the rigidbody it belongs to when that is another one.
		static IEnumerable<GameObject> Receivers(Collider c) {
			yield return c.gameObject;
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) yield return body.gameObject;
		}
	}
}
