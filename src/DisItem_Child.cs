/*
 * Task row that also shows a star count. Its SetData override maps each CurTaskState to a state
 * text and a button text, and InitData overwrites the state label with a progress string.
 */
using UnityEngine;

public class DisItem_Child:DisItem
{
	
	public DailyTask dailyTask;


	public override void SetData(string name,CurTaskState state, int starValue, string taskSprite){
		
		taskNameText.text=name;
		iconGrid.spriteName = taskSprite;
		button.transform.localScale=Vector3.one;
		starTrans.transform.localScale=Vector3.one;
		switch (state) {
		case CurTaskState.HasNotBegin:
			CurTaskStateText.text=Translator.trans("curStep1");
			buttonText.text=Translator.trans("butState1");
			break;
		case CurTaskState.HasBegin:
			CurTaskStateText.text=Translator.trans("curStep2");
			buttonText.text=Translator.trans("butState2");
			break;
		case CurTaskState.Over:
			CurTaskStateText.text=Translator.trans("curStep3");
			buttonText.text=Translator.trans("butState4");
			break;
			
		}
	
		// The star count is written for every state; a state the switch does not match keeps its
		// earlier labels.
		starNumText.text=starValue.ToString();
	}
	
	
	public void InitData(string taskPrograss){

		//基础数据初始化,如果需要判断数据类型 并未加入此方法进行
		this.CurTaskStateText.text = taskPrograss;
	}
}
