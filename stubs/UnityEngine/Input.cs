// Stand-in for the Unity engine: input with no key pressed and no touch.
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
