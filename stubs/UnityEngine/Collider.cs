// Stand-in for the Unity engine: a collider (nothing collides).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
}
