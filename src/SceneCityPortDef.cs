/// <summary>Sub-commands of the city ports: 1002 (builds, resources), 1003 (ginger), 1008 (nobility), 1010 (captain).</summary>
public class SceneCityPortDef
{
	public static int ADD_BUILD = 2;
	public static int DELETE_BUILD = 3;
	public static int LEVELUP_BUILD = 4;
	public static int UPDATE_RESOURCE = 5;
	public static int GET_GINGER = 1;
	public static int GET_RENOWN = 1;
	public static int UP_NOBILITY = 2;
	public static int UP_CAPTAIN = 1;
	public static int BUYUP_CAPTAIN = 2;
}
