// Stand-in for Unity's AudioSource and AudioClip: no sound, but play state and play time run like Unity's.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() {
			if (clip == null) return;
			playing = true;
			time = 0f;
		}
		public void Stop() { playing = false; time = 0f; }

		// Audio plays in real time, so pausing the game's time does not hold it.
		void Update() {
			if (!isPlaying) return;
			time += Time.unscaledDeltaTime * pitch;
			if (clip == null || time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
