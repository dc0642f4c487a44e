// Replacement for the NGUI plug-in: a button whose collider says whether it takes clicks; its colours go to its widget.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col == null) return;
			col.enabled = value;
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if (widget != null) widget.color = value ? defaultColor : disabledColor;
		}
	}
}
