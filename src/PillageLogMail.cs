/*
 * Holds the report of a raid on a player's city and moves it through a ByteBuffer. bytesWrite and
 * bytesRead each run Mail's header, then the same fixed fields in the same order: names, fight
 * coordinates, result, prestige change, five plundered resources, log id, base type and attack
 * coordinates. The award, the troop-name and wounded lists with int counts, and the quality lists
 * with one-byte counts follow. Write and read halves are paired by their position in these two
 * methods, not by name: bytesWriteSoldiers1 is read back by bytesReadSoldierNames1.
 */
using System.Collections.Generic;

/// <summary>
/// 掠夺玩家城池战报
/// </summary>

public class PillageLogMail : Mail
{
    private string fightPlayerName;
    private string unionName;
    private string placeName;
    private int fightPlaceX;
    private int fightPlaceY;
    /// <summary>
    /// Attack coordinates, kept apart from fightPlaceX and fightPlaceY and sent after basesType.
    /// </summary>
    private int attactPlaceX;
    private int attactPlaceY;
    // 胜负：0胜利1失败
    private int result;
    // 声望变化
    private int accumulatePoint;
    //兵种名字集
    private string[] soldierNames1;
    //伤害人口数量集
    private int[] woundedNums1;
    private int[] quality1;
    //对方兵种
    private string[] soldierNames2;
    //对方伤害人口数量集
    private int[] woundedNums2;
    //对方兵种品质
    private int[] quality2;

    /// <summary>
    /// A null award is sent as a zero short by bytesWriteAward.
    /// </summary>
    private Award award;
    // 掠夺资源
    private int money;
    private int iron;
    private int wood;
    private int food;
    private int leather;

    /// <summary>
    /// Held and sent as a long here, while CityLogMail keeps its log id as a string.
    /// </summary>
    private long fightLogId;
    // 据点类型
    private int basesType;

    public PillageLogMail()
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
    /// Returns the same raw 0/1 code as getResult.
    /// </summary>
    public int isResult()
    {
        return result;
    }

    public string[] getSoldierNames1()
    {
        return soldierNames1;
    }

    public string[] getSoldierNames2()
    {
        return soldierNames2;
    }

    public string getUnionName()
    {
        // Null and empty names both give null; a name such as abc comes back as (abc).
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

    public void setSoldierNames1(string[] soldierNames1)
    {
        this.soldierNames1 = soldierNames1;
    }

    public void setSoldierNames2(string[] soldierNames2)
    {
        this.soldierNames2 = soldierNames2;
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


    public int getFood()
    {
        return food;
    }


    public void setFood(int food)
    {
        this.food = food;
    }


    public int getIron()
    {
        return iron;
    }


    public void setIron(int iron)
    {
        this.iron = iron;
    }


    public int getLeather()
    {
        return leather;
    }


    public void setLeather(int leather)
    {
        this.leather = leather;
    }


    public int getMoney()
    {
        return money;
    }


    public void setMoney(int money)
    {
        this.money = money;
    }


    public int getWood()
    {
        return wood;
    }


    public void setWood(int wood)
    {
        this.wood = wood;
    }

    public long getFightLogId()
    {
        return fightLogId;
    }

    public void setFightLogId(long fightLogId)
    {
        this.fightLogId = fightLogId;
    }

    public int getBasesTYPE()
    {
        return basesType;
    }

    public int[] getQualitys1()
    {
        return quality1;
    }

    public int[] getQualitys2()
    {
        return quality2;
    }


    public void setAttactPlaceX(int x)
    {
        attactPlaceX = x;
    }

    public int getAttactPlaceX()
    {
        return attactPlaceX;
    }

    public void setAttactPlaceY(int y)
    {
        attactPlaceY = y;
    }

    public int getAttactPlaceY()
    {
        return attactPlaceY;
    }

    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeUTF(fightPlayerName);
        data.writeUTF(unionName);
        data.writeUTF(placeName);
        data.writeInt(fightPlaceX);
        data.writeInt(fightPlaceY);
        data.writeByte(result);
        data.writeInt(accumulatePoint);
        // Resources go out as money, iron, food, wood, leather, which is not DetectLogMail's order
        // (money, food, wood, iron, leather); bytesRead here follows this class's order.
        data.writeInt(money);
        data.writeInt(iron);
        data.writeInt(food);
        data.writeInt(wood);
        data.writeInt(leather);
        data.writeLong(fightLogId);
        // basesType has no setter; it is set only by bytesRead, from one unsigned byte (0 to 255).
        data.writeByte(basesType);
        data.writeInt(attactPlaceX);
        data.writeInt(attactPlaceY);
        // Everything from here on has a length that depends on the data, so every fixed field
        // above must stay ahead of it.
        bytesWriteAward(data);
        bytesWriteSoldiers1(data);
        bytesWriteWoundedNums1(data);
        bytesWriteSoldiers2(data);
        bytesWriteWoundedNums2(data);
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
        money = data.readInt();
        iron = data.readInt();
        food = data.readInt();
        wood = data.readInt();
        leather = data.readInt();
        fightLogId = data.readLong();
        basesType = data.readUnsignedByte();
        attactPlaceX = data.readInt();
        attactPlaceY = data.readInt();
        bytesReadAward(data);
        bytesReadSoldierNames1(data);
        bytesReadWoundedNums1(data);
        bytesReadSoldierNames2(data);
        bytesReadWoundedNums2(data);
        bytesReadQuality1(data);
        bytesReadQuality2(data);
        return this;
    }

    public void bytesWriteSoldiers1(ByteBuffer data)
    {
        // soldierNames1 must be set before writing, because its Length is read with no null check.
        var num = soldierNames1.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeUTF(soldierNames1[i]);
        }
    }

    public System.Object bytesReadSoldierNames1(ByteBuffer data)
    {
        soldierNames1 = readUTFArray(data);
        return soldierNames1;
    }

    private static string[] readUTFArray(ByteBuffer data)
    {
        // A negative count is rejected with OverflowException before any string is read, and a
        // count of 0 gives an empty array, not null.
        int num = data.readInt();
        if (num < 0)
        {
            throw new System.OverflowException();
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
        // Same count rules as readUTFArray, applied to int elements.
        int num = data.readInt();
        if (num < 0)
        {
            throw new System.OverflowException();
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
        var num = soldierNames2.Length;
        data.writeInt(num);
        for (int i = 0; i < num; i++)
        {
            data.writeUTF(soldierNames2[i]);
        }
    }

    public System.Object bytesReadSoldierNames2(ByteBuffer data)
    {
        soldierNames2 = readUTFArray(data);
        return soldierNames2;
    }

    public void bytesWriteWoundedNums1(ByteBuffer data)
    {
        // woundedNums1 must be non-null here, because its Length is read directly.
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
        // The unsigned short is the key Award.factory.newSample takes, and the award's own
        // bytesRead reads the rest. For a null award to round-trip, the factory must return null
        // for the 0 that bytesWriteAward writes.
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
            // One-byte count, read back unsigned, so at most 255 entries survive. For example, [4,
            // 1] is sent as count 2, then 4, then 1.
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
        // A zero count leaves quality1 unchanged, so on a fresh object it stays null.
        int num = data.readUnsignedByte();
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
        // Same zero-count rule: quality2 stays null when nothing was sent.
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
