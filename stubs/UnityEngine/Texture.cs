// Stand-in for the Unity engine: an image (blank).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
