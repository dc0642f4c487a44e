/*
 * Troop type model that holds stats read from sample data, a troop count and a list of
 * ChangeAttributeEffect bonuses. Each boosted getter adds getSkillChange to its base stat, and the
 * Ori getters return the base alone. Effects enter through addEffect, which keeps only
 * troop-appended effects and merges those with the same sid, and the combat value formulas sum the
 * matching effects again on every call. Merged counts saturate at Int32.MaxValue, reductions stop
 * at zero, and serialization writes the count followed by the effect list.
 */
using System;
using UnityEngine;

public class Soldier : Sample
{
    public static  readonly int FOOTMEN=1;
    public static readonly int CAVALRYMEN = 2;//骑兵
    public static readonly  int BOWMEN = 3;
    public static readonly  int GONGJIAN = 4;
    public static SampleFactory factory=new SampleFactory();
  
	/**武将类型*/
	private String name;
    /**兵种类型*/
    private int type;
    /**武将品质*/
    private int quality;
    /**资源标识*/
    private String style;
    /**头像标识(接口调用)*/
    private String headStyle;

	/**部队兵力*/
	private int nums;

	/**生命值*/
	private long life;
	
	/**攻击值*/
	private int attack;
    /**防御值*/
	private int defense;
	
	/**属性 命中*/
	private int hit;
	/**属性 闪避*/
	private int dodge;
	/**属性 暴击*/
	private int criticalStrike;
	/**属性 韧性*/
	private int toughness;
	/**攻击范围*/
	private int attackRange;
    /**绝杀值*/
    private int comatValue;
	/**征兵时间(cd)*/
	private int recruitTimes;
    /**训练时间(cd)*/
    private int trainTimes;	
	
	/**军令物品重量*/
	private int goodsWeight;
	
	/**部队所有特效*/
	private ObjectArray effectArray;
	/**部队特效 技能sid*/
	private int skillEffectSid;
    /**描述*/
    private String describe;

	public int getTrainTimes(){
		return trainTimes;
	}

	public int getRecruitTimes() {
		return recruitTimes;
	}

    public String getDescribe()
    {
        return describe;
    }
	public int getQuality() {
		return quality;
	}

	public String getName() {
		return name;
	}

	public String getStyle() {
		return style;
	}

	public String getHeadStyle() {
		return headStyle;
	}
	
	public long getLife() {
		// Returned life is the base plus the bonus. Base 1000 with a 0.1 percent effect and a 50
		// absolute effect gives 1000 + 100 + 50 = 1150, because getSkillChange returns the percent
		// part plus the absolute sum.
		return life+(long)getSkillChange(ChangeAttributeEffect.LIFE, type, life, quality);
	}
	
	public long getOriLife() {
		return life;
	}
	
	public int getAttack() {	
		return attack+(int)getSkillChange(ChangeAttributeEffect.ATTACK, type, attack, quality);
	}
	public int getOriAttack() {
		return attack;
	}
	public int getDefense() {	
		return defense+(int)getSkillChange(ChangeAttributeEffect.DEFENSE, type, defense, quality);
	}
	
	public int getOriDefense() {
		return defense;
	}
	public int getHit() {
		return hit+(int)getSkillChange(ChangeAttributeEffect.HIT, type, hit, quality);
	}
	public int getOriHit() {
		return hit;
	}
	public int getDodge() {
		return dodge+(int)getSkillChange(ChangeAttributeEffect.DODGE, type, dodge, quality);
	}
	public int getOriDodge() {
		return dodge;
	}
	public int getCriticalStrike() {
		return criticalStrike+(int)getSkillChange(ChangeAttributeEffect.CRITICALSTRIKE, type, criticalStrike, quality);
	}
	public int getOriCriticalStrike() {
		return criticalStrike;
	}
	public int getToughness() {
		return toughness+(int)getSkillChange(ChangeAttributeEffect.TOUGHNESS, type, toughness, quality);
	}
	public int getOriToughness() {
		return toughness;
	}
	public int getAttackRange() {
		return attackRange;
	}
	public void setNums(int nums) {
		this.nums = nums;
	}
	public int getNums() {
		return nums;
	}
	
	/// <summary>
	/// Troops not assigned to the given army: 100 owned with 30 in the army gives 70, a negative
	/// difference gives 0, and a null army returns the whole count.
	/// </summary>
	public int getNumsExceptArmy(Army army){
		if (army == null) {
			return nums;
		}
		int num = nums - army.getSoldierNum(getSid());
		return num > 0 ? num : 0;
	}

	/**增加部队所拥有的特效 */
	public void addEffect(ChangeAttributeEffect effect) {
		// Effects not appended to troops are ignored. An effect whose sid is already listed is
		// merged into that entry through combine, so this method keeps one entry per sid.
		if(!effect.isAppendSoldier()){
			return;
		}
		if (effectArray.size() == 0) {
			effectArray.add(effect);
		} else {
			ChangeAttributeEffect effect1 = getEffect(effect.getSid());
			if (effect1 != null) {
				effect1.combine(effect);
			} else {
				effectArray.add(effect);
			}
		}
	}
	/**获得部队特效 */
	public ChangeAttributeEffect getEffect(int sid) {
		// Linear search by sid that returns the first match, or null when none matches.
		object[] array = effectArray.getArray();
		ChangeAttributeEffect effect1=null;
		for(int i=0;i<array.Length;i++){
			effect1 = (ChangeAttributeEffect) array[i];
			if(effect1.getSid()==sid){
				return effect1;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds a new list with only the passive effects and leaves the stored list unchanged.
	/// </summary>
	public ObjectArray getPassiveEffects() {
		object[] array = effectArray.getArray();
		ObjectArray list = new ObjectArray();
		ChangeAttributeEffect effect = null;
		for (int i = 0; i < array.Length; i++) {
			effect = (ChangeAttributeEffect) array[i];
			if (effect.isPassive()) {
				list.add(effect);
			}
		}
		return list;
	}
	
	/**移除部队特效 */
	public void removeEffect(ChangeAttributeEffect changeAttributeEffect) {
		// Mirrors addEffect: effects that are not troop-appended are never stored, so they are not
		// removed either.
		if(!changeAttributeEffect.isAppendSoldier()){//技能
			return ;
		}
		effectArray.remove(changeAttributeEffect);
	}
	
	/// <summary>
	/// The absolute sum is added to the percent result, so the returned value is the percent
	/// part plus the absolute sum.
	/// </summary>
	public double getSkillChange(int attributeType,int soldierType,double value,int quality){
		// The percent pass multiplies the base by the summed percentages, so base 200 with effects
		// 0.1 and 0.05 gives 30. The absolute pass ignores its value argument.
		value = computeValueForAbility(attributeType,soldierType,ChangeAttributeEffect.PERCENT,value,quality);
		value += computeValueForAbility(attributeType,soldierType,ChangeAttributeEffect.ABSOLUTE,value,quality);
		return value;
	}
	
	public int getComatValue() {
		// Weights the boosted stats and the effect sums, divides by 20 and scales by comatValue.
		// With no effects, comatValue 10, hit 20, dodge 10, and zero crit and toughness: (1200 +
		// 20 + 20) / 20 = 62, times 10 is 620. The absolute life and attack sums become fractions
		// of the base by dividing by life and attack.
		return (int)(comatValue*((1200+2*(getValueForAbility(ChangeAttributeEffect.LIFE, type, ChangeAttributeEffect.PERCENT, quality, FightScene.NORMAL)+
				getValueForAbility(ChangeAttributeEffect.LIFE, type, ChangeAttributeEffect.ABSOLUTE, quality, FightScene.NORMAL)/life)*100+
				3*(getValueForAbility(ChangeAttributeEffect.ATTACK, type, ChangeAttributeEffect.PERCENT, quality, FightScene.NORMAL)+
				getValueForAbility(ChangeAttributeEffect.ATTACK, type, ChangeAttributeEffect.ABSOLUTE, quality, FightScene.NORMAL)/attack)*100+
				1*getHit()+
				2*getDodge()+
				2*getCriticalStrike()+
				1*getToughness()+
				2*getValueForAbility(ChangeAttributeEffect.ADD_HURT, type, ChangeAttributeEffect.PERCENT, quality, FightScene.NORMAL)*100+
				2*getValueForAbility(ChangeAttributeEffect.REDUCE_HURT, type, ChangeAttributeEffect.PERCENT, quality, FightScene.NORMAL)*100)/20));
	}
	public int getComatValueMax(int limit , bool bl) {
		// m is the limit, or the troop count when bl is set and fewer troops than the limit are
		// owned.
		int m = limit;
		if (bl) {
			if (nums < limit) {
				m = nums;		
			}
		}
		int c = getComatValue();
		// Grows with the square of the combat value and linearly with m: c 1000 and m 70 give 1000
		// / 500 * 1000 / 10 * 70 / 70 = 200, truncated to int.
		return  (int)(c /500f * c / 10f *m / 70f);
	}
	/// <summary>
	/// Same formula as getComatValueMax, returned as a double without truncation.
	/// </summary>
	public  double  getComatValueMax1(int limit , bool bl) {
		int m = limit;
		if (bl) {
			if (nums < limit) {
				m = nums;		
			}
		}
		int c = getComatValue();
		return  c /500f * c / 10f *m / 70f;
	}
	
	/** 计算部分value */
	private double computeValueForAbility(int attributeType,int soldierType,int addType,double value,int quality) {
		// Walks the effects from last to first and sums those whose checkUse passes for this
		// attribute, troop type, add type and quality, with fight type NORMAL and side ATTACK
		// fixed.
		object[] obj=effectArray.toArray();
		double sum=0;
		ChangeAttributeEffect effect=null;
		for(int i=obj.Length-1;i>=0;i--){
			if (obj[i]is ChangeAttributeEffect) {
				effect=(ChangeAttributeEffect) obj[i];
				if(effect.checkUse(attributeType, soldierType, FightScene.NORMAL, FightScene.ATTACK, addType, quality)){
					sum+=effect.getValue();
				}
			}
		}
		// Percent sums scale the input value, absolute sums are returned as they are, and any
		// other add type returns the value unchanged.
		if(addType==ChangeAttributeEffect.PERCENT){
			return value*sum;
		}else if(addType==ChangeAttributeEffect.ABSOLUTE){
			return sum;
		}else{
			return value;
		}
	}
	
	/**带有战斗类型的自带加成 */	
	public double getValueForAbility(int attributeType,int soldierType,int addType,int quality,int fightType) {
		object[] obj=effectArray.toArray();
		double sum=0;
		ChangeAttributeEffect effect=null;
		for(int i=obj.Length-1;i>=0;i--){
			if (obj[i]is ChangeAttributeEffect) {
				effect=(ChangeAttributeEffect) obj[i];	
				if(effect.checkUse(attributeType, soldierType, fightType, FightScene.ATTACK, addType, quality)){
					sum+=effect.getValue();
				}
			}
		}
		return sum;
	}
	
	public void combine(Soldier soldier) {
		// Checked before adding so the sum cannot overflow: 2147483640 plus 20 saturates at
		// Int32.MaxValue.
		if (Int32.MaxValue - getNums() < soldier.getNums()) {
			setNums(Int32.MaxValue);
		} else {
			setNums(getNums() + soldier.getNums());
		}
	}
	
	public void reduceNums(int nums){
		// Non-positive amounts are ignored, and the count never drops below zero.
		if(nums<=0){
			return;
		}
		this.nums-=nums;
		if(this.nums<0){
			this.nums = 0;
		}
	}

	public int getType() {
		return type;
	}

	public void incrNums(int nums) {
		// Non-positive amounts are ignored.
		if (nums <= 0) {
			return;
		}
		this.nums += nums;
		if (Int32.MaxValue - this.nums < nums) {
			this.nums = Int32.MaxValue;
		}
	}
	
	public int getGoodsWeight() {
		return goodsWeight;
	}

	public void setEffectArray(ObjectArray effectArray) {
		this.effectArray = effectArray;
	}

	public ObjectArray getEffectArray() {
		return effectArray;
	}
	
	public int getSkillEffectSid() {
		return skillEffectSid;
	}
	
	public override object bytesRead(ByteBuffer data){
		// Reads the troop count as an int, then the effect list.
		nums = data.readInt ();
		bytesReadEffect (data);
		return this;
	}

	public override void bytesWrite(ByteBuffer data){
		// Write order: base sample data, the troop count as an int, then the effects.
		base.bytesWrite (data);
		data.writeInt (nums);
		bytesWriteEffect (data);
	}
	
	public void bytesWriteEffect(ByteBuffer data){
		int size = effectArray.size ();
		// The effect count is written as one byte, and then each effect writes itself.
		data.writeByte (size);
		ChangeAttributeEffect[] strs = new ChangeAttributeEffect[size];
		effectArray.toArray (strs);
		for(int i=0; i<strs.Length; i++){
			strs [i].bytesWrite (data);
		}
	}
	
	public object bytesReadEffect(ByteBuffer data){
		int size = data.readUnsignedByte ();
		// Clearing first leaves only what the buffer holds. Each effect starts with an unsigned
		// short sid used to create it from the factory, and goes in through addEffect, so
		// non-troop effects are dropped and duplicate sids merged.
		effectArray.clear ();
		for (int i=0; i<size; i++) {
			int _sid = data.readUnsignedShort ();
			ChangeAttributeEffect soldiereffect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (_sid);
			soldiereffect.bytesRead (data);
			addEffect (soldiereffect);
		}
		return this;
	}
	
	public override object copy(object obj) {
		Soldier newSample = (Soldier)base.copy(obj);
		// The copy gets its own empty effect list, so effects added to it stay out of the source's
		// list.
		newSample.effectArray = new ObjectArray();
		return newSample;
	}
	
}
