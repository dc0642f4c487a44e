/*
 * Holds the battle report for an attack on a field city and moves it into and out of a ByteBuffer.
 * bytesWrite and bytesRead both run Mail's header first, then walk the same fields in the same
 * order: names and coordinates, result, point change, log id, award, the two troop-name and
 * wounded lists, and last the two quality lists. Each list has its own write and read pair, so a
 * field added on one side must go in at the same place on the other, or every later field is
 * misread. The array getters return the stored arrays themselves, not copies.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 攻打野外城池战报
/// </summary>

public class CityLogMail : Mail
{
    private string fightPlayerName;
    private string unionName;
    private string placeName;
    private int fightPlaceX;
    private int fightPlaceY;
    // 胜负0胜1败
    private int result;
    // 积分变化
    private int accumulatePoint;
    //兵种名字集
    private string[] soldiers1;
    //伤害人口数量集
    private int[] woundedNums1;
    /// <summary>
    /// Unlike soldiers1 and woundedNums1, which carry a writeInt count, this list carries a count
    /// written with writeByte; getQualitys1 exposes it.
    /// </summary>
    private int[] quality1;
    //对方兵种
    private string[] soldiers2;
    //对方伤害人口数量集
    private int[] woundedNums2;
    //对方兵种等级
    private int[] quality2;

    /// <summary>
    /// A null award is sent as a zero short by bytesWriteAward instead of an award block.
    /// </summary>
    private Award award;
    // 战报ID
    private string fightLogId;

    public CityLogMail()
    {
    }

    public int getAccumulatePoint()
    {
        return accumulatePoint;
    }

    public int getFightPlaceX()
    {
        return fightPlaceX;
    }

    public int getFightPlaceY()
    {
        return fightPlaceY;
    }

    public string getFightPlayerName()
    {
        return fightPlayerName;
    }

    /// <summary>
    /// Returns the same raw 0/1 code as getResult, not a bool.
    /// </summary>
    public int isResult()
    {
        return result;
    }

    public string[] getSoldiers1()
    {
        return soldiers1;
    }

    public string[] getSoldiers2()
    {
        return soldiers2;
    }

    public string getUnionName()
    {
        // Null and empty names both give null, so callers cannot tell them apart; a name such as
        // abc comes back as (abc).
        if (!(unionName != null && unionName.Length > 0))
        {
            return null;
        }
        return "(" + unionName + ")";
    }

    public int[] getWoundedNums1()
    {
        return woundedNums1;
    }

    public int[] getWoundedNums2()
    {
        return woundedNums2;
    }

    public int getResult()
    {
        return result;
    }

    public void setResult(int result)
    {
        this.result = result;
    }

    public void setAccumulatePoint(int accumulatePoint)
    {
        this.accumulatePoint = accumulatePoint;
    }

    public void setFightPlaceX(int fightPlaceX)
    {
        this.fightPlaceX = fightPlaceX;
    }

    public void setFightPlaceY(int fightPlaceY)
    {
        this.fightPlaceY = fightPlaceY;
    }

    public void setFightPlayerName(string fightPlayerName)
    {
        this.fightPlayerName = fightPlayerName;
    }

    public void setSoldiers1(string[] soldiers1)
    {
        this.soldiers1 = soldiers1;
    }

    public void setSoldiers2(string[] soldiers2)
    {
        this.soldiers2 = soldiers2;
    }

    public void setUnionName(string unionName)
    {
        this.unionName = unionName;
    }

    public void setWoundedNums1(int[] woundedNums1)
    {
        this.woundedNums1 = woundedNums1;
    }

    public void setWoundedNums2(int[] woundedNums2)
    {
        this.woundedNums2 = woundedNums2;
    }


    public Award getAward()
    {
        return award;
    }

    public void setAward(Award award)
    {
        this.award = award;
    }
    public string getPlaceName()
    {
        return placeName;
    }

    public void setPlaceName(string placeName)
    {
        this.placeName = placeName;
    }

    public string getFightLogId()
    {
        return fightLogId;
    }

    public void setFightLogId(string fightLogId)
    {
        this.fightLogId = fightLogId;
    }

    public int[] getQualitys1()
    {
        return quality1;
    }

    public int[] getQualitys2()
    {
        return quality2;
    }

    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeUTF(fightPlayerName);
        data.writeUTF(unionName);
        data.writeUTF(placeName);
        data.writeInt(fightPlaceX);
        data.writeInt(fightPlaceY);
        // result is read back with readUnsignedByte, so only 0 to 255 can come back.
        data.writeByte(result);
        data.writeInt(accumulatePoint);
        data.writeUTF(fightLogId);
        // The award block's length depends on the award read, so nothing after it can be located
        // without decoding it; the fixed-size fields above must stay ahead of it.
        bytesWriteAward(data);
        bytesWriteSoldiers1(data);
        bytesWriteWoundedNums1(data);
        bytesWriteSoldiers2(data);
        bytesWriteWoundedNums2(data);
        // The quality lists come after both troop and wounded pairs; bytesRead must keep this
        // exact order.
        bytesWriteQuality1(data);
        bytesWriteQuality2(data);
    }

    public override System.Object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        fightPlayerName = data.readUTF();
        unionName = data.readUTF();
        placeName = data.readUTF();
        fightPlaceX = data.readInt();
        fightPlaceY = data.readInt();
        result = data.readUnsignedByte();
        accumulatePoint = data.readInt();
        fightLogId = data.readUTF();
        bytesReadAward(data);
        bytesReadSoldiers1(data);
        bytesReadWoundedNums1(data);
        bytesReadSoldiers2(data);
        bytesReadWoundedNums2(data);
        bytesReadQuality1(data);
        bytesReadQuality2(data);
        return this;
    }

    /// <summary>
    /// soldiers1 must be set before writing: its Length is read with no null check, whereas the
    /// quality writers send a zero count for null.
    /// </summary>
    public void bytesWriteSoldiers1(ByteBuffer data)
    {
        var num = soldiers1.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeUTF(soldiers1[i]);
        }
    }

    public System.Object bytesReadSoldiers1(ByteBuffer data)
    {
        soldiers1 = readUTFArray(data);
        return soldiers1;
    }

    private static string[] readUTFArray(ByteBuffer data)
    {
        // The writers never send a negative count, so one is rejected with OverflowException
        // before any string is read. A count of 0 gives an empty array, not null.
        int num = data.readInt();
        if (num < 0)
        {
            throw new OverflowException();
        }
        List<string> list = new List<string>();
        for (int i = 0; i < num; i++)
        {
            list.Add(data.readUTF());
        }
        return list.ToArray();
    }

    private static int[] readIntArray(ByteBuffer data)
    {
        // Same count rules as readUTFArray: negative throws OverflowException, and zero gives an
        // empty array.
        int num = data.readInt();
        if (num < 0)
        {
            throw new OverflowException();
        }
        List<int> list = new List<int>();
        for (int i = 0; i < num; i++)
        {
            list.Add(data.readInt());
        }
        return list.ToArray();
    }

    public void bytesWriteSoldiers2(ByteBuffer data)
    {
        var num = soldiers2.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeUTF(soldiers2[i]);
        }
    }

    public System.Object bytesReadSoldiers2(ByteBuffer data)
    {
        soldiers2 = readUTFArray(data);
        return soldiers2;
    }

    public void bytesWriteWoundedNums1(ByteBuffer data)
    {
        // woundedNums1 must be non-null here, for the same reason as soldiers1.
        var num = woundedNums1.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeInt(woundedNums1[i]);
        }
    }

    public System.Object bytesReadWoundedNums1(ByteBuffer data)
    {
        woundedNums1 = readIntArray(data);
        return woundedNums1;
    }

    public void bytesWriteWoundedNums2(ByteBuffer data)
    {
        var num = woundedNums2.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeInt(woundedNums2[i]);
        }
    }

    public System.Object bytesReadWoundedNums2(ByteBuffer data)
    {
        woundedNums2 = readIntArray(data);
        return woundedNums2;
    }

    public void bytesWriteAward(ByteBuffer data)
    {
        if (award != null)
        {
            award.bytesWrite(data);
        }
        else
        {
            data.writeShort(0);
        }
    }

    public System.Object bytesReadAward(ByteBuffer data)
    {
        // The unsigned short is the key passed to Award.factory.newSample, and the award's own
        // bytesRead then reads the rest. For a null award to round-trip, the factory must return
        // null for the 0 that bytesWriteAward writes; when it returns null, nothing more is read.
        int num = data.readUnsignedShort();
        award = (Award)Award.factory.newSample(num);
        if (award != null)
        {
            award.bytesRead(data);
        }
        return award;
    }

    public void bytesWriteQuality1(ByteBuffer data)
    {
        if (quality1 != null)
        {
            // The count goes out through writeByte and comes back through readUnsignedByte, so
            // arrays longer than 255 cannot round-trip. For example, [3, 5] is sent as count 2
            // followed by the ints 3 and 5.
            data.writeByte(quality1.Length);
            for (int i = 0; i < quality1.Length; i++)
            {
                data.writeInt(quality1[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public System.Object bytesReadQuality1(ByteBuffer data)
    {
        int num = data.readUnsignedByte();
        // A zero count leaves quality1 as it was, which is null on a fresh object. Callers of
        // getQualitys1 must therefore handle null, not just an empty array.
        if (num > 0)
        {
            quality1 = new int[num];
            for (int i = 0; i < num; i++)
            {
                quality1[i] = data.readInt();
            }
        }
        return quality1;
    }

    public void bytesWriteQuality2(ByteBuffer data)
    {
        if (quality2 != null)
        {
            data.writeByte(quality2.Length);
            for (int i = 0; i < quality2.Length; i++)
            {
                data.writeInt(quality2[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public System.Object bytesReadQuality2(ByteBuffer data)
    {
        // Same zero-count rule as bytesReadQuality1: quality2 stays null when nothing was sent.
        int num = data.readUnsignedByte();
        if (num > 0)
        {
            quality2 = new int[num];
            for (int i = 0; i < num; i++)
            {
                quality2[i] = data.readInt();
            }
        }
        return quality2;
    }
}
