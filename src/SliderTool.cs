/*
 * Quantity picker from 1 to maxNum, using plus and minus buttons, held presses and a slider.
 * Slider values map to a count through n = round((maxNum-1)·v)+1. Example with maxNum 5: v 0.5
 * gives 3, and a count of 3 gives v (3-1)/4 = 0.5.
 */
using UnityEngine;

public class SliderTool : MonoBehaviour {
	public UIEventListener addButton;
	public UIEventListener reduceButton;
	public UISlider slider;
	public UILabel numLabel;
	public NGUI_buttonBase okButton;
	
	private int maxNum;
	private int needNum;
	
	private long pressDownTime;
	private bool isPressDown;
	private GameObject nowPressGameObject;
	
	/// <summary>
	/// Must be called before use. With maxNum 0 the count stays 0 and the buttons are not wired;
	/// otherwise the count starts at 1. okButton carries this picker so its handler can read
	/// getNum.
	/// </summary>
	public void setMax(int maxNum){
		this.maxNum = maxNum;
		if(maxNum != 0){
			needNum = 1;
			addButton.onClick = addEvent;
			reduceButton.onClick = reduceEvent;
			addButton.onPress 	= onPress;
			reduceButton.onPress 	= onPress;
		}else{
			needNum = 0;
		}
		slider.sliderValue = 0f;
		numLabel.text = needNum+"";
		okButton.data = this;
	}
	
	
	private void addEvent(GameObject g){
		// Clamped to maxNum; maxNum 1 would divide by zero below, so the slider is simply kept at
		// 0.
		needNum = Mathf.Min(maxNum, needNum+1);
		if(maxNum == 1){
			slider.sliderValue = 0f;
		}else{
			slider.sliderValue = (needNum-1)*1.0f/(maxNum-1);
		}
	}
	
	private void reduceEvent(GameObject g){
		needNum = Mathf.Max(1, needNum-1);
		if(maxNum == 1){
			slider.sliderValue = 0f;
		}else{
			slider.sliderValue = (needNum-1)*1.0f/(maxNum-1);
		}
	}
	
	public int getNum(){
		return needNum;	
	}
	
	private void onPress(GameObject obj,bool isPress){
		if(isPress){
			pressDownTime = TimeKit.getMillisTime();
			this.isPressDown = isPress;
			nowPressGameObject = obj;
		}else{
			this.isPressDown = isPress;
		}
		
	}
	
	private void OnSliderValueChange(float v){
		if(maxNum == 0) return;
		needNum = Mathf.RoundToInt((maxNum-1)*v)+1;
		numLabel.text = needNum+"";	
	}
	
	void Update(){
		// After 100 ms of holding a button, the count steps only on frames where the elapsed
		// milliseconds are even, which limits the repeat rate.
		if(isPressDown && TimeKit.getMillisTime()-pressDownTime > 100){
			if((TimeKit.getMillisTime()-pressDownTime)%2 == 0){
					if(nowPressGameObject == addButton.gameObject){
						addEvent(nowPressGameObject);	
					}else if(nowPressGameObject == reduceButton.gameObject){
						reduceEvent(nowPressGameObject);	
					}
			}
		}
	}
	
}
