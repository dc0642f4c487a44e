using UnityEngine;

/// <summary>
/// UILabel 的颜色种类， 用上相应的颜色
/// </summary>
public enum UILabelColor
{
    /// <summary>
    /// WHITE is 0 and is the default for an unset field.
    /// </summary>
    WHITE,
    GREEN,
    BULE,
    PURPLE,
    ORANGE,
    RED,
    BODYLABEL, // --黑
    NUMBERLABEL,  //-- 黄
    white = WHITE, green = GREEN, Green = GREEN, greenColor = GREEN, LV_GREEN = GREEN, COLOR_GreenLight = GREEN, ENOUGH_COLOR = GREEN, // names callers use
    red = RED, Red = RED, redColor = RED, LV_RED = RED, COLOR_RedLight = RED, NOENOUGH_COLOR = RED, BLUE = BULE, BULE_DARK = BODYLABEL,
}
