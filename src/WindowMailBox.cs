/*
 * List row showing a mail-like entry's title, time, sender and read icon. The mail window fills
 * these fields itself, while setBox fills them from an arena fight record.
 */
using UnityEngine;

public class WindowMailBox : NGUI_buttonBase {

	//邮件发件信息
	//邮件标题
	public UILabel mailTitle;
	//邮件时间
	public UILabel mailTime;
	//发件人
	public UILabel mailFormWho;
	//按钮状态图标
	public UISprite mailIco;
	//底图
	public UISprite backSprite;
	public Mail mail;

	public long uid;

	public long xx1;
	public long xx2;

	public ArenaFightInfo areanfightInfo;

	public int fixIndex;

	public void setBox(ArenaFightInfo arenaFightInfo,int index)
	{
		areanfightInfo = arenaFightInfo;
		// The button data is the row itself, giving access to areanfightInfo and fixIndex.
		this.data = this;
		mailTitle.text = arenaFightInfo.getSubject();
		mailTime.text = DateKit.toString(arenaFightInfo.getTime(),StringKit.DATE_FORMAT1);
		fixIndex = index;
		
		if(areanfightInfo.getState()==1)//已读
		{
			mailIco.spriteName ="icon_ui_mail_2";
		}
		else if(areanfightInfo.getState()==0)//未读
		{
			mailIco.spriteName ="icon_ui_mail_1";
		}


	}


}
