// Stand-in for UnityEngine.Random: Unity's random helpers, backed by one System.Random that tests can seed.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Generator = new System.Random();

		// Restarts the sequence from seed, so runs repeat.
		internal static void InitState(int seed)
		{
			s_Generator = new System.Random(seed);
		}

		// A number in [0, 1], both ends included.
		public static float value => (float)(s_Generator.Next() / (double)(int.MaxValue - 1));

		// A number in [min, max], both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An integer in [min, max): max is never returned; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Generator.Next(min, max);
		}

		// A point inside (or on) the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}

		// A point inside (or on) the circle of radius 1.
		internal static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}

		// A point on the surface of the sphere of radius 1.
		internal static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sqr = p.sqrMagnitude;
					if (sqr <= 1f && sqr > 1e-4f)
						return p / (float)Math.Sqrt(sqr);
				}
			}
		}

		// A rotation drawn uniformly from all rotations.
		internal static Quaternion rotation
		{
			get
			{
				double u1 = s_Generator.NextDouble(), u2 = s_Generator.NextDouble(), u3 = s_Generator.NextDouble();
				double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
				double t2 = 2.0 * Math.PI * u2, t3 = 2.0 * Math.PI * u3;
				return new Quaternion((float)(a * Math.Sin(t2)), (float)(a * Math.Cos(t2)), (float)(b * Math.Sin(t3)), (float)(b * Math.Cos(t3)));
			}
		}
	}
}
