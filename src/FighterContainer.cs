using System;


/// <summary>
/// One side of the battle, with MAX_NUMBER slots. The lineLocations table uses slots 0..5 as three
/// lines of two, which needs the 6 slots bytesRead can allocate.
/// </summary>
public class FighterContainer {

	public FighterContainer() {
	}

	public static readonly int MAX_NUMBER = 3;
	private Fighter[] fighters = new Fighter[MAX_NUMBER];
	private Fighter[] initFighters = new Fighter[MAX_NUMBER];

	/// <summary>
	/// For each starting column, the columns to search in order; each entry holds that column's two
	/// slots.
	/// </summary>
	private int[,,] locations = new int[,,]{
			{{0,3}, {1,4}, {2,5},},
			{{1,4}, {2,5}, {0,3}, },
			{{2,5}, {1,4}, {0,3},}
	};
	private int[,] locationsRow = new int[,]{
			{0,1,2},
			{3,4,5}
	};

	private int[,] lineLocations = new int[,]{
			{0,3}, {1,4}, {2,5}
	};
	/// <summary>
	/// The clone keeps a starting snapshot, so later life loss in the live fighter leaves the
	/// initial head count unchanged.
	/// </summary>
	public void addFighter(Fighter fighter, int location) {
		fighters[location] = fighter;
		if (fighter != null) {
			initFighters[location] = (Fighter)fighter.Clone();
		}
	}

	public Fighter getFighter(int location) {
		return fighters[location];
	}

	public Fighter[] getFighters() {
		return fighters;
	}

	public int getLiveSize() {
		int rs = 0;
		Fighter[] fs = getFighters();
		for (int i = 0; i < fs.Length; i++) {
			if (fs[i] != null && !fs[i].isDead()) {
				rs ++;
			}
		}
		return rs;
	}

	public int getInitFighterNums() {
		int rs = 0;
		for (int i = 0; i < initFighters.Length; i++) {
			if (initFighters[i] != null) {
				rs += initFighters[i].getNum();
			}
		}
		return rs;
	}

	
	public int getFighterNums() {
		int rs = 0;
		for (int i = 0; i < fighters.Length; i++) {
			if (fighters[i] != null) {
				rs += fighters[i].getNum();
			}
		}
		return rs;
	}
	

	public Fighter[] getInitFighters() {
		return initFighters;
	}

	public int getLocation(Fighter fighter) {
		for (int index = 0; index < fighters.Length; index++) {
			if (fighters[index] != null && fighters[index] == fighter) {
				return index;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Returns up to num distinct live fighters, drawn at random once there are more live fighters
	/// than num. Returns null when none are alive.
	/// </summary>
	public Fighter[] getDeffenseFighterForRandom(int num ,FightScene fightScene){
		int liveSize = getLiveSize();
		if(liveSize <= 0){
			return null;
		}
		ArrayListYK al = new ArrayListYK();
		Fighter[] fs = null;
		for (int index = 0; index < fighters.Length; index++) {
			if (fighters[index] != null && !fighters[index].isDead()) {
				al.add(fighters[index]);
				
			}
		}
		if(al.size() <= num){
			object[] os = al.toArray();
			fs = new Fighter[os.Length];
			for(int i = 0 ; i < os.Length; i ++){
				fs[i] = (Fighter)os[i];
			}
		}else{
			fs = new Fighter[num];
			for(int i =0 ; i < num; i ++){
				fs[i] = (Fighter)al.removeAt(fightScene.getRandom().randomValue(0, al.size()));
			}
		}

		return fs;
		
	}
	
	public Fighter[] getDeffenseFighterForRow(int num , FightScene fightScene){
		int liveSize = getLiveSize();
		Fighter[] fs = null;
		if(liveSize <= 0){
			return null;
		}
		ArrayListYK al = new ArrayListYK();
		int i = 0;
		int j = 0;
		for (i=0 ; i < lineLocations.GetLength(0) ; i ++) {
			for (j = 0; j < lineLocations.GetLength(1); j ++) {
				// Takes the first live fighter in each line, so at most one target per line.
				if (fighters[lineLocations[i,j]] != null && !fighters[lineLocations[i,j]].isDead()) {
					al.add(fighters[lineLocations[i,j]]);
					break;
				}
			}
		}
		if(al.size() > num){
			fs = new Fighter[num];
			for(i = 0;i < num; i++){
				fs[i] = (Fighter)al.remove(fightScene.getRandom().randomValue(0, al.size()));
			}
			return fs;
		}else{
			object[] os =al.toArray();
			fs = new Fighter[os.Length];
			for(i = 0; i < os.Length; i++){
				fs[i] = (Fighter)os[i];
			}
			return fs;
		}
	}
	
	
	/// <summary>
	/// A negative index picks a random live target and adds others from its column. Otherwise the
	/// first column in locations[index] order that has any live fighter is used.
	/// </summary>
	public Fighter[] getDeffenseFightersForColumn(int index ,int num, FightScene fightScene) {
		int liveSize = getLiveSize();
		if(liveSize <= 0){
			return null;
		}
		int i = 0;
		int j = 0;
		if(index < 0){
			ArrayListYK al = new ArrayListYK();
			for (i=0 ; i < fighters.Length ; i ++) {
				if (fighters[i] != null && !fighters[i].isDead()) {
					al.add(fighters[i]);
				}
			}
			Fighter f = (Fighter)al.remove(fightScene.getRandom().randomValue(0, al.size()));
			int location = getLocation(f);
			// Turns a slot 0..5 into its column 0..2.
			index = location%3;
			al.clear();
			for (i = 0; i < 2; i++) {
				if(locations[index,0,i] != location && fighters[locations[index,0,i]] != null 
						&& !fighters[locations[index,0,i]].isDead()){
					al.add(fighters[locations[index,0,i]]);
				}

			}
			if(al.size() >= num){
				Fighter[] fs = new Fighter[num];
				fs[0] = f;
				// al must hold at least num-1 fighters for the removals below; the check against
				// num guarantees this.
				for(i = 1; i < num; i ++){
					fs[i] = (Fighter)al.remove(fightScene.getRandom().randomValue(0, al.size()));
				}
				return fs;
			}else{
				Fighter[] fs = new Fighter[al.size()+1];
				fs[0] = f;
				Array.Copy(al.toArray(), 0,fs, 1, al.size())		;
				return fs;
			}
		}else{
			ArrayListYK al =new ArrayListYK();
			for (i = 0; i < locations.GetLength(1); i++) {
				if(al.size() > 0){
					break;
				}
				for (j = 0; j < locations.GetLength(2) ; j ++) {
					if(fighters[locations[index,i,j]] != null && !fighters[locations[index,i,j]].isDead()){
						al.add( fighters[locations[index,i,j]]);
					}
				}
			}
			if(al.size() > num){
				Fighter[] fs = new Fighter[num];
				if(num > 1){
					for(i = 0; i <num; i ++ ){
						fs[i] =  (Fighter)al.remove(fightScene.getRandom().randomValue(0, al.size()));
					}
				}else{
					// With a single target, the first slot in the column is taken rather than a
					// random one.
					fs[0] = (Fighter)al.remove(0);
				}
				return fs;
			}else{
				object[] os = al.toArray();
				Fighter[] fs = new Fighter[os.Length];
				for(i =0; i < os.Length ; i ++){
					fs[i] = (Fighter)os[i];
				}
				return fs;
			}
		}
	}

	/// <summary>
	/// Returns 0 both when the fighter is absent and when it sits in the first line.
	/// </summary>
	public int getLineLocation(Fighter fighter) {
		int index = 0;
		for (int i = 0; i < fighters.Length; i++) {
			if (fighters[i] == fighter) {
				index = i;
			}
		}
		for (int i = 0; i < lineLocations.GetLength(0); i ++) {
			for (int j = 0; j < lineLocations.GetLength(1); j ++) {
				if (lineLocations[i,j] == index) {
					return i;
				}
			}
		}
		return 0;
	}


	/// <summary>
	/// The slot count is taken from the stream and may differ from MAX_NUMBER. A fighter's id is
	/// its slot index.
	/// </summary>
	public object bytesRead(ByteBuffer data){
		int length = data.readUnsignedByte();
		initFighters = new Fighter[length];
		fighters = new Fighter[length];
		for(int i = 0 ; i < initFighters.Length; i++ ){
			int flag = data.readUnsignedByte();
			if(flag != 0){
				initFighters[i] = new Fighter();
				initFighters[i].bytesRead(data);
				initFighters[i].setId(i);
				fighters[i] = (Fighter)initFighters[i].Clone();
			}
		}
		return this;
	}
	
	public void bytesWrite(ByteBuffer data){
		data.writeByte(initFighters.Length);
		for(int i = 0 ; i < initFighters.Length; i++ ){
			if(initFighters[i] == null){
				data.writeByte(0);
			}else{
				data.writeByte(1);
				initFighters[i].bytesWrite(data);
			}
		}
	}
}
