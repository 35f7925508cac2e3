// Stand-in for UnityEngine.Random (Unity engine, not available here): seedable pseudo-random numbers with Unity's ranges.
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// 0..1, both ends inclusive.
		public static float value { get { return s_Rng.Next(0, 16777217) / 16777216f; } }

		// Float range: both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Int range: max exclusive; when max < min the range is (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + s_Rng.Next(max - min);
			return max + 1 + s_Rng.Next(min - max);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(t), r * Mathf.Sin(t), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(t), r * Mathf.Sin(t));
			}
		}
	}
}
