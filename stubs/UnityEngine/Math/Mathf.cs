// Stand-in for Unity's Mathf: float maths helpers, Unity's rounding and 2D Perlin noise.
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }

		// Unity's Round rounds halves to even, as System.Math.Round.
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
		public static float SmoothStep(float from, float to, float t) {
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		// Gradient noise on an integer lattice with a fixed permutation; 0.5 at lattice points.
		static readonly int[] perm = MakePerm();
		static int[] MakePerm() {
			int[] p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			System.Random r = new System.Random(1337);
			for (int i = 255; i > 0; i--) { int j = r.Next(i + 1); int t = p[i]; p[i] = p[j]; p[j] = t; }
			for (int i = 0; i < 256; i++) p[i + 256] = p[i];
			return p;
		}
		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }
		static float Grad(int h, float x, float y) {
			switch (h & 7) {
			case 0: return x + y; case 1: return -x + y; case 2: return x - y; case 3: return -x - y;
			case 4: return x; case 5: return -x; case 6: return y; default: return -y;
			}
		}
		public static float PerlinNoise(float x, float y) {
			double fx = Math.Floor(x), fy = Math.Floor(y);
			int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
			x -= (float)fx; y -= (float)fy;
			float u = Fade(x), v = Fade(y);
			int a = perm[xi] + yi, b = perm[xi + 1] + yi;
			float n = LerpUnclamped(
				LerpUnclamped(Grad(perm[a], x, y), Grad(perm[b], x - 1f, y), u),
				LerpUnclamped(Grad(perm[a + 1], x, y - 1f), Grad(perm[b + 1], x - 1f, y - 1f), u), v);
			// Clamps the result into 0..1, whereas Unity's PerlinNoise can return values slightly
			// below 0 or above 1.
			return Clamp01((n + 1f) * 0.5f);
		}
	}
}
