/*
 * Static tables of VIP limits are held here, each indexed first by a row type and then by VIP
 * level. Every getter checks that the row index is inside its table and returns 0 when it is not.
 * It then clamps the level into that row's range and returns the entry. Levels below 0 therefore
 * read column 0, and levels past the end read the last column.
 */
using UnityEngine;
/**
 *  VIP 特权.
 */
public class VipFunction
{
	/**已部分加速者(采集、兵营、建造建筑、学习科技、联盟帮助、嘉年华5项), 非动态计算, 客户端需要用的主动请求服务器取.*/
	
	//装载类型-加速队列数。 0.采集加速队列，1.兵营加成队列，2.建筑建造加成队列，3.学习科技加速队列 
	public static int[][] queueSizes = {
		new int[]{1, 1, 1, 2, 2, 3, 3, 3, 4, 4},//0
		new int[]{1, 1, 1, 2, 2, 3, 3, 3, 4, 4},//1
		new int[]{1, 2, 2, 3, 3, 4, 4, 4, 5, 5},//2
		new int[]{1, 1, 1, 2, 2, 3, 3, 3, 4, 4}//3
	};
	//购买额外队列
	public static int[][] buyQueueSizes = {
		new int[]{0, 2, 3, 4, 5, 6, 7, 8, 9, 10},//0
		new int[]{0, 2, 3, 4, 5, 6, 7, 8, 9, 10},//1
		new int[]{0, 2, 3, 4, 5, 6, 7, 8, 9, 10},//2
		new int[]{0, 2, 3, 4, 5, 6, 7, 8, 9, 10}//3
	};
	//各 VIP 等级最大可购买最大次数,服务器请求取值.
	public static int[][] maxCounts = { 
		new int[]{30, 40, 50, 60, 70, 80, 90, 100, 110, 120}, 
		new int[]{0, 0, 0, 2, 4, 6, 8, 10, 12, 20},	//resource_marketBuyGingerCount 购买精力次数
		new int[]{4, 4, 4, 4, 4, 4, 4, 4, 4, 4},//resource_marketBuyGingerCount 迎敌次数
		new int[]{20, 20, 20, 20, 20, 20, 20, 20, 20, 20},//resource_marketBuyGingerCount 礼包次数
		new int[]{4, 4, 4, 4, 5, 5, 5, 6, 6, 10},//resource_marketBuyGingerCount 奖励函 次数
		new int[]{1, 1, 1, 1, 2, 2, 2, 3, 3, 5},//resource_marketBuyGingerCount 黄金抽奖次数
		new int[]{10, 10, 10, 10, 10, 10, 10, 10, 10, 10}//maxCountType_chouJiang10 付费抽奖次数
	
	};
	/// <summary>
	/// Indexes a row of maxCounts; type values outside 0..6 make getMaxCount return 0.
	/// </summary>
	public static int maxCountType_ginger = 1;
	public static int maxCountType_army = 2;
	public static int maxCountType_gift = 3;
	public static int maxCountType_dailyTask = 4;
	public static int maxCountType_dailyAward = 5;
	public static int maxCountType_chouJiang10 = 6;

	/* VIP 如果不能
	 * 0.技能天赋    //Vip等级1可开放第二个技能页
	 * 1.擂台排序    //vIP等级2可使用擂台快速刷新排序
	 * 2.联盟捐献加倍   //vip等级3授权活动可获得双倍积分
	 * 3.一键派兵   //Vip等级4新增军队一键派出功能
	 * 4.战报发送   //vip等级5发送聊天战报功能
	 * 5.鼓舞效果    //vip等级6鼓舞效果增加
	 * 6.额外槽位  //vip等级7科技研发增加额外槽位1
	 * 7.跳过新手   //vip等级8跳过新手指引
	 * 8.双倍建筑队列   //vip等级9额外购买东西建筑队列和建筑加速队列increaseSystem
	 
	 * * */
	public static int[][] waitSizes = {
		new int[]{0, 0, 0, 0, 0, 0, 0, 0, 0},
		new int[]{0, 0, 0, 0, 0, 0, 0, 0, 1},//0
		new int[]{0, 0, 0, 0, 0, 0, 0, 0, 1},//1
		new int[]{0, 0, 0, 1, 1, 1, 1, 1, 1},//2
		new int[]{0, 0, 0, 1, 1, 1, 1, 1, 1},//3
		new int[]{0, 0, 0, 1, 1, 1, 2, 2, 2},//4
		new int[]{0, 1, 1, 1, 1, 1, 1, 1, 1}//5
		
	};
	/// <summary>
	/// Two rows of seven entries each, so getMaxBuyWaitQueueSize clamps levels above 6 to 6; for
	/// example getMaxBuyWaitQueueSize(1, 9) reads row 1, column 6 and returns 1.
	/// </summary>
	public static int[][] buyWaitSize = {
		new int[]{0, 0, 0, 0, 0, 0, 0},
		new int[]{1, 1, 1, 1, 1, 1, 1}//0
		
	};
	
	
	/**
	 * 获取可购买的最大次数,根据VIP等级
	 * 
	 * @param type
	 *            int. 例: VipFunction.maxCountType_ginger 可购买精力类型
	 * @param vipLevel
	 *            int.  VIP 等級
	 * @return
	 */
	public static int getMaxCount(int type, int vipLevel) {
		// This test rejects negative and too-large types alike; both fall through to the final
		// return 0 and never index the table.
		if (type >= 0 && type < maxCounts.Length) {
			if (vipLevel < 0) {
				vipLevel = 0;
			} else if (vipLevel >= maxCounts[type].Length) {
				// Clamping example: getMaxCount(maxCountType_ginger, 12) finds a row length of 10,
				// lowers the level to 9 and returns 20.
				vipLevel = (maxCounts[type].Length - 1);
			}
		
			return maxCounts[type][vipLevel];
		}
		
		return 0;
	}
	/**
	 * 最大可运行队列数
	 * @return
	 */
	public static int getMaxRunQueueSize(int queueType, int vipLevel)
	{
		// Example: queueType 2 at level 4 returns queueSizes[2][4] = 3. A queueType of 4 or more
		// returns 0.
		if (queueType >= 0 && queueType < queueSizes.Length) {
			if (vipLevel < 0) {
				vipLevel = 0;
			} else if (vipLevel >= queueSizes[queueType].Length) {
				vipLevel = (queueSizes[queueType].Length - 1);
			}
			
			return queueSizes[queueType][vipLevel];
		}
		
		return 0;
	}
	/**
	 * 最大可等待队列数
	 * @return
	 */
	public static int getMaxWaitQueueSize(int queueType, int vipLevel)
	{
		// waitSizes has seven rows of nine entries, so any level from 9 upward reads column 8; a
		// level of 9 on row 4 returns 2.
		if (queueType >= 0 && queueType < waitSizes.Length) {
			if (vipLevel < 0) {
				vipLevel = 0;
			} else if (vipLevel >= waitSizes[queueType].Length) {
				vipLevel = (waitSizes[queueType].Length - 1);
			}
			
			return waitSizes[queueType][vipLevel];
		}
		
		return 0;
	}
	/**
	 * 最大可购买等待队列数
	 * @return
	 */
	public static int getMaxBuyWaitQueueSize(int queueType, int vipLevel)
	{
		if (queueType >= 0 && queueType < buyWaitSize.Length) {
			if (vipLevel < 0) {
				vipLevel = 0;
			} else if (vipLevel >= buyWaitSize[queueType].Length) {
				vipLevel = (buyWaitSize[queueType].Length - 1);
			}
			
			return buyWaitSize[queueType][vipLevel];
		}
		
		return 0;
	}
	/**
	 * 最大可购买队列数
	 * @return
	 */
	public static int getMaxBuyQueueSize(int queueType, int vipLevel)
	{
		// Every buyQueueSizes row starts with 0, so level 0, or any negative level after clamping,
		// returns 0.
		if (queueType >= 0 && queueType < buyQueueSizes.Length) {
			if (vipLevel < 0) {
				vipLevel = 0;
			} else if (vipLevel >= buyQueueSizes[queueType].Length) {
				vipLevel = (buyQueueSizes[queueType].Length - 1);
			}
			
			return buyQueueSizes[queueType][vipLevel];
		}
		
		return 0;
	}
}
