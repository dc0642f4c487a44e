/// <summary>
/// Change types of goods rows: the ButtonCommand that the row's button sends (StoreBox.setObjectshow).
/// </summary>
public enum UIGoodsClickType {
	MERITORIOUS=(int)ButtonCommand.CMD_WINDOW_MERITOR_EXCHANGE_BUTTON
}
