// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines) and the yield
// instructions that coroutines wait on.
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject hGo;
		internal bool hAwake, hOn, hStarted;

		/// <summary>
		/// This still returns the object after the component is destroyed, where Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return hGo; } }
		public Transform transform { get { return hGo.transform; } }
		public override string name { get { return hGo.name; } set { hGo.name = value; } }
		public T GetComponent<T>() { return hGo.GetComponent<T>(); }
		public T[] GetComponents<T>() { return hGo.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return hGo.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return hGo.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return hGo.GetComponentInParent<T>(); }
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
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCo(this, routine); }
		public void StopCoroutine(Coroutine routine) { routine.done = true; }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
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
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Unlike Unity's, this class is not an IEnumerator; the host's coroutine runner polls
	/// keepWaiting itself.
	/// </summary>
	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}
}
