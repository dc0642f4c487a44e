/// <summary>
/// Kinds of bookmarked map places; 0 means none chosen.
/// </summary>
public enum LocationTypeData {
	RESOURCE=1,
	ENEMY=2,
	FRIEND=3
}
