/// <summary>Sub-commands of the player-info port 1020.</summary>
public class ShowPlayerPortDef
{
	public static int SHOW_CHAT_SIMPLE = 1;
}
