// Replacement for the NGUI plug-in: the base of every widget; keeps colour, alpha and depth (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>Nothing is drawn, so there is no pixel size to fit.</summary>
	public void MakePixelPerfect()
	{
	}
}
