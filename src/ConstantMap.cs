/// <summary>
/// World map sizes: the map is drawn as MAP_NUM (3×3) glass tiles of one stage each, a tile holding
/// MAP_RECT_LINE_NUM × MAP_RECT_ROW_NUM cells; the world has MAP_WORLD_LINE_NUM × MAP_WORLD_ROW_NUM cells.
/// </summary>
public static class ConstantMap {

	public const int MAP_NUM=9;
	public const int MAP_GLASS_WIDTH=640;
	public const int MAP_GLASS_HEIGHT=960;
	public const int MAP_RECT_WIDTH=128;
	public const int MAP_RECT_HEIGHT=120;
	public const int MAP_RECT_LINE_NUM=MAP_GLASS_WIDTH/MAP_RECT_WIDTH;
	public const int MAP_RECT_ROW_NUM=MAP_GLASS_HEIGHT/MAP_RECT_HEIGHT;
	public const int MAP_WORLD_LINE_NUM=500;
	public const int MAP_WORLD_ROW_NUM=500;
}
