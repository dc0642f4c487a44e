// Stand-in for the Unity engine: a camera; it draws nothing and maps screen to world one to one.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
