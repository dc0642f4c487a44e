/*
 * Task that recruits a number of one soldier kind. After the base fields, it serializes the
 * soldier sid as an unsigned short and the count as an int. flushRecruitSoldier turns a finished
 * task into a soldier sample.
 */
using System;

public class SoldierTask : QueueTask
{
	private int recruitSid;

    private int recruitNums;

    public int getRecruitSid()
    {
        return recruitSid;
    }

    public int getRecruitNums()
    {
        return recruitNums;
    }

    public override TaskTypeEnum getType()
    {
        return TaskTypeEnum.SOLDIERRECRUIT_TYPE;
    }
	
	public override Object bytesRead(ByteBuffer data)
	{
		base.bytesRead(data);
		recruitSid=data.readUnsignedShort();
		recruitNums=data.readInt();
		return this;
	}

	public override void bytesWrite(ByteBuffer data)
	{
		base.bytesWrite(data);
		data.writeShort(recruitSid);
		data.writeInt(recruitNums);
	}

    /// <summary>
    /// A task ends once endTime is at or before time, for example endTime 500 at time 500. The
    /// result is a new soldier sample with recruitNums set, and the task itself is left unchanged.
    /// </summary>
    public Soldier flushRecruitSoldier(ManorBases manorBases, int time)
    {
        if (endTime <= time)
        {
            Soldier soldier = (Soldier)Soldier.factory.newSample(recruitSid);
            soldier.setNums(recruitNums);
            return soldier;
        }
        return null;
    }

    /// <summary>
    /// The base check runs first, so when recruitNums or recruitSid is 0 the base fields are
    /// already set before this throws.
    /// </summary>
    public void init(int buildType, int typeIndex, int buildSid, int endTime, int recruitSid, int recruitNums)
    {
        base.init(buildType, typeIndex, buildSid, endTime);
        if (recruitNums <= 0 || recruitSid <= 0)
        {
            throw new ArgumentException("wrong params recruitNums=" + recruitNums + ",recruitSid=" + recruitSid);
        }
        this.recruitNums = recruitNums;
        this.recruitSid = recruitSid;
    }
}
