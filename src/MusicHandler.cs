using UnityEngine;

/* When the class is loaded, this component is set to DontDestroyOnload to keep the music between every level. */
public class MusicHandler : MonoBehaviour {

	private static MusicHandler instance = null;
	private AudioSource audio; // Cache of the AudioSource where the music is set.

	/**
	 * If there is no other instance of the MusicHandler, setups the only instance and sets the music is not destroyed between scenes.
	 */
	void Awake () {
		// A second copy, such as one in a reloaded scene, destroys its own object, so only the
		// first handler and its music survive.
		if (instance != null && instance != this) {
			Destroy (gameObject);
			// The return keeps the destroyed duplicate from calling DontDestroyOnLoad or caching
			// an AudioSource.
			return;
		} else {
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		audio = GetComponent<AudioSource> ();
	}

	/* Getter of the MusicHandler. */
	public static MusicHandler Instance{
		get{
			// Null until some instance has run Awake.
			return instance;
		}
	}

	/* Stops the Music. */
	public void Stop(){
		if(audio.isPlaying){
			audio.Stop();
		}
	}

	/* Play the Music. */
	public void Play(){
		if (!audio.isPlaying){
			audio.Play();
		}
	}
}
