/*
 * Launches the player along this object's forward direction, with a jump sound, when they enter
 * its trigger fast enough and not against its facing. triggered blocks repeats until the player
 * leaves.
 */
using UnityEngine;

public class SpringBoardJump : MonoBehaviour {
	public float jumpSpeed;
	public float minPlayerVelocity;
	public AudioClip jumpSound;
	
	private HashIDs hash;
	private GameObject player;
	private PlayerController playerControl;
	private AudioSource audio;
	private bool triggered;

	void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerControl = player.GetComponent<PlayerController> ();
		audio = GetComponent<AudioSource> ();
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject != player || playerControl.getVelocityValue() < minPlayerVelocity || triggered) {
			return;
		}
		triggered = true;

		// An axis is checked only when its rounded speed exceeds 1; the signs are then compared
		// after rounding to one decimal. E.g. forward.x 0.98 and velocity.x -2.3 differ and cancel
		// the jump, while triggered stays set until exit.
		if ((Mathf.Abs(Mathf.Round(playerControl.getVelocity().x)) > 1)
		    	&& (Mathf.Sign (Mathf.Round (transform.forward.x * 10) / 10) != Mathf.Sign (Mathf.Round (playerControl.getVelocity().x * 10) / 10))) {
			Debug.Log ("WRONG DIRECTION!!!");
			return;
		} else if ((Mathf.Abs(Mathf.Round(playerControl.getVelocity().z)) > 1)
		       	&& (Mathf.Sign (Mathf.Round (transform.forward.z * 10) / 10) != Mathf.Sign (Mathf.Round (playerControl.getVelocity().z * 10) / 10))) {
			Debug.Log ("WRONG DIRECTION!!!");
			return;
		}

		audio.Play ();
		playerControl.SpringBoardJump (jumpSpeed, this.gameObject.transform.forward.x, this.gameObject.transform.forward.z, 
		                               this.gameObject.transform.rotation);
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject != player) {
			return;
		}
		triggered = false;
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

}
