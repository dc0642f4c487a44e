/*
 * Base for timed queue tasks. Each task points at a building by group type, slot index and
 * building sid, and is finished once endTime in seconds is not later than TimeKit.getSecondTime.
 * Type codes 1 to 7 map to concrete task classes. The serialized form is the type byte, then sid,
 * building sid, building type, slot index and end time, then whatever a subclass appends.
 * taskBytesRead consumes the type byte, builds the matching class and lets its bytesRead continue
 * from sid.
 */
using System;

public abstract class QueueTask
{
    public enum TaskTypeEnum
    {
        BUILD_LEVELUP_TYPE = 1,//建筑升级
        BUILD_CREATE_TYPE = 2,//新建建筑
        SOLDIERRECRUIT_TYPE = 3,//招募士兵
        TECHNOLOGY_TYPE = 4,//科技升级
        MANABOOK_TYPE = 5,//创建法术书
        UNION_UPLEVEL_TYPE = 6,//联盟升级
        SOLDIERTRAIN_TYPE = 7,//训练士兵
    }

    /// <summary>
    /// Returns the same numeric tag that bytesWrite writes first.
    /// </summary>
    public static int getQueueType(QueueTask task)
    {
        TaskTypeEnum type = task.getType();
        return (int)type;
    }

    /// <summary>
    /// Enum counterpart of getTypeTask with the same seven mappings. A cast value outside 1 to 7
    /// throws ArgumentException.
    /// </summary>
    public static QueueTask getTypeQueue(TaskTypeEnum type)
    {
        if (type == TaskTypeEnum.BUILD_LEVELUP_TYPE)
        {
            return new BuildLevelUpTask();
        }
        else if (type == TaskTypeEnum.BUILD_CREATE_TYPE)
        {
            return new BuildCreateTask();
        }
        else if (type == TaskTypeEnum.SOLDIERRECRUIT_TYPE)
        {
            return new SoldierTask();
        }
        else if (type == TaskTypeEnum.TECHNOLOGY_TYPE)
        {
            return new TechnologyTask();
        }
        else if (type == TaskTypeEnum.MANABOOK_TYPE)
        {
            return new ManaTask();
        }
        else if (type == TaskTypeEnum.UNION_UPLEVEL_TYPE)
        {
            return new UnionUpLevelTask();
        }
        else if (type == TaskTypeEnum.SOLDIERTRAIN_TYPE)
        {
            return new SoldierTrainTask();
        }
        throw new ArgumentException("task type not be defined");
    }

    /// <summary>
    /// For example, 3 gives a SoldierTask and 7 gives a SoldierTrainTask. Any code outside 1 to 7
    /// throws, which aborts taskBytesRead on an unknown tag.
    /// </summary>
    public static QueueTask getTypeTask(int type)
    {
        if (type == (int)TaskTypeEnum.BUILD_LEVELUP_TYPE)
        {
            return new BuildLevelUpTask();
        }
        else if (type == (int)TaskTypeEnum.BUILD_CREATE_TYPE)
        {
            return new BuildCreateTask();
        }
        else if (type == (int)TaskTypeEnum.SOLDIERRECRUIT_TYPE)
        {
            return new SoldierTask();
        }
        else if (type == (int)TaskTypeEnum.TECHNOLOGY_TYPE)
        {
            return new TechnologyTask();
        }
        else if (type == (int)TaskTypeEnum.MANABOOK_TYPE)
        {
            return new ManaTask();
        }
        else if (type == (int)TaskTypeEnum.UNION_UPLEVEL_TYPE)
        {
            return new UnionUpLevelTask();
        }
        else if (type == (int)TaskTypeEnum.SOLDIERTRAIN_TYPE)
        {
            return new SoldierTrainTask();
        }
        throw new ArgumentException("task type not be defined");
    }

    /// <summary>
    /// The tag byte is consumed here, so each bytesRead override starts at sid. This mirrors
    /// bytesWrite, which writes the tag before the shared fields.
    /// </summary>
    public static QueueTask taskBytesRead(ByteBuffer data)
    {
        int recordType = data.readUnsignedByte();
        QueueTask task = getTypeTask(recordType);
        task.bytesRead(data);
        return task;
    }

    public int sid;

    /// <summary>
    /// Sid of the building the task belongs to. It is read as an unsigned short, so values from 0
    /// to 65535 survive a round trip.
    /// </summary>
    public int buildSid;

    public int buildType;

    /// <summary>
    /// Slot index within the building group chosen by buildType. getBuild passes it to the
    /// ManorBases lookups.
    /// </summary>
    public int typeIndex;

    /// <summary>
    /// Finish time in the same seconds scale as TimeKit.getSecondTime. A value of 0 or less counts
    /// as already finished.
    /// </summary>
    public int endTime;

    public int getSid()
    {
        return sid;
    }

    /// <summary>
    /// Field order must match bytesWrite after the tag. Subclasses call this first and then read
    /// their own fields.
    /// </summary>
    public virtual object bytesRead(ByteBuffer data)
    {
        sid = data.readInt();
        buildSid = data.readUnsignedShort();
        buildType = data.readUnsignedByte();
        typeIndex = data.readUnsignedByte();
        endTime = data.readInt();
        return this;
    }

    public virtual void bytesWrite(ByteBuffer data)
    {
        TaskTypeEnum type = getType();
        data.writeByte((int)type);
        data.writeInt(sid);
        data.writeShort(buildSid);
        data.writeByte(buildType);
        data.writeByte(typeIndex);
        data.writeInt(endTime);
    }

    /// <summary>
    /// Looks the building up by group and slot. It returns null when buildType matches none of the
    /// three groups, when the slot is empty, or when the slot now holds a building whose sid
    /// differs from buildSid.
    /// </summary>
    public Build getBuild(ManorBases manorBases)
    {
        Build build = null;
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = manorBases.getFunctionBuild(typeIndex);
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = manorBases.getResourceVariableBuild(typeIndex);
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = manorBases.getResourceFixedBuild(typeIndex);
        }
        if (build != null && build.getSid() != buildSid)
        {
            return null;
        }
        return build;
    }

    /// <summary>
    /// 队列初始化方法
    /// </summary>
    /// <param name="buildType"></param>
    /// <param name="typeIndex"></param>
    /// <param name="buildSid"></param>
    /// <param name="endTime"></param>
    public virtual void init(int buildType, int typeIndex,int buildSid, int endTime)
    {
        // Only buildSid and endTime are checked; buildType and typeIndex are stored as given.
        // Fields are assigned only after the check passes, so a rejected call leaves the task
        // unchanged.
        if (buildSid <= 0 || endTime <= 0)
        {
            throw new ArgumentException("wrong params buildSid=" + buildSid + ",endTime=" + endTime);
        }
        this.buildType = buildType;
        this.typeIndex=typeIndex;
        this.buildSid = buildSid;
        this.endTime = endTime;
    }

    /// <summary>
    /// 任务结束时间提前时，初始化方法
    /// </summary>
    /// <param name="endTime"></param>
    public void init(int endTime)
    {
        this.endTime = endTime;
    }

    /// <summary>
    /// 获得该任务类型
    /// </summary>
    /// <returns></returns>
    public abstract TaskTypeEnum getType();

    /// <summary>
    /// 检查任务是否完成
    /// </summary>
    /// <returns></returns>
    public virtual bool isConsumed()
    {
        // Example: endTime=1000 at second 1000 is finished, and at second 999 it is not.
        if (endTime <= 0 || endTime <= TimeKit.getSecondTime())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得完成时间
    /// </summary>
    /// <returns></returns>
    public int getEndTime()
    {
        return endTime;
    }

    /// <summary>
    /// 获得任务剩余时间
    /// </summary>
    /// <returns></returns>
    public int getLeaveTime()
    {
        // Example: endTime=990 at second 1000 gives -10, which is clamped to 0. endTime=1030 gives
        // 30.
        int leaveTime = endTime - TimeKit.getSecondTime();
        if (leaveTime < 0)
        {
            leaveTime = 0;
        }
        return leaveTime;
    }

    /// <summary>
    /// 立即完成升级
    /// </summary>
    public void clearCD(Player player, int gold)
    {
        // Setting the end to the current second makes isConsumed true from now on. The gold is
        // deducted only when the amount is positive.
        endTime = TimeKit.getSecondTime();
        if (gold > 0)
        {
            player.decrGold(gold);
        }
    }

    /// <summary>
    /// Protected, so instances come only from subclasses, for example through getTypeTask.
    /// </summary>
    protected QueueTask() { }
}
