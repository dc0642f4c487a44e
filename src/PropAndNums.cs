/// <summary>
/// 简单物品和数量组合
/// </summary>
public struct PropAndNums
{
    /// <summary>
    /// The default has propsid 0 and nums 0.
    /// </summary>
    public int propsid;
    public int nums;
}
