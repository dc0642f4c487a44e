/// <summary>
/// Queue in which both the running and waiting lists hold only SoldierTrainTask. Its type is
/// TRAININGCAMP_TYPE, so Queue.getTypeQueue(6) creates it. checkHarvest reports whether any running
/// train task has ended. checkAddTask accepts a task when either the running list or the waiting
/// list has room.
/// </summary>
public class SoldierTrainQueue : WaitQueue
{
    //默认的建造数量
    public static readonly int DEFAULT = 1;
    //默认的最大数量
    public static readonly int MAX_SIZE = 5;

    //获得训练列表中的训练任务列表
    public SoldierTrainTask[] getSoldierTrainTask()
    {
        // Copies straight into a SoldierTrainTask array, so every running task is expected to be a
        // train task.
        SoldierTrainTask[] tasks = new SoldierTrainTask[runArray.size()];
        this.runArray.toArray(tasks);
        return tasks;
    }

    //获得等待队列中的队列
    public SoldierTrainTask[] getSoldierTrainWaitTasks()
    {
        SoldierTrainTask[] array = new SoldierTrainTask[waitArray.size()];
        waitArray.toArray(array);
        return array;
    }

    //获得等待列表中的指定的士兵训练任务
    public SoldierTrainTask getSoldierWaitTaskBySid(int sid)
    {
        SoldierTrainTask[] array = new SoldierTrainTask[waitArray.size()];
        waitArray.toArray(array);
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].getTrainSid() == sid)
            {
                return array[i];
            }
        }
        return null;
    }

    public override Queue.QueueTypeEnum getType()
    {
        return Queue.QueueTypeEnum.TRAININGCAMP_TYPE;
    }

    /// <summary>
    /// Every running task is a train task here, so this is simply the running list size.
    /// </summary>
    public int getTrainCount()
    {
        return runArray.size();
    }

    public Soldier[] flushTrainSoldier(ManorBases manorBases, int time)
    {
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        ObjectArray array = new ObjectArray();
        Soldier soldier = null;
        // Each running task is cast directly, with no type check as in SoldierQueue. A null result
        // again means nothing has finished.
        for (int i = tasks.Length - 1; i >= 0; i--)
        {
            soldier = ((SoldierTrainTask)tasks[i]).flushTrainSoldier(manorBases, time);
            if (soldier != null)
            {
                array.add(soldier);
            }
        }
        if (array.size() == 0)
        {
            return null;
        }
        Soldier[] soldiers = new Soldier[array.size()];
        array.toArray(soldiers);
        return soldiers;
    }

    /// <summary>
    /// Returns true as soon as any running train task has reached its end time. The built soldier
    /// samples are not kept.
    /// </summary>
    public override bool checkHarvest(int time, ManorBases bases, Player player)
    {
        if (bases == null)
        {
            return false;
        }
        //检查士兵
        Soldier[] soldiers = flushTrainSoldier(bases, time);
        if (soldiers != null)
        {
            return true;
        }
        return false;
    }

    public override int getClearCDCost(QueueTask task)
    {
        return base.getClearCDCost(task);
    }

    /// <summary>
    /// Unlike SoldierQueue, there is no rule by task class: the running list is tried first, then
    /// the waiting list.
    /// </summary>
    public override bool checkAddTask(QueueTask task, Player player)
    {
        if (task == null)
        {
            return false;
        }
        if (!isRunningFull(player))
        {
            return true;
        }
        if (!isWaitingFull(player))
        {
            return true;
        }
        return false;
    }
}
