using UnityEngine;

/// <summary>
/// Button carrying a data object. A click sends change(this, cmd's ButtonCommand value) to the ChangeListener
/// on its window object when one is set, else (as ButtonBase, with its repeat-click guard) to the current scene.
/// </summary>
public class NGUI_buttonFather : ButtonBase
{
	public object data;

	public GameObject window;

	public override void OnClick()
	{
		Component[] listeners = window == null ? new Component[0] : window.GetComponents(typeof(ChangeListener));
		if (listeners.Length == 0)
		{
			base.OnClick();
			return;
		}
		((ChangeListener)(object)listeners[0]).change(this, getCmdType(cmd));
	}
}
