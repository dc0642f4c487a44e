// Replacement for the NGUI plug-in: a scroll bar; keeps its value (0..1) and calls the game's callBackf when it changes.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	/// <summary>The game's own addition: told the new value on every change.</summary>
	public CallBackF callBackf;
	[SerializeField] float mScroll;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (v == mScroll) return;
			mScroll = v;
			if (callBackf != null) callBackf(v);
		}
	}
}
