using UnityEngine;

/* When this component is attached to a game object with an AudioSource, the audio begins to play at start. */
public class PlayAudio : MonoBehaviour {

	private AudioSource audio;
	
	void Awake () {
		// Needs an AudioSource on the same object. Play runs in Start, after all Awake calls.
		audio = GetComponent<AudioSource>();
	}
	
	void Start () {
		audio.Play();
	}
}
