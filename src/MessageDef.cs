/// <summary>Request ports named by their subject.</summary>
public class MessageDef
{
	public static int ARMY = 1002;
	public static int UNION = 1016;
}
