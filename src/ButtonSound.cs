using UnityEngine;

/* Give a sound to the buttons on the map menu. */
public class ButtonSound : MonoBehaviour {

	public AudioSource audio; // To play the audio.
	public AudioClip clip; // The audio that is going to be played.
	public AudioClip mapClick;
	
	void Start () {
	}

	/* Sets the sound to clip and play it. */
	public void Play(){
		// Swapping the clip and calling Play restarts the source, cutting off any sound still
		// playing.
		audio.clip = clip;
		audio.Play ();
	}

	/* Sets the sound of the mapClick and play it. */
	public void PlayMapSound(){
		audio.clip = mapClick;
		audio.Play ();
	}
}
