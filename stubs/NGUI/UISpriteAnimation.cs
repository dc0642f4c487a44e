// Replacement for the NGUI plug-in: a frame-by-frame sprite animation that plays nothing.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";

	/// <summary>Back to the first frame: with nothing played there is nothing to rewind.</summary>
	public void Reset()
	{
	}
}
