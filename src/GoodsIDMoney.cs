/// <summary>
/// 商品ID 和市场价格
/// </summary>
public struct GoodsIDMoney
{
    /// <summary>
    /// Being a struct, this is copied on assignment. Changing price on a copy leaves the stored
    /// entry unchanged.
    /// </summary>
    public Prop goodsProp;
    public int price;
}
