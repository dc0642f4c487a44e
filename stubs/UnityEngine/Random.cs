// Stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		internal static void Reset() { rng = new System.Random(); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Never returns max, unlike Unity's float Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
