/*
 * Plays a random clip from sounds on a free AudioSource on this object and emits 20 particles, so
 * effects that overlap can sound together.
 */
using System;
using UnityEngine;

public class FoodEffect : MonoBehaviour {

	public AudioClip[] sounds;

	AudioSource[] audio;
	ParticleSystem particles;

	void Awake () {
		audio = GetComponents<AudioSource>();
		particles = GetComponent<ParticleSystem>();
	}

	void Start () {
	
	}

	public void PlayEffect(){
		int num = UnityEngine.Random.Range (0, sounds.Length);

		// If every source is busy, n stays 0 and source 0 is stopped and reused.
		int n = 0;
		for (int i = 0; i < audio.Length; i++) {
			if(!audio[i].isPlaying){
				n = i;
				break;
			}
		}

		if (audio[n].isPlaying) audio[n].Stop();
		audio[n].clip = sounds[num];
		audio[n].Play ();
		
		particles.Emit (20);
	}
}
