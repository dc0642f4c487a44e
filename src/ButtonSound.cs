/*
 * Plays the sound path through AudioManager when it gets OnClick.
 */
using UnityEngine;

//导航按钮必须有这个组件
public class ButtonSound : MonoBehaviour {

	//确认音效路径
	public string sound = "sounds/sound_button_1";

	public ButtonSound()
	{
    }
    void OnClick()
    {
        AudioManager.instance.play(sound);
    }
}
