/// <summary>
/// Change types of goods rows, apart from every ButtonCommand value.
/// </summary>
public enum UIGoodsClickType {
	MERITORIOUS=8501
}
