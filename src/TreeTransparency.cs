/*
 * Fades this object out through an Animator bool when the player enters its trigger. On exit it
 * jumps to the appear state and sets the bool back.
 */
using UnityEngine;

public class TreeTransparency : MonoBehaviour {

	private GameObject player;
	private Renderer renderer;
	private Animator anim;
	private HashIDs hash;
	private bool triggered;

	void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		anim = GetComponent<Animator> ();
		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == player && !triggered) {
			triggered = true;
			anim.SetBool (hash.visibleBool, false);
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject == player) {
			// A zero-length cross-fade switches to the appear state at once, before visibility is
			// restored.
			anim.CrossFade (hash.treeAppearState, 0);
			anim.SetBool (hash.visibleBool, true);
			triggered = false;
		}
	}
}
