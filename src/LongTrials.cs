/*
 * Tracks opened stage monsters by sid. Opening a monster looks up the sid that follows the given
 * one in the static longSids chain and creates that monster once through the factory. The map is
 * saved as a count followed by each monster. checkCanFight limits the day's attempts using the
 * player's stored count and time.
 */
using UnityEngine;

public class LongTrials {

	/// <summary>
	/// 这里的sid。是问镖的Sid。对应英雄。不是长板坡的兵。
	/// </summary>
	public static int[] longSids;

	public static int TYPE_LEN = 3;

	public static int TYPE_QUALITY = 4;

	public static int FIGHTMAXNUM = 5;

	private IntKeyHashMap longMonsters = new IntKeyHashMap();


	public bool checkCanFight(Player player){
		// On a new day the count resets to 0 and the time is stamped now; within the same day,
		// attempts are refused once the count reaches FIGHTMAXNUM (5).
		if (DateKit.isInSameDay(TimeKit.getSecondTime(), player.getFightLongTime())) {
			if(player.getFightLongCount() >= FIGHTMAXNUM){
				return false;
			}
			return true;
		} else {
			player.setFightLongCount(0);
			player.setFightLongTime(TimeKit.getSecondTime());
			return true;
		}
	}

	/// <summary>
	/// 开启长板坡。传进来的是问镖的英雄SID。
	/// </summary>
	public LongMonster openLongMonster(int sid){
		int d=0;
		for (int i=0;i<longSids.Length;i++) {
			// The last entry has no successor, so it, or a sid missing from longSids, leaves d at
			// 0 and returns null; e.g. with {10, 20}, sid 10 opens 20 once, and a second call
			// returns null.
			if(longSids[i]==sid&&i<longSids.Length-1){
				d = longSids[i+1];
				break;
			}
		}
		if (d > 0) {
			if(longMonsters.get(d)==null)
			{
				LongMonster lmonster = (LongMonster)LongMonster.factory.newSample(d);
				longMonsters.put(d, lmonster);
				return lmonster;
			}
			else
			{
				return null;
			}
		}
		else{
			return null;
		}
	}
	
	public int getSize(){
		return longMonsters.size();
	}

	public LongMonster getLongMonster(int sid){
		return (LongMonster)longMonsters.get(sid);
	}

	/// <summary>
	/// Saves the data.
	/// </summary>
	public void bytesWrite(ByteBuffer data){
		int size=longMonsters.size();
		object[] objs=longMonsters.valueArray();
		LongMonster lon=null;
		data.writeShort (size);
		for(int i=0;i<size;i++){
			lon=(LongMonster)objs[i];
			lon.bytesWrite(data);
		}
	}
	
	/// <summary>
	/// Reads the data.
	/// </summary>
	public object bytesRead(ByteBuffer data){
		int size=data.readUnsignedShort();
		for(int i=0;i<size;i++){
			int sid=data.readUnsignedShort();
			LongMonster lmonster=(LongMonster)LongMonster.factory.newSample(sid);
			lmonster.bytesRead(data);
			longMonsters.put(sid,lmonster);
		}
		return this;
	}

}
