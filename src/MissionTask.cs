/// <summary>
/// 关卡任务
/// </summary>

public class MissionTask : Task
{
	private int missionSid = 0;


	public override bool isFinish (Player player)
	{
		// Finishes once the player has mission info for missionSid. This override never clears the
		// flag.
		if(!getIsFinish() && player.getMissionInfo(missionSid) != null) setIsFinish(true);
		return getIsFinish();
	}
}
