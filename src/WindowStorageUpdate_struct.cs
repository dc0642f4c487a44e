/*
 * Two plain data holders: PropUse pairs a Prop with an index and flag, and StorageTable keeps an
 * ordered list of key/goods-box entries created on first use.
 */
using System.Collections.Generic;


public class PropUse
{

    public Prop prop;
    public int index = 0;
    public bool istrue = false;
}
public struct StorageTable
{
    private KeyGoods keygood;
    private List<KeyGoods> keyGoodList;

    public List<KeyGoods> KeyGoodList
    {
        get
        {
            if (keyGoodList == null)
            {
                keyGoodList = new List<KeyGoods>();
            }
            return keyGoodList;
        }
    }

    /// <summary>
    /// Duplicate keys are appended, not replaced; Clear leaves a never-created list null.
    /// </summary>
    public void Add(int key, GoodsBox goodsbox)
    {
        keygood = new KeyGoods();
        keygood.key = key;
        keygood.goodsBox = goodsbox;

        if (keyGoodList == null)
        {
            keyGoodList = new List<KeyGoods>();
        }
        keyGoodList.Add(keygood);
    }
    public void Clear()
    {
        if (keyGoodList != null)
        {

            keyGoodList.Clear();
        }
    }
}
