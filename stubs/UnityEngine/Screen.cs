// Stand-in for the Unity engine: the screen of a portrait phone (640x960), settable with SetResolution.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
		internal static void Reset() { width = 640; height = 960; sleepTimeout = SleepTimeout.SystemSetting; }
	}
}
