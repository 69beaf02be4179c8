/*
 * Plays the drop sound and starts swamp swimming when the player enters this trigger. drowned
 * stays set until the player leaves, so repeated enter events do not restart it.
 */
using UnityEngine;

public class SwampCollision : MonoBehaviour {
	public AudioClip drop;

	private GameObject player;
	private PlayerController playerControl;
	private AudioSource audio;
	private bool drowned;

	void Awake () {
		drowned = false;
		player = GameObject.FindGameObjectWithTag ("Player");
		playerControl = player.GetComponent<PlayerController> ();
		audio = GetComponent<AudioSource> ();
		audio.clip = drop;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject != player || drowned) {
			return;
		}

		drowned = true;
		audio.Play ();
		playerControl.SwimInSwamp ();
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject != player || !drowned) {
			return;
		}
		drowned = false;
	}
}
