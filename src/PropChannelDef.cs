/// <summary>Sub-commands of the prop port 1013.</summary>
public class PropChannelDef
{
	public static int PROP_USE = 1;
	public static int PROP_SALE = 2;
}
