using System;


/// <summary>
/// A squad of one soldier type in battle; life is the pooled life of the whole squad, and the live
/// head count is derived from it.
/// </summary>
public class Fighter :ICloneable {
	private int id = 0;
	private String name;
	private int type;
	private int quality;
	private String style;
	private long life;
	/// <summary>
	/// Life of a single member; getNum divides by it, so it must be non-zero.
	/// </summary>
	private double lifeBase;
	private int _attack;
	private int defense;
	private int hit;

	private int dodge;
	//闂?伩鐜?

	private int criticalStrike;
	//鏆村嚮鐜?

	private int toughness;
	//鎶楀嚮鐜?

	private int attackRange;
	//鏀诲嚮璺濈?

	//浜?땲鍙??鍔犻?搴﹀?鍑?害鍒欙紝浠庡皯鍒板?
	private double effectAddHurt;
	//澶╄祴璁惧畾鍙??鍔犻?搴﹀?鍑?害鍒欙紝浠庡皯鍒板
	private double effectReduceHurt;

	private bool isNpc;
	private double specialAddHurt;
	private FightScene fightScene;
	private SkillEffect skillEffect;

	private ObjectArray effectArray = new ObjectArray();


	public Fighter(){}
	public static int DODGE_MIN = 0;
	public static int DODGE_MAX = 100;
	public static int CRITICALSTRIKE_MIN = 0;
	public static int CRITICALSTRIKE_MAX = 100;
	public static double CRITICALSTRIKE_MULTIPLE = 1.5;
	/// <summary>
	/// Indexed [attacker type][defender type], so type must stay in 0..4; every entry is zero as
	/// built here.
	/// </summary>
	public static double[][] ADD_HURTS = new double[][]{
		new double[5],
		new double[5],
		new double[5],
		new double[5],
		new double[5]
	};


	public static double[][] REDUCE_HURTS = new double[][]{
		new double[5],
		new double[5],
		new double[5],
		new double[5],
		new double[5]
	};

	/// <summary>
	/// Passing 0 as the count makes init take the soldier's own count.
	/// </summary>
	public void init(Soldier soldier, bool isNpc) {
		init(soldier, 0, isNpc);
	}
	
	public int getId(){
		return id;
	}

	public void init(Soldier soldier, int nums, bool isNpc) {
		if(nums == 0){
			nums = soldier.getNums();
		}
		this.name = soldier.getName();
		this.type = soldier.getType();
		this.style = soldier.getStyle();
		// Example: 120 life per member times 5 members gives a pool of 600.
		this.life = soldier.getLife() * nums;
		this.lifeBase = soldier.getLife();
		this._attack = soldier.getAttack();
		this.defense = soldier.getDefense();
		this.hit = soldier.getHit();
		this.dodge = soldier.getDodge();
		this.criticalStrike = soldier.getCriticalStrike();
		this.toughness = soldier.getToughness();
		this.attackRange = soldier.getAttackRange();
		this.isNpc = isNpc;
		// Percent bonuses against no particular enemy type; bonuses tied to an enemy type are
		// added per hit through getValueForAbility.
		this.effectAddHurt = soldier.getValueForAbility(ChangeAttributeEffect.ADD_HURT, soldier.getType() ,ChangeAttributeEffect.PERCENT,
				soldier.getQuality(), FightScene.NORMAL);
		this.effectReduceHurt = soldier.getValueForAbility(ChangeAttributeEffect.REDUCE_HURT, soldier.getType(), ChangeAttributeEffect.PERCENT,
				soldier.getQuality(), FightScene.NORMAL);
		this.effectArray = soldier.getPassiveEffects();
		
		skillEffect = (SkillEffect)SkillEffect.factory.newSample(soldier.getSkillEffectSid());
	}
	
	public void setFightScene(FightScene fightScene){
		this.fightScene = fightScene;
	}

	public int getType() {
		return type;
	}

	public String getName() {
		return name;
	}

	public long getLife() {
		return life;
	}

	/// <summary>
	/// Unlike decrLife this does not clamp, so healing can take life above the starting pool.
	/// </summary>
	public void incerLife(int life) {
		this.life += life;
	}
	public void decrLife(int life) {
		this.life -= life;
		// Clamped at zero so isDead and getNum never see a negative pool.
		if(this.life < 0){
			this.life = 0;
		}
	}

	public bool isDead() {
		if (life <= 0) {
			return true;
		}
		return false;
	}


	public double getEffectAddHurt() {
		return effectAddHurt;
	}

	/// <summary>
	/// The flat reduction from init plus passive effects aimed at the attacking type.
	/// </summary>
	public double getEffectReduceHurt(int enemySoliderType) {
		return effectReduceHurt + getValueForAbility(ChangeAttributeEffect.REDUCE_HURT,type,ChangeAttributeEffect.PERCENT, enemySoliderType);
	}
	
	/// <summary>
	/// Single-target attack: picks the first live enemy in range, rolls dodge then critical, scales
	/// by addNum and reports to the scene. Returns null when no enemy is in range.
	/// </summary>
	public object [] bossAttack(FighterContainer attack,
			FighterContainer defense, int addNum) {
		Fighter enemy = selectFighter(attack, defense);
		if (enemy == null) {
			return null;
		}
		int round = fightScene.getRound();
		int hurt = 0;
		int critcal = 0;	
		// Dodge chance is the defender's dodge minus the attacker's hit, clamped to 0..100
		// percent.
		int dodge = enemy.dodge - this.hit;
		if (dodge < DODGE_MIN) {
			dodge = DODGE_MIN;
		}
		if (dodge > DODGE_MAX) {
			dodge = DODGE_MAX;
		}		
		// The roll is 1..100, so a chance of 0 never dodges and 100 always dodges, assuming
		// randomValue excludes its upper bound.
		bool dg = fightScene.getRandom()
				.randomValue(1, 101) <= dodge;
		int myId;
		int enemyId;
		// Scene ids put the right-hand side after the left; this method offsets by 3 while attack
		// offsets by 6.
		if(fightScene.getLeftFighterContainer() == attack){
			myId = this.id;
			enemyId = enemy.getId()+3;
		}else{
			myId = this.id+3;
			enemyId = enemy.getId();
		}	
		if (dg) {
			FightScene.log("id="+myId+",life " + getLife() +" "
					+ getName() + " attack life "
					+ enemy.getLife() + " id=" +enemyId +"," + enemy.getName() + " "
					+ enemy.getName() + " dodge");
		}else {
			FightScene.log("id="+myId+"life " + getLife() +" "
					+ getName() + " attack life "
					+ enemy.getLife() + " id=" +enemyId  +"," + enemy.getName() + " "
					+ getName() + "hit");
			double addHurt = effectAddHurt +getValueForAbility(
					ChangeAttributeEffect.ADD_HURT, type, ChangeAttributeEffect.PERCENT, enemy.getType()
					);
			double aNum = 1 + ADD_HURTS[type][enemy.getType()] + addHurt 
			- REDUCE_HURTS[type][enemy.getType()] - enemy.getEffectReduceHurt(type);
			// Below 0.8 the multiplier is softened rather than cut off: 0.5 becomes 0.16 + 0.4 =
			// 0.56, and at 0.8 both branches give 0.8.
			aNum = aNum>= 0.8?aNum:0.16+0.8*aNum;
			// Both sides are scaled by the attacker's head count, so the difference is (attack -
			// defense) times that count.
			hurt = (int)((this._attack * getNum() - enemy.defense * getNum()) 
					* aNum*addNum*(1+specialAddHurt));
			FightScene.log("鏀诲嚮鑰呮敾鍑哼"+this._attack+" 鏀诲嚮鑰呮暟閲庍"+getNum()+" 闃插尽鑰呴槻寰犨"
					+enemy.defense+" 闃插尽鑰呮暟閲庍"+getNum()+" 鍏电?鍏嬪埗锛堝姞鎴愶級 "+ADD_HURTS[type][enemy.getType()]+" 澶╄祴鍔犳垚 "
					+addHurt+" 鍏电?鍏嬪埗锛堝噺浼わ級"+REDUCE_HURTS[type][enemy.getType()]+" 澶╄祴鍑忎激 "
					+enemy.getEffectReduceHurt(type));
			// Damage never drops below 10% of the attacker's total attack, even when defence is
			// higher than attack. Example: attack 50 with 4 members gives a floor of 20.
			int min = (int)(_attack * getNum() * 0.1);
			hurt = hurt > min?hurt:min;
					
			//鏆村嚮
			int criticalStrike = this.criticalStrike - enemy.toughness;
			if(criticalStrike < CRITICALSTRIKE_MIN){
				criticalStrike = CRITICALSTRIKE_MIN;
			}
			if(criticalStrike > CRITICALSTRIKE_MAX){
				criticalStrike = CRITICALSTRIKE_MAX;
			}
			// The critical roll comes after the floor, so a critical hit raises floored damage
			// too: 20 becomes 30.
			bool cstrike = fightScene.getRandom().randomValue(1, 101) <= criticalStrike;
			if(cstrike){
				critcal=1;
				hurt = (int)(hurt * CRITICALSTRIKE_MULTIPLE);
				
				FightScene.log("id="+myId+","+getName()+"attackid="+enemyId+"," + enemy.getName() + " criticalStrike hurt="+hurt);
			}else{
				FightScene.log("id="+myId+","+getName()+"attackid="+enemyId+"," + enemy.getName() + " hurt="+hurt);
			}
			
		}
		// Scene payload: slot 0 is 0, then attacker id, target id, damage, critical flag and
		// target base life. A dodge sends damage 0.
		int[] keyValue = new int[]{0,myId,enemyId,hurt, critcal, (int)enemy.getLifeBase()};
		SceneManager.instance.getScene().change(fightScene, 1, keyValue, null, round);
		return new object[] { enemy, hurt };
	}
	
	/// <summary>
	/// Multi-target attack using the skill's targeting rules. Results are collected into parallel
	/// arrays, one slot per target, and sent to the scene in a single change call. Returns null
	/// when no targets are found.
	/// </summary>
	public object[][] attack(FighterContainer attackContainer,
			FighterContainer defense) {
		Fighter[] enemys = selectFighters(attackContainer, defense);
		if (enemys != null) {
			int length = enemys.Length;
			object[][] rs = new object[length][];
			
			object[] keyValue = new object[6];
			int[] attackIds = new int[1];
			int[] enemyIds = new int[length];
			long[] hurts = new long[length];
			int[] crits = new int[length];
			int[] lifeBases = new int[length];
			int round = fightScene.getRound();
			for(int i = 0 ; i < enemys.Length; i++){
				if(fightScene.getLeftFighterContainer() == attackContainer){
					enemyIds[i] = enemys[i].getId()+6;
				}else{
					enemyIds[i] = enemys[i].getId();
				}
				// Fills hurts, crits and lifeBases at index i; the arrays must be at least as long
				// as enemys.
				rs[i] = attact(enemys[i],hurts,crits,lifeBases,i);
			}
			
			keyValue[0] = 0;
			if(fightScene.getLeftFighterContainer() == attackContainer){
				attackIds[0] = this.id;
			}else{
				attackIds[0] = this.id+6;
			}
			keyValue[1] = attackIds;
			keyValue[2] = enemyIds;
			keyValue[3] = hurts;	
			keyValue[4] = crits;	
			keyValue[5] = lifeBases;	
			SceneManager.instance.getScene().change(fightScene, 1, (object)keyValue, null, round);
			return rs;
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Computes the damage to one target and writes only the critical flag; it does not report to
	/// the scene. Returns 0 for a null target.
	/// </summary>
	public int fireAttactHurt(Fighter fighter, int[] crits,int index) {
		if (fighter == null) {
			return 0;
		}
		
		//鍛戒腑
		int hurt = 0;
		
		//闂?伩
		int dodge = fighter.dodge - this.hit;
		
		if (dodge < DODGE_MIN) {
			dodge = DODGE_MIN;
		}
		if (dodge > DODGE_MAX) {
			dodge = DODGE_MAX;
		}
		
		int critcal = 0;
		
		int round = fightScene.getRound();
		
		
		bool dg = fightScene.getRandom()
				.randomValue(1, 101) <= dodge;
		
		if (dg) {
			FightScene.log("鐢熷懡 " + getLife() +" "
					+ getName() + " 鏀诲嚮 鐢熷懡 "
					+ fighter.getLife() +" " + fighter.getName()+" " + fighter.getName() + " 闂?伩");
		}else {
			FightScene.log("鐢熷懡 " + getLife() +" "
					+ getName() + " 鏀诲嚮 鐢熷懡 "
					+ fighter.getLife() +" " + fighter.getName()
					+" " + getName()+"鍛戒腑");
			
			// Unlike bossAttack, no enemy-type passive bonus is added to the attacker's side here;
			// only the init-time effectAddHurt counts.
			double aNum = 1 + ADD_HURTS[type][fighter.getType()] 
			      + effectAddHurt
			      - REDUCE_HURTS[type][fighter.getType()] - fighter.getEffectReduceHurt(type);
			aNum = aNum>= 0.8?aNum:0.16+0.8*aNum;
			hurt = (int)( (( this._attack * getNum() - fighter.defense * getNum()) 
					      * aNum) * (1+specialAddHurt));	
			
			FightScene.log("鏀诲嚮鑰呮敾鍑哼"+this._attack+" 鏀诲嚮鑰呮暟閲庍"+getNum()+" 闃插尽鑰呴槻寰犨"
					+fighter.defense+" 闃插尽鑰呮暟閲庍"+getNum()+" 鍏电?鍏嬪埗锛堝姞鎴愶級 "
					+ADD_HURTS[type][fighter.getType()]+" 澶╄祴鍔犳垚 "
					+effectAddHurt+" 鍏电?鍏嬪埗锛堝噺浼わ級"
					+REDUCE_HURTS[type][fighter.getType()]+" 澶╄祴鍑忎激 "
					+fighter.getEffectReduceHurt(type) + ",addHurt=" + aNum
					)
					;
			
			int min = (int)(_attack * getNum() * 0.1);
			hurt = hurt > min ? hurt:min;

			//鏆村嚮
			int criticalStrike = this.criticalStrike - fighter.toughness;
			if(criticalStrike < CRITICALSTRIKE_MIN){
				criticalStrike = CRITICALSTRIKE_MIN;
			}
			if(criticalStrike > CRITICALSTRIKE_MAX){
				criticalStrike = CRITICALSTRIKE_MAX;
			}
			bool cstrike = fightScene.getRandom().randomValue(1, 101) <= criticalStrike;
			if(cstrike){
				critcal=1;
				hurt = (int)(hurt * CRITICALSTRIKE_MULTIPLE);
				FightScene.log(getName()+"鏀诲嚮"+fighter.getName()+" 鏆村嚮浼ゅ?="+hurt);
			}else{
				FightScene.log(getName()+"鏀诲嚮"+fighter.getName()+" 浼ゅ?="+hurt);
			}

		}
		crits[index] = critcal;
		return hurt;
	}
	
	/// <summary>
	/// Computes the damage to one target and stores it with the critical flag and the target's base
	/// life at the given index.
	/// </summary>
	public object[] attact(Fighter fighter, long[] hurts,int[] crits,int[] lifeBases,int index) {
		if (fighter == null) {
			return null;
		}
		
		//鍛戒腑
		int hurt = 0;
		
		//闂?伩
		int dodge = fighter.dodge - this.hit;
		
		if (dodge < DODGE_MIN) {
			dodge = DODGE_MIN;
		}
		if (dodge > DODGE_MAX) {
			dodge = DODGE_MAX;
		}
		
		int critcal = 0;
		
		int round = fightScene.getRound();
		
		
		bool dg = fightScene.getRandom()
				.randomValue(1, 101) <= dodge;
		
		if (dg) {
			FightScene.log("鐢熷懡 " + getLife() +" "
					+ getName() + " 鏀诲嚮 鐢熷懡 "
					+ fighter.getLife() +" " + fighter.getName()+" " + fighter.getName() + " 闂?伩");
		}else {
			FightScene.log("鐢熷懡 " + getLife() +" "
					+ getName() + " 鏀诲嚮 鐢熷懡 "
					+ fighter.getLife() +" " + fighter.getName()
					+" " + getName()+"鍛戒腑");
			
			double aNum = 1 + ADD_HURTS[type][fighter.getType()] 
			      + effectAddHurt
			      - REDUCE_HURTS[type][fighter.getType()] - fighter.getEffectReduceHurt(type);
			aNum = aNum>= 0.8?aNum:0.16+0.8*aNum;
			hurt = (int)( (( this._attack * getNum() - fighter.defense * getNum()) 
					      * aNum) * (1+specialAddHurt));	
			
			FightScene.log("鏀诲嚮鑰呮敾鍑哼"+this._attack+" 鏀诲嚮鑰呮暟閲庍"+getNum()+" 闃插尽鑰呴槻寰犨"
					+fighter.defense+" 闃插尽鑰呮暟閲庍"+getNum()+" 鍏电?鍏嬪埗锛堝姞鎴愶級 "
					+ADD_HURTS[type][fighter.getType()]+" 澶╄祴鍔犳垚 "
					+effectAddHurt+" 鍏电?鍏嬪埗锛堝噺浼わ級"
					+REDUCE_HURTS[type][fighter.getType()]+" 澶╄祴鍑忎激 "
					+fighter.getEffectReduceHurt(type) + ",addHurt=" + aNum
					)
					;
			
			int min = (int)(_attack * getNum() * 0.1);
			hurt = hurt > min ? hurt:min;

			//鏆村嚮
			int criticalStrike = this.criticalStrike - fighter.toughness;
			if(criticalStrike < CRITICALSTRIKE_MIN){
				criticalStrike = CRITICALSTRIKE_MIN;
			}
			if(criticalStrike > CRITICALSTRIKE_MAX){
				criticalStrike = CRITICALSTRIKE_MAX;
			}
			bool cstrike = fightScene.getRandom().randomValue(1, 101) <= criticalStrike;
			if(cstrike){
				critcal=1;
				hurt = (int)(hurt * CRITICALSTRIKE_MULTIPLE);
				FightScene.log(getName()+"鏀诲嚮"+fighter.getName()+" 鏆村嚮浼ゅ?="+hurt);
			}else{
				FightScene.log(getName()+"鏀诲嚮"+fighter.getName()+" 浼ゅ?="+hurt);
			}

		}
		hurts[index] = hurt;
		crits[index] = critcal;
		// Base life is sent so the scene can turn damage into members lost.
		lifeBases[index] = (int)(fighter.getLifeBase());
		
		return new object[] { fighter, hurt };
	}

	/// <summary>
	/// Targeting depends on the skill. TYPE3 picks random live targets. TYPE1 targets a column:
	/// SELECTTYPE2 picks a random column, SELECTTYPE1 picks this fighter's own line. TYPE2 hits the
	/// front of each line. Any other combination returns null.
	/// </summary>
	public Fighter[] selectFighters(FighterContainer attack,
			FighterContainer defense) {
		Fighter[] rs = null;
		// skillEffect must be set; init and bytesRead assign it from the factory.
		if(skillEffect.getAttactType() == SkillEffect.TYPE3){
			rs = defense.getDeffenseFighterForRandom(skillEffect.getTagerNum(),this.fightScene);
		}else if(skillEffect.getAttactType() == SkillEffect.TYPE1){
			if(skillEffect.getSelectType() == SkillEffect.SELECTTYPE2){
				rs = defense.getDeffenseFightersForColumn(-1,skillEffect.getTagerNum(),this.fightScene);
			}else if(skillEffect.getSelectType() == SkillEffect.SELECTTYPE1){
				int index = attack.getLineLocation(this);
				rs = defense.getDeffenseFightersForColumn(index,skillEffect.getTagerNum(),this.fightScene);
			}
		}else if(skillEffect.getAttactType() == SkillEffect.TYPE2){
			rs = defense.getDeffenseFighterForRow(skillEffect.getTagerNum(),this.fightScene);
		}
		
		return rs;
	}
	
		
	/// <summary>
	/// Places both sides on one numbered track: own slots reversed, then enemy slots. Returns the
	/// first live enemy within attackRange steps.
	/// </summary>
	public Fighter selectFighter(FighterContainer attack,
			FighterContainer defense) {
		int i = 1;
		int selfIndex =i;
		Fighter[] fs = attack.getFighters();
		// Own slots are numbered in reverse, so slot 0 sits next to the enemy's slot 0.
		for (int index = fs.Length - 1; index >= 0; index--) {
			if (fs[index] == this) {
				selfIndex = i;
			}
			i ++;
		}
		fs = defense.getFighters();
		for (int index = 0; index < fs.Length; index++) {
			// Example with 3 slots a side: own slot 0 gets position 3 and enemy slot 0 is position
			// 4, so range 1 reaches only that enemy.
			if (fs[index] != null && !fs[index].isDead() && Math.Abs(i - selfIndex) <= attackRange) {
				return fs[index];
			}
			i ++;
		}
		
		return null;
	}
	
	
	
	
	/// <summary>
	/// Adds up every ChangeAttributeEffect that passes checkUse for these arguments; other kinds of
	/// effect are skipped. Returns 0 when none match.
	/// </summary>
	public double getValueForAbility(int attributeType, int soldierType,
			int addType,int enemySoliderType) {
		object[] os = effectArray.toArray();
		double value = 0D;
		
		ChangeAttributeEffect cAttrEffect = null;
		for(int index = os.Length-1; index >=0; index--){
			if(os[index] is ChangeAttributeEffect)
			{
				cAttrEffect = (ChangeAttributeEffect)os[index];
				if(cAttrEffect.checkUse(attributeType, soldierType, FightScene.NORMAL, FightScene.ATTACK, addType, enemySoliderType)){
					value += cAttrEffect.getValue();
				}
			}
		}
		
		return value;
	}
	
	public void bytesWriteEffects(ByteBuffer data){
		int length = effectArray.size();
		// The count is written as one byte, so it must stay at or below 255.
		data.writeByte(length);
		ChangeAttributeEffect[] c = new ChangeAttributeEffect[length];
		// Every element of effectArray must be a ChangeAttributeEffect.
		effectArray.toArray(c);
		for(int i = 0 ; i < c.Length; i ++){
			c[i].bytesWrite(data);
		}
	}
	
	public object bytesReadEffects(ByteBuffer data){
		int length = data.readUnsignedByte();
		effectArray.clear();
		for(int i = 0; i < length; i ++){
			int sid = data.readUnsignedShort();
			ChangeAttributeEffect cAttrEffect =(ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			cAttrEffect.bytesRead(data);
			effectArray.add(cAttrEffect);
		}
		return this;
	}

	public double getLifeBase() {
		return lifeBase;
	}

	/// <summary>
	/// Rounds up, so a squad with any life left counts at least one member. Example: 250 life at
	/// 100 per member gives 3.
	/// </summary>
	public int getNum() {
		return (int)Math.Ceiling(life / (double)lifeBase);
	}

	public void setId(int id) {
		this.id = id;
	}

	public String getStyle() {
		return style;
	}

	public int getQuality() {
		return quality;
	}

	public bool getIsNpc() {
		return isNpc;
	}

	public SkillEffect getSkillEffect() {
		return skillEffect;
	}
	
	
	/// <summary>
	/// The field order must match bytesWrite exactly.
	/// </summary>
	public object bytesRead(ByteBuffer data){
		this.name = data.readUTF();
		this.type = data.readUnsignedByte();
		this.style = data.readUTF();
		this.life = data.readLong();
		this.lifeBase = data.readDouble();
		this._attack = data.readInt();
		this.defense = data.readInt();
		this.hit = data.readInt();
		this.dodge = data.readInt();
		this.criticalStrike = data.readInt();
		this.toughness = data.readInt();
		this.quality = data.readUnsignedByte();
		this.attackRange = data.readUnsignedByte();
		this.effectAddHurt = data.readDouble();
		this.effectReduceHurt = data.readDouble();
		this.isNpc = data.readBoolean();
		// specialAddHurt, the effect list and the skill sid follow, in the order bytesWrite
		// writes them.
		this.specialAddHurt = data.readDouble();
		bytesReadEffects(data);
		int skillEffectSid = data.readUnsignedShort();
		skillEffect = (SkillEffect)SkillEffect.factory.newSample(skillEffectSid);
		if(skillEffect != null){
			skillEffect.bytesRead(data);
		}
		return this;
	}
	public void bytesWrite(ByteBuffer data){
		data.writeUTF(this.name);
		data.writeByte(this.type);
		data.writeUTF(this.style);
		data.writeLong(this.life);
		data.writeDouble(this.lifeBase);
		data.writeInt(this._attack);
		data.writeInt(this.defense);
		data.writeInt(this.hit);
		data.writeInt(this.dodge);
		data.writeInt(this.criticalStrike);
		data.writeInt(this.toughness);
		data.writeByte(this.quality);
		data.writeByte(this.attackRange);
		data.writeDouble(this.effectAddHurt);
		data.writeDouble(this.effectReduceHurt);
		data.writeBoolean(this.isNpc);
		data.writeDouble(this.specialAddHurt);
		bytesWriteEffects(data);
		if(skillEffect != null){
			skillEffect.bytesWrite(data);
		}else
		{
			data.writeShort(0);
		}
	}
	
	/// <summary>
	/// A shallow copy, so the clone shares effectArray and skillEffect with the source.
	/// </summary>
	public object Clone() {
		try {
			return base.MemberwiseClone();
		} catch (NotSupportedException e) {
			throw new Exception(GetType().ToString(), e);
		}
	}
}
