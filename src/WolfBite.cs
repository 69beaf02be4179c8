/*
 * Hurts the player through BiteByWolf on each entry into this trigger and rearms when the player
 * leaves. The push direction is the wolf's right axis or its opposite, at even odds.
 */
using UnityEngine;

public class WolfBite : MonoBehaviour {
	public float damage = 500f;
	public float hitPoints = 25f;

	private GameObject player;
	private PlayerController playerControl;
	private Transform wolf;
	private bool triggered;

	void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerControl = player.GetComponent<PlayerController> ();
		// The wolf is the transform seven parents above this one, so the hierarchy must be at
		// least that deep.
		wolf = this.transform.parent.parent.parent.parent.parent.parent.parent;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject != player || triggered) {
			return;
		}
		Debug.Log("------ WOLF BITE - OnTriggerEnter() ");
		triggered = true;

		if (Random.Range(0f, 100f)  > 50f) {
			playerControl.BiteByWolf (damage, hitPoints, wolf.right.x, wolf.right.z);
		} else {
			playerControl.BiteByWolf (damage, hitPoints, -wolf.right.x, -wolf.right.z);
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject != player) {
			return;
		}
		triggered = false;
	}
}
