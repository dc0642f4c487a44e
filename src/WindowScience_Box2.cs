/*
 * Holds a research box's labels and icon. The static type, index, effect sid, player and manor
 * fields are shared by all instances, and need and have hold five values each.
 */
using UnityEngine;


/// <summary>
/// 研究白色box
/// </summary>
public class WindowScience_Box2 : NGUI_buttonBase
{

    public IconGrid icon;
    public UILabel labelName;
    public UILabel labelTime;
    public UILabel labelDescribeNeed;
    public UILabel labelDescribe;
    public GameObject guideTarget;

    public static int buildType;//类型
    public static int typeIndex;//序号
    public static int effectSid;//类型序号下标
    public static Player player;
    public static ManorBases manorBases;
	[HideInInspector]
	public int []need =new int[5];
	[HideInInspector]
	public int []have =new int[5];

}
