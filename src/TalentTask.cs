/// <summary>
/// 天赋任务
/// </summary>

public class TalentTask : Task
{
    public static int talentTaskType1 = 1;
    public static int talentTaskType2 = 2;
    /// <summary>
    /// Selects the check. A value other than talentTaskType1 or talentTaskType2 never finishes.
    /// </summary>
    private int talentTaskType = 0;

    private int talentType = 0;
    private int talentNums = 0;
    private int talentLevel = 0;

	public override bool isFinish (Player player)
	{
		if(!getIsFinish())
        {
            if (talentTaskType == talentTaskType1)
            {
                // Writes the check result directly, so false keeps the task open and it is checked
                // again on the next call.
                setIsFinish(player.getManorBases().checkEffectLevelBySid(talentType, talentLevel));
            }
            else if (talentTaskType == talentTaskType2)
            {
                // Finishes when at least talentNums effects are at talentLevel. For example, 3
                // needed and 4 present finishes.
                if (talentNums <= player.getManorBases().getEffectNumsByLevel(talentLevel))
                {
                    setIsFinish(true);
                }
            }
        }
		return getIsFinish();
	}
}
