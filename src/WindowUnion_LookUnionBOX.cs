/*
 * Holds the widget references for one row of a union browse list.
 */
using UnityEngine;


/*
 * 查看联盟列表BOX
 */
public class WindowUnion_LookUnionBOX : NGUI_buttonBase
{
	/************组件区域**********/
	public NGUI_buttonBase lookButton;
	public UILabel LabelName;
	public UILabel LabelLevel;
	public UILabel labelMember;
	public UILabel labelRank;
	public UISprite ico;
	public UISprite bg;
}
