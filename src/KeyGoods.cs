// 包装一个交易物品
public struct KeyGoods
{
    /// <summary>
    /// Pairs an int key with a GoodsBox; the default key is zero.
    /// </summary>
    public int key;
    public GoodsBox goodsBox;
}
