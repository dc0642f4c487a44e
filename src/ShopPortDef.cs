/// <summary>Sub-commands of the shop port 1015 (3 and 4 are sent there as literals).</summary>
public class ShopPortDef
{
	public static int SHOW_LIST = 1;
	public static int BUY = 2;
	public static int SUREEXCHANGE = 5;
	public static int CITYPROP = 6;
}
