// Replacement for the NGUI plug-in: a checkbox; a click toggles it, and in a radio group (radioButtonRoot) checking one unchecks the others.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	[HideInInspector] public Transform radioButtonRoot;
	[SerializeField] bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value) Set(value); }
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
			{
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
			}
		}
		mChecked = state;
	}
}
