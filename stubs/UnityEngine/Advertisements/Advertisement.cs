// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): Initialize registers the game
// id; the game shows no Unity ad itself.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		class Session {
			public bool initialized;
		}

		public static bool isInitialized { get { return PluginRunner.State<Session>().initialized; } }

		public static void Initialize(string gameId, bool testMode = false) {
			PluginRunner.State<Session>().initialized = true;
			Debug.Log("Unity Ads: initialized game " + gameId + (testMode ? " (test mode)" : ""));
		}
	}
}
