/// <summary>
/// Change types of the bookmark and move-home windows, apart from every ButtonCommand value.
/// </summary>
public enum Tab2FuncType {
	tabClick=8401,
	BUTTONCLICK=8402,
	OPENSELETE=8403,
	MOVEHOME=8404
}
