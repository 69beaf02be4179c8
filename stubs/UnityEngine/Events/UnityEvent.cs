// Stand-in for Unity's UnityEvent and UnityAction: runtime listeners called in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase<D> where D : System.Delegate {
		protected readonly List<D> calls = new List<D>();
		public void AddListener(D call) { calls.Add(call); }
		public void RemoveListener(D call) { calls.Remove(call); }
		protected D[] Calls() { return calls.ToArray(); }
	}

	public class UnityEvent : UnityEventBase<UnityAction> {
		public void Invoke() { foreach (UnityAction c in Calls()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>> {
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
	}
}
