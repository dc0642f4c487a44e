/*
 * Decides whether a player may recruit an angle and at what gold cost, and sends angle requests to
 * the server. checkRecuit uses getIndex to map the player's level to a tier and getRecruitAngles
 * to collect candidate groups in tiers 1 through that index. It then prices the attempt from the
 * daily recruit count and GoldConsumeKit.GOLD_CONSUME7. The three request methods all send message
 * 1019, led by a sub-type byte.
 */
using UnityEngine;

public class AngleManager {
	/// <summary>
	/// Indexed [tier][group][sid]. getRecruitAngles skips tier 0 and group 0 of every tier.
	/// </summary>
	public static int[][][] ANGLE_LEVEL_SIDS;
	
	/// <summary>
	/// Level thresholds, one per tier. getIndex scans them in order and expects them ascending.
	/// </summary>
	public static int[] LEVELS;
	
	
	/// <summary>
	/// Daily recruit cap checked by checkRecuit.
	/// </summary>
	public static int MAX_TIMES;
	
	/// <summary>
	/// Returns 0 when recruiting is allowed, 1 when no group is left, 2 when today's count has
	/// reached MAX_TIMES, and 3 when gold is short. The price is GOLD_CONSUME7[times], clamped to
	/// the last entry: with a 3-entry table, times 4 costs entry 2. A null table makes the attempt
	/// free.
	/// </summary>
	public static int checkRecuit(Player player, int time){
		int index = getIndex(player);
		ArrayListYK list = getRecruitAngles(player, index);
		if(list.size() == 0){//已经没有需要招募的天使了
			return 1;
		}
		int times = player.getRecruitTimes();
		if(DateKit.isInSameDay(player.getLastRecruitTime(), time)){
			if(player.getRecruitTimes() >= MAX_TIMES) {//招募超过次数
				return 2;				
			}
		}else{
			// A last recruit on another day clears the player's stored count, not just the local
			// copy, before pricing.
			player.clearRecruitTimes();
			times = 0;
		}
		//招募需要花费的金币数
		int money = 0;
		if(GoldConsumeKit.GOLD_CONSUME7 != null){
			int len = GoldConsumeKit.GOLD_CONSUME7.Length;
			if(len <= times){
				money = GoldConsumeKit.GOLD_CONSUME7[len-1];
			}else{
				money = GoldConsumeKit.GOLD_CONSUME7[times];
			}
		}
		
		
		if(!player.checkDecrGold(money)){//金币不足
			return 3;			
		}
		
		return 0;
	}
	
	/// <summary>
	/// Uses the same price rule as checkRecuit but changes nothing on the player and checks no
	/// limits.
	/// </summary>
	public static int getCostRecuit(Player player, int time){
		int times = player.getRecruitTimes();
		if(!DateKit.isInSameDay(player.getLastRecruitTime(), time)){
			times = 0;
		}
		//招募需要花费的金币数
		int money = 0;
		if(GoldConsumeKit.GOLD_CONSUME7 != null){
			int len = GoldConsumeKit.GOLD_CONSUME7.Length;
			if(len <= times){
				money = GoldConsumeKit.GOLD_CONSUME7[len-1];
			}else{
				money = GoldConsumeKit.GOLD_CONSUME7[times];
			}
		}
		return money;
	}
	
	/// <summary>
	/// Returns the last tier whose threshold is at or below the player's level, never below 0. With
	/// LEVELS {1,10,20}: level 15 stops at i=2 and gives 1; level 20 gives 2; level 25 reaches the
	/// end and gives 2; level 0 gives -1, which is clamped to 0.
	/// </summary>
	public static int getIndex(Player player){
		int index = 0;
		for(int i = 0; i < LEVELS.Length; i++){
			if(player.getLevel() < LEVELS[i]){
				index = i-1;
				break;
			}else if(player.getLevel() == LEVELS[i]){
				index = i;
				break;
			}else{
				if(i == LEVELS.Length-1){
					index = i;
					break;
				}
			}
		}
		
		return index > 0 ? index:0;
	}
	
	/// <summary>
	/// Adds each whole group (an int[]) for which checkRecruitAngle accepts at least one sid.
	/// Groups where it rejects every sid are skipped.
	/// </summary>
	public static ArrayListYK getRecruitAngles(Player player, int index){
		ArrayListYK list = new ArrayListYK();
		for(int i = 1; i <= index; i++){			
			for(int j = 1; j <= ANGLE_LEVEL_SIDS[i].Length-1; j++){
				if(containColorsAngle(player, ANGLE_LEVEL_SIDS[i][j])){
					continue;
				}else{
					list.add(ANGLE_LEVEL_SIDS[i][j]);
				}
			}			
		}
		return list;
	}
	
	/// <summary>
	/// True only when checkRecruitAngle is false for every sid. An empty group returns true and is
	/// therefore skipped by the caller.
	/// </summary>
	private static bool containColorsAngle(Player player, int[] sids){
		for(int i = 0; i < sids.Length; i++){
			if(player.checkRecruitAngle(sids[i])){
				return false;
			}
		}
		return true;
	}
	
	
	public static void getDice(ActionEvent actionEvent)
	{
		ByteBuffer bytes = new ByteBuffer();
        bytes.writeByte(1);//1为随机骰子
        DataAccessHandler.instance.access(TcpManager.connect, 1019, bytes, actionEvent);
	}
	
	public static void recruitAngle(ActionEvent actionEvent)
	{
		ByteBuffer bytes = new ByteBuffer();
        bytes.writeByte(2);//2为招募天使
        DataAccessHandler.instance.access(TcpManager.connect, 1019, bytes, actionEvent);
	}
	
	/// <summary>
	/// Payload is sub-type 3, the sid count as one byte, then each sid as a short, in that order.
	/// </summary>
	public static void setAngles(ActionEvent actionEvent, int[] sids)
	{
		ByteBuffer bytes = new ByteBuffer();
        bytes.writeByte(3);//3为设置天使
        
        bytes.writeByte(sids.Length);
        for(int i = 0; i < sids.Length; i++){
        	bytes.writeShort(sids[i]);
        }
        
        DataAccessHandler.instance.access(TcpManager.connect, 1019, bytes, actionEvent);
	}
}
