using UnityEngine;

/// <summary>
/// The common NGUI button: an NGUI_buttonFather with a caption label; as a tab of an
/// NGUI_TapContentBase it also carries whether its page is the active one.
/// </summary>
public class NGUI_buttonBase : NGUI_buttonFather
{
	public UILabel textLabel;

	public bool IsActiveTapPage;
}
