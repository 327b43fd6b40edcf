// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUISkin): nothing is drawn; the labels of the
// last OnGUI pass are kept for the host (Host.GuiLabels), and Host.ClickGUI presses a button by its text.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUISkin : Object { }

	public sealed class GUILayoutOption { }

	public static class GUI {
		internal static readonly List<string> labels = new List<string>();
		internal static readonly List<string> lastLabels = new List<string>();
		internal static readonly HashSet<string> clicks = new HashSet<string>();
		static readonly HashSet<string> clicking = new HashSet<string>();

		public static GUISkin skin { get; set; }

		internal static void BeginFrame() {
			labels.Clear();
			clicking.Clear();
			clicking.UnionWith(clicks);
			clicks.Clear();
		}

		internal static void EndFrame() {
			lastLabels.Clear();
			lastLabels.AddRange(labels);
		}

		public static void Label(Rect position, string text) { labels.Add(text); }
		public static bool Button(Rect position, string text) { return clicking.Contains(text); }
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.labels.Add(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(default(Rect), text); }
	}
}
