// Stand-in for the Unity engine: legacy animation player; it plays nothing.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public void Stop() { }
	}
}
