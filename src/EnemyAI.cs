using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks its NavMeshAgent through patrolWayPoints in order, over and over. BearAttack and
/// WolfAttack stop and resume the agent around an attack.
/// </summary>
public class EnemyAI : MonoBehaviour {
	public Vector3[] patrolWayPoints = new Vector3[0];

	const float nearDistance = 0.5f;
	NavMeshAgent nav;
	int wayPointIndex;

	void Awake() {
		nav = GetComponent<NavMeshAgent>();
	}

	void Start() {
		if (patrolWayPoints.Length > 0)
			nav.SetDestination(patrolWayPoints[0]);
	}

	void Update() {
		if (patrolWayPoints.Length == 0)
			return;
		Vector3 toPoint = patrolWayPoints[wayPointIndex] - transform.position;
		toPoint.y = 0f;
		if (toPoint.magnitude <= nearDistance) {
			wayPointIndex = (wayPointIndex + 1) % patrolWayPoints.Length;
			nav.SetDestination(patrolWayPoints[wayPointIndex]);
		}
	}
}
