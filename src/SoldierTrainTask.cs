/*
 * Task that trains a number of one soldier kind. After the base fields, it serializes the soldier
 * sid as an unsigned short and the count as an int. flushTrainSoldier turns a finished task into a
 * soldier sample.
 */
using System;

public class SoldierTrainTask : QueueTask
{
    private int trainSid;

    private int trainNums;

    public int getTrainSid()
    {
        return trainSid;
    }

    public int getTrainNums()
    {
        return trainNums;
    }

    public override TaskTypeEnum getType()
    {
        return TaskTypeEnum.SOLDIERTRAIN_TYPE;
    }

    public override Object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        trainSid = data.readUnsignedShort();
        trainNums = data.readInt();
        return this;
    }

    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeShort(trainSid);
        data.writeInt(trainNums);
    }

    /// <summary>
    /// Returns a new soldier sample carrying trainNums once endTime is at or before time, and null
    /// before that. The task keeps its fields.
    /// </summary>
    public Soldier flushTrainSoldier(ManorBases manorBases, int time)
    {
        if (endTime <= time)
        {
            Soldier soldier = (Soldier)Soldier.factory.newSample(trainSid);
            soldier.setNums(trainNums);
            return soldier;
        }
        return null;
    }

    /// <summary>
    /// The base init validates and stores the shared fields first, so a call with trainNums 0 sets
    /// them and then throws.
    /// </summary>
    public void init(int buildType, int typeIndex, int buildSid, int endTime, int trainSid, int trainNums)
    {
        base.init(buildType, typeIndex, buildSid, endTime);
        if (trainNums <= 0 || trainSid <= 0)
        {
            throw new ArgumentException("wrong params trainNums=" + trainNums + ",trainSid=" + trainSid);
        }
        this.trainNums = trainNums;
        this.trainSid = trainSid;
    }
}
