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
}
