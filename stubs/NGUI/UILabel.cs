// Replacement for the NGUI plug-in: a text label. Like the game's labels, text "@key" shows the translated text of key.
using UnityEngine;

public class UILabel : UIWidget
{
	public int lineWidth;
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			if (string.IsNullOrEmpty(value)) mText = "";
			else if (value.Length > 1 && value[0] == '@') mText = Translator.trans(value);
			else mText = value;
		}
	}
}
