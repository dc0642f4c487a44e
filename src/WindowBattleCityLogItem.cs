/*
 * One battle log row showing a message's text, with the message also given to the replay button.
 */
using UnityEngine;

public class WindowBattleCityLogItem : MonoBehaviour,IView {
	
	public UILabel descLabel;
	
	public Message message
	{
		get
		{
			return _message;
		}
		set
		{
			// Setting the message through the property keeps the replay button's data in step.
			_message = value;
			
			replayButton.data = _message;
		}
	}
	
	public Message _message;
	
	public NGUI_buttonBase replayButton;
	
	public void update ()
	{
		if(_message!=null)
			
		{
			descLabel.text = _message.getText();
		}
	}
}
