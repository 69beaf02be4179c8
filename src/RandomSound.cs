using UnityEngine;

/* This component choosed a random audiosource of the array assigned and plays it. In this game this component is used to make a
   more variate sound of the steps of the main character.  */
public class RandomSound : MonoBehaviour {

	public AudioClip[] clips;
	private AudioSource audio;
	private int num;

	void Awake () {
		audio = GetComponent<AudioSource>();
		// The int overload of Random.Range excludes the max, so num is a valid index. With an
		// empty clips array, Start throws.
		num = Random.Range(0,clips.Length);
	}

	void Start () {
		audio.clip = clips[num];
		audio.Play();
	}
}
