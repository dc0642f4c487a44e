/// <summary>
/// 资源常量定义.
/// </summary>
public class ResourceKit
{
	/// <summary>
	/// 资源增加.
	/// </summary>
	public static int INCR_1 = 1;
	/// <summary>
	/// The increase codes run from 1 to 16, and the decrease codes below reuse the same numbers, so
	/// a code alone does not tell which group it belongs to.
	/// </summary>
	public static int INCR_2 = 2;
	public static int INCR_3 = 3;
	public static int INCR_4 = 4;
	public static int INCR_5 = 5;
	public static int INCR_6 = 6;
	public static int INCR_7 = 7;
	public static int INCR_8 = 8;
	public static int INCR_9 = 9;
	public static int INCR_10 = 10;
	public static int INCR_11 = 11;
	public static int INCR_12 = 12;
	public static int INCR_13 = 13;
	public static int INCR_14 = 14;
	public static int INCR_15 = 15;
	public static int INCR_16 = 16;
	
	/// <summary>
	/// 资源减少.
	/// </summary>
	public static int DECR_1 = 1;
	/// <summary>
	/// These are static fields, not const, so they are read at run time and cannot be used as case
	/// labels in a switch.
	/// </summary>
	public static int DECR_2 = 2;
	public static int DECR_3 = 3;
	public static int DECR_4 = 4;
	public static int DECR_5 = 5;
	public static int DECR_6 = 6;
	public static int DECR_7 = 7;
	public static int DECR_8 = 8;
	public static int DECR_9 = 9;
	public static int DECR_10 = 10;
	public static int DECR_11 = 11;
	public static int DECR_12 = 12;
	public static int DECR_13 = 13;
	public static int DECR_14 = 14;
	public static int DECR_15 = 15;
	public static int DECR_16;
	public static int DECR_17;
	public static int DECR_18 = 18;
	public static int DECR_19 = 19;
	public static int DECR_20 = 20;
	public static int DECR_21 = 21;
	public static int DECR_22 = 22;
	public static int DECR_23 = 23;
	public static int DECR_24 = 24;
	/// <summary>
	/// SPEED_UP_ARMY takes 25, the value that would follow DECR_24 in the decrease sequence.
	/// </summary>
	public static int SPEED_UP_ARMY = 25; //加速部队
	public static int DECR_26 = 26; //沉睡用到：夜猫子，母鸡党，太阳倪，月亮王
}
