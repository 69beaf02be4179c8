// Stand-in for Unity's Animator, AnimatorStateInfo and AnimationClip: parameters and the current state (set by Play and CrossFade) are kept; no controller graph.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length { get; set; }
	}

	public struct AnimatorStateInfo {
		internal int shortHash;
		internal float time;
		public int shortNameHash { get { return shortHash; } }
		public float length { get { return 1f; } }
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		AnimatorStateInfo state;
		Dictionary<int, float> prm = new Dictionary<int, float>();
		int owner;	// a copied animator takes its own copy of the parameters
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		// CRC-32 of the name, as Unity hashes it.
		public static int StringToHash(string name) {
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			int h = (int)~crc;
			lock (names) names[h] = name;
			return h;
		}

		Dictionary<int, float> P {
			get {
				int me = GetInstanceID();
				if (owner != me) { prm = new Dictionary<int, float>(prm); owner = me; }
				return prm;
			}
		}
		float Get(int id) { float v; P.TryGetValue(id, out v); return v; }

		public void SetBool(int id, bool value) { P[id] = value ? 1f : 0f; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(int id) { return Get(id) != 0f; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public void SetTrigger(int id) { SetBool(id, true); }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) {
			int dot = stateName.LastIndexOf('.');
			state.shortHash = StringToHash(stateName.Substring(dot + 1));
			state.time = normalizedTime;
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) {
			string n;
			lock (names) names.TryGetValue(stateNameHash, out n);
			if (n != null) Play(n, layer, normalizedTime);
			else { state.shortHash = stateNameHash; state.time = normalizedTime; }
		}
		// The fade is not blended: the new state starts at once.
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1) { Play(stateHashName, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

		void Update() { state.time += Time.deltaTime * speed / state.length; }
	}
}
