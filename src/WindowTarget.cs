/*
 * Target window that registers itself as a scene listener on init. initContent clears the content,
 * then adds a factory sample to the manor for each sid in TASKSIDS that the manor does not yet
 * hold; it creates no rows.
 */
using UnityEngine;

public class WindowTarget : NGUI_windowBase {
	public static int[] TASKSIDS;
	public Transform content;

	public override void init() {
		base.init();
		
		SceneManager.instance.getScene().addListener(this);
	}
	public override void change(object source,int type){
		base.change(source,type);

	}

	public void initContent() {
		TransformKit.destroyChilds(this.content);
		if(TASKSIDS==null||TASKSIDS.Length<=0){
			return;
		}
		for(int i=0;i<TASKSIDS.Length;i++){
			TargetTask task = (TargetTask)Player.self.getManorBases().getTargetTask(TASKSIDS[i]);
			if(task == null){
				task = (TargetTask)TargetTask.factory.newSample(TASKSIDS[i]);
				Player.self.getManorBases().addTargetTask(task);
			}
		}
	}
}
