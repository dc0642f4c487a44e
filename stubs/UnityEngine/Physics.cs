// Stand-in for the Unity engine: physics queries; nothing is ever hit.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
	}
}
