/// <summary>Sub-commands of the mission port 1004 (2 is MissionManager.GETAWARD) and the army port 1006.</summary>
public class SceneMissionPortDef
{
	public static int MISSION_ATTACK = 1;
	public static int ATTACK_BOSS = 3;
	public static int ARMY_INFO_GET = 1;
}
