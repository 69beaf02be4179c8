// Stand-in for Unity's NavMeshAgent: no navigation mesh; each frame the agent walks its object
// straight (on its own height) toward the destination at its speed, turning to face the way.
namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, angularSpeed = 120f, stoppingDistance;
		public bool updateRotation = true, updatePosition = true, isStopped;
		Vector3 target;
		bool hasPath;

		public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		void Update() {
			Vector3 way = hasPath ? Flat(target - transform.position) : Vector3.zero;
			float left = way.magnitude - stoppingDistance;
			if (isStopped || left <= 1e-4f) return;
			Vector3 dir = way / way.magnitude;
			float step = Mathf.Min(speed * Time.deltaTime, left);
			if (updatePosition) transform.position += dir * step;
			if (updateRotation) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * Time.deltaTime);
		}
	}
}
