// Stand-in for the Unity engine: one glyph of a font.
namespace UnityEngine
{
	public struct CharacterInfo
	{
		public int index;
	}
}
