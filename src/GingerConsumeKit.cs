/// <summary>
/// 消耗生姜.
/// </summary>
public class GingerConsumeKit
{
    /// <summary>
    /// Both consumption values are the same here.
    /// </summary>
    public static int GINGER_CONSUME1 = 5;
    public static int GINGER_CONSUME2 = 5;
}
