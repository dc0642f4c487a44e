/// <summary>
/// The standard (portrait) stage the UI is laid out for.
/// </summary>
public static class ConstantStage {

	public const int STAGE_STANDARD_WIDTH=640;
	public const int STAGE_STANDARD_HEIGHT=960;
}
