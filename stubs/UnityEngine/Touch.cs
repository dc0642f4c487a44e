// Stand-in for the Unity engine: one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
}
