/*
 * Abstract base for the building and production queues. The two static getTypeQueue overloads map
 * a queue type code to a new concrete subclass and throw ArgumentException for any other code.
 * getQueueType does the reverse through each subclass's getType. Each queue also keeps two
 * purchased-capacity counters. bytesRead and bytesWrite carry those counters as two bytes in a
 * fixed order, and a subclass override can add its own data around them.
 */
using System;
using System.Collections;

/// <summary>
/// 队列
/// </summary>
public abstract class Queue
{
    /// <summary>
    /// 队列类型
    /// </summary>
    public enum QueueTypeEnum
    {
        BUILD_TYPE = 1,//建造队列

        SOLDIER_TYPE = 2,//士兵队列

        TECHNOLOGY_TYPE = 3,//科技队列

        MANABOOK_TYPE = 4,//法术书队列

        UNION_TYPE = 5,//联盟队列

        TRAININGCAMP_TYPE = 6,//训练营队列
    }

    /// <summary>
    /// Purchased extra slot count. It only changes through incrBuySize or bytesRead, and bytesRead
    /// loads it from one unsigned byte, so a value read back is always between 0 and 255.
    /// </summary>
    protected int buySize;

    protected int buyWaitSize;

    public abstract bool checkAddTask(QueueTask task,Player player);

    public abstract QueueTask removeTask(int taskSid,Player player);

    public abstract bool checkHarvest(int time, ManorBases bases, Player player);

    public abstract QueueTypeEnum getType();

    /// <summary>
    /// 根据队列类型创建一个队列实例
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Queue getTypeQueue(QueueTypeEnum type)
    {
        // Codes 1 to 6 each map to one subclass. TRAININGCAMP_TYPE gives a SoldierTrainQueue. An
        // enum cast from any other int, such as (QueueTypeEnum)9, matches no branch and throws.
        if (type == QueueTypeEnum.BUILD_TYPE)
        {
            return new BuildQueue();
        }
        else if (type == QueueTypeEnum.SOLDIER_TYPE)
        {
            return new SoldierQueue();
        }
        else if (type == QueueTypeEnum.TECHNOLOGY_TYPE)
        {
            return new TechnologyQueue();
        }
        else if (type == QueueTypeEnum.MANABOOK_TYPE)
        {
            return new ManaBookQueue();
        }
        else if (type == QueueTypeEnum.UNION_TYPE)
        {
            return new UnionQueue();
        }
        else if (type == QueueTypeEnum.TRAININGCAMP_TYPE)
        {
            return new SoldierTrainQueue();
        }
        throw new ArgumentException("queue type not be defined");
    }

    /// <summary>
    /// 根据队列类型创建一个队列实例
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Queue getTypeQueue(int type)
    {
        // Same mapping for raw ints, such as a stored type code. For example 6 gives a
        // SoldierTrainQueue, while 0 or 7 throws ArgumentException.
        if (type == (int)QueueTypeEnum.BUILD_TYPE)
        {
            return new BuildQueue();
        }
        else if (type == (int)QueueTypeEnum.SOLDIER_TYPE)
        {
            return new SoldierQueue();
        }
        else if (type == (int)QueueTypeEnum.TECHNOLOGY_TYPE)
        {
            return new TechnologyQueue();
        }
        else if (type == (int)QueueTypeEnum.MANABOOK_TYPE)
        {
            return new ManaBookQueue();
        }
        else if (type == (int)QueueTypeEnum.UNION_TYPE)
        {
            return new UnionQueue();
        }
        else if (type == (int)QueueTypeEnum.TRAININGCAMP_TYPE)
        {
            return new SoldierTrainQueue();
        }
        throw new ArgumentException("queue type not be defined");
    }

    /// <summary>
    /// 获得队列类型
    /// </summary>
    /// <param name="queue"></param>
    /// <returns></returns>
    public static int getQueueType(Queue queue)
    {
        // This pairs with getTypeQueue(int): a SoldierTrainQueue reports TRAININGCAMP_TYPE and
        // gives 6, which getTypeQueue(6) turns back into a SoldierTrainQueue.
        QueueTypeEnum type = queue.getType();
        return (int)type;
    }

    /// <summary>
    /// 增加购买栏容量
    /// </summary>
    public void incrBuySize()
    {
        this.buySize++;
    }

    /// <summary>
    /// 增加待命队列栏容量
    /// </summary>
    public void incrBuyWaitSize()
    {
        this.buyWaitSize++;
    }

    /// <summary>
    /// 获得购买栏数量
    /// </summary>
    /// <returns></returns>
    public int getBuySize()
    {
        return this.buySize;
    }

    /// <summary>
    /// 获得待命队列购买栏数量
    /// </summary>
    /// <returns></returns>
    public int getBuyWaitSize()
    {
        return this.buyWaitSize;
    }

    /// <summary>
    /// The read order, buySize first and then buyWaitSize, must match bytesWrite, or the two
    /// counters swap and every later field in the buffer shifts.
    /// </summary>
    public virtual Object bytesRead(ByteBuffer data)
    {
        buySize = data.readUnsignedByte();
        buyWaitSize = data.readUnsignedByte();
        return this;
    }

    public virtual void bytesWrite(ByteBuffer data)
    {
        data.writeByte(buySize);
        data.writeByte(buyWaitSize);
    }
}
