// Replacement for the NGUI plug-in: a sprite widget; keeps its atlas and sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}
