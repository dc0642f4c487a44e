using UnityEngine;

/// <summary>
/// Every field but GOLD_CONSUME18 starts at 0, or null for arrays, until assigned; indexing an
/// unassigned array throws.
/// </summary>
public class GoldConsumeKit
{
	public static int GOLD_CONSUME1; 			//穿装备和背包扩
	public static int GOLD_CONSUME2; 			//元素密室
	public static int GOLD_CONSUME3; 			//东海龙宫・魂池
	public static int GOLD_CONSUME4; 			//极地神殿・秘境
	public static int GOLD_CONSUME5; 			//贪婪洞窟
	public static int[] GOLD_CONSUME6; 		//冰蝎累计兑换折扣价
	public static int[] GOLD_CONSUME7; 			//火钳累计兑换折扣价
	public static int GOLD_CONSUME8; 		//钻石抽卡最后一张保底
	public static int GOLD_CONSUME9; 			//金币抽卡保底
	public static int[] GOLD_CONSUME10;			//金币抽卡折扣价格
	public static int[] GOLD_CONSUME11;		    //钻石抽卡折扣价格
	public static int[] GOLD_CONSUME12;		        //好友抽卡折扣价格
	public static int GOLD_DRAGON_IMMATTACK;  			//神龙血战 强制攻击
	public static int GOLD_DRAGON_ENCOURAGE;  			//神龙血战 鼓舞
	public static int GOLD_CHALLENGE_BUY; //副本购买次数
	public static int [] GOLD_CONSUME18 = {0,100,200}; //重抽原价100,1张卡加100钻石
	public static int GOLD_CONSUME19; //竞技场加名次消耗

}
