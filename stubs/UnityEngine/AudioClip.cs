// Stand-in for the Unity engine: a sound asset (blank).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
}
