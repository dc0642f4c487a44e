/// <summary>
/// Holds daily tasks keyed by sid, each created from DailyTask.factory; sids the factory cannot
/// build are skipped. Accepting and giving up only toggle a task's accept flag, and giving up
/// requires the task to be accepted already. The accepted task is found by scanning the map's
/// values. Serialization starts with an unsigned-short count.
/// </summary>
public class DailyTaskContainer{
	private IntKeyHashMap dailyTasks=new IntKeyHashMap();
	
	public void addDailyTask(int sid){
		DailyTask task =(DailyTask)DailyTask.factory.newSample(sid);
		if(task!=null){
			dailyTasks.put(sid, task);
		}
	}
	
	public void cleanDailyTask() {
		this.dailyTasks.clear();
	}
	
	public bool acceptDailyTask(int sid){
		DailyTask task=(DailyTask)dailyTasks.get(sid);
		if(task!=null){
			task.setIsAccept(true);
			return true;
		}
		return false;
	}
	public bool giveUpDailyTask(int sid){
		DailyTask task=(DailyTask)dailyTasks.get(sid);
		if(task!=null && task.getIsAccept()){
			task.setIsAccept(false);
			return true;
		}
		return false;
	}	

	public IntKeyHashMap getDailyTasks(){
		return dailyTasks;
	}
	
	public DailyTask getDailyTask(int sid){
		return (DailyTask)dailyTasks.get(sid);
	}
	
	/// <summary>
	/// Returns the first accepted task in valueArray order, or null when none is accepted;
	/// acceptDailyTask does not clear other tasks' flags, so several can be accepted.
	/// </summary>
	public DailyTask getAcceptDailyTask() {
		object[] tasks=dailyTasks.valueArray();
		int len=tasks.Length;
		DailyTask task=null;
		for(int i=0;i<len;i++){
			task=(DailyTask)tasks[i];
			if(task.getIsAccept()){
				return task;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gives 1 only when the task found by getAcceptDailyTask is finished, otherwise 0.
	/// </summary>
	public int getFinishNum(){
		DailyTask task = this.getAcceptDailyTask();
		if(task != null && task.getIsFinish()){
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Replaces the map; each entry is a sid followed by task data, and the data of an unknown sid
	/// is read and dropped.
	/// </summary>
	public object bytesReadDailyTask(ByteBuffer data){
		dailyTasks=new IntKeyHashMap();
		int numKey=data.readUnsignedShort();
		DailyTask task=null;
		int sid = 0;
		for(int i=0;i<numKey;i++){	
			sid = data.readUnsignedShort();
			task=(DailyTask)DailyTask.factory.newSample(sid);
			if(task!=null){
				task.bytesRead(data);
				dailyTasks.put(sid,task);
			}else{
				new DailyTask().bytesRead(data);
			}
		}
		return this;
	}
	
	public void bytesWriteDailyTask(ByteBuffer data){
		// A null map or an empty map writes a count of 0.
		if(dailyTasks!=null){
			object[] tasks=dailyTasks.valueArray();
			if(tasks!=null){
				int count=tasks.Length;
				if(count>0){
					data.writeShort(count);
					DailyTask task=null;	
					for(int i=0;i<count;i++){
						task=(DailyTask)tasks[i];
						task.bytesWrite(data);
					}
				}else{
					data.writeShort(0);
				}
			}
		}else{
			data.writeShort(0);
		}
	}		
}
