/*
 * Cumulative login reward box. setData writes the day and award text, stores the one-based index
 * on the button, and asks the player for that reward's state.
 */
using UnityEngine;

public class Windowsign1_box : MonoBehaviour {

	public UISprite icon;  //道具图标
	public UILabel dayLabel;  //累计7天
	public UILabel awardDesc;//奖励描述
	public NGUI_buttonBase button;
	private AwardIndex awardindex = new AwardIndex();
	public GameObject noAward;
	
	public UISprite getSprite;
	public static string GOT ="ui_nogetaward_sign";
	
	public static string NOFINISH = "ui_sing_noaward";
	
	public void setData(int day, int index,string awardDescribe) {
		dayLabel.text = Translator.trans("WindowSign1_desc", day.ToString());
		awardDesc.text = awardDescribe;
		awardindex.index = index+1;
		awardindex.awardDesc = awardDescribe;
		int state = Player.self.canGetTotalLoginGift(index+1);
		// State 1 shows the claim button; state 2 shows the claimed sprite, and any other value
		// shows the not-reached sprite.
		if (state == 1){
			button.gameObject.SetActive(true);
			noAward.SetActive(false);
			button.data = awardindex;
		}else{
			button.gameObject.SetActive(false);
			noAward.SetActive(true);
			if (state == 2){	
				getSprite.spriteName = GOT;
			}else{
				getSprite.spriteName = NOFINISH;
			}
		}
	}
}
