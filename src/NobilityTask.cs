/// <summary>
/// 爵位任务
/// </summary>

public class NobilityTask : Task
{
	private int nobilityLevel = 0;


	public override bool isFinish (Player player)
	{
		// Finishes once the player's nobility level reaches nobilityLevel. It never clears the
		// flag.
		if(!getIsFinish()  && player.getNobilityLevel() >= nobilityLevel) setIsFinish(true);
		return getIsFinish();
	}
}
