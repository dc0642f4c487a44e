/*
 * Main target entry. It fills the header box, then rebuilds one WindowTargetBox_2 row per sub task
 * sid, stacked downward 240 units apart. A sub task the manor lacks is shown from a fresh factory
 * sample and is not added to the manor.
 */
using UnityEngine;

public class WindowTargetItem : MonoBehaviour {
	public static string PERFABPATH = "scenes/windows/target/WindowTargetBox_2";
	public WindowTargetBox_1 box1;
	public Transform content;

	public void setData(TargetTask task,ManorBases bases) {
		this.box1.setData(task,bases);

		MainTargetTask mainTargetTask = (MainTargetTask)task;
		int[] sids = mainTargetTask.getTaskSids();
		TransformKit.destroyChilds(this.content);
		// With no sub tasks the rows are cleared, and the content position and clip range below
		// are left unchanged.
		if(sids==null||sids.Length<=0){
			return;
		}
		TargetTask tempTask = null;
		for(int i=0;i<sids.Length;i++){
			GameObject go =  ResourceManager.instance.creatGameObject(PERFABPATH);
			go.transform.parent = content;
			go.transform.localPosition = new Vector3(0, -240*i, 0);
			go.transform.localScale = Vector3.one;
			go.name = i.ToString("D6");
			tempTask = bases.getTargetTask(sids[i]);
			if(tempTask==null){
				tempTask = (TargetTask)TargetTask.factory.newSample(sids[i]);
			}
			go.GetComponent<WindowTargetBox_2>().setData(tempTask,bases);
		}
		this.content.localPosition = new Vector3(0,-127,-1);
		this.content.GetComponent<UIPanel>().clipRange = new Vector4(0,-256,557,579);
	}
}
