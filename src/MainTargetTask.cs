/*
 * Groups sub target tasks whose sids are listed in configStr, separated by commas, and parses them
 * on first use by any accessor. getFinshSize counts the sub tasks in the manor whose state is past
 * STATE1; sub tasks the manor lacks count as unfinished.
 */
using System;

public class MainTargetTask : TargetTask {
	private int[] taskSids;
	private String configStr;

	public int getTaskSize(){
		this.init();
		if(this.taskSids==null||this.taskSids.Length<=0){
			return 0;
		}
		return this.taskSids.Length;
	}
	
	public int getFinshSize(ManorBases manorBases){
		this.init();
		if(this.taskSids==null||this.taskSids.Length<=0){
			return 0;
		}
		int count = 0;
		TargetTask task = null;
		for(int i=0;i<this.taskSids.Length;i++){
			task = manorBases.getTargetTask(this.taskSids[i]);
			if(task!=null&&task.getGetState()!=TargetTask.STATE1){
				count++;
			}
		}
		return count;
	}
	public int[] getTaskSids(){
		this.init();
		return this.taskSids;
	}
	
	/// <summary>
	/// Parses only once; an entry that is not a number makes int.Parse throw.
	/// </summary>
	private void init(){
		if(this.taskSids==null){
			string[] sids = TextKit.split(configStr, ",");
			this.taskSids = new int[sids.Length];
			for(int i=0;i<sids.Length;i++){
				this.taskSids[i]=int.Parse(sids[i]);
			}
		}
	}
}
