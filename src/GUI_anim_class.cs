using UnityEngine;

/// <summary>
/// None is 0 and is the default for an unset field.
/// </summary>
public enum GUI_anim_class
{
    None,
    NoAnim = None, // no animation: open and close complete at once

    // Tween动画类
    AlphaInOut,                     // 淡入淡出
    LineDownBack,                    // 向右下角移动一定距离（返回原位置
    ScaleOutBack,                    // 放大缩小 并滚动
    OutBounce,                        // 有弹簧的滚动
    easeInBack,
    easeOutBack,

}
