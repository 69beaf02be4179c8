// Stand-in for Unity's NavMeshAgent: no navigation mesh; each frame the agent walks its object
// straight (on its own height) toward the destination at its speed, turning to face the way.
namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f;
		public bool updateRotation = true, updatePosition = true, autoBraking = true, isStopped;
		Vector3 target;
		bool hasPath;

		public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public Vector3 velocity { get; set; }
		public float remainingDistance { get { return hasPath ? Flat(target - transform.position).magnitude : 0f; } }
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public void ResetPath() { hasPath = false; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		void Update() {
			Vector3 way = hasPath ? Flat(target - transform.position) : Vector3.zero;
			float left = way.magnitude - stoppingDistance;
			if (isStopped || left <= 1e-4f) { velocity = Vector3.zero; return; }
			Vector3 dir = way / way.magnitude;
			float step = Mathf.Min(speed * Time.deltaTime, left);
			velocity = dir * speed;
			if (updatePosition) transform.position += dir * step;
			if (updateRotation) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * Time.deltaTime);
		}
	}
}
