/// <summary>
/// 侦查野外城池报告
/// </summary>

public class DetectLogMail : Mail
{
    private string placeName;
    private int placeX;
    private int placeY;
    //野外城池资源
    private int money;
    private int iron;
    private int wood;
    private int food;
    private int leather;
    /// <summary>
    /// Like every list in this class, it travels with a one-byte count, never the writeInt count
    /// the battle reports use for troop lists.
    /// </summary>
    private string[] soldierNames;
    //行伍类型
    private string[] soldierStyles;
    /// <summary>
    /// Written after soldierStyles and before qualitys. No code here checks that the four lists
    /// have equal lengths.
    /// </summary>
    private int[] soldierNums;
    /// <summary>
    /// Has no setter; only bytesReadQualitys assigns it.
    /// </summary>
    private int[] qualitys;
    //据点等级
    private int basesType;
    /// <summary>
    /// Sent with writeShort and read with readUnsignedShort, so only 0 to 65535 can come back from
    /// the stream.
    /// </summary>
    private int distanceTime;
    /// <summary>
    /// Returned exactly as stored, unlike the battle reports, whose getUnionName wraps it in
    /// parentheses.
    /// </summary>
    private string unionName;

    public DetectLogMail()
    {
    }

    public int getPlaceX()
    {
        return placeX;
    }

    public void setPlaceX(int placeX)
    {
        this.placeX = placeX;
    }

    public int getPlaceY()
    {
        return placeY;
    }

    public void setPlaceY(int placeY)
    {
        this.placeY = placeY;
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

    public string getPlaceName()
    {
        return placeName;
    }


    public void setPlaceName(string placeName)
    {
        this.placeName = placeName;
    }


    public int[] getSoldierNums()
    {
        return soldierNums;
    }


    public void setSoldierNums(int[] soldierNums)
    {
        this.soldierNums = soldierNums;
    }


    public string[] getSoldierNames()
    {
        return soldierNames;
    }


    public void setSoldierNames(string[] soldierNames)
    {
        this.soldierNames = soldierNames;
    }


    public int getWood()
    {
        return wood;
    }


    public void setWood(int wood)
    {
        this.wood = wood;
    }

    public string[] getSoldierStyles()
    {
        return soldierStyles;
    }

    /// <summary>
    /// basesType has no setter; only bytesRead fills it, from one unsigned byte (0 to 255).
    /// </summary>
    public int getBasesTYPE()
    {
        return basesType;
    }

    public int getDistanceTime()
    {
        return distanceTime;
    }

    public void setDistanceTime(int distanceTime)
    {
        this.distanceTime = distanceTime;
    }

    public int[] getQualitys()
    {
        return qualitys;
    }

    public string getUnionName()
    {
        return unionName;
    }

    public void setUnionName(string unionName)
    {
        this.unionName = unionName;
    }

    /// <summary>
    /// Writes Mail's header, then the place, then resources in the order money, food, wood, iron,
    /// leather, then basesType, distanceTime, unionName and the four lists. bytesRead must follow
    /// exactly this order, and ResourceDetectLogMail appends its own fields after it.
    /// </summary>
    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeUTF(placeName);
        data.writeInt(placeX);
        data.writeInt(placeY);
        data.writeInt(money);
        data.writeInt(food);
        data.writeInt(wood);
        data.writeInt(iron);
        data.writeInt(leather);
        data.writeByte(basesType);
        data.writeShort(distanceTime);
        data.writeUTF(unionName);
        bytesWriteSoldierNames(data);
        bytesWriteSoldierStyles(data);
        bytesWriteSoldierNums(data);
        bytesWriteQualitys(data);
    }

    public override System.Object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        placeName = data.readUTF();
        placeX = data.readInt();
        placeY = data.readInt();
        money = data.readInt();
        food = data.readInt();
        wood = data.readInt();
        iron = data.readInt();
        leather = data.readInt();
        basesType = data.readUnsignedByte();
        distanceTime = data.readUnsignedShort();
        unionName = data.readUTF();
        // The lists are read back in the order they were written: names, styles, counts,
        // qualities.
        bytesReadSoldierNames(data);
        bytesReadSoldierStyles(data);
        bytesReadSoldierNums(data);
        bytesReadQualitys(data);
        return this;
    }

    public void bytesWriteSoldierNames(ByteBuffer data)
    {
        // A null soldierNames goes out as count 0, which bytesReadSoldierNames turns into an empty
        // array rather than null.
        if (soldierNames != null)
        {
            data.writeByte(soldierNames.Length);
            for (int i = 0; i < soldierNames.Length; i++)
            {
                data.writeUTF(soldierNames[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public void bytesWriteSoldierStyles(ByteBuffer data)
    {
        if (soldierStyles != null)
        {
            data.writeByte(soldierStyles.Length);
            for (int i = 0; i < soldierStyles.Length; i++)
            {
                data.writeUTF(soldierStyles[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public System.Object bytesReadSoldierStyles(ByteBuffer data)
    {
        // A zero count leaves soldierStyles unchanged, so on a fresh object it stays null, while
        // soldierNames becomes empty in the same case; callers must allow for both.
        int num = data.readUnsignedByte();
        if (num > 0)
        {
            soldierStyles = new string[num];
            for (int i = 0; i < num; i++)
            {
                soldierStyles[i] = data.readUTF();
            }
        }
        return soldierStyles;
    }

    /// <summary>
    /// Uses the same one-byte count as the other lists. A count of 0 gives an empty array (a scout
    /// report of a place without troops), as the report windows loop over the names.
    /// </summary>
    public System.Object bytesReadSoldierNames(ByteBuffer data)
    {
        int num = data.readUnsignedByte();
        soldierNames = new string[num];
        for (int i = 0; i < num; i++)
        {
            soldierNames[i] = data.readUTF();
        }
        return soldierNames;
    }

    public void bytesWriteSoldierNums(ByteBuffer data)
    {
        if (soldierNums != null)
        {
            data.writeByte(soldierNums.Length);
            for (int i = 0; i < soldierNums.Length; i++)
            {
                data.writeInt(soldierNums[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public System.Object bytesReadSoldierNums(ByteBuffer data)
    {
        // Same zero-count rule as soldierStyles: soldierNums stays null when nothing was sent.
        int num = data.readUnsignedByte();
        if (num > 0)
        {
            soldierNums = new int[num];
            for (int i = 0; i < num; i++)
            {
                soldierNums[i] = data.readInt();
            }
        }
        return soldierNums;
    }

    public void bytesWriteQualitys(ByteBuffer data)
    {
        if (qualitys != null)
        {
            // A length beyond 255 cannot be read back, since bytesReadQualitys takes its count as
            // an unsigned byte.
            data.writeByte(qualitys.Length);
            for (int i = 0; i < qualitys.Length; i++)
            {
                data.writeInt(qualitys[i]);
            }
        }
        else
        {
            data.writeByte(0);
        }
    }

    public System.Object bytesReadQualitys(ByteBuffer data)
    {
        // A zero count leaves qualitys untouched, null on a fresh object.
        int num = data.readUnsignedByte();
        if (num > 0)
        {
            qualitys = new int[num];
            for (int i = 0; i < num; i++)
            {
                qualitys[i] = data.readInt();
            }
        }
        return qualitys;
    }
}
