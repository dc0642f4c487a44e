/*
 * Header box of a main target. setData picks the award button's background and collider from the
 * task's claim state, fills the name, description and icon, and lights stars in proportion to
 * finished sub tasks. Update applies the state visuals again when the state differs from the one
 * setData saw.
 */
using UnityEngine;

public class WindowTargetBox_1 : MonoBehaviour {

	public NGUI_buttonBase awardButton;
	public NGUI_buttonBase openButton;
	public UISprite[] stars;
	
	public UISprite icon;
	public UISprite buttonBg;
	public UILabel name;
	public UILabel describe;
	public static string STARFG ="icon_star_fg";
	public static string STARBG ="icon_star_bg";
	public static string NOFINISH ="icon_nofinsh";
	public static string CANGET ="icon_canget";
	public static string GOT ="icon_got";
	
	
	private TargetTask task;
	private int state;

	public void setData(TargetTask task,ManorBases bases) {
		this.task = task;
		state = task.getGetState();
		if (task.getGetState() == TargetTask.STATE1) {
			//未完成
			buttonBg.spriteName=NOFINISH;
			awardButton.GetComponent<BoxCollider>().enabled=false;
		}else if(task.getGetState() == TargetTask.STATE2) {
			//已完成 可领取
			buttonBg.spriteName=CANGET;
			awardButton.GetComponent<BoxCollider>().enabled=true;
			awardButton.data=task;
		}else {
			//已领取
			buttonBg.spriteName=GOT;
			awardButton.GetComponent<BoxCollider>().enabled=false;
		}
		if(openButton != null){
			openButton.data=task;
		}
		
		this.name.text = task.getName();
		this.describe.text = task.getDescribe();
		this.icon.spriteName = task.getStyle();
		// This cast means setData works only with MainTargetTask instances.
		MainTargetTask mainTask = (MainTargetTask)task;
		int taskSize = mainTask.getTaskSize();
		// With no sub tasks every star is lit; otherwise finished over total times the star count
		// is rounded down, e.g. 2 of 3 with 5 stars lights 3.
		if(taskSize == 0){
			this.showStars(this.stars.Length);
		}else {
			int finshSize = mainTask.getFinshSize(bases);
			this.showStars((int)(finshSize*1.0/taskSize*this.stars.Length));
		}
	}
	
	private void showStars(int count) {
		for (int i = 0; i < stars.Length; i++) {
			if (i < count) {
				stars[i].spriteName= STARFG;
			}else {
				stars[i].spriteName= STARBG;
			}
		}
	}

	/// <summary>
	/// Runs every frame and compares against the state saved by setData, so setData must run before
	/// the first frame.
	/// </summary>
	public void Update() {
		if (task.getGetState() != state) {
			//数据初始化可能在初始化数据之前
			if (task.getGetState() == TargetTask.STATE1) {
				//未完成
				buttonBg.spriteName=NOFINISH;
				awardButton.GetComponent<BoxCollider>().enabled=false;
			}else if(task.getGetState() == TargetTask.STATE2) {
				//已完成 可领取
				buttonBg.spriteName=CANGET;
				awardButton.GetComponent<BoxCollider>().enabled=true;
				awardButton.data=task;
			}else {
				//已领取
				buttonBg.spriteName=GOT;
				awardButton.GetComponent<BoxCollider>().enabled=false;
			}
		}
	}
}
