using UnityEngine;

/// <summary>
/// The chat text field of WindowChat1.
/// </summary>
public class ChatInput : MonoBehaviour
{
	public UIInput input;

	/// <summary>
	/// Takes the typed text ("" when none) and empties the field for the next message.
	/// </summary>
	public string InputString()
	{
		string text = input.text;
		input.text = string.Empty;
		return text == null ? string.Empty : text;
	}
}
