// Stand-in for Unity's Plane: normal and distance, with the points p where Dot(normal, p) + distance = 0.
using System.Globalization;

namespace UnityEngine {
	public struct Plane {
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(normal:{0}, distance:{1:F1})", normal, distance); }
	}
}
