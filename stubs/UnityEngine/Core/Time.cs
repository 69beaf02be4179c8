// Stand-in for Unity's Time: advanced only by the host loop (Host.Frame), never read from the clock.
namespace UnityEngine {
	public static class Time {
		internal static double t, real, fixedT;
		internal static bool inFixed;
		static float dt, udt, scale = 1f;

		internal static void Reset() {
			t = real = fixedT = 0;
			dt = udt = 0f; scale = 1f; frameCount = 0; fixedDeltaTime = 0.02f; inFixed = false;
		}
		internal static void Advance(float step) {
			frameCount++;
			udt = step;
			dt = step * scale;
			t += dt;
			real += step;
		}

		public static float time { get { return (float)(inFixed ? fixedT : t); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float fixedTime { get { return (float)fixedT; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Takes any value; Unity rejects values outside 0 to 100.
		/// </summary>
		public static float timeScale { get { return scale; } set { scale = value; } }
	}
}
