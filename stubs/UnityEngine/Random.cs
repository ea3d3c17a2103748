// Stand-in for Unity 4's UnityEngine.Random: random numbers, backed by System.Random.
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_Rng = new System.Random();

		public static int seed { set { s_Rng = new System.Random(value); } }

		// max 不包含
		public static int Range(int min, int max) { return s_Rng.Next(min, max); }

		// max 包含
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(s_Rng.NextInt64(0, (long)int.MaxValue + 1) / (double)int.MaxValue);
		}
	}
}
