// Stand-in for the Unity engine: Mathf (float maths as the engine computes it) and UnityEngine.Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }

		// Halves round to the even neighbour, as the engine does.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}

	public static class Random
	{

		static System.Random generator = new System.Random(Environment.TickCount);

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min..max-1 (max is never returned); with max < min, max+1..min; min when they are equal.
		public static int Range(int min, int max)
		{
			if (max > min)
				return generator.Next(min, max);
			if (max < min)
				return generator.Next(max + 1, min + 1);
			return min;
		}
	}
}
