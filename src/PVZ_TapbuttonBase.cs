using UnityEngine;

/// <summary>
/// Tab button: a click first selects it in the NGUI_TapContentBase above it, then acts as a normal button.
/// </summary>
public class PVZ_TapbuttonBase : NGUI_buttonBase
{
	public override void OnClick()
	{
		NGUI_TapContentBase content = transform.parent == null ? null : transform.parent.GetComponentInParent<NGUI_TapContentBase>();
		if (content != null)
		{
			content.changeTapPage(this);
		}
		base.OnClick();
	}
}
