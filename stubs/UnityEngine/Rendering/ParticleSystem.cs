// Stand-in for Unity's ParticleSystem: keeps its play state and the count of particles emitted; draws nothing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool playing;
		public int particleCount { get; private set; }
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
	}
}
