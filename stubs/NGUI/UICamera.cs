// Replacement for the NGUI plug-in: the UI camera; holds the current camera and the selected object (no input is read).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	static GameObject mSelected;

	/// <summary>Selecting an object sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			if (mSelected != null) mSelected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSelected = value;
			if (mSelected != null) mSelected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}
}
