/// <summary>
/// 掠夺任务
/// </summary>

public class PillageTask : Task
{
    private int pillageLevel = 0;
    private int pillageType = 0;


    /// <summary>
    /// Adds no check of its own and returns the stored finish flag.
    /// </summary>
    public override bool isFinish(Player player)
    {
        return getIsFinish();
    }
}
