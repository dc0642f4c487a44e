/*
 * Talent upgrade rules. A talent's position in TALENT_EFFECT_SIDS indexes MAGIC_SIDS for its card,
 * and each level costs MAGIC_NUMS cards. checkUp validates an upgrade and returns a code. up and
 * buyup replace the manor's effect with a fresh factory effect one level higher, and up also takes
 * the cards. checkStudy gates a talent's first level by player level, and checkReset validates
 * refunding every card spent.
 */
using System.Collections.Generic;

public class TalentManager {

    //物理攻击,魔法攻击,物理防御,魔法防御,暴击,物理命中,魔法命中,闪避
    //最大生命值,气血恢复值,降低技能冷却时间,技能获得经验加成
	public static int[] TALENT_EFFECT_SIDS = new int[]{Sid.TALENT_ATTACK,Sid.TALENT_MAGICATTACK,Sid.TALENT_DEFENCE,Sid.TALENT_MAGICDEFENCE,
		Sid.TALENT_CRIT,Sid.TALENT_HIT,Sid.TALENT_MAGICHIT,Sid.TALENT_DODGE,Sid.TALENT_LIFE,Sid.TALENT_RESTORELIFE,Sid.TALENT_CLEARCOOLTIME,Sid.TALENT_SKILLEXP};
	//学习等级上限
	public static int[] PLAYER_LEVEL_LIMITS = new int[]{10,20,30,40,50};
	/// <summary>
	/// Indexed by the talent's position in TALENT_EFFECT_SIDS, not by level.
	/// </summary>
	public static int[] MAGIC_SIDS = new int[]{BigItemSid.WENSHENHUO,BigItemSid.ZUIJINENGCHONGKAI,BigItemSid.HUNSHILING,BigItemSid.SAIKELI,BigItemSid.ZHANMOMING,BigItemSid.YIMADAO,BigItemSid.XUXIANJING};
	/// <summary>
	/// Card cost per upgrade, indexed by the current level; e.g. going from level 2 to 3 costs
	/// MAGIC_NUMS[2], which is 3 cards.
	/// </summary>
	public static int[] MAGIC_NUMS = new int[]{1,2,3,4,5};

	/// <summary>
	/// Pairs of required player level and talent sid, read by checkStudy; e.g. TALENT_SKILLEXP
	/// needs player level 18 before it is first learned.
	/// </summary>
	public static int[][] TALENT_EFFECT_LIMITS = new int[][]{new int[] { 10, Sid.TALENT_MAGICHIT }, new int[] { 14, Sid.TALENT_MAGICDEFENCE },
		new int[] { 18, Sid.TALENT_SKILLEXP }, new int[] { 22, Sid.TALENT_DODGE }, new int[] { 26, Sid.TALENT_CLEARCOOLTIME }, new int[] { 30, Sid.TALENT_LIFE },
		new int[] { 34, Sid.TALENT_MAGICATTACK }, new int[] { 38, Sid.TALENT_ATTACK }, new int[] { 42, Sid.TALENT_RESTORELIFE }, new int[] { 46, Sid.TALENT_CRIT },
		new int[] { 50, Sid.TALENT_HIT }, new int[] { 54, Sid.TALENT_DEFENCE }};

	/// <summary>
	/// Returns 0 when allowed, 1 for a sid outside the talent list, 6 when the talent is not yet
	/// learnable, 2 at the level cap, 5 when the player's level is below the next threshold, and 3
	/// when cards are short. E.g. a level-2 talent needs player level 30 and 3 cards.
	/// </summary>
	public static int checkUp(Player player,int sid) {
		int index = getEffectIndex(sid);
		if (index < 0) {
			return 1;
		}
		ChangeAttributeEffect effect = player.getManorBases().getEffect(sid);
		//有学习限制的，需要判定能否学习
		if(effect==null){
			int retCode = checkStudy(sid,player);
			if(retCode!=0){
				return 6;
			}
		}

		// An unlearned talent is checked using the level of the factory sample.
		if(effect==null)effect=(ChangeAttributeEffect)ChangeAttributeEffect.factory.getSample(sid);
		else{
		}
		// The cap equals PLAYER_LEVEL_LIMITS.Length, which is 5, so levels 0 to 4 can still go up.
		if (effect.getLevel()>=PLAYER_LEVEL_LIMITS.Length) {
			//达到升级上限
			return 2;
		}
		if (player.getLevel() < PLAYER_LEVEL_LIMITS [effect.getLevel()]) {
			return 5;
		}
		if (!player.getBundle().checkDecrProp(MAGIC_SIDS[index],MAGIC_NUMS[effect.getLevel()])) {
			//魔法卡不足
			return 3;
		}
		return 0;
	}

	/// <summary>
	/// Runs no checks itself, so it relies on checkUp having returned 0. The cost index is the new
	/// level minus one, which is the same index checkUp tested.
	/// </summary>
	public static void up(Player player,int sid) {
		int index = getEffectIndex(sid);
		ChangeAttributeEffect effect = player.getManorBases().getEffect(sid);
		ChangeAttributeEffect newEffect = null;
		if (effect == null) {
			newEffect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			newEffect.setLevel(1);
		} else {
			newEffect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			newEffect.setLevel(effect.getLevel()+1);
		}
		player.getBundle().decrProp(MAGIC_SIDS[index],MAGIC_NUMS[newEffect.getLevel()-1]);
		player.getManorBases().addEffect(newEffect);
	}
	//购买 升级  不扣除魔法卡
	public static void buyup(Player player,int sid) {
		int index = getEffectIndex(sid);
		ChangeAttributeEffect effect = player.getManorBases().getEffect(sid);
		ChangeAttributeEffect newEffect = null;
		if (effect == null) {
			newEffect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			newEffect.setLevel(1);
		} else {
			newEffect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			newEffect.setLevel(effect.getLevel()+1);
		}
		player.getManorBases().addEffect(newEffect);
	}

	/// <summary>
	/// Returns -1 for a sid not in TALENT_EFFECT_SIDS; checkUp and checkReset turn that into code
	/// 1.
	/// </summary>
	public static int getEffectIndex(int sid) {
		for (int i = 0; i < TALENT_EFFECT_SIDS.Length; i++) {
			if (TALENT_EFFECT_SIDS[i] == sid) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns one effect per talent in TALENT_EFFECT_SIDS order. An unlearned talent gets a
	/// level-0 factory sample, which is not added to the manor.
	/// </summary>
	public static List<ChangeAttributeEffect> getEffects() {
		List<ChangeAttributeEffect> effects = new List<ChangeAttributeEffect>();
		for(int i=0;i<TALENT_EFFECT_SIDS.Length;i++){
			int sid = TALENT_EFFECT_SIDS[i];
			ChangeAttributeEffect effect = Player.self.getManorBases().getEffect(sid);
			if(effect == null){
				effect = ChangeAttributeEffect.factory.newSample(sid) as ChangeAttributeEffect;
				effect.setLevel(0);
			}
			effects.Add(effect);
		}
		return effects;
	}
	
	/// <summary>
	/// Returns 0 when the player meets the level or the sid has no limit, otherwise the required
	/// level; checkUp turns any nonzero result into 6.
	/// </summary>
	public static int checkStudy(int sid,Player player){
		for(int i=0;i<TALENT_EFFECT_LIMITS.Length;i++){
			if(TALENT_EFFECT_LIMITS[i][1]==sid){
					if(player.getLevel()>=TALENT_EFFECT_LIMITS[i][0]){
						return 0;
					}else{
						return TALENT_EFFECT_LIMITS[i][0];
					}
			}
		}
		return 0;
	}
	
	public bool checkEffectLimit(){
		return true;
	}

	//重置该天赋 并返回魔法卡
	public static int checkReset(int sid) {
		int index = getEffectIndex(sid);
		if (index < 0) {
			return 1;
		}
		ChangeAttributeEffect effect = Player.self.getManorBases().getEffect(sid);
		if(effect==null||effect.getLevel()==0){
			return 1;
		}
		if(!Player.self.checkDecrGold(GoldConsumeKit.GOLD_CONSUME19))return 2;
		Prop prop = (Prop)Prop.factory.newSample(MAGIC_SIDS[index]);
		prop.init(Player.self);
		int count = getConsumeNums(effect.getLevel());
		prop.setNums(count);
        if (!Player.self.getBundle().checkIncrProp(prop)) return 3;
		return 0;
	}

	/// <summary>
	/// Sums the costs of the levels already paid; e.g. level 3 gives 1+2+3, which is 6 cards, and
	/// any level above five stops at the full 15.
	/// </summary>
	private static int getConsumeNums(int level){
		if(MAGIC_NUMS==null){
			return 0;
		}
		int num = 0;
		for(int i=0;i<MAGIC_NUMS.Length&&i<level;i++){
				num+=MAGIC_NUMS[i];
		}
		return num;
	}
}
