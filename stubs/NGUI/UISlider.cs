// Replacement for the NGUI plug-in: a slider; keeps its value (0..1) and, when it changes, sends functionName
// with the value to eventReceiver (as the game's boxes receive it in OnSliderValueChange) and calls onValueChange.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public GameObject eventReceiver;
	public string functionName;
	public OnValueChange onValueChange;
	/// <summary>The game's own addition: the label that shows the time beside a time bar.</summary>
	public UILabel timeLabel;
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { Set(value, false); }
	}

	/// <summary>Reports the current value again, as after a change.</summary>
	public void ForceUpdate()
	{
		Set(mValue, true);
	}

	void Set(float value, bool force)
	{
		value = value < 0f ? 0f : (value > 1f ? 1f : value);
		if (!force && value == mValue) return;
		mValue = value;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		if (onValueChange != null) onValueChange(value);
	}
}
