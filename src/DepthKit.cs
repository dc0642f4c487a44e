/// <summary>
/// Window depths, kept in the z of a window's position: a smaller z is nearer the camera. Each
/// DepthWindow layer has its own band, and within a band each later getDepth comes nearer.
/// </summary>
public static class DepthKit {

	/// <summary>The scene lies behind every window.</summary>
	public const float SceneDepth=100f;
	private const int LAYER=-1000;
	private const int STEP=-10;

	private static int count;

	public static void reset() {
		count=0;
	}

	public static int getDepth(DepthWindow type) {
		return (int)type*LAYER+(++count)*STEP;
	}
}
