// Stand-in for UnityEngine.Input: keys, buttons, axes and the mouse as the host sets them (see Host).
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { A, D, E, Q, S, T, W, Y, Space, Return, Escape, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

	public struct Touch {
		public Vector2 position { get; set; }
	}

	public static class Input {
		// name -> (held, the frame in which it changed)
		static readonly Dictionary<string, KeyValuePair<bool, int>> states = new Dictionary<string, KeyValuePair<bool, int>>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Always 0 in this stub, so no touch is ever reported, while Unity counts the touches on
		/// the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }

		internal static string KeyName(KeyCode key) {
			switch (key) {
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		internal static void Set(string name, bool held) {
			if (states.TryGetValue(name, out KeyValuePair<bool, int> s) && s.Key == held) return;
			states[name] = new KeyValuePair<bool, int>(held, Time.frameCount + 1);
		}

		internal static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void Reset() {
			states.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		static bool Held(string name) { return states.TryGetValue(name, out KeyValuePair<bool, int> s) && s.Key; }

		static bool Changed(string name, bool held) {
			return states.TryGetValue(name, out KeyValuePair<bool, int> s) && s.Key == held && s.Value == Time.frameCount;
		}

		public static bool GetKey(KeyCode key) { return Held(KeyName(key)); }
		public static bool GetKey(string name) { return Held(name); }
		public static bool GetKeyDown(KeyCode key) { return Changed(KeyName(key), true); }
		public static bool GetKeyUp(KeyCode key) { return Changed(KeyName(key), false); }
		public static bool GetButtonDown(string buttonName) { return Changed("button " + buttonName, true); }
		public static bool GetMouseButton(int button) { return Held("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return Changed("mouse " + button, true); }
		/// <summary>
		/// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
		/// axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
	}
}
