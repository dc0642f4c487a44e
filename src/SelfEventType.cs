/// <summary>
/// Change types that windows raise for themselves, apart from every ButtonCommand value.
/// </summary>
public enum SelfEventType {
	LEFTAREA=8301,
	BUTTON_CLICK=8302,
	ADD_TASK=8303,
	MOVE_CENTER=8304
}
