/*
 * Holds a name label, an introduction label and an icon; no logic.
 */
using UnityEngine;

public class windowReadyFight_ts_box : NGUI_buttonBase {

    public UILabel name;
	public UILabel introduce;
	public UISlicedSprite ico;
}
