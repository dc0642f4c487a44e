/*
 * Shows one cost line: a needed and a held amount, with a tick and green held text when the need
 * is covered, and red text without it.
 */
using UnityEngine;

public class WindowMagic_needItem : MonoBehaviour {
	public UISprite iconSprite;
	public UISprite okSprite;
	public UILabel kindLabel;
	public UILabel needLabel;
	public UILabel haveLabel;
	public void SetData(string title, string spriteName, string needStr, string haveStr)
	{
		// Both strings must be integers; equal amounts count as covered.
		bool isRestore = int.Parse(needStr)<=int.Parse(haveStr);
		if(!isRestore)
		{
			okSprite.gameObject.SetActive(false);
		}
		else
		{
			okSprite.gameObject.SetActive(true);
		}
		kindLabel.text = title;
		iconSprite.spriteName = spriteName;
		needLabel.text = StringKit.intToThousand(long.Parse(needStr));
		haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(long.Parse(haveStr)),isRestore?UILabelColor.greenColor:UILabelColor.redColor);
	}
}
