// Replacement for the SmoothMoves plug-in: the play settings of one bone-animation clip.
namespace SmoothMoves
{
	public class BoneAnimationState
	{
		public float speed = 1f;
	}
}
