// Stand-in for the Unity engine: Random, deterministic (a seeded System.Random the host can reset).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		private static System.Random generator = new System.Random(0);

		private Random()
		{
		}

		// Host: restart the sequence from a seed (runs are repeatable).
		internal static void Reset(int seed)
		{
			generator = new System.Random(seed);
		}

		// A float in min..max, both inclusive.
		public static float Range(float min, float max)
		{
			double t = generator.Next() / (double)(int.MaxValue - 1);
			return (float)(min + (max - min) * t);
		}

		// An int in min..max-1 (max exclusive); min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return generator.Next(min, max);
		}

		public static float RandomRange(float min, float max)
		{
			return Range(min, max);
		}

		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}

		// Internal helper: a float in 0..1, both inclusive.
		internal static float value
		{
			get { return Range(0f, 1f); }
		}
	}
}
