/// <summary>Sub-commands of the army port MessageDef.ARMY (1002).</summary>
public class ArmyPortDef
{
	public static int TROOP = 15;
}
