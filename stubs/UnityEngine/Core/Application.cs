// Stand-in for Unity's Application, Screen and SystemInfo: paths, language and device values that
// the host sets; OpenURL and Quit go to the log.
using System;
using System.IO;

namespace UnityEngine {
	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional
	}

	public static class Application {
		static string data, persistent;

		// Unity's Assets folder is the game's src/ folder, found above the running program.
		public static string dataPath {
			get {
				if (data != null) return data;
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return data = Path.Combine(d.FullName, "src");
				return data = AppContext.BaseDirectory;
			}
			// Read-only in Unity, like systemLanguage, Screen's size and supportsGyroscope; here
			// the host can set them.
			set { data = value; }
		}
		public static string persistentDataPath {
			get {
				if (persistent == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent-data");
				return persistent;
			}
			set { persistent = value; Directory.CreateDirectory(value); }
		}
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static void OpenURL(string url) { Host.Write("OpenURL: " + url); }
		/// <summary>
		/// A Unity player exits here; with the stub, frames can still run afterwards.
		/// </summary>
		public static void Quit() {
			Host.Write("Quit");
			Host.SendAll("OnApplicationQuit");
			PlayerPrefs.Flush();
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo {
		public static bool supportsGyroscope { get; set; } = true;
		public static string deviceUniqueIdentifier {
			get {
				ulong h = 14695981039346656037;
				foreach (char c in Environment.MachineName + "/" + Environment.UserName) h = (h ^ c) * 1099511628211;
				return h.ToString("x16");
			}
		}
	}
}
