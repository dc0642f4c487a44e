/// <summary>
/// Research queue of a TechnologyBuild; holds TechnologyTask only.
/// </summary>
public class TechnologyQueue : WaitQueue
{
	public TechnologyTask[] getTechnologyTask()
	{
		TechnologyTask[] tasks = new TechnologyTask[runArray.size()];
		runArray.toArray(tasks);
		return tasks;
	}

	public TechnologyTask[] getTechnologyWaitTask()
	{
		TechnologyTask[] tasks = new TechnologyTask[waitArray.size()];
		waitArray.toArray(tasks);
		return tasks;
	}

	/// <summary>
	/// Running and waiting tasks that research effectSid.
	/// </summary>
	public int getTypeCount(int effectSid)
	{
		int count = 0;
		TechnologyTask[] tasks = getTechnologyTask();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i].getEffectSid() == effectSid)
			{
				count++;
			}
		}
		tasks = getTechnologyWaitTask();
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i].getEffectSid() == effectSid)
			{
				count++;
			}
		}
		return count;
	}

	public override Queue.QueueTypeEnum getType()
	{
		return Queue.QueueTypeEnum.TECHNOLOGY_TYPE;
	}
}
