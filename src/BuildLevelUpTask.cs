/*
 * Queue task for upgrading a building; it serializes only base task fields and, once endTime is
 * reached, returns the Build that getBuild finds in the given manor.
 */
using UnityEngine;

public class BuildLevelUpTask:QueueTask
{
	public override QueueTask.TaskTypeEnum getType ()
	{
		return QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE;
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

	public Build flushLevelUpBuild (ManorBases manorBases, int time)
	{
		// A time equal to endTime already counts as done.
		if (endTime <= time) {
			Build build = getBuild (manorBases);
			return build;
		}
		return null;
	}

}
