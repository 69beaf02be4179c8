// Stand-in for Unity's colliders: each is a box in world space (the axis-aligned bounds of its shape).
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { Vector3 a, b; Box(out a, out b); return new Bounds((a + b) * 0.5f, b - a); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal void Box(out Vector3 min, out Vector3 max) {
			Transform t = transform;
			Vector3 c = t.TransformPoint(Center), s = Vector3.Scale(Size, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(s.x, 0f, 0f), ay = r * new Vector3(0f, s.y, 0f), az = r * new Vector3(0f, 0f, s.z);
			var e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			min = c - e; max = c + e;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size {
			get {
				Vector3 s = Vector3.one * (2f * radius);
				s[direction] = Mathf.Max(height, 2f * radius);
				return s;
			}
		}
	}
}
