/*
 * One cost row showing a resource's title, icon, needed amount and amount held, with a tick shown
 * when the holding covers the need.
 */
using UnityEngine;

public class WindowBarracks1_needItem : MonoBehaviour {
	public UISprite iconSprite;
	public UISprite okSprite;
	public UILabel kindLabel;
	public UILabel needLabel;
	public UILabel haveLabel;
	
	public void SetData(string title,string spriteName,string needStr,string haveStr)
	{
		kindLabel.text = title;
		iconSprite.spriteName = spriteName;
		needLabel.text = StringKit.intToThousand(long.Parse(needStr));
		haveLabel.text = StringKit.intToThousand(long.Parse(haveStr));
		
		// Both strings must be integer text; the tick shows when have is at least need, for
		// example 120 against 100.
		if(int.Parse(haveStr)>=int.Parse(needStr))
		{
			okSprite.gameObject.SetActive(true);
		}
		else
		{
			okSprite.gameObject.SetActive(false);
		}
	}
}
