/*
 * Holds one activity's id, texts, schedule and type as read from a server byte stream, and
 * classifies the activity against a time in seconds. bytesRead fills the fields in a fixed order.
 * getState turns the begin and end times and the started flag into a state of 0, 1 or 2.
 * ActivityDateComparator calls getState on both sides with one shared time, then ranks them by
 * state and then by begin time.
 */
using LitJson;
using UnityEngine;

public class ActivityDate
{
    /// <summary>
    /// Values of the type byte read in bytesRead; ActivityDateManager matches BOSSTYPE against
    /// getType.
    /// </summary>
    public const int BOSSTYPE = 1;
    public const int ARESBLESS = 2;
    public const int LOWERPERSONBLESS = 3;
    /// <summary>
    /// 活动ID
    /// </summary>
    private int sid;
    /// <summary>
    /// 活动名称
    /// </summary>
    private string name;
    /// <summary>
    /// 活动描述
    /// </summary>
    private string describe;
    /// <summary>
    /// 是否正在开启
    /// </summary>
    private bool isStarted;
    /// <summary>
    /// BOSS活动剩余时间-0表示不需要特殊处理
    /// </summary>
    private int shengYuTime;
    /// <summary>
    /// 开启时间
    /// </summary>
    private int beginTime;
    /// <summary>
    /// 结束时间
    /// </summary>
    private int endTime;
    /// <summary>
    /// 活动类型
    /// </summary>
    private int type;
    /// <summary>
    /// 活动样式
    /// </summary>
    private string activeStyle;

    public string getStyle()
    {
        return activeStyle;
    }

    public int getType()
    {
        return type;
    }

    public int getBeginActivTime()
    {
        return beginTime;
    }

    public int getEndActivTime()
    {
        return endTime;
    }

    public int getSid()
    {
        return sid;
    }

    public string getName()
    {
        return name;
    }

    public string getDescribe()
    {
        // Replaces each two-character backslash-n sequence with a real line break and stores the
        // result back, so later calls find nothing left to replace.
        describe = TextKit.replaceAll(describe, "\\n", "\n");
        return describe;
    }

    public bool getIsStarted()
    {
        return isStarted;
    }

    public int getShengYuTime()
    {
        return shengYuTime;
    }

    /// <summary>
    /// Returns 1 when currentTime lies strictly between begin and end and the started flag is set,
    /// and 2 when it lies between them without the flag. Also returns 2 when the end has passed or
    /// begin is on another day, and 0 otherwise. Example: begin 1000, end 2000, flag false, current
    /// 1500 gives 2; current 900 on the same day as 1000 gives 0.
    /// </summary>
    public int getState(int currentTime)
    {
        int state;
        if (beginTime < currentTime && endTime > currentTime)
        {
            if (isStarted)
            {
                state = 1;
            }
            else
            {
                state = 2;
            }
        }
        else if (endTime < currentTime || !DateKit.isInSameDay(beginTime, currentTime))
        {
            state = 2;
        }
        else
        {
            state = 0;
        }
        return state;
    }
    /// <summary>
    /// Reads in the order the stream carries: unsigned short id, name, description, started flag,
    /// begin, end, style string, then one unsigned byte for type; any change of order misaligns
    /// every later field.
    /// </summary>
    public object bytesRead(ByteBuffer data)
    {
        sid = data.readUnsignedShort();
        name = data.readUTF();
        describe = data.readUTF();
        isStarted = data.readBoolean();
        beginTime = data.readInt();
        endTime = data.readInt();
        activeStyle = data.readUTF();
        type = data.readUnsignedByte();
        return this;
    }
}

public class ActivityDateComparator : Comparator
{
    public int compare(object o1, object o2)
    {
        ActivityDate activityDate1 = (ActivityDate)o1;
        ActivityDate activityDate2 = (ActivityDate)o2;

        // Taken once per comparison so both states are judged at the same moment.
        int currentTime = TimeKit.getSecondTime();

        int state1 = activityDate1.getState(currentTime);
        int state2 = activityDate2.getState(currentTime);

        // State 2 compares below 0, and 0 below 1. Within state 0 or 1 the later begin compares
        // lower, and within state 2 the earlier begin compares lower. Equal begin times give -1,
        // never 0.
        if (state1 == 0)
        {
            if (state2 == 1)
            {
                return -1;
            }
            else if (state2 == 2)
            {
                return 1;
            }
            else
            {
                if (activityDate1.getBeginActivTime() < activityDate2.getBeginActivTime())
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }
        else if (state1 == 1)
        {
            if (state2 == 1)
            {
                if (activityDate1.getBeginActivTime() < activityDate2.getBeginActivTime())
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (state2 == 2)
            {
                if (activityDate1.getBeginActivTime() > activityDate2.getBeginActivTime())
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
    }
}
