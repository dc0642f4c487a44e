/*
 * Holds name and count labels, an icon, and gold and yin buttons; no logic.
 */
using UnityEngine;

public class windowReadyFight_cure_box : NGUI_buttonBase {
	public UILabel names;
	public UILabel nums;
	public UISlicedSprite ico;
	public UIImageButton goldButton;
	public UIImageButton yinButton;
	public UILabel goldText;
	public UILabel yinText;



}
