// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in a file under
// Application.persistentDataPath, read when first needed (again after the path changes) and
// written by Save (and when the app quits or the host resets).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static string loadedFrom;
		static bool dirty;

		static string File_ { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> P {
			get {
				string file = File_;
				if (prefs != null && loadedFrom == file) return prefs;
				Flush();
				prefs = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string k = Uri.UnescapeDataString(f[1]), v = Uri.UnescapeDataString(f[2]);
						if (f[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (f[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
						else prefs[k] = v;
					}
				return prefs;
			}
		}
		internal static void Flush() {
			if (!dirty || prefs == null) return;
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs) {
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString());
			dirty = false;
		}
		internal static void Forget() { prefs = null; loadedFrom = null; dirty = false; }

		static void Set(string key, object value) { P[key] = value; dirty = true; }
		static T Get<T>(string key, T defaultValue) { object v; return P.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static void DeleteKey(string key) { if (P.Remove(key)) dirty = true; }
		public static void Save() { Flush(); }
	}
}
