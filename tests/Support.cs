using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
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

	HttpListener server;

	// Online: a tiny loopback web server that answers every request with "ok".
	protected void Online() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		HttpListener s = server;
		new Thread(() => {
			try {
				while (s.IsListening) {
					HttpListenerContext c = s.GetContext();
					byte[] b = Encoding.UTF8.GetBytes("ok");
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		Host.HttpBase = "http://127.0.0.1:" + port;
	}

	public virtual void Dispose() {
		Host.Reset();
		Host.HttpBase = null;
		if (server != null) server.Close();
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

	// A key pressed for one frame, then released.
	protected static void Press(KeyCode key) {
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Frame();
	}

	protected static bool Until(Func<bool> cond, float seconds = 10f) {
		return Host.RunUntil(cond, seconds);
	}

	protected static bool Logged(string part) {
		return Host.Log.Exists(l => l.Contains(part));
	}

	// Who listens to GameManager.OnStateChange.
	protected static object[] StateListeners() {
		Delegate d = (Delegate)typeof(GameManager).GetField("OnStateChange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GM);
		return d == null ? new object[0] : Array.ConvertAll(d.GetInvocationList(), h => h.Target);
	}
}
