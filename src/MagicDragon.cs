/*
 * Holds one dragon's state as read from a server buffer: total and current blood as longs, plus
 * two float damage bonuses, one for the player and one for the union, exposed through plain
 * getters.
 */
using UnityEngine;

public class MagicDragon
{
    private long currentBlood;
    private long totoleBlood;
    private float selfhert;
    private float unionHert;

    /// <summary>
    /// 获取当前血量
    /// </summary>
    /// <returns></returns>
    public long getCurBlood()
    {
        return this.currentBlood;
    }

    /// <summary>
    /// 获取总血量
    /// </summary>
    /// <returns></returns>
    public long getToBlood()
    {
        return this.totoleBlood;
    }

    /// <summary>
    /// 获取本人伤害加成
    /// </summary>
    /// <returns></returns>
    public float getSelfHert()
    {
        return this.selfhert;
    }

    /// <summary>
    /// 获取军团伤害加成
    /// </summary>
    /// <returns></returns>
    public float getUnionHert()
    {
        return this.unionHert;
    }

    /// <summary>
    /// Reads the fields in wire order, total blood before current blood, then the self bonus and
    /// the union bonus, and returns this so the caller can cast or chain the result.
    /// </summary>
    public object bytesRead(ByteBuffer data)
    {
        this.totoleBlood = data.readLong();
        this.currentBlood = data.readLong();
        this.selfhert = data.readFloat();
        this.unionHert = data.readFloat();
        return this;
    }
}
