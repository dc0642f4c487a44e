/// <summary>
/// The union's queue: at most one UnionUpLevelTask and the running TechnologyTask researches.
/// </summary>
public class UnionQueue : WaitQueue
{
	public UnionUpLevelTask getUnionUpLevelTask()
	{
		object[] tasks = runArray.getArray();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i] is UnionUpLevelTask)
			{
				return (UnionUpLevelTask)tasks[i];
			}
		}
		return null;
	}

	public TechnologyTask[] getTechnologyTasks()
	{
		ArrayListYK list = new ArrayListYK();
		object[] tasks = runArray.getArray();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i] is TechnologyTask)
			{
				list.add(tasks[i]);
			}
		}
		TechnologyTask[] array = new TechnologyTask[list.size()];
		list.toArray(array);
		return array;
	}

	/// <summary>
	/// The running research of that effect sid, or null.
	/// </summary>
	public TechnologyTask getTechnologyTask(int effectSid)
	{
		TechnologyTask[] tasks = getTechnologyTasks();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i].getEffectSid() == effectSid)
			{
				return tasks[i];
			}
		}
		return null;
	}

	public override Queue.QueueTypeEnum getType()
	{
		return Queue.QueueTypeEnum.UNION_TYPE;
	}
}
