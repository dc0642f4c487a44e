/// <summary>
/// Sids of the magic card props that talents cost.
/// </summary>
public static class BigItemSid {

	public const int WENSHENHUO=9101;
	public const int ZUIJINENGCHONGKAI=9102;
	public const int HUNSHILING=9103;
	public const int SAIKELI=9104;
	public const int ZHANMOMING=9105;
	public const int YIMADAO=9106;
	public const int XUXIANJING=9107;
}
