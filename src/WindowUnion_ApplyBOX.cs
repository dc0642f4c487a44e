/*
 * Holds references for one union row in the apply list; WindowUnion_Apply fills the labels and
 * gives applyButton and unionMessage a shared data array.
 */
using UnityEngine;


/*
 * 申请联盟列表BOX
 */
public class WindowUnion_ApplyBOX : NGUI_buttonBase
{
	/*********组件***********/
	public NGUI_buttonBase applyButton;
	public NGUI_buttonBase unionMessage;
	public NGUI_buttonBase revokeButton;
	public UILabel LabelName;
	public UILabel LabelLevel;
	public UILabel labelMember;
	public UILabel labelRank;
	public UISprite bg;
}
