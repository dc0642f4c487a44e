/// <summary>
/// Change types of the mail writing window: send, delete and reply are the ButtonCommand values that
/// its buttons carry.
/// </summary>
public enum KeyType {
	SEND_MAIL=(int)ButtonCommand.CMD_WINDOW_MAIL_SEND,
	DELETE_MAIL=(int)ButtonCommand.CMD_WINDOW_MAIL_DELETE,
	REPLY_MAIL=(int)ButtonCommand.CMD_WINDOW_MAIL_REPLY_WRITE,
	GRAND_MAIL_ADD_ENERGY=8104
}
