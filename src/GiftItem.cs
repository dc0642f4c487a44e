/*
 * Shows one gift entry by setting its icon sprite name and its name label text.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour {
	public UISprite icon;
	public UILabel name;
	public GiftItem () {}
	
	public void setData (string spriteName, string name) {
		icon.spriteName = spriteName;
		this.name.text = name;
	}
}
