/// <summary>
/// Beginner-guide step values for a finished start.
/// </summary>
public enum IndexBuildType {
	CITY=0
}
