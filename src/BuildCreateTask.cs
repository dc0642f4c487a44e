/*
 * Queue task for constructing a building; it serializes only base task fields, and once finished
 * it yields a new Build sample made from buildSid.
 */
using UnityEngine;

/**
 * 建造任务,该任务没有取消
 */
public class BuildCreateTask:QueueTask
{
	public override QueueTask.TaskTypeEnum getType ()
	{
		return QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE;
	}	
	public override object bytesRead (ByteBuffer data)
	{
		base.bytesRead (data);	
		return this;
	}
	public override void bytesWrite (ByteBuffer data)
	{
		base.bytesWrite (data);
	}
	
	public override void init (int buildType, int typeIndex, int buildSid, int endTime)
	{
		base.init (buildType, typeIndex, buildSid, endTime);
	}

	public  Build flushCreateBuild (ManorBases manorBases, int time)
	{
		// Equal counts as finished: endTime 100 checked at time 100 yields a build.
		if (endTime <= time) {
			Build build = Build.factory.newSample (buildSid) as Build;
			return build;
		}
		return null;
	}
}
