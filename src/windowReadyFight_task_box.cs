/*
 * Holds name and time labels, an icon, two buttons and a slider; no logic.
 */
using UnityEngine;

public class windowReadyFight_task_box : NGUI_buttonBase {
	public UILabel names;
	public UILabel times;
	public UISlicedSprite ico;
	public UIImageButton wenhaoButton;
	public UIImageButton drectionButton;
	public UISlider jindutiao;
}
