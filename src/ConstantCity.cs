/// <summary>
/// Sizes of the city and manor backgrounds that are dragged under the stage.
/// </summary>
public static class ConstantCity {

	public const int CITY_WIDTH=1280;
	public const int CITY_HEIGHT=1920;
	public const int MANOR_WIDTH=1280;
	public const int MANOR_HEIGHT=1920;
}
