// Stand-in for the Unity engine: a dynamic font; it renders nothing.
namespace UnityEngine
{
	public class Font : Object
	{
		public CharacterInfo[] characterInfo = new CharacterInfo[0];
		public void RequestCharactersInTexture(string characters) { }
	}
}
