// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the yield
// instructions that coroutines wait on.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject hGo;
		internal bool hAwake, hOn, hStarted;

		public GameObject gameObject { get { return hGo; } }
		public Transform transform { get { return hGo.transform; } }
		public override string name { get { return hGo.name; } set { hGo.name = value; } }
		public string tag { get { return hGo.tag; } set { hGo.tag = value; } }
		public bool CompareTag(string t) { return hGo.CompareTag(t); }
		public Component GetComponent(Type type) { return hGo.GetComponent(type); }
		public T GetComponent<T>() { return hGo.GetComponent<T>(); }
		public T[] GetComponents<T>() { return hGo.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return hGo.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return hGo.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return hGo.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { hGo.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { hGo.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { hGo.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		internal bool hEn = true;
		public bool enabled {
			get { return hEn; }
			set {
				if (hEn == value) return;
				hEn = value;
				if (hAwake && hGo.activeInHierarchy) Host.Toggle(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return hEn && hGo.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCo(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			MethodInfo m = Host.Method(GetType(), methodName, value == null ? 0 : 1);
			var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return Host.StartCo(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Host.StopCo(this, c => c.first == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCo(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Host.StopCo(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Host.StopCo(this, c => true); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.invokes.Add(new Host.Call { owner = this, method = methodName, at = Time.t + time, rate = repeatRate });
		}
		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Host.invokes.Exists(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.owner == this && i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator first;
		internal string method;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal bool done;
		internal int lastStep;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction {
		double until;
		public WaitForSecondsRealtime(float time) { until = Time.real + time; }
		public override bool keepWaiting { get { return Time.real < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}
}
