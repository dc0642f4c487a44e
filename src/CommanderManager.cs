/// <summary>
/// Checks and applies commander level-ups: checkUp returns 3 when the next level reaches the end of
/// COMMANDER_LEVEL_LIMIT, 1 when the player's level is below the current entry, 2 when the bundle
/// lacks the PROP_NUMS props, else 0; up always spends the props and raises the level only when
/// result is true.
/// </summary>
public class CommanderManager {
    public static int[] COMMANDER_LEVEL_LIMIT;
    public static int PROP_SID;
    public static int[] PROP_NUMS;
    public static int[] PROSUCCESS;

    public static int checkUp(Player player) {
        if (player.getCommanderLevel() + 1 >= CommanderManager.COMMANDER_LEVEL_LIMIT.Length) {
            return 3;
        }
        if (player.getLevel() < CommanderManager.COMMANDER_LEVEL_LIMIT[player.getCommanderLevel()]) {
            return 1;
        }
        if (!player.getBundle().checkDecrProp(CommanderManager.PROP_SID, CommanderManager.PROP_NUMS[player.getCommanderLevel()])) {
            return 2;
        }
        return 0;
    }
	
	public static void up(Player player, bool result)
	{
        player.getBundle().decrProp(CommanderManager.PROP_SID, CommanderManager.PROP_NUMS[player.getCommanderLevel()]);
		if(result){
            player.upCommanderLevel();
		}
	}
}
