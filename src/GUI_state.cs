/// <summary>
/// NeverStart is 0, so a freshly created field starts here. It also stands for the deleted or
/// finished state.
/// </summary>
public enum GUI_state
{
    NeverStart = 0,   // 初始状态， 或者删除状态， 也就是结束状态
    Onstart,          // 是否开始
    normal,            // 正常状态，未开始， 待完成，已完成   普通状态
    Avticeing,        // 正在进行,    操作状态 （对于过程型的内容)    激活状态（有提示）
    Avticed,            // 正在进行结束  操作激活状态（对于有结束状态的过程型的东西， 操作完了要返回普通状态  ）
    OnOver,            // 结束
    Disable,            // 等待状态（无法使用）
    
}
