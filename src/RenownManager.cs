using System;


/**
 * 声望工具类
 */
public class RenownManager
{
    public static int[][] RENOWN_LEVEL_RENOWN;
    public static int MONEY_CONSUME;
    public static String[] WELFAREDESC;
	
	/**
	 * 检查领取声望类型
	 * @param player 玩家对象
	 * @param type 类型n
	 * @param time 领取声望时间
	 * @return 0正常；2无此回复项；1每日免费次数重复领取；3领取免费次数不足；4德币不足；5领取次数已用完
	 */
	public static int checkGetRenown(Player player,int type,int time)
	{
		// Type 0 and any index past the table are rejected, so a valid type is 1 up to
		// RENOWN_LEVEL_RENOWN.Length - 1.
		if(type == 0 || type >= RENOWN_LEVEL_RENOWN.Length)
			return 2;
		// Only one claim is allowed per day across all types, since a single claim time is stored.
		if(DateKit.isInSameDay(player.getGetRenownLevelRenownTime(),time))
			return 1;
		int vip=Player.self.getVipLevel();
		int maxTime=VipFunction.getMaxCount(3, vip);
		// The VIP cap limits which types may be used: with a cap of 3, types 4 and 5 return 5.
		if(maxTime< type)
        {
            return 5;
        }
		
		int needGold=0;
		if(type == 1)
		{
			// Type 1 costs money, not gold, so needGold stays 0 and the gold check below is
			// skipped.
			if(!player.getManorBases().checkDecrMoney(MONEY_CONSUME))
				return 3;
		}
		else if(type == 2)
			needGold = GoldConsumeKit.GOLD_CONSUME2;
		else if(type == 3)
			needGold = GoldConsumeKit.GOLD_CONSUME3;
		else if(type == 4)
			needGold = GoldConsumeKit.GOLD_CONSUME4;
		else if(type == 5)
			needGold = GoldConsumeKit.GOLD_CONSUME5;
		if(needGold != 0 && !player.checkDecrGold(needGold))
			return 4;
		return 0;
	}
	
	/**
	 * 领取声望
	 * @param player 玩家对象
	 * @param type 类型
	 * @param time 领取声望时间
	 */
	public static void getRenown(Player player,int type,int time)
	{
		// Must mirror the costs in checkGetRenown; call that first, since nothing here checks the
		// balance.
		int needGold = 0;
		if(type == 1)
			player.getManorBases().decrMoney(MONEY_CONSUME,0);
		else if(type == 2)
			needGold = GoldConsumeKit.GOLD_CONSUME2;
		else if(type == 3)
			needGold = GoldConsumeKit.GOLD_CONSUME3;
		else if(type == 4)
			needGold = GoldConsumeKit.GOLD_CONSUME4;
		else if(type == 5)
			needGold = GoldConsumeKit.GOLD_CONSUME5;
		player.decrGold(needGold);
		// The reward is indexed by type and then by the player's renown level minus 1, as the
		// welfare row shows it.
		player.incrRenownExp(RENOWN_LEVEL_RENOWN[type][player.getRenownLevel()-1],0);
		player.setGetRenownLevelRenownTime(time);
	}
	
	/**
	 * 根据type获取vip等级
	 * @param welfareLevel welfareLevel
	 * @return int vip等级
	 */
	public static int getVipLevelLimit(int welfareLevel)
	{
        // Returns the index of the first VIP tier whose gift count equals welfareLevel, or 0 when
        // none matches.
        int[] sids = VipFunction.maxCounts[VipFunction.maxCountType_gift];
        int level = 0;
		for(int i=0,n=sids.Length;i<n;i++)
		{
			if(welfareLevel == sids[i])
            {
                level = i;
                break;
			}
		}
		return level;
	}
}
