/*
 * Building wait queue that scans its running tasks for build work. Lookups copy runArray into a
 * fresh array and match on sid, type, index and task kind. The flush methods walk that copy
 * backwards, split level-up from create tasks by getType, and gather whichever tasks are finished
 * at the given time. checkHarvest runs both flushes and reports whether either produced a
 * building.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * 建筑队列,则最大10个建筑队列
 */
public class BuildQueue:WaitQueue
{
	public static readonly int DEFAULT = 2;
	public static readonly int MAX_SIZE = 10;
	
	
	/// <summary>
	/// Counts running tasks that match all four keys; waiting tasks are not looked at, so a match
	/// that sits only in waitArray gives 0.
	/// </summary>
	public  int getTypeCount(int buildSid, int buildType, int typeIndex, QueueTask.TaskTypeEnum type) {
		QueueTask[] runArray = new QueueTask[this.runArray.size()];
		this.runArray.toArray(runArray);
			
		int count = 0;
		for (int i = 0; i < runArray.Length; i++) {
			if (runArray[i].buildSid == buildSid &&runArray[i].buildType == buildType
					&& runArray[i].typeIndex == typeIndex
					&& runArray[i].getType() == type) {
				count++;
			}
		}
		return count;

	}

	/// <summary>
	/// Returns the first running match in queue order, or null; unlike getTypeCount it stops at the
	/// first hit.
	/// </summary>
	public  QueueTask getTypeTask(int buildSid, int buildType, int typeIndex, QueueTask.TaskTypeEnum type) {
		QueueTask[] runArray = new QueueTask[this.runArray.size()];
		this.runArray.toArray(runArray);
		
		for (int i = 0; i < runArray.Length; i++) {
			if (runArray[i].buildSid == buildSid && runArray[i].buildType == buildType
					&& runArray[i].typeIndex == typeIndex
					&& runArray[i].getType() == type) {
				return runArray[i];
			}
		}
		return null;
	}
	public override  Queue.QueueTypeEnum getType ()
	{
		return Queue.QueueTypeEnum.BUILD_TYPE;
	}

	/// <summary>
	/// Gathers level-up tasks from the last index to the first, so the result runs in reverse of
	/// runArray order; an empty queue gives an empty array, not null.
	/// </summary>
	public  BuildLevelUpTask[] getLevelUpBuild ()
	{
		List<BuildLevelUpTask> tmps = new List<BuildLevelUpTask> ();
		QueueTask[] runArray = new QueueTask[this.runArray.size()];
		this.runArray.toArray (runArray);
				
		for (int i = runArray.Length-1; i >= 0; i--) {
			if (runArray [i].getType () == QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) {
				tmps.Add((BuildLevelUpTask)runArray [i]);
			}
		}
		return tmps.ToArray();
	}
	
	/// <summary>
	/// Returns null rather than an empty array when no level-up task has reached its endTime, so
	/// callers must check for null.
	/// </summary>
	public  Build[] flushLevelUpBuild (ManorBases manorBases, int time)
	{
		QueueTask [] runArray = new QueueTask [this.runArray.size ()];
		this.runArray.toArray(runArray);
				
		ObjectArray builds = new ObjectArray ();
		Build build = null;
		BuildLevelUpTask task = null;
		for (int i = runArray.Length-1; i >= 0; i--) {
			if (runArray [i].getType () != QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) {
				continue;
			}
			task = (BuildLevelUpTask)runArray[i];
			build = task.flushLevelUpBuild(manorBases,time);
			if(build!=null){
				builds.add(build);
			}
		}
		if (builds.size () == 0)
			return null;
		Build[] buildArray = new Build[builds.size ()];
		builds.toArray (buildArray);
		return buildArray;
	}

	/// <summary>
	/// Same reverse walk as flushLevelUpBuild but for create tasks; for example, with create tasks
	/// ending at 50 and 80 and time 60, only the first yields a new Build.
	/// </summary>
	public  Build[]  flushCreateBuild(ManorBases manorBases, int time) {
		QueueTask [] runArray = new QueueTask [this.runArray.size ()];
		this.runArray.toArray(runArray);
		
		BuildCreateTask task = null;
		Build build = null;

		ObjectArray builds = new ObjectArray ();
		for (int i = runArray.Length-1; i >= 0; i--) {
			if (runArray [i].getType () != QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE) {
				continue;
			}
			task = (BuildCreateTask)runArray[i];
			build = task.flushCreateBuild(manorBases,time);
			if(build!=null){
				builds.add(build);
			}
			
		}
		if (builds.size () == 0)
			return null;
		Build[] buildArray = new Build[builds.size ()];
		builds.toArray (buildArray);
		return buildArray;
	}

	
	
	public override bool checkHarvest (int time, ManorBases bases, Player player)
	{
		// Without a manor there is nothing to check, so no harvest.
		if(bases ==null){return false;}
		
		bool flag = false;
		Build[] builds = flushLevelUpBuild(bases,time);
		if(builds !=null){
			flag = true;
		}
		builds=flushCreateBuild(bases,time);
		if(builds !=null){
			flag = true;
		}
		return flag;
	}
	
	public override int getClearCDCost (QueueTask task)
	{		
		return base.getClearCDCost (task);
	}
}
