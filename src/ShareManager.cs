/*
 * Tracks share rewards against two index-aligned tables: tier i needs shareFriendNums[i] shared
 * friends and grants the award with sid shareAwardSids[i]. Claimed tiers are kept as bits in the
 * player's share gift state. A separate friend gift flag marks the free soldier summon as used.
 */
using UnityEngine;

public class ShareManager {
	public static ShareManager _instance;
	//分享达到的人数数量(配置文档)
	public static int[] shareFriendNums = new int[]{1,5,15,30,50,80,120,280,500};
	//分享物品(SID),assetbundle名字(配置文档)
	public static int[] shareAwardSids =new int[]{60030,60031,60035,60048,60080,60033,60034,60038,60032};
	public ShareManager()
	{
	}
	
	public static ShareManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShareManager();
			}
			return _instance;
		}
	}
	
	/**
	 * 是否达到分享成功领取条件
	 * @param index!=ArrayList位置,是shar.xml对应的分享玩家好友个数(shareFriendNums)的位置
	 * @return 
	 */
	public bool checkShareAward(int index)
	{
		if(index <0|| index >= shareFriendNums.Length)
		{
			return false;
		}
		// For example, index 2 is met once the player has shared with at least 15 friends.
		if(Player.self.getShareFriendNums()>=shareFriendNums[index])
		{
			return true;
		}
		return false;
	}
	
	/**
	 * 判断是否道具已被领取
	 * @param index ArrayList位置,是shar.xml对应的分享玩家好友个数(shareFriendNums)的位置
	 * @return 
	 */
	public bool checkGetShareAward(int index)
	{
		//int原始值就是0
		int giftState = Player.self.getShareGiftState();
		// The tier index maps to the bit index, so index 3 tests mask 8, and this method does no
		// range check on index.
		if((giftState & (1 << index)) != 0)
		{
			return true;
		}
		return false;
	}
	
	/**
	 * 是否免费召唤士兵
	 * @return 
	 */
	public bool checkFriendAward()
	{
		int soldierState = Player.self.getFriendGiftState();
		// Any state other than 1, including the initial 0, means the free summon is still
		// available.
		if(soldierState == 1)
		{
			return false;
		}
		return true;
	}
	
	/**
	 * 已经领取免费召唤士兵
	 * 
	 */
	public void setFriendAwardState()
	{
		Player.self.setFriendGiftState(1);
	}
	
	/**
	 * 道具已领取
	 * @param index ShareData.sharePeople
	 */
	public void setShareAwardState(int index)
	{
		int giftState = Player.self.getShareGiftState();
		giftState |= (1 << index);
		Player.self.setShareGiftState(giftState);
	}
	
	/**
	 * 获得xml对应道具
	 * @param index
	 * @return 
	 */
	public Award getAwardByIndex(int index)
	{
		if(index<0||index >=shareAwardSids.Length)
		{
			return null;
		}
		Award award = (Award)Award.factory.newSample(shareAwardSids[index]);
		award.init(Player.self);
		return award;
	}
}
