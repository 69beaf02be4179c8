// Stand-in for Unity's player loop, driven by the host: frames with time, fixed steps and physics,
// the message methods (found by name, public or private), coroutines, end-of-frame Destroy
// and scene loads; also taps (Click), the log and the test reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public interface IHostClickable { void HostClick(); }

	public static class Host {
		public static List<string> Log = new List<string>();
		public static string HttpBase;
		public static bool Echo;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int pendingScene = -1;
		internal static Scene activeScene;
		static bool inFrame;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Reset() {
			foreach (GameObject g in objects) {
				g.hDead = true;
				foreach (Component c in g.components) c.hDead = true;
			}
			objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); loads.Clear(); scenes.Clear();
			pendingScene = -1; activeScene = new Scene(); inFrame = false;
			PlayerPrefs.Flush();
			PlayerPrefs.Forget();
			Log.Clear(); Time.Reset(); Input.Reset(); Physics.Reset();
			Screen.width = 1280; Screen.height = 720;
			SystemInfo.supportsGyroscope = true;
			Application.systemLanguage = SystemLanguage.English;
		}

		// A prefab: an object outside the scene (never active, no messages) to Instantiate from.
		public static GameObject Prefab(string name) { return new GameObject(name) { asset = true }; }

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void LoadScene(string name) { SceneManager.LoadScene(name); }
		internal static void RequestScene(int index) {
			pendingScene = index;
			// Unity never loads a scene during the call itself but on the next frame; outside a
			// frame this stub loads at once, and inside one it loads at the frame's end.
			if (!inFrame) LoadPending();
		}
		static void LoadPending() {
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject g in objects.ToArray())
				if (!g.hDead && g.transform.par == null && !g.keep) Kill(g);
			pendingDestroy.RemoveAll(p => p.Key.hDead);
			objects.RemoveAll(o => o.hDead);
			// Unity reads the scene from its asset; here the scene is whatever the builder
			// registered for that index creates.
			activeScene = new Scene(scenes[index].Key, index);
			scenes[index].Value();
		}

		public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Frame(dt); }
		public static void RunSeconds(float s) { Frames((int)Math.Ceiling(s * 60f - 1e-3f)); }
		public static bool RunUntil(Func<bool> cond, float maxSeconds) {
			double end = Time.real + maxSeconds;
			while (!cond()) {
				if (Time.real >= end) return false;
				Frame();
			}
			return true;
		}

		public static void Frame(float dt = 1f / 60f) {
			inFrame = true;
			try { Run(dt); } finally { inFrame = false; }
		}
		static void Run(float dt) {
			Time.Advance(dt);
			while (Time.fixedT + Time.fixedDeltaTime <= Time.t + 1e-6) {
				Time.fixedT += Time.fixedDeltaTime;
				Time.inFixed = true;
				StartPass();
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			StartPass();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (c.lastStep != Time.frameCount && Ready(c)) Step(c);
			Each("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray()) if (c.wait is WaitForEndOfFrame && Alive(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
			for (int n = 0; n < pendingDestroy.Count; n++) {
				KeyValuePair<Object, double> p = pendingDestroy[n];
				if (p.Value > Time.t) continue;
				pendingDestroy.RemoveAt(n--);
				if (!p.Key.hDead) Kill(p.Key);
			}
			objects.RemoveAll(o => o.hDead);
			// Unity's load time depends on the scene; here an async load counts as ready three
			// frames after it began, then loads at this frame's end once allowSceneActivation is
			// true and no other scene is pending.
			foreach (AsyncOperation op in loads.ToArray())
				if (Time.frameCount - op.startFrame >= 3 && op.allowSceneActivation && pendingScene < 0) pendingScene = op.scene;
			if (pendingScene >= 0) {
				int index = pendingScene;
				LoadPending();
				foreach (AsyncOperation op in loads.ToArray()) if (op.scene == index) { op.done = true; loads.Remove(op); }
			}
		}

		/// <summary>
		/// Unity sends OnMouseDown only to an object with a Collider under the pointer; here the
		/// host names the object, each of its components that has the method gets it with no
		/// Collider needed, and IHostClickable ones then get HostClick.
		/// </summary>
		public static void Click(GameObject go) {
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				Message(c, "OnMouseDown", null);
				var h = c as IHostClickable;
				if (h != null && !c.hDead) try { h.HostClick(); } catch (Exception e) { Fail(e); }
			}
		}

		internal static void Write(string line) {
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}
		internal static void Fail(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Log.Add("Exception: " + e.GetType().Name + ": " + e.Message);
			if (Echo) Console.WriteLine("Exception: " + e);
		}

		internal static MethodInfo Method(Type t, string name, int args) {
			var key = (t, name, args);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
			return methods[key] = m;
		}
		// Calls a message method by name (with one argument if the method takes it); false if there is none.
		internal static bool Message(object target, string name, object arg) {
			MethodInfo m = Method(target.GetType(), name, 1) ?? Method(target.GetType(), name, 0);
			if (m == null) return false;
			Invoke(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
			return true;
		}
		internal static object Send(object target, string name, object arg = null) {
			MethodInfo m = Method(target.GetType(), name, arg == null ? 0 : 1);
			return m == null ? null : Invoke(target, m, arg == null ? null : new[] { arg });
		}
		static object Invoke(object target, MethodInfo m, object[] args) {
			try { return m.Invoke(target, args); } catch (Exception e) { Fail(e); return null; }
		}

		static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).hEn; }
		internal static void Wake(Component c) {
			if (!c.hAwake) { c.hAwake = true; Send(c, "Awake"); }
			if (!c.hDead && !c.hOn && Enabled(c) && c.hGo.activeInHierarchy) { c.hOn = true; Send(c, "OnEnable"); }
		}
		internal static void Toggle(Component c, bool on) {
			if (on == c.hOn) return;
			c.hOn = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}
		internal static void Activate(GameObject g) { if (g.activeInHierarchy) Propagate(g, true); }
		internal static void Changed(GameObject g, bool was) {
			bool now = g.activeInHierarchy;
			if (now != was) Propagate(g, now);
		}
		static void Propagate(GameObject g, bool on) {
			foreach (Component c in g.components.ToArray()) {
				if (c.hDead) continue;
				if (on) Wake(c);
				else if (c.hOn) Toggle(c, false);
			}
			if (!on) foreach (Coroutine co in coroutines) if (co.owner.hGo == g) co.done = true;
			foreach (Transform ch in g.transform.kids.ToArray()) if (ch.hGo.active) Propagate(ch.hGo, on);
		}

		internal static void Kill(Object o) {
			var g = o as GameObject;
			var c = o as Component;
			if (g != null) {
				if (g.activeInHierarchy) Propagate(g, false);
				Finish(g);
				if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
			} else if (c != null && !(c is Transform)) {
				if (c.hOn) Toggle(c, false);
				if (c.hAwake) Send(c, "OnDestroy");
				c.hDead = true;
				c.hGo.components.Remove(c);
			} else if (c == null) o.hDead = true;
		}
		static void Finish(GameObject g) {
			foreach (Component c in g.components.ToArray()) if (c.hAwake) Send(c, "OnDestroy");
			g.hDead = true;
			foreach (Component c in g.components) c.hDead = true;
			foreach (Transform ch in g.transform.kids.ToArray()) Finish(ch.hGo);
		}

		internal static IEnumerable<Object> Live(Type type) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.hDead || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		static void StartPass() {
			foreach (GameObject g in objects.ToArray()) {
				if (g.hDead || !g.activeInHierarchy) continue;
				for (int i = 0; i < g.components.Count; i++) {
					Component c = g.components[i];
					if (c.hStarted || !c.hAwake || !Enabled(c) || !g.activeInHierarchy) continue;
					c.hStarted = true;
					var e = Send(c, "Start") as IEnumerator;
					if (e != null && c is MonoBehaviour) StartCo((MonoBehaviour)c, e);
				}
			}
		}
		static void Each(string msg) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.hDead) continue;
				for (int i = 0; i < g.components.Count; i++) {
					Component c = g.components[i];
					if (c.hStarted && !c.hDead && Enabled(c) && g.activeInHierarchy && Method(c.GetType(), msg, 0) != null) Send(c, msg);
				}
			}
		}
		internal static void SendAll(string msg) {
			foreach (Object c in Live(typeof(Component))) Send(c, msg);
		}

		internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.hGo.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static bool Alive(Coroutine c) {
			if (!c.done && (c.owner.hDead || !c.owner.hGo.activeInHierarchy)) c.done = true;
			return !c.done;
		}
		static bool Ready(Coroutine c) {
			if (!Alive(c)) return false;
			object w = c.wait;
			if (w is WaitForSeconds) return Time.t >= c.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			return !(w is WaitForEndOfFrame);
		}
		static void Step(Coroutine c) {
			c.lastStep = Time.frameCount;
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { Fail(e); c.done = true; return; }
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				if (y is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
