// Stand-in for the Unity engine: input with no touch; a key is down while a test holds it in keysDown,
// and the pointer rests where a test puts it (the screen's corner at the start).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get; set; }
		public static Touch GetTouch(int index) { return new Touch(); }
		/// <summary>The keys that GetKeyDown reports as pressed (a test adds and clears them).</summary>
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
