// Stand-in for UnityEngine.PlayerPrefs, Application, Screen, QualitySettings and Cursor: plain values in memory,
// the prefs kept in one plain file (PlayerPrefs.json) in persistentDataPath, a folder taken from the GAME_DATA_PATH
// environment variable (or Host.dataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static string folder;

		// Read from the data folder's file at the first use, written at every change: key -> [type, value].
		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null && folder == Application.persistentDataPath) return prefs;
				folder = Application.persistentDataPath;
				prefs = new Dictionary<string, object>();
				string path = Path.Combine(folder, "PlayerPrefs.json");
				if (File.Exists(path))
					foreach (KeyValuePair<string, string[]> p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
						prefs[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture)
							: p.Value[0] == "float" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
				return prefs;
			}
		}

		static void Set(string key, object value) {
			Prefs[key] = value;
			Write();
		}

		static void Write() {
			File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs.ToDictionary(p => p.Key,
				p => new[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { Prefs.Clear(); Write(); }
		/// <summary>
		/// Empty in this stub, because every Set and DeleteAll already writes the file; Unity
		/// writes its prefs to disk on Save.
		/// </summary>
		public static void Save() { }
	}

	public static class Application {
		static string dataPath;

		public static int targetFrameRate { get; set; } = -1;
		internal static bool quitRequested;

		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarChaseGame");
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; }
		}

		// The stand-in does not render: the screenshot is a blank placeholder image.
		public static void CaptureScreenshot(string filename, int superSize) {
			// superSize is ignored in this stub, whereas Unity multiplies the screenshot's
			// resolution by it.
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Directory.GetCurrentDirectory(), filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}

		/// <summary>
		/// Only sets the flag in this stub; Unity closes the running player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public struct Resolution {
		public int width { get; set; }
		public int height { get; set; }
		public override string ToString() { return width + " x " + height; }
	}

	public static class Screen {
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static Resolution[] resolutions {
			get {
				return new[] {
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1600, height = 900 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		/// <summary>
		/// The fullscreen flag is ignored in this stub, whereas Unity also switches the window
		/// mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static class QualitySettings {
		static int level = 1;
		public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class Cursor {
		public static bool visible { get; set; } = true;
	}
}
