// Stand-in for the Unity engine: frame time, advanced by Engine.Tick.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
		}
	}
}
