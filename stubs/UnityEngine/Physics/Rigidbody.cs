// Stand-in for Unity's Rigidbody: velocity and forces integrated by the fixed step (Physics.Step).
namespace UnityEngine {
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
	public enum RigidbodyConstraints {
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotation = 112
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Velocity changes at once here, while Unity applies added forces in the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode, mass); }
		static Vector3 Change(Vector3 f, ForceMode mode, float mass) {
			switch (mode) {
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
	}
}
