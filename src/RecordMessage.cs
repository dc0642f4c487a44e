/// <summary>
/// Pairs a world x/y coordinate with the name given to it.
/// </summary>
public struct RecordMessage
{
    public WorldXYPosition worldxyPosition; // 记录的位置信息
    public string nameMessage;     //坐标名称
}
