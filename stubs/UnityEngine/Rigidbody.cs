// Stand-in for the Unity engine: a physics body (nothing moves it).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}
}
