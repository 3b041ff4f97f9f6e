// Stands in for Unity's Random (static generator; here a System.Random, re-seeded when seed is set).
namespace UnityEngine
{
	public static class Random
	{
		// A fixed start seed, so that runs repeat (Unity seeds from the clock).
		static int s_Seed = 0;
		static System.Random s_Rng = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		public static void InitState(int seed) { Random.seed = seed; }

		// 0.0 to 1.0, both inclusive.
		public static float value
		{
			get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// min and max inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min inclusive, max exclusive; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(max + 1 + (long)(s_Rng.NextDouble() * ((long)min - max)));
			return min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}
	}
}
