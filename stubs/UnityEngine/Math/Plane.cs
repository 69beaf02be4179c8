// Stand-in for Unity's Plane: normal and distance, with the points p where Dot(normal, p) + distance = 0.
using System.Globalization;

namespace UnityEngine {
	public struct Plane {
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }
		public Plane(Vector3 a, Vector3 b, Vector3 c) { normal = Vector3.Cross(b - a, c - a).normalized; distance = -Vector3.Dot(normal, a); }

		public Plane flipped { get { return new Plane(-normal, -distance); } }
		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { this = new Plane(inNormal, inPoint); }
		public void Set3Points(Vector3 a, Vector3 b, Vector3 c) { this = new Plane(a, b, c); }
		public void Flip() { this = flipped; }

		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }
		public bool GetSide(Vector3 p) { return GetDistanceToPoint(p) > 0f; }
		public bool SameSide(Vector3 a, Vector3 b) { return GetSide(a) == GetSide(b); }
		public Vector3 ClosestPointOnPlane(Vector3 p) { return p - normal * GetDistanceToPoint(p); }

		public bool Raycast(Ray ray, out float enter) {
			float vdot = Vector3.Dot(ray.direction, normal), ndot = -Vector3.Dot(ray.origin, normal) - distance;
			if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(normal:{0}, distance:{1:F1})", normal, distance); }
	}
}
