// Stand-in for the Unity engine: a sound player; it plays nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}
}
