// Stand-in for UnityEngine.Random (Unity's engine, not served by any registry): Unity's shared random numbers, backed by System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Generator = new System.Random();

		// Obsolete in Unity, where setting it re-seeds the shared generator; so it does here.
		public static int seed
		{
			set { s_Generator = new System.Random(value); }
		}

		// In [0, 1], both ends included.
		internal static float value
		{
			get { return s_Generator.Next(0, 16777217) / 16777216f; }
		}

		// min included, max excluded; min when they are equal; with max below min, in (max, min].
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + (int)(s_Generator.NextDouble() * ((long)max - min));
			}
			if (max == min)
			{
				return min;
			}
			return min - (int)(s_Generator.NextDouble() * ((long)min - max));
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Uniform over the disc of radius 1.
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Generator.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(s_Generator.NextDouble());
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
