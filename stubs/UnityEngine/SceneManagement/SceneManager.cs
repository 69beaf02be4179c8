// Stand-in for Unity's SceneManager and Scene: scenes are the builders the host registered (build
// index = registration order); a load happens at the end of the frame, destroying every object
// not kept by DontDestroyOnLoad, then running the builder; async loads report progress over frames.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		readonly string sceneName;
		readonly int index;
		internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex + 1; }
		public string name { get { return sceneName; } }
		public int buildIndex { get { return index - 1; } }
	}

	public static class SceneManager {
		public static Scene GetActiveScene() { return Host.activeScene; }

		static int Index(string name) {
			int i = Host.scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return i;
		}
		static bool Valid(int i) {
			if (i >= 0 && i < Host.scenes.Count) return true;
			if (i >= 0) Debug.LogError("Cannot load scene: Invalid scene index " + i);
			return false;
		}
		public static void LoadScene(string sceneName) { LoadScene(Index(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { if (Valid(sceneBuildIndex)) Host.RequestScene(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Index(sceneName)); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
			if (!Valid(sceneBuildIndex)) return null;
			var op = new AsyncOperation { startFrame = Time.frameCount, scene = sceneBuildIndex };
			Host.loads.Add(op);
			return op;
		}
	}
}
