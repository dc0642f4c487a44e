/// <summary>
/// Comparator results: FORMER puts the first object ahead, LATTER the second.
/// </summary>
public static class CompareNames {

	public const int FORMER=-1;
	public const int SAME=0;
	public const int LATTER=1;
}
