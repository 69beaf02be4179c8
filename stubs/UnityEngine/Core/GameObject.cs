// Stand-in for Unity's GameObject: name, tag, layer, active state, its components (the Transform
// first), lookups by path and tag, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver }

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			var t = new Transform();
			t.hGo = this;
			components.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Unity throws when this is set to a tag missing from the Tag Manager; the stub takes any
		/// string.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				Transform p = transform.par;
				return active && (p == null ? !asset : p.gameObject.activeInHierarchy);
			}
		}
		public void SetActive(bool value) {
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			Host.Changed(this, was);
		}

		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform) && !(transform is RectTransform)) {
					var r = new RectTransform();
					r.hGo = this;
					r.Take(transform);
					components[0] = r;
				}
				return transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && GetComponent(r) == null) AddComponent(r);
			var c = (Component)Activator.CreateInstance(type, true);
			c.hGo = this;
			components.Add(c);
			if (activeInHierarchy) Host.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() {
			var l = new List<T>();
			foreach (Component c in components) if (c is T) l.Add((T)(object)c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			var l = new List<T>();
			Walk(this, l, includeInactive, true);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var l = new List<T>();
			Walk(this, l, includeInactive, false);
			return l.ToArray();
		}
		static bool Walk<T>(GameObject g, List<T> l, bool inactive, bool one) {
			if (!inactive && !g.active) return false;
			foreach (Component c in g.components)
				if (c is T) { l.Add((T)(object)c); if (one) return true; }
			foreach (Transform ch in g.transform.kids) if (Walk(ch.gameObject, l, inactive, one)) return true;
			return false;
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.par) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Unity sends no messages to inactive objects; this stub sends them whatever the object's
		/// active state.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool got = false;
			foreach (Component c in components.ToArray()) got |= Host.Message(c, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			string[] parts = name.Split(new[] { '/' }, 2);
			bool rooted = name.StartsWith("/");
			if (rooted) parts = name.Substring(1).Split(new[] { '/' }, 2);
			foreach (GameObject g in Host.objects) {
				if (g.hDead || g.name != parts[0] || !g.activeInHierarchy || rooted && g.transform.par != null) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, where Unity throws a UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in Host.objects) if (!g.hDead && g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var l = new List<GameObject>();
			foreach (GameObject g in Host.objects) if (!g.hDead && g.tagName == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}
}
