/// <summary>
/// Queue with running tasks and waiting tasks; the server sends both lists, the client only checks.
/// </summary>
public abstract class WaitQueue : Queue
{
	/// <summary>
	/// Seconds of remaining time that one gold clears; a started minute costs a whole gold.
	/// </summary>
	public static readonly int CLEAR_CD_SECONDS = 60;

	protected ObjectArray runArray = new ObjectArray();

	protected ObjectArray waitArray = new ObjectArray();

	/// <summary>
	/// The building (or ManorBases, Union) that owns the queue.
	/// </summary>
	protected object source;

	public void setSource(object source)
	{
		this.source = source;
	}

	public int getRunSize()
	{
		return runArray.size();
	}

	/// <summary>
	/// The queue's DEFAULT size or its VIP allowance (VipFunction row = queue type code, as WindowQueues reads the
	/// buy table), whichever is larger, plus bought slots, capped at the queue's MAX_SIZE.
	/// </summary>
	public int getRunMaxSize(Player player)
	{
		int defaultSize = 1, maxSize = int.MaxValue;
		switch (getType())
		{
			case QueueTypeEnum.BUILD_TYPE: defaultSize = BuildQueue.DEFAULT; maxSize = BuildQueue.MAX_SIZE; break;
			case QueueTypeEnum.SOLDIER_TYPE: defaultSize = SoldierQueue.DEFAULT; maxSize = SoldierQueue.MAX_SIZE; break;
			case QueueTypeEnum.MANABOOK_TYPE: defaultSize = ManaBookQueue.DEFAULT; maxSize = ManaBookQueue.MAX_SIZE; break;
			case QueueTypeEnum.TRAININGCAMP_TYPE: defaultSize = SoldierTrainQueue.DEFAULT; maxSize = SoldierTrainQueue.MAX_SIZE; break;
		}
		int size = System.Math.Max(defaultSize, VipFunction.getMaxRunQueueSize((int)getType(), player.getVipLevel())) + buySize;
		return System.Math.Min(size, maxSize);
	}

	private int getWaitMaxSize(Player player)
	{
		return VipFunction.getMaxWaitQueueSize((int)getType(), player.getVipLevel()) + buyWaitSize;
	}

	public bool isRunningFull(Player player)
	{
		return runArray.size() >= getRunMaxSize(player);
	}

	public bool isWaitingFull(Player player)
	{
		return waitArray.size() >= getWaitMaxSize(player);
	}

	/// <summary>
	/// Running or waiting task with that sid, or null.
	/// </summary>
	public QueueTask getTask(int taskSid)
	{
		QueueTask task = findTask(runArray, taskSid);
		if (task == null)
		{
			task = findTask(waitArray, taskSid);
		}
		return task;
	}

	private static QueueTask findTask(ObjectArray array, int taskSid)
	{
		object[] tasks = array.getArray();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (((QueueTask)tasks[i]).getSid() == taskSid)
			{
				return (QueueTask)tasks[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A task fits if a run slot is free, else if a wait slot is free; nothing is added here.
	/// </summary>
	public override bool checkAddTask(QueueTask task, Player player)
	{
		if (task == null)
		{
			return false;
		}
		return !isRunningFull(player) || !isWaitingFull(player);
	}

	/// <summary>
	/// Removes the task from whichever list holds it and returns it, or null when absent.
	/// </summary>
	public override QueueTask removeTask(int taskSid, Player player)
	{
		QueueTask task = findTask(runArray, taskSid);
		if (task != null)
		{
			runArray.remove(task);
			return task;
		}
		task = findTask(waitArray, taskSid);
		if (task != null)
		{
			waitArray.remove(task);
		}
		return task;
	}

	/// <summary>
	/// True when a running task has reached its end time.
	/// </summary>
	public override bool checkHarvest(int time, ManorBases bases, Player player)
	{
		object[] tasks = runArray.getArray();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (((QueueTask)tasks[i]).getEndTime() <= time)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gold to finish the task now: one per started CLEAR_CD_SECONDS of its remaining time, 0 when done.
	/// </summary>
	public virtual int getClearCDCost(QueueTask task)
	{
		if (task == null)
		{
			return 0;
		}
		return (task.getLeaveTime() + CLEAR_CD_SECONDS - 1) / CLEAR_CD_SECONDS;
	}

	/// <summary>
	/// After Queue's two size bytes: ubyte count of running tasks, each taskBytesRead, then the same for waiting tasks.
	/// </summary>
	public override object bytesRead(ByteBuffer data)
	{
		base.bytesRead(data);
		runArray = readTasks(data);
		waitArray = readTasks(data);
		return this;
	}

	private static ObjectArray readTasks(ByteBuffer data)
	{
		ObjectArray array = new ObjectArray();
		int count = data.readUnsignedByte();
		for (int i = 0; i < count; i++)
		{
			array.add(QueueTask.taskBytesRead(data));
		}
		return array;
	}

	public override void bytesWrite(ByteBuffer data)
	{
		base.bytesWrite(data);
		writeTasks(data, runArray);
		writeTasks(data, waitArray);
	}

	private static void writeTasks(ByteBuffer data, ObjectArray array)
	{
		object[] tasks = array.getArray();
		data.writeByte(tasks.Length);
		for (int i = 0; i < tasks.Length; i++)
		{
			((QueueTask)tasks[i]).bytesWrite(data);
		}
	}
}
