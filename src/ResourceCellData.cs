using UnityEngine;


/// <summary>
/// 建筑信息集合
/// </summary>
public struct ResourceCellData
{
    public string headiconName;
    public string nameStr;
    public string outputStr;    //产出
    public string percentStr;   //进度
    public float percentSliderValue; //进度值
    /// <summary>
    /// Entries in sids and sidSinglePrices pair up by index. Both arrays are null until they are
    /// assigned.
    /// </summary>
    public int[] sids;              // 可以售卖的商品
    public int[] sidSinglePrices;   // 对应商品的单价
}
