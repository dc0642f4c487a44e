/*
 * Fills one seven-day reward row with its name, four text lines, the award, the icon and the claim
 * button.
 */
using UnityEngine;

public class SevenDayMessage: MonoBehaviour {

	public UILabel packName;
	public UILabel ALabel;
	public UILabel BLabel;
	public UILabel CLabel;
	public UILabel DLabel;
	public UILabel awardLabel;
	public NGUI_buttonBase awardButton;
	public UILabel awardButtonLabel;
	public UISprite awardIcon;

	/// <summary>
	/// text needs at least four entries. State 0 hides the button whatever isAward is, and state 2
	/// relabels it as claimed. The button's data is its own GameObject.
	/// </summary>
	public void setData(string[] text,string name,string award,bool isAward,int State,string icon){
		packName.text = name;
		ALabel.text = text [0];
		BLabel.text = text [1];
		CLabel.text = text [2];
		DLabel.text = text [3];
		awardLabel.text = award;
		awardButton.gameObject.SetActive (isAward);
		if (State == 0) {
			awardButton.gameObject.SetActive(false);
		}
		if (State == 2) {
			awardButtonLabel.text = "@packs_notgetAward";		
		}
		awardButton.data = awardButton.gameObject;
		awardIcon.spriteName = icon;
	}
}
