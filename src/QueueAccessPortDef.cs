/// <summary>Sub-commands of the queue port 1009 (build, barracks, altar, science, training camp).</summary>
public class QueueAccessPortDef
{
	public static int ADD_SOLDIER = 1;
	public static int ADD_MANABOOK = 2;
	public static int ADD_TECHNOLOGY = 3;
	public static int REMOVE_TASK = 4;
	public static int DECR_CD = 5;
	public static int FLUSH_BUILD_QUEUE = 6;
	public static int FLUSH_BARRACKS_QUEUE = 7;
	public static int FLUSH_MANA_QUEUE = 8;
	public static int FLUSH_TECHNOLOGY_QUEUE = 9;
	public static int FLUSH_TRAINCAMP_QUEUE = 10;
	public static int Train_Task = 11;
}
