/// <summary>
/// The tab buttons' command: ButtonCommand.CMD_TAB_BUTTON (14).
/// </summary>
public enum ButtonDef {
	BUTTON_CLOSE=14
}
