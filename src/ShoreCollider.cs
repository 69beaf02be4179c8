/*
 * When the player enters this trigger while swimming in the river, asks PlayerController to move
 * away from the shore in the direction chosen by leftOrRight. On exit it reports the move as done.
 */
using UnityEngine;

public class ShoreCollider : MonoBehaviour {
	public bool leftOrRight;

	private GameObject player;
	private PlayerController playerCtrl;
	/// <summary>
	/// Set on entry and cleared on exit, so one crossing calls moveFromShore only once.
	/// </summary>
	private bool triggered;

	void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerCtrl = player.GetComponent<PlayerController> ();
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject == player && playerCtrl.swimmingInRiver && !triggered) {
			triggered = true;
			if (leftOrRight) {
				playerCtrl.moveFromShore(true);
			} else {
				playerCtrl.moveFromShore(false);
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject == player && playerCtrl.swimmingInRiver) {
			playerCtrl.movedFromShore();
			triggered = false;
		}
	}
}
