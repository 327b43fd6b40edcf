// Stand-in for UnityEngine.Debug: the console log, kept for the host (Host.Log) and echoed when asked.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Debug {
		internal static readonly List<string> log = new List<string>();
		internal static readonly List<string> errors = new List<string>();
		internal static bool echo;

		static void Write(string line) {
			lock (log) log.Add(line);
			if (echo) Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }

		internal static void LogError(object message) {
			string line = "Error: " + message;
			lock (log) errors.Add(line);
			Write(line);
		}

		internal static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		/// <summary>
		/// Draws nothing in this stub; Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		internal static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
