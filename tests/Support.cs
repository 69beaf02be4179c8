using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does: a clean engine, a fresh save folder, the five scenes.
public abstract class GameTest : IDisposable {
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Application.dataPath = SrcPath();
		Host.HttpBase = null;
		Scenes.Setup(Dir);
	}

	static string SrcPath([CallerFilePath] string file = "") {
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "src"));
	}

	// Starts over with the same save folder, as a second start of the app.
	protected void Restart() {
		Scenes.Setup(Dir);
	}

	public virtual void Dispose() {
		Host.Reset();
		Host.HttpBase = null;
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	protected static GameManager GM { get { return GameManager.Instance; } }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	// Loads a scene and runs its frames for that many seconds.
	protected static void Load(string scene, float seconds = 1f) {
		Host.LoadScene(scene);
		Host.RunSeconds(seconds);
	}

	protected static GameObject Find(string path) {
		GameObject go = GameObject.Find(path);
		Xunit.Assert.True(go != null, "not found: " + path);
		return go;
	}

	protected static T Find<T>(string path) where T : Component {
		return Find(path).GetComponent<T>();
	}

	// A tap on the object at that path, then a frame.
	protected static void Click(string path) {
		Host.Click(Find(path));
		Host.Frame();
	}

	protected static bool Until(Func<bool> cond, float seconds = 10f) {
		return Host.RunUntil(cond, seconds);
	}

	protected static bool Logged(string part) {
		return Host.Log.Exists(l => l.Contains(part));
	}
}
