// Replacement for the NGUI plug-in: a widget that shows a whole texture; keeps the texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
