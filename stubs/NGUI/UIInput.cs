// Replacement for the NGUI plug-in: a text input; keeps its text, shows it on its label and is selected through UICamera.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public OnSubmit onSubmit;
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}
}
