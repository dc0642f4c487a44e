/// <summary>Sub-commands of the union port 1016 (19 and 20 are sent there as literals).</summary>
public class UnionPortDef
{
	/// <summary>
	/// These are mutable static fields rather than constants, so they cannot serve as case labels
	/// in a switch; compare them with ==. CREATE through GET_UNION_LEVEL run from 1 to 18 in steps
	/// of one.
	/// </summary>
	public static int CREATE = 1;
	public static int GET_UNION = 2;
	public static int GET_UNIONS = 3;
	public static int APPLY_UNION = 4;
	public static int ADD_MEMBER = 5;
	public static int REMOVE_MEMBER = 6;
	public static int CLEAR_APPLYS = 7;
	public static int EXIT_UNION = 8;
	public static int DISBAND_UNION = 9;
	public static int ADD_VICECHAIRMAN = 10;
	public static int REMOVE_VICECHAIRMAN = 11;
	public static int UPDATE_DECLARATION = 12;
	public static int CONTRIBUTION = 13;
	public static int UPLEVEL_EFFECT = 14;
	public static int DECR_CD = 15;
	public static int REMOVE_TASK = 16;
	public static int GET_CREATENEED = 17;
	public static int GET_UNION_LEVEL = 18;
	/// <summary>
	/// Numbering resumes at 21 and runs without gaps up to ATTACK_UNIONBOSS at 25.
	/// </summary>
	public static int GET_LONGTRIAL = 21;
	public static int DONATION_SOLDIER = 22;
	public static int GET_UNION_ARMYINFO = 23;
	public static int WORLDCITY_FIGHT = 24;
	public static int ATTACK_UNIONBOSS = 25;
}
