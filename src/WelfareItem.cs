/*
 * Holds the widgets and values of one welfare entry, with no behavior.
 */
using UnityEngine;

public class WelfareItem:MonoBehaviour
{
	public UISprite icon;
	public UILabel label1;
	public UILabel label2;
	public UILabel vipLimitLabel;
	public int consume;
	public int index;
	public NGUI_buttonBase button;
}
