/// <summary>
/// Works out promotions of a player's nobility rank and the rank's once-a-day renown grant. Three
/// public static tables, each indexed by the current nobility level, must be assigned before any
/// call. The check methods return codes, and the matching action methods don't repeat the checks.
/// So callers are expected to call checkUp before up, and checkGetRenown before getRenown.
/// </summary>
public class NobilityManager
{
	
	public static int[] NOBILITY_LEVEL_LIMIT;
    public static int[] NOBILITY_LEVEL_CONSUME;
    public static int[] NOBILITY_LEVEL_RENOWN;
	/// <summary>
	/// 检查官职是否可以提升.
	/// </summary>
	/// <returns>返回0,可以提升;返回1,限时等级不足;返回2,提升消耗不足;返回3,提升等级已最高.</returns>
	/// <param name="player">玩家对象.</param>
	public static int checkUp(Player player)
	{
		// The upper-bound test comes first, so the two table lookups below never index past the
		// end. For example, with 5 entries and nobility level 5, the method returns 3 before any
		// lookup.
		if (player.getNobilityLevel () >= NOBILITY_LEVEL_LIMIT.Length)
			return 3;
		if (player.getLevel () < NOBILITY_LEVEL_LIMIT[player.getNobilityLevel ()])
			return 1;
		if (!player.getManorBases ().checkDecrMoney (NOBILITY_LEVEL_CONSUME[player.getNobilityLevel ()]))
			return 2;
		return 0;
	}
	
	/// <summary>
	/// 提升官职.
	/// </summary>
	/// <param name="player">玩家对象.</param>
	public static void up(Player player)
	{
		// The cost is taken from the table entry for the current level. It must be spent before
		// upNobilityLevel runs, or the next level's price would be charged.
		player.getManorBases ().decrMoney (NOBILITY_LEVEL_CONSUME[player.getNobilityLevel ()], 0);
		player.upNobilityLevel ();
	}
	
	/// <summary>
	/// 检查是否可以领取官阶声望.
	/// </summary>
	/// <returns>返回0,可以领取;返回1,今天已经领取.</returns>
	/// <param name="player">玩家对象.</param>
	/// <param name="time">时间戳.</param>
	public static int checkGetRenown(Player player, int time)
	{
		// The last grant time and time are compared by calendar day, so a second grant on the same
		// day returns 1.
		if (DateKit.isInSameDay (player.getGetNobilityLevelRenownTime(), time))
			return 1;
		return 0;
	}
	
	/// <summary>
	/// 领取官阶声望.
	/// </summary>
	/// <param name="player">玩家对象.</param>
	/// <param name="time">时间戳.</param>
	public static void getRenown(Player player, int time)
	{
		// Storing time after granting is what makes checkGetRenown refuse further grants until the
		// day changes.
		player.incrRenownExp (NOBILITY_LEVEL_RENOWN[player.getNobilityLevel ()], 0);
		player.setGetNobilityLevelRenownTime (time);
	}
}
