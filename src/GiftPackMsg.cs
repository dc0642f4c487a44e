/// <summary>
/// 礼包的序号和领取状态
/// </summary>
public struct GiftPackMsg
{
    /// <summary>
    /// A default value has index 0 and isget false, meaning not collected.
    /// </summary>
    public int index;
    public bool isget;
}
