// Stand-in for Unity's Object: identity, destroyed-equals-null comparison, Destroy at the end of the
// frame, DontDestroyOnLoad, Instantiate (a copy of the whole object tree, with references inside the
// tree pointing at the copies) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool hDead;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && hDead; }
		public override int GetHashCode() { return id; }
		static bool Dead(Object o) { return (object)o == null || o.hDead; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!Dead(obj)) Host.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
		}
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Host.Kill(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// Marks the root of the object's tree even when target is a child, whereas Unity
			// applies DontDestroyOnLoad only to root objects and warns otherwise.
			if (!Dead(go)) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (Object o in Host.Live(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return new List<Object>(Host.Live(typeof(T))).ConvertAll(o => (T)o).ToArray(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot) {
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) {
				// Other objects get a shallow memberwise copy that shares arrays, lists and
				// referenced objects with the original, whereas Unity copies their serialized
				// fields anew.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, map);
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null) t.Attach(parent);
			if (placed) { t.position = pos; t.rotation = rot; }
			Host.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map) {
			var g = new GameObject(s.name);
			g.tag = s.tag; g.layer = s.layer; g.active = s.active;
			if (s.transform is RectTransform) g.AddComponent(typeof(RectTransform));
			g.transform.CopyFrom(s.transform);
			map[s] = g; map[s.transform] = g.transform;
			foreach (Component c in s.components) {
				if (c is Transform) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.hGo = g; g.components.Add(k); map[c] = k;
				if (c is Behaviour) ((Behaviour)k).hEn = ((Behaviour)c).hEn;
			}
			foreach (Transform ch in s.transform.kids) CopyTree(ch.gameObject, map).transform.Attach(g.transform);
			return g;
		}

		/// <summary>
		/// Copies every instance field, private and non-serialized ones included, whereas Unity's
		/// Instantiate copies only serialized fields and leaves the rest at their initial values.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map) {
			object m;
			if (v == null) return null;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null && a.Rank == 1) {
				a = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}
	}
}
