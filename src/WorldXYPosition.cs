/// <summary>
/// Integer x and y map coordinate; the default is origin (0, 0).
/// </summary>
public struct WorldXYPosition
{
    public int x;
    public int y;
}
