/// <summary>
/// Queue whose running list can hold both recruit tasks (SoldierTask) and train tasks
/// (SoldierTrainTask), while the waiting list is read as recruit tasks only. Most getters copy the
/// running list and filter it by task class. checkHarvest reports whether any running task has
/// reached its end time. checkAddTask and isRunningFull decide admission, and they treat train
/// tasks differently from recruit tasks.
/// </summary>
public class SoldierQueue : WaitQueue
{
    //默认的建造数量

    public static readonly int DEFAULT = 1;

    //默认的最大数量
    public static readonly int MAX_SIZE = 5;

    //获得士兵队列里的招募任务列表
    public SoldierTask[] getSoldierTask()
    {
        // Copies exactly size() running tasks, then keeps only SoldierTask entries, for example 2
        // of 3 when one train task is running.
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        ArrayListYK list = new ArrayListYK();
        for (int i = 0; i < tasks.Length; i++)
        {
            if (!(tasks[i] is SoldierTask))
            {
                continue;
            }
            list.add(tasks[i]);
        }
        SoldierTask[] array = new SoldierTask[list.size()];
        list.toArray(array);
        return array;
    }

    //获得士兵队列里的训练任务列表
    public SoldierTrainTask[] getSoldierTrainTask()
    {
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        ArrayListYK list = new ArrayListYK();
        for (int i = 0; i < tasks.Length; i++)
        {
            if (!(tasks[i] is SoldierTrainTask))
            {
                continue;
            }
            list.add(tasks[i]);
        }
        SoldierTrainTask[] array = new SoldierTrainTask[list.size()];
        list.toArray(array);
        return array;
    }

    //获得等待队列中的队列
    public SoldierTask[] getSoldierWaitTasks()
    {
        // Copies the waiting list into a SoldierTask array, so that list is expected to hold
        // recruit tasks only.
        SoldierTask[] array = new SoldierTask[waitArray.size()];
        waitArray.toArray(array);
        return array;
    }

    //获得等待列表中的指定的士兵生产任务
    public SoldierTask getSoldierWaitTaskBySid(int sid)
    {
        // Linear search by recruited soldier sid. It returns the first match, or null when none
        // match.
        SoldierTask[] array = new SoldierTask[waitArray.size()];
        waitArray.toArray(array);
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].getRecruitSid() == sid)
            {
                return array[i];
            }
        }
        return null;
    }

    public override Queue.QueueTypeEnum getType()
    {
        return Queue.QueueTypeEnum.SOLDIER_TYPE;
    }

    //获得整个任务队列里指定士兵的数量
    public int getRecruitCount(int soldierSid)
    {
        // Counts tasks, not soldiers: two running tasks recruiting 10 each of the same sid give 2.
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        int count = 0;
        for (int i = 0; i < tasks.Length; i++)
        {
            if (!(tasks[i] is SoldierTask))
            {
                continue;
            }
            if (((SoldierTask)tasks[i]).getRecruitSid() == soldierSid)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Number of train tasks in the running list; isRunningFull uses it to see whether a train task
    /// is in progress.
    /// </summary>
    public int getTrainCount()
    {
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        int count = 0;
        for (int i = 0; i < tasks.Length; i++)
        {
            if (!(tasks[i] is SoldierTrainTask))
            {
                continue;
            }
            count++;
        }
        return count;
    }

    //获得招募完成的士兵
    public Soldier[] flushRecruitSoldier(ManorBases manorBases, int time)
    {
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        ObjectArray array = new ObjectArray();
        Soldier soldier = null;
        // Each finished recruit task yields a fresh soldier sample with its count. The tasks
        // themselves are not removed. When none are finished, the result is null rather than an
        // empty array.
        for (int i = tasks.Length - 1; i >= 0; i--)
        {
            if (!(tasks[i] is SoldierTask))
            {
                continue;
            }
            soldier = ((SoldierTask)tasks[i]).flushRecruitSoldier(manorBases, time);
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

    public Soldier[] flushTrainSoldier(ManorBases manorBases, int time)
    {
        QueueTask[] tasks = new QueueTask[runArray.size()];
        this.runArray.toArray(tasks);
        ObjectArray array = new ObjectArray();
        Soldier soldier = null;
        for (int i = tasks.Length - 1; i >= 0; i--)
        {
            if (!(tasks[i] is SoldierTrainTask))
            {
                continue;
            }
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
    /// Recruit tasks are checked first, and one finished task of either kind is enough to return
    /// true. The soldier samples built along the way are discarded.
    /// </summary>
    public override bool checkHarvest(int time, ManorBases bases, Player player)
    {
        if (bases == null)
        {
            return false;
        }
        //检查士兵
        Soldier[] soldiers = flushRecruitSoldier(bases, time);
        if (soldiers != null)
        {
            return true;
        }
        //检测训练士兵
        soldiers = flushTrainSoldier(bases, time);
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
    /// A task is accepted when the running list has room for it. Otherwise only a recruit task can
    /// go on to the waiting list, and only when that is not full. For example, a train task is
    /// refused whenever the running list is full.
    /// </summary>
    public override bool checkAddTask(QueueTask task, Player player)
    {
        if (task == null)
        {
            return false;
        }
        if (!isRunningFull(player, task))
        {
            return true;
        }
        if (!(task is SoldierTrainTask) && !isWaitingFull(player))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// While a train task is running, another train task always counts as full, and a recruit task
    /// is refused only once the running size reaches getRunMaxSize(player)+1. Example: with a max
    /// of 2, one train plus one recruit (2 &lt; 3) still has room, and a third task makes it full.
    /// With no train task running, a train task is never full and a recruit task falls back to
    /// isRunningFull(player).
    /// </summary>
    public bool isRunningFull(Player player, QueueTask task)
    {
        int count = getTrainCount();
        if (count > 0)
        {
            if (task is SoldierTrainTask)
            {
                return true;
            }
            if (runArray.size() >= getRunMaxSize(player) + 1)
            {
                return true;
            }
            return false;
        }
        if (task is SoldierTrainTask)
        {
            return false;
        }
        return isRunningFull(player);
    }
}
