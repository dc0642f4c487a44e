using UnityEngine;

/// <summary>
/// Group of tab buttons: selecting one marks it as the active page and tells the window above
/// (NGUI_windowBase.OnTapUpdate), which shows the page.
/// </summary>
public class NGUI_TapContentBase : MonoBehaviour
{
	public NGUI_buttonBase[] tapButtonList;

	/// <summary>
	/// Selects the tab without sending its command.
	/// </summary>
	public void changeTapPage(NGUI_buttonBase tap)
	{
		for (int i = 0; i < tapButtonList.Length; i++)
		{
			if (tapButtonList[i] != null)
			{
				tapButtonList[i].IsActiveTapPage = tapButtonList[i] == tap;
			}
		}
		NGUI_windowBase window = GetComponentInParent<NGUI_windowBase>();
		if (window != null)
		{
			window.OnTapUpdate();
		}
	}
}
