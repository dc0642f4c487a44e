// Stand-in for the Unity engine: what a ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
