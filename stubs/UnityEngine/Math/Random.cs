// Stand-in for Unity's Random: one seedable generator behind Unity's static API (fixed seed 0 at start, so runs repeat).
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random(0);
		static int currentSeed;

		public static void InitState(int seed) { currentSeed = seed; rng = new System.Random(seed); }
		public static int seed { get { return currentSeed; } set { InitState(value); } }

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
		public static Vector3 onUnitSphere {
			get {
				double z = rng.NextDouble() * 2.0 - 1.0, a = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r), (float)z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }
		public static Quaternion rotation {
			get {
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2.0 * Math.PI, u3 = rng.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
