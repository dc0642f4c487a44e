/*
 * Holds one city battle's data as public fields: an id, a start time, and four side groups
 * (attacking, attack, defending, defend), each a count with parallel name and power arrays, plus
 * three army counts.
 */
using UnityEngine;

public class BattleCityVO {

	public int sid;
	public int startTime;
	public int attackNum;
	public string[] attackNames;
	public int[] attackPowers;

	public int attackintNum;
	public string[] attackingNames;
	public int[] attackingPowers;

	public int defendingNum;
	public string[] defendingNames;
	public int[] defendingPowers;

	public int defendNum;
	public string[] defendNames;
	public int[] defendPowers;
	public int npcArmyNums;
	public int gotoAttackNums;
	public int gotoDefendNums;

	/// <summary>
	/// Parameters come in a different order from the fields: the attacking group comes before the
	/// attack group, so positional callers must follow this order. The arrays are stored by
	/// reference, and counts are not checked against array lengths.
	/// </summary>
	public BattleCityVO(int sid,
	                 int startTime,
	                    int attackintNum,
	                    string[] attackingNames,
	                    int[] attackingPowers,
	                 int attackNum,
	                    string[] attackNames,
	                    int[] attackPowers,
	                    int defendingNum,
	                    string[] defendingNames,
	                    int[] defendingPowers,
	                 int defendNum,
	                    string[] defendNames,
	                    int[] defendPowers,
					int npcArmyNums,
					int gotoAttackNums,
					int gotoDefendNums
		) {
		this.sid = sid;
		this.startTime = startTime;

		this.attackintNum = attackintNum;
		this.attackingNames = attackingNames;
		this.attackingPowers = attackingPowers;
	
		this.defendingNum = defendingNum;
		this.defendingNames = defendingNames;
		this.defendingPowers = defendingPowers;
	
		this.attackNum = attackNum;
		this.attackNames = attackNames;
		this.attackPowers = attackPowers;

		this.defendNum = defendNum;
		this.defendNames = defendNames;
		this.defendPowers = defendPowers;
		this.npcArmyNums = npcArmyNums;
		this.gotoAttackNums = gotoAttackNums;
		this.gotoDefendNums = gotoDefendNums;
	}

}
