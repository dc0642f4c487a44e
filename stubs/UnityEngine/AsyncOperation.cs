// Stand-in for the Unity engine: a background operation; here always finished.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority;
		public bool allowSceneActivation = true;
	}
}
