// Stand-in for Unity's Input and KeyCode: keys, mouse buttons and acceleration as
// the host sets them; a key or button counts as "down" in the frame after the host presses it.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		Escape = 27,
		Mouse0 = 323
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>();

		internal static void Reset() {
			held.Clear(); downAt.Clear();
			acceleration = new Vector3(0f, 0f, -1f);
		}
		public static void SetKey(KeyCode key, bool down) {
			if (down == held.Contains(key)) return;
			if (down) held.Add(key); else held.Remove(key);
			if (down) downAt[key] = Time.frameCount + 1;
		}
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

		public static bool GetKeyDown(KeyCode key) { int f; return downAt.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
	}
}
