// Stand-in for Unity's ParticleSystem: counts the particles emitted; draws nothing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public int particleCount { get; private set; }

		public void Play() { }
		public void Emit(int count) { particleCount += count; }
	}
}
