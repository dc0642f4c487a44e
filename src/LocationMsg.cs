/// <summary>
/// 位置的序号和类型
/// </summary>
public struct LocationMsg
{
    /// <summary>
    /// The default has index 0 and type 0.
    /// </summary>
    public int index;
    public int type;
}
