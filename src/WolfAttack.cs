/*
 * Starts a bite when the player enters this trigger while the wolf's base layer is walking, the
 * player is alive and no bite is running. It plays one of two attack sounds at even odds, stops
 * the NavMeshAgent, fires the bite trigger and resumes walking after the bite clip's length.
 */
using UnityEngine;
using System.Collections;

public class WolfAttack : MonoBehaviour {
	public AnimationClip biteClip;
	public AudioClip attack1;
	public AudioClip attack2;

	private GameObject player;
	private PlayerController playerControl;
	private Animator anim;
	private UnityEngine.AI.NavMeshAgent nav;
	private HashIDs hash;
	private AudioSource audio;
	private bool triggered;	

	void Awake () {
		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		playerControl = player.GetComponent<PlayerController> ();
		anim = GetComponent<Animator> ();
		nav = GetComponent <UnityEngine.AI.NavMeshAgent> ();
		audio = GetComponent<AudioSource> ();
	}
	
	void OnTriggerEnter (Collider other) {
		AnimatorStateInfo wolfWalk = anim.GetCurrentAnimatorStateInfo(0);

		if (other.gameObject != player || wolfWalk.shortNameHash != hash.walkingState || playerControl.isDead() || triggered) {
			return;
		}
		Debug.Log("------ WOLF ATTACK - OnTriggerEnter() ");
		// Only WalkAfterBite resets this, not leaving the trigger, so one bite blocks others until
		// the clip's length has passed.
		triggered = true;

		float rand = Random.Range (0f, 100f);
		if (rand < 50) {
			audio.clip = attack1;
		} else {
			audio.clip = attack2;
		}

		audio.Play ();
		nav.Stop();
		anim.SetTrigger(hash.biteTrigger);
		StartCoroutine(WalkAfterBite(biteClip.length));
	} 

	IEnumerator WalkAfterBite(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		nav.Resume ();
		triggered = false;
	}
}
