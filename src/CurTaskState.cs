/// <summary>
/// Task progress states; NoStart is an alias with HasNotBegin's value, zero.
/// </summary>
public enum CurTaskState
{
    HasNotBegin,
    NoStart = HasNotBegin,
    HasBegin,
    Over,
}
