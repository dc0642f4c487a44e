/*
 * Holds the widgets for one union member row, including its kick, accept and info buttons.
 */
using UnityEngine;


/*
 * 联盟成员列表BOX
 */
public class WindowUnion_MemberBOX : NGUI_buttonBase
{
	/********组件*********/
	public UISprite ico;
	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelPower;
	public UILabel labelTime;
	public NGUI_buttonBase getoutButton;
	public NGUI_buttonBase allowButton;
	public NGUI_buttonBase infoButton;
	public UISprite bg;
	public UIImageButton imageButton;
}
