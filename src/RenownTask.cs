/// <summary>
/// 威望任务
/// </summary>

public class RenownTask : Task
{
	private int renownLevel = 0;

	public override bool isFinish (Player player)
	{
		// Finishes once the player's renown level reaches renownLevel. It never clears the flag.
		if(!getIsFinish()  && player.getRenownLevel() >= renownLevel) setIsFinish(true);
		return getIsFinish();
	}
}
