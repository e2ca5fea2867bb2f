// Stand-in for Unity's Random (UnityEngine), written for this project's scripts.
namespace UnityEngine
{
	public static class Random
	{
		private static int currentSeed = System.Environment.TickCount;
		private static System.Random shared = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				shared = new System.Random(value);
			}
		}

		// Between 0 and 1, both inclusive.
		public static float value
		{
			get { return shared.Next(0x1000001) / (float)0x1000000; }
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min inclusive, max exclusive; min when they are equal; in (max, min] when max < min.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return (int)(min + shared.NextInt64((long)max - min));
			}
			if (min > max)
			{
				return (int)(min - shared.NextInt64((long)min - max));
			}
			return min;
		}
	}
}
