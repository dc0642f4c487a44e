/*
 * Shows one gift package row. setData fills the name, icon, description and condition, alternates
 * the background, and sets the claim button from the message that matches this row. While the row
 * is enabled, a timer event is registered that calls TimeRefreash each tick. That method removes
 * the timer once the stored time has passed, but only while isOpen is set.
 */
using UnityEngine;

public class PacksMessage : MonoBehaviour ,TimerListener{

	public UILabel packName;
	public UILabel packContent;
	public UILabel getCondition;
	public IconGrid actIcon;
	public UISprite bg;
	int time;
	bool isOpen;
	GiftPackage giftPacks;
	OperatorActivity operatorAct;
	TimerEvent timerEvent;
	public NGUI_buttonBase button;
	public UILabel buttonUIlabl;

	public void setData (GiftPackage giftpack, GiftPackMsg[] giftmsg, string limitconditions, string exName, int index) {
		giftPacks = giftpack;
		Log.info("exname:");
		Log.info("limitconditions:"+limitconditions);
		// A null exName shows the bare name; otherwise a translated suffix built from exName is
		// appended.
		if(exName == null){
			packName.text = giftpack.getName();
		}else {
			Log.info("exname:is::!"+exName);
			packName.text = giftpack.getName()+Translator.trans("active_exName",exName);
		}
		actIcon.spriteName = giftpack.getStyle();
		setButton1(giftmsg, index);
		packContent.text = giftpack.getDescribe();
		getCondition.text = limitconditions;
		// Even rows use box_1 and odd rows box_2, giving alternating stripes.
		if (index % 2 == 0) {
			bg.spriteName = "icon_bg_box_1";
		} else {
			bg.spriteName = "icon_bg_box_2";
		}
	}

	/// <summary>
	/// Matches on each message's index field, not its array position, and the first match wins. If
	/// unclaimed, the button sends the claim cmd with the index as data. If claimed, it stays
	/// visible but loses its collider, so it can't be clicked. With no match the button is hidden.
	/// </summary>
	void setButton1(GiftPackMsg[] packmsg, int index){
		for (int i = 0; i < packmsg.Length; i++) {
			if(packmsg[i].index == index){
				if (!packmsg[i].isget) {
					button.gameObject.SetActive (true);
					button.gameObject.GetComponent <NGUI_buttonBase>().cmd = "CMD_WINDOWACTIVEING_GET_AWARD_BUTTON";
					buttonUIlabl.text = "@packs_getAward";
					button.data = packmsg [i].index;
					Log.info("giftNmae0 "+giftPacks.getName()+" log info index is:"+index);
				}else{
					button.gameObject.SetActive(true);
					button.gameObject.GetComponent<BoxCollider>().enabled = false;
					buttonUIlabl.text = "@packs_notgetAward";
				}
				return;
			}
		}
		button.gameObject.SetActive (false);
	}

	/// <summary>
	/// Unlike setButton1, this treats index as an array position, and it finds the label by
	/// searching the children.
	/// </summary>
	void setButton(GiftPackMsg[] packmsg, int index){
		if (packmsg.Length > index) {
			button.gameObject.SetActive (true);
			if (!packmsg [index].isget) {
				button.gameObject.GetComponent <NGUI_buttonBase>().cmd = "CMD_WINDOWACTIVEING_GET_AWARD_BUTTON";
				button.gameObject.GetComponentInChildren <UILabel>().text = "@packs_getAward";
				button.data = packmsg [index].index;
				Log.info("giftNmae0 "+giftPacks.getName()+" log info index is:"+index);
			}else{
				button.gameObject.GetComponent<BoxCollider>().enabled = false;
				button.gameObject.GetComponentInChildren <UILabel>().text = "@packs_notgetAward";
				Log.info("giftNmae1 "+giftPacks.getName()+" log info index is:"+index);
			}
		} else {
			button.gameObject.SetActive(false);
		}
	}

	public void TimeRefreash () {
			if (isOpen) {
				// Seconds left equal the stored time minus the current second count. At zero or
				// below, the row closes and stops its timer.
				int time1 = time - TimeKit.getSecondTime ();
				if (time1 <= 0) {
					isOpen = false;
					TimerCenter.timerCenter.removeEvent (timerEvent);
				}
			}
	}

	void OnEnable () {
		if (timerEvent == null) {
						// Created once and reused, so each enable adds the same event and each
						// disable removes it.
						timerEvent = new TimerEvent (this, "activingreferesh", 1 * 1000);
				}
		TimerCenter.timerCenter.addEvent (timerEvent);
	}

	void OnDisable () {
		TimerCenter.timerCenter.removeEvent (timerEvent);
	}

	public void onTimer (TimerEvent timerEvent){
		TimeRefreash ();
	}

	public void setTime(int time){

	}
}
