/*
 * Holds the widgets for one union message row.
 */
using UnityEngine;

/**
 * 联盟信息列表BOX
 */
public class WindowUnion_MsgBOX : NGUI_buttonBase
{
	//组件
	public UILabel labelName;
	public UILabel labelTime;
	public UISprite bg;
}
