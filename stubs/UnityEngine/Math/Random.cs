// Stand-in for Unity's Random: one seedable generator behind Unity's static API (fixed seed 0 at start, so runs repeat).
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0 to 1, both ends included, as in Unity.
		public static float value { get { return rng.Next(16777217) / 16777216f; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) {
			if (min < max) return rng.Next(min, max);
			return min == max ? min : rng.Next(max + 1, min + 1);
		}

		public static Vector2 insideUnitCircle {
			get {
				double a = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
	}
}
