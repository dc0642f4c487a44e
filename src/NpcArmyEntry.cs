/// <summary>
/// Describes an NPC army as a name and an array of fighters. It totals the fighters' soldier counts
/// and scales a castle's combat value to this army's share of soldiers.
/// </summary>
public class NpcArmyEntry  {
	
	private Fighter[] fighters;
	private string armyName;
	
	public NpcArmyEntry(){
		
	}
	
	public NpcArmyEntry(Fighter[] fighters){
		this.fighters = fighters;
	}
		
	public string getArmyName(){
		return this.armyName;
	}
	
	public int getSoldierNum(){
		
		int count = 0;
		// Null fighter slots are skipped.
		for(int i = 0; i<fighters.Length; i++){
			if(fighters[i] != null){
				count += fighters[i].getNum();
			}
		}
		return count;
	}
	/**
	 * npc的战斗力
	 * npcCombatValue为所管辖的城堡的总的战斗力，totalSoldierNum为npc防守的城堡的总的士兵数
	 */
	public int getFightPower(int npcCombatValue , int totalSoldierNum)
	{
		// Integer math with the multiply first: combat 1000, 30 soldiers here and 120 in total
		// give 1000*30/120 = 250; totalSoldierNum must be nonzero.
		return npcCombatValue * getSoldierNum() / totalSoldierNum;
	}
	
	/// <summary>
	/// Writes a short fighter count, then for each slot a presence boolean and the fighter when
	/// present; a null array writes count 0.
	/// </summary>
	public void bytesWrite(ByteBuffer data){
		int fighterNum = 0;
		if(fighters != null){
			fighterNum = fighters.Length;
		}
		data.writeShort(fighterNum);

		for(int i = 0 ; i < fighterNum ; ++i){
			if(fighters[i] != null){
				data.writeBoolean(true);
				fighters[i].bytesWrite(data);
			}else{
				data.writeBoolean(false);
			}
		}
	}
	
	/// <summary>
	/// Reads a UTF name first, then a short count and the presence-flagged fighters; absent slots
	/// stay null.
	/// </summary>
	public System.Object bytesRead(ByteBuffer data){
		
		this.armyName = data.readUTF();
		
		int fighterNum = data.readUnsignedShort();
		this.fighters = new Fighter[fighterNum];
		if(fighterNum > 0){
			for(int i = 0; i < this.fighters.Length; ++i){
				if(data.readBoolean()){
					this.fighters[i] = new Fighter();
					this.fighters[i].bytesRead(data);
				}
			}
		}
		return this;
	}
}
