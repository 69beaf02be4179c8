// Stand-in for Unity's Transform and RectTransform: the object hierarchy, local position, rotation
// and scale, and the world values worked out through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal virtual void CopyFrom(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }
		internal void Attach(Transform p) { par = p; p.kids.Add(this); }
		internal void Take(Transform old) {
			CopyFrom(old);
			par = old.par;
			if (par != null) par.kids[par.kids.IndexOf(old)] = this;
			kids = old.kids;
			foreach (Transform k in kids) k.par = this;
			old.hDead = true;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position {
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the local scales up the chain axis by axis and ignores rotation, whereas
		/// Unity's lossyScale takes parent rotations into account; the two agree only while no
		/// rotated parent has a non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			if ((object)p == par) return;
			bool was = hGo.activeInHierarchy;
			Vector3 wp = position, sc = lossyScale;
			Quaternion wr = rotation;
			if (par != null) par.kids.Remove(this);
			par = null;
			if (p != null) Attach(p);
			if (worldPositionStays) {
				position = wp; rotation = wr;
				ls = p == null ? sc : Div(sc, p.lossyScale);
			}
			Host.Changed(hGo, was);
		}
		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return kids.Count; } }
		/// <summary>
		/// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException here,
		/// where Unity throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return kids[index]; }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform k in t.kids) if (k.name == part) { next = k; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) {
			p = lp + lr * Vector3.Scale(ls, p);
			return par == null ? p : par.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (par != null) p = par.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(eulers), relativeTo); }
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(x, y, z), relativeTo); }
		void Turn(Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100f, 100f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);

		internal override void CopyFrom(Transform o) {
			base.CopyFrom(o);
			var r = o as RectTransform;
			if (r == null) return;
			sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax;
		}
		public Rect rect {
			get {
				Vector2 s = sizeDelta;
				var p = par as RectTransform;
				if (p != null) {
					Rect pr = p.rect;
					s += new Vector2((anchorMax.x - anchorMin.x) * pr.width, (anchorMax.y - anchorMin.y) * pr.height);
				}
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
	}
}
