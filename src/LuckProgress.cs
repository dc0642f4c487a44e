/*
 * Shows luck as a slider fill of luckValue divided by maxValue, with the raw value as text.
 */
using UnityEngine;

public class LuckProgress : MonoBehaviour {

	public UISlider luckProgress;

	public UILabel luckLabel;

	public void SetData(int luckValue,int maxValue)
	{ 
		float values=(float)luckValue/(float)maxValue;
		luckProgress.sliderValue=values;
		luckLabel.text=luckValue.ToString();
		
	}
	
}
