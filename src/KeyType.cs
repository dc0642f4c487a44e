/// <summary>
/// Change types of the mail writing window, apart from every ButtonCommand value.
/// </summary>
public enum KeyType {
	SEND_MAIL=8101,
	DELETE_MAIL=8102,
	REPLY_MAIL=8103,
	GRAND_MAIL_ADD_ENERGY=8104
}
