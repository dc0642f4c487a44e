/// <summary>
/// 功勋商店商品数据结构
/// </summary>
public struct MeritoriousGoods
{
    /// <summary>
    /// buyMax caps purchases, and index is the item's cell in the table.
    /// </summary>
    public Prop goodsProp;
    public int price;
    public int buyMax;        // 购买上限
    public int index;           // 道具在表格中的第几格
}
