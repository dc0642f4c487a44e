/*
 * Holds one reward: a set of resource amounts, arrays of props, effects, soldiers and angles, and
 * a bitmask addType that records which of these parts are present. init turns the configured sid
 * strings and random range strings into concrete amounts and objects. addAward merges another
 * reward into this one, and award pushes everything onto a Player's manor, bundle and recruit
 * list. bytesWrite and bytesRead move the same data through a ByteBuffer, handling a part only
 * when its addType bit is set, so both must keep the same order. Amount setters and array setters
 * accumulate rather than replace, so repeated calls add up.
 */
using System;

public class Award : Sample
{
		
		/// <summary>
		/// Bitmask of ADD_ flags naming the parts this award carries. Setters, init and addAward
		/// only ever OR bits in, and bytesWrite and bytesRead use it to decide which values follow
		/// in the stream.
		/// </summary>
		private int addType;
		/*
		 * 银币
		 */
		private int money;
		/// <summary>
		/// Range spec handed to RandomKit.getRandomNumber in init; the rolled value is added on top
		/// of money. The other random* amount strings work the same way for their own field.
		/// </summary>
		private string randomMoney;
		/*
		 * 铁
		 */
		private int iron;
		private string randomIron;
	
		/*
		 * 木头
		 */
		private int wood;
		private string randomWood;
	
		/*
		 * 革
		 */
		private int leather;
		private string randomLeather;
	
		/*
		 * 食物
		 */
		private int food;
		private string randomFood;
	
		/*
		 * 活力
		 */
		private int ginger;
		private string randomGinger;
	
		/*
		 * exp
		 */
		private int exp;
		private string randomExp;
	
		/*
		 * 声望exp
		 */
		private int renownExp;
		private string randomRenownExp;
	
		/*
		 * gold
		 */
		private int gold;
		private string randomGold;
	
		/// <summary>
		/// Shared factory; newVariableAward uses it to create awards by sid.
		/// </summary>
		public static SampleFactory factory = new SampleFactory ();
		public static int DEF_SID = 65534;
	
		/// <summary>
		/// Each ADD_ flag is a distinct power of two, so flags combine with | and are tested with
		/// &amp;. For example, ADD_MONEY | ADD_EXP is 1 + 64 = 65.
		/// </summary>
		public static int ADD_MONEY = 1;
		public static int ADD_IRON = 2;
		public static int ADD_WOOD = 4;
		public static int ADD_LEATHER = 8;
		public static int ADD_FOOD = 16;
		public static int ADD_GINGER = 32;
		public static int ADD_EXP = 64;
		public static int ADD_RENOWNEXP = 128;
		public static int ADD_PROPS = 256;
		public static int ADD_EFFECT = 512;
		public static int ADD_GOLD = 1024;
		public static int ADD_SOLDIER = 2048;
		public static int ADD_ANGLE = 4096;
			/*
		 * 易耗品
		 */
		private string propSids;
		/// <summary>
		/// Spec passed to RandomKit.getRandomNumbers; each returned number is used directly as a
		/// prop sid.
		/// </summary>
		private string randomPropSids;
		/// <summary>
		/// Filled from propSids by init or from the stream by bytesRead, and extended by setProps.
		/// A slot stays null when the factory returns no sample for its sid.
		/// </summary>
		private Prop[] props;
	
		/*
		 * 效果
		 */
		private string effectSids;
		private string randomEffectSids;
		/// <summary>
		/// Built from effectSids or randomEffectSids in init, or read in bytesRead; appended to by
		/// setEffects.
		/// </summary>
		private ChangeAttributeEffect[] effects;
	
	
	
		/*
		 *部队
		 */
		private string soldierSids;
		/// <summary>
		/// Built in init from soldierSids, whose entries are comma-separated sid:count pairs.
		/// </summary>
		private Soldier[] soldiers;
	
		//角色
		private string angleSids;
		private string randomAngleSids;
		/// <summary>
		/// Built in init from angleSids and randomAngleSids; in award, each entry is offered to the
		/// player's recruit list.
		/// </summary>
		private Angle[] angles;
	
		public Award ()
		{
		}
		
		/// <summary>
		/// Creates an empty award through the factory under DEF_SID. LevelAward.init uses it as a
		/// scratch award before merging it in with addAward.
		/// </summary>
		public static Award newVariableAward ()
		{
				return (Award)factory.newSample (DEF_SID);
		}

		/// <summary>
		/// Adds to the current amount instead of replacing it: setMoney(50) then setMoney(30)
		/// leaves 80. The flag is set only for a nonzero argument, so setMoney(0) on a fresh award
		/// leaves money out of the stream. The other amount setters follow the same pattern.
		/// </summary>
		public void setMoney (int money)
		{
				this.money += money;
				if (money != 0) {
						addType |= ADD_MONEY;
				}
		}
	
		public int getMoney ()
		{
				return this.money;
		}
	
		/// <summary>
		/// Only stores the spec; it has no effect until init rolls it.
		/// </summary>
		public void setRandomMoney (string randomMoney)
		{
				this.randomMoney = randomMoney;
		}
	
		public void setIron (int iron)
		{
				this.iron += iron;
				if (iron != 0) {
						addType |= ADD_IRON;
				}
		}
	
		public int getIron ()
		{
				return this.iron;
		}
	
		public void setRandomIron (string randomIron)
		{
				this.randomIron = randomIron;
		}
	
		public void setWood (int wood)
		{
				this.wood += wood;
				if (wood != 0) {
						addType |= ADD_WOOD;
				}
		}
	
		public int getWood ()
		{
				return this.wood;
		}
	
		public void setRandomWood (string randomWood)
		{
				this.randomWood = randomWood;
		}
	
		public void setLeather (int leather)
		{
				this.leather += leather;
				if (leather != 0) {
						addType |= ADD_LEATHER;
				}
		}
	
		public int getLeather ()
		{
				return this.leather;
		}
	
		public void setRandomLeather (string randomLeather)
		{
				this.randomLeather = randomLeather;
		}
	
		public void setFood (int food)
		{
				this.food += food;
				if (food != 0) {
						addType |= ADD_FOOD;
				}
		}
	
		public int getFood ()
		{
				return this.food;
		}
	
		public void setRandomFood (string randomFood)
		{
				this.randomFood = randomFood;
		}

		public void setGinger (int ginger)
		{
				this.ginger += ginger;
				if (ginger != 0) {
						addType |= ADD_GINGER;
				}
		}
	
		public int getGinger ()
		{
				return this.ginger;
		}
	
		public void setRandomGinger (string randomGinger)
		{
				this.randomGinger = randomGinger;
		}
	


		public void setExp (int exp)
		{
				this.exp += exp;
				if (exp != 0) {
						addType |= ADD_EXP;
				}
		}
	
		public int getExp ()
		{
				return this.exp;
		}
	
		public void setRandomExp (string randomExp)
		{
				this.randomExp = randomExp;
		}
	
		public void setRenownExp (int renownExp)
		{
				this.renownExp += renownExp;
				if (renownExp != 0) {
						addType |= ADD_RENOWNEXP;
				}
		}
	
		public int getRenownExp ()
		{
				return renownExp;
		}
	
		public void setRandomRenownExp (string randomRenownExp)
		{
				this.randomRenownExp = randomRenownExp;
		}
	
		public int getGold ()
		{
				return gold;
		}
	
		public void setGold (int gold)
		{
				this.gold += gold;
				if (gold != 0) {
						addType |= ADD_GOLD;
				}
		}
	
		/// <summary>
		/// Appends rather than replaces: the existing props come first, then the new ones, copied
		/// into a fresh array. The first call simply keeps the given array reference. ADD_PROPS is
		/// set whenever the argument is non-null, even when it is empty.
		/// </summary>
		public void setProps (Prop[] props)
		{
				if (this.props == null) {
						this.props = props;
				} else {
						Prop[] newProps = new Prop[this.props.Length + props.Length];
						Array.Copy (this.props, 0, newProps, 0, this.props.Length);
						Array.Copy (props, 0, newProps, this.props.Length, props.Length);
		
						this.props = newProps;
				}
		
				if (props != null) {
						this.addType |= ADD_PROPS;
				}
		}
	
		public Prop[] getProps ()
		{
				return props;
		}
	
	
	
		/// <summary>
		/// Builds a fresh array from propSids without touching this award's fields. propSids is
		/// split on RandomKit.SPLIT_ARGS2 into entries. Each entry is split on
		/// RandomKit.SPLIT_ARGS3 into a sid and an optional count, which defaults to 1. Returns
		/// null when propSids is null or empty, and int.Parse throws on a non-numeric sid or count.
		/// </summary>
		public Prop[] getNormalProps ()
		{
		
				Prop[] props = null;
				Player player = Player.self;
				if (!string.IsNullOrEmpty (this.propSids)) {
						string[] propInfors = propSids.Split (RandomKit.SPLIT_ARGS2, StringSplitOptions.None);
						props = new Prop[propInfors.Length];
						int sid = 0;
						int nums = 0;
						string[] tempInfo = null;
						for (int i = 0; i < propInfors.Length; i++) {
								tempInfo = propInfors [i].Split (RandomKit.SPLIT_ARGS3, StringSplitOptions.None);
								sid = int.Parse (tempInfo [0]);
								props [i] = (Prop)Prop.factory.newSample (sid);
						
								if (props [i] != null) {
										props [i].init (player);
										if (tempInfo.Length > 1) {
												nums = int.Parse (tempInfo [1]);
										} else {
												nums = 1;
										}
										props [i].setNums (nums);
								}
						}
				}
		
				return props;
		
		}
	
		/// <summary>
		/// Like getNormalProps, but the sids are drawn by RandomKit.getRandomNumbers, so each call
		/// rolls again. setNums is never called here, so each prop keeps the count it has after its
		/// own init.
		/// </summary>
		public Prop[] getRandomProps ()
		{

				Prop[] props = null;
				Player player = Player.self;
				if (!string.IsNullOrEmpty (this.randomPropSids)) {
						int[] ramdomIndex = RandomKit.getRandomNumbers (this.randomPropSids);
						props = new Prop[ramdomIndex.Length];
						for (int i = 0; i < ramdomIndex.Length; i++) {
								props [i] = (Prop)Prop.factory.newSample (ramdomIndex [i]);
								if (props [i] != null) {
										props [i].init (player);
								}
						}
				}
		
				return props;		
		}
	
		/// <summary>
		/// Stored only; init reads it. The same holds for the two setters that follow.
		/// </summary>
		public void setRandomPropSids (string randomPropSids)
		{
				this.randomPropSids = randomPropSids;
		}

		public void setRandomEffectSids (string randomEffectSids)
		{
				this.randomEffectSids = randomEffectSids;
		}
	
		public void setRandomAngleSids (string randomAngleSids)
		{
				this.randomAngleSids = randomAngleSids;
		}
	
		/// <summary>
		/// Same append rule as setProps: old effects first, then the new ones; ADD_EFFECT is set
		/// for any non-null argument.
		/// </summary>
		public void setEffects (ChangeAttributeEffect[] effects)
		{
				if (this.effects == null) {
						this.effects = effects;
				} else {
						ChangeAttributeEffect[] newEffects = new ChangeAttributeEffect[this.effects.Length + effects.Length];
						Array.Copy (this.effects, 0, newEffects, 0, this.effects.Length);
						Array.Copy (effects, 0, newEffects, this.effects.Length, effects.Length);
			
						this.effects = newEffects;
				}
		
				if (effects != null) {
						this.addType |= ADD_EFFECT;
				}		
		}
	
		/// <summary>
		/// Resolves the configuration in a fixed sequence. Rolled amounts are added through the
		/// setters, then come fixed props, random props, fixed effects, random effects, soldiers,
		/// fixed angles and random angles. Each fixed list assigns its array outright, and each
		/// random list is appended after it, so the fixed branch must run first or it would replace
		/// the random items. Because amounts and random lists accumulate, a second call adds
		/// another roll and another batch on top.
		/// </summary>
		public void init (Player player)
		{
		
				// A null or empty spec means no random part, and money keeps its current value.
				if (!string.IsNullOrEmpty (this.randomMoney)) {
						this.setMoney (RandomKit.getRandomNumber (this.randomMoney));
				}
				if (!string.IsNullOrEmpty (this.randomIron)) {
						this.setIron (RandomKit.getRandomNumber (this.randomIron));
				}
				if (!string.IsNullOrEmpty (this.randomWood)) {
						this.setWood (RandomKit.getRandomNumber (this.randomWood));
				}
				if (!string.IsNullOrEmpty (this.randomLeather)) {
						this.setLeather (RandomKit.getRandomNumber (this.randomLeather));
				}
				if (!string.IsNullOrEmpty (this.randomFood)) {
						this.setFood (RandomKit.getRandomNumber (this.randomFood));
				}
				if (!string.IsNullOrEmpty (this.randomGinger)) {
						this.setGinger (RandomKit.getRandomNumber (this.randomGinger));
				}
				if (!string.IsNullOrEmpty (this.randomExp)) {
						this.setExp (RandomKit.getRandomNumber (this.randomExp));
				}
				if (!string.IsNullOrEmpty (this.randomRenownExp)) {
						this.setRenownExp (RandomKit.getRandomNumber (this.randomRenownExp));
				}
		
				// Same parsing as getNormalProps, but the result replaces this.props outright.
				if (!string.IsNullOrEmpty (this.propSids)) {
						string[] propInfors = propSids.Split (RandomKit.SPLIT_ARGS2, StringSplitOptions.None);
						props = new Prop[propInfors.Length];
						int sid = 0;
						int nums = 0;
						string[] tempInfo = null;
						for (int i = 0; i < propInfors.Length; i++) {
								tempInfo = propInfors [i].Split (RandomKit.SPLIT_ARGS3, StringSplitOptions.None);
								sid = int.Parse (tempInfo [0]);
								props [i] = (Prop)Prop.factory.newSample (sid);
						
								if (props [i] != null) {
										props [i].init (player);
										if (tempInfo.Length > 1) {
												nums = int.Parse (tempInfo [1]);
										} else {
												nums = 1;
										}
										props [i].setNums (nums);
								}
						}
			
						if (props != null) {
								this.addType |= ADD_PROPS;
						}
				}
		
				// Appended after the fixed props through setProps, so both sets are kept.
				if (!string.IsNullOrEmpty (this.randomPropSids)) {
						int[] ramdomIndex = RandomKit.getRandomNumbers (this.randomPropSids);
						Prop[] props = new Prop[ramdomIndex.Length];
						for (int i = 0; i < ramdomIndex.Length; i++) {
								props [i] = (Prop)Prop.factory.newSample (ramdomIndex [i]);
								if (props [i] != null) {
										props [i].init (player);
								}
						}
			
						this.setProps (props);
				}

				// Sets effects directly, unlike the random branch below, which goes through
				// setEffects.
				if (!string.IsNullOrEmpty (this.effectSids)) {
						// Effect entries are plain sids with no count part.
						string[] effectInfors = effectSids.Split (RandomKit.SPLIT_ARGS2, StringSplitOptions.None);
						effects = new ChangeAttributeEffect[effectInfors.Length];
						int sid = 0;
						for (int i = 0; i < effectInfors.Length; i++) {
								sid = int.Parse (effectInfors [i]);
								effects [i] = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (sid);
						}
						this.addType |= ADD_EFFECT;
				}
		
				if (!string.IsNullOrEmpty (this.randomEffectSids)) {
						int[] ramdomIndex = RandomKit.getRandomNumbers (this.randomEffectSids);
						ChangeAttributeEffect[] effects = new ChangeAttributeEffect[ramdomIndex.Length];
						for (int i = 0; i < ramdomIndex.Length; i++) {
								effects [i] = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (ramdomIndex [i]);
						}
			
						this.setEffects (effects);
				}
		
		
				// Unlike props, the count is required here: an entry without a ':' part throws at
				// kv[1].
				if (!string.IsNullOrEmpty (soldierSids)) {
						string[] sidStrs = TextKit.split (soldierSids, ",");
				
						string[] kv = null;
						int sid = 0;
						int num = 0;
						soldiers = new Soldier[sidStrs.Length];
						for (int i = 0; i < sidStrs.Length; i++) {
								kv = TextKit.split (sidStrs [i], ":");
								sid = int.Parse (kv [0]);
								num = int.Parse (kv [1]);
								soldiers [i] = (Soldier)Soldier.factory.newSample (sid);
								if (soldiers [i] != null) {
										soldiers [i].setNums (num);
								}
						}
				
						if (soldiers != null) {
								addType |= ADD_SOLDIER;
						}
				}
		
				// Comma-separated sids only; a slot stays null where the factory returns null.
				if (!string.IsNullOrEmpty (this.angleSids)) {
						string[] sidStrs = TextKit.split (angleSids, ",");
						angles = new Angle[sidStrs.Length];
						int sid = 0;
						for (int i=0; i<sidStrs.Length; i++) {
								sid = int.Parse (sidStrs [i]);
								angles [i] = (Angle)Angle.factory.newSample (sid);
						}
				
						if (angles != null) {
								addType |= ADD_ANGLE;
						}
				}
		
				// Appended after any fixed angles through setAngles.
				if (!string.IsNullOrEmpty (this.randomAngleSids)) {
						int[] ramdomIndex = RandomKit.getRandomNumbers (this.randomAngleSids);
						Angle[] angles = new Angle[ramdomIndex.Length];
						for (int i = 0; i < ramdomIndex.Length; i++) {
								angles [i] = (Angle)Angle.factory.newSample (ramdomIndex [i]);
						}
			
						this.setAngles (angles);
				}
		}
	
	/// <summary>
	/// Returns a fresh array built from effectSids and leaves the fields untouched, or returns null
	/// when effectSids is null or empty.
	/// </summary>
	public ChangeAttributeEffect[] getNormalEffects()
	{
		ChangeAttributeEffect[] effects = null;
		if (!string.IsNullOrEmpty (this.effectSids)) {
			string[] effectInfors = effectSids.Split (RandomKit.SPLIT_ARGS2, StringSplitOptions.None);
			effects = new ChangeAttributeEffect[effectInfors.Length];
			int sid = 0;
			for (int i = 0; i < effectInfors.Length; i++) {
				sid = int.Parse (effectInfors [i]);
				effects [i] = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (sid);
			}
		}
		
		return effects;
	}
	
	/// <summary>
	/// Rolls randomEffectSids again on every call and returns a new array, or null when there is no
	/// spec.
	/// </summary>
	public ChangeAttributeEffect[] getRandomEffects()
	{
		ChangeAttributeEffect[] effects = null;
		
		if (!string.IsNullOrEmpty (this.randomEffectSids)) {
			int[] ramdomIndex = RandomKit.getRandomNumbers (this.randomEffectSids);
			effects = new ChangeAttributeEffect[ramdomIndex.Length];
			for (int i = 0; i < ramdomIndex.Length; i++) {
				effects [i] = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (ramdomIndex [i]);
			}
			
		}
		
		return effects;
	}
	
	
	
	/*
	 * 授予奖励
	 */
	public void award(Player player, int addType)
	{
		// The addType parameter, not the field, is passed to each incr call. Every amount goes
		// through even when it is zero or negative, and the field bitmask plays no part here.
		ManorBases manor = player.getManorBases();
		manor.incrMoney(money, addType);
		manor.incrIron(iron, addType);
		manor.incrWood(wood, addType);
		manor.incrLeather(leather, addType);
		manor.incrFood(food, addType);
		player.incrGinger(ginger);
		player.incrExp(exp, addType);
		player.incrRenownExp(renownExp, addType);
		player.inceSystemGold(gold);
		
		if (props != null) {
			for (int i = 0; i < props.Length; i++) {
				player.getBundle().incrProp(props[i]);
			}
		}
		
		if (effects != null) {
			for (int i = 0; i < effects.Length; i++) {
				player.getManorBases().addEffect(effects[i]);
			}
		}
		
		if (soldiers != null) {
			for (int i = 0; i < soldiers.Length; i++) {
				player.getManorBases().addSoldier(soldiers[i]);
			}
		}
		
		if (angles != null) {
			for (int i = 0; i < angles.Length; i++) {
				// Only angles whose sid passes player.checkRecruitAngle are added to the recruit
				// list; the others are skipped.
				if (player.checkRecruitAngle(angles[i].getSid())) {
					player.addRecruitAngleSid(angles[i].getSid());
				} 
			}
		}
		
	}
	
	/*
	 * 增加奖励
	 */
	public Award addAward(Award award)
	{
		// With nothing to merge, returns this unchanged so the call can still be chained.
		if (award == null) return this;
		
		// Adds the other amount when it is positive or when the sum stays above zero. Otherwise
		// the other amount is dropped: with this.money 10 and award.money -30, the sum -20 fails
		// the test, so money stays 10.
		if (award.money > 0 || this.money + award.money > 0) {
			this.addType |= ADD_MONEY;
			this.money += award.money;
		}
		
		// Uses >= where money uses >: with both exp values at 0, the sum 0 still passes, so
		// ADD_EXP is set and bytesWrite will write a 0. Ginger, wood, leather, renownExp and gold
		// also use >=, while iron and food use > like money.
		if (award.exp > 0 || this.exp + award.exp >= 0) {
			this.addType |= ADD_EXP;
			this.exp += award.exp;
		}
		
		if (award.ginger > 0 || this.ginger + award.ginger >= 0) {
			this.addType |= ADD_GINGER;
			this.ginger += award.ginger;
		}
		
		if (award.iron > 0 || this.iron + award.iron > 0) {
			this.addType |= ADD_IRON;
			this.iron += award.iron;
		}
		
		if (award.wood > 0 || this.wood + award.wood >= 0) {
			this.addType |= ADD_WOOD;
			this.wood += award.wood;
		}
		
		if (award.leather > 0 || this.leather + award.leather >= 0) {
			this.addType |= ADD_LEATHER;
			this.leather += award.leather;
		}
		
		if (award.food > 0 || this.food + award.food > 0) {
			this.addType |= ADD_FOOD;
			this.food += award.food;
		}
		
		
		if (award.renownExp > 0 || this.renownExp + award.renownExp >= 0) {
			this.addType |= ADD_RENOWNEXP;
			this.renownExp += award.renownExp;
		}
		
		if (award.gold > 0 || this.gold + award.gold >= 0) {
			this.addType |= ADD_GOLD;
			this.gold += award.gold;
		}
		
		// The lists are appended through their setters; an empty or null list is skipped, so it
		// sets no flag.
		if (award.props != null && award.props.Length > 0) {
			this.setProps(award.props);
		}
		
		if (award.effects != null && award.effects.Length > 0) {
			this.setEffects(award.effects);
		}
		
		if (award.soldiers != null && award.soldiers.Length > 0) {
			this.setSoldiers(award.soldiers);
		}
		
		if (award.angles != null && award.angles.Length > 0) {
			this.setAngles(award.angles);
		}
		
		return this;
	}

	/// <summary>
	/// The base part goes out first, then addType, then each flagged amount in a fixed order
	/// (money, iron, wood, leather, food, ginger, exp, renownExp, gold), then props, effects,
	/// soldiers and angles. bytesRead depends on this exact order.
	/// </summary>
	public override void bytesWrite (ByteBuffer data)
	{
				base.bytesWrite (data);
		
				data.writeInt (addType);
		
		
				if ((addType & ADD_MONEY) != 0)
						data.writeInt (money);
				if ((addType & ADD_IRON) != 0)
						data.writeInt (iron);
				if ((addType & ADD_WOOD) != 0)
						data.writeInt (wood);
				if ((addType & ADD_LEATHER) != 0)
						data.writeInt (leather);
				if ((addType & ADD_FOOD) != 0)
						data.writeInt (food);
				if ((addType & ADD_GINGER) != 0)
						data.writeInt (ginger);
				if ((addType & ADD_EXP) != 0)
						data.writeInt (exp);
				if ((addType & ADD_RENOWNEXP) != 0)
						data.writeInt (renownExp);

				if ((addType & ADD_GOLD) != 0)
						data.writeInt (gold);
				
				//write props
				if ((addType & ADD_PROPS) != 0) {
						// The count goes out as one byte. Each slot then gets a presence byte: 1
						// followed by the element's own bytes, or 0 for a null slot.
						data.writeByte (props.Length);
						for (int i = 0; i < props.Length; i++) {
								if (props [i] != null) {
										data.writeByte (1);
										props [i].bytesWrite (data);
								} else {
										data.writeByte (0);
								}
						}
				}
				//write effect
				if ((addType & ADD_EFFECT) != 0) {
						data.writeByte (effects.Length);
						for (int i = 0; i < effects.Length; i++) {
								if (effects [i] != null) {
										data.writeByte (1);
										effects [i].bytesWrite (data);
								} else {
										data.writeByte (0);
								}
						}
				}
		
				//write soldiers
				if ((addType & ADD_SOLDIER) != 0) {
						data.writeByte (soldiers.Length);
						for (int i = 0; i < soldiers.Length; i++) {
								if (soldiers [i] != null) {
										data.writeByte (1);
										soldiers [i].bytesWrite (data);
								} else {
										data.writeByte (0);
								}
						}
				}
		
				if ((addType & ADD_ANGLE) != 0) {
						data.writeByte (angles.Length);
						for (int i = 0; i < angles.Length; i++) {
								if (angles [i] != null) {
										data.writeByte (1);
										angles [i].bytesWrite (data);
								} else {
										data.writeByte (0);
								}
						}
				}
		
		}
		
		public Soldier[] getSoldier ()
		{
				return soldiers;
		}
	
		/// <summary>
		/// Mirrors bytesWrite: reads addType, then each flagged value in the same order. Values are
		/// assigned, not added, and fields whose bit is clear keep whatever they held before.
		/// Returns this.
		/// </summary>
		public override System.Object bytesRead (ByteBuffer data)
		{
				addType = data.readInt ();
		
				if ((addType & ADD_MONEY) != 0)
						money = data.readInt ();
				if ((addType & ADD_IRON) != 0)
						iron = data.readInt ();
				if ((addType & ADD_WOOD) != 0)
						wood = data.readInt ();
				if ((addType & ADD_LEATHER) != 0)
						leather = data.readInt ();
				if ((addType & ADD_FOOD) != 0)
						food = data.readInt ();
				if ((addType & ADD_GINGER) != 0)
						ginger = data.readInt ();
				if ((addType & ADD_EXP) != 0)
						exp = data.readInt ();
				if ((addType & ADD_RENOWNEXP) != 0)
						renownExp = data.readInt ();

				if ((addType & ADD_GOLD) != 0)
						gold = data.readInt ();
				
		
				//load props
				if ((addType & ADD_PROPS) != 0) {
						// The count is read as an unsigned byte, so 0 to 255. For each present
						// slot, an unsigned-short sid is read, the element is built through its
						// factory, and its own bytesRead consumes the rest. Absent slots stay
						// null.
						int size = data.readUnsignedByte ();
						props = new Prop[size];
						for (int i = 0; i < props.Length; i++) {
								if (data.readUnsignedByte () != 0) {
										int sid = data.readUnsignedShort ();
										props [i] = (Prop)Prop.factory.newSample (sid);
										props [i].bytesRead (data);
								}
						}
				}
				//load effect
				if ((addType & ADD_EFFECT) != 0) {
						int size = data.readUnsignedByte ();
						effects = new ChangeAttributeEffect[size];
						for (int i = 0; i < effects.Length; i++) {
								if (data.readUnsignedByte () != 0) {
										int sid = data.readUnsignedShort ();
										effects [i] = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample (sid);
										effects [i].bytesRead (data);
								}
						}
				}
		
				//load soldiers
				if ((addType & ADD_SOLDIER) != 0) {
						int size = data.readUnsignedByte ();
						soldiers = new Soldier[size];
						for (int i = 0; i < soldiers.Length; i++) {
								if (data.readUnsignedByte () != 0) {
										int sid = data.readUnsignedShort ();
										soldiers [i] = (Soldier)Soldier.factory.newSample (sid);
										soldiers [i].bytesRead (data);
								}
						}
				}
		
				//load angels
				if ((addType & ADD_ANGLE) != 0) {
						int size = data.readUnsignedByte ();
						angles = new Angle[size];
						for (int i = 0; i < angles.Length; i++) {
								if (data.readUnsignedByte () != 0) {
										int sid = data.readUnsignedShort ();
										angles [i] = (Angle)Angle.factory.newSample (sid);
										angles [i].bytesRead (data);
								}
						}
				}
				return this;
		}
	
	
		/// <summary>
		/// Same append rule as setProps: existing soldiers first, then the new ones; ADD_SOLDIER is
		/// set for any non-null argument.
		/// </summary>
		public void setSoldiers (Soldier[] soldiers)
		{
				if (this.soldiers == null) {
						this.soldiers = soldiers;
				} else {
						Soldier[] tempSoldiers = new Soldier[this.soldiers.Length + soldiers.Length];
						Array.Copy (this.soldiers, 0, tempSoldiers, 0, this.soldiers.Length);
						Array.Copy (soldiers, 0, tempSoldiers, this.soldiers.Length, soldiers.Length);
			
						this.soldiers = tempSoldiers;
				}
		
				if (soldiers != null) {
						this.addType |= ADD_SOLDIER;
				}
		}
	
		/// <summary>
		/// Same append rule for angles, setting ADD_ANGLE for any non-null argument.
		/// </summary>
		public void setAngles (Angle[] angles)
		{
				if (this.angles == null) {
						this.angles = angles;
				} else {
						Angle[] tempAngles = new Angle[this.angles.Length + angles.Length];
						Array.Copy (this.angles, 0, tempAngles, 0, this.angles.Length);
						Array.Copy (angles, 0, tempAngles, this.angles.Length, angles.Length);
			
						this.angles = tempAngles;
				}
		
				if (angles != null) {
						this.addType |= ADD_ANGLE;
				}
		}
	
		public Angle[] getAngles ()
		{
				return angles;
		}
	
		/// <summary>
		/// Merges duplicate sids by summing their counts. temp keeps each sid at the index where it
		/// first appears, and t keeps the running total. For example, sids [5,7,5] with counts
		/// [2,1,3] give temp [5,7,0] and t [5,1,0]. Zero in temp marks a slot that was merged away
		/// or was null, and such slots are skipped when building the text.
		/// </summary>
		public string getPropsString ()
		{
				string s = null;
				if (this.props != null) {
						int size = this.props.Length;
						int[] temp = new int[size];
						int[] t = new int[size];
						bool isNew = true;
						for (int i = 0; i < size; i++) {
								if (this.props [i] != null) {
										isNew = true;
										for (int j = 0; j < i; j++) {
												if (temp [j] == this.props [i].getSid ()) {
														t [j] += this.props [i].getNums ();
														isNew = false;
														break;
												}
										}
										if (isNew) {
												temp [i] = this.props [i].getSid ();
												t [i] = this.props [i].getNums ();
										}
								}
						}
			
						for (int i = 0; i < size; i++) {
								if (temp [i] != 0) {
										// The first entry puts '*' between name and count, while
										// later entries use ':'.
										if (i == 0) {
												s = this.props [i].getName () + "*[118c0a]" + t [i] + "[-]";
										} else {
												s = s + "," + this.props [i].getName () + ":[118c0a]" + t [i] + "[-]";
										}
								}
						}
						return s;
				}
				return s;
		}
		/// <summary>
		/// Joins every positive amount, each labelled by Translator.trans, then the merged props
		/// text, soldier names with counts, and angle names, all separated by commas. Returns null
		/// when nothing qualifies.
		/// </summary>
		public string toString ()
		{
				string s = null;
				if (this.money > 0) {
						s = Translator.trans ("money") + ":[118c0a]" + this.money + "[-]";
				}
		
				if (this.iron > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("iron") + ":[118c0a]" + this.iron + "[-]";
						} else {
								s = Translator.trans ("iron") + ":[118c0a]" + this.iron + "[-]";
						}
			
				}
		
				if (this.wood > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("wood") + ":[118c0a]" + this.wood + "[-]";
						} else {
								s = Translator.trans ("wood") + ":[118c0a]" + this.wood + "[-]";
						}
			
				}
		
				if (this.leather > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("leather") + ":[118c0a]" + leather + "[-]";
						} else {
								s = Translator.trans ("leather") + ":[118c0a]" + leather + "[-]";
						}
			
				}
		
				if (this.food > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("food") + ":[118c0a]" + this.food + "[-]";
						} else {
								s = Translator.trans ("food") + ":[118c0a]" + this.food + "[-]";
						}
			
				}
		
				if (this.ginger > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("vigor") + ":[118c0a]" + ginger + "[-]";
						} else {
								s = Translator.trans ("vigor") + ":[118c0a]" + ginger + "[-]";
						}
			
				}
		
		
				if (this.exp > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("exp") + "[118c0a]" + this.exp + "[-]";
						} else {
								s = Translator.trans ("exp") + ":[118c0a]" + this.exp + "[-]";
						}
			
				}
		
				if (this.renownExp > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("renown") + "[118c0a]" + this.renownExp + "[-]";
						} else {
								s = Translator.trans ("renown") + ":[118c0a]" + this.renownExp + "[-]";
						}
			
				}

				if (this.gold > 0) {
						if (s != null) {
								s = s + "," + Translator.trans ("gold") + "[118c0a]" + this.gold + "[-]";
						} else {
								s = Translator.trans ("gold") + ":[118c0a]" + this.gold + "[-]";
						}
			
				}
		
				if (props != null) {
						string props = getPropsString ();
						if (props != null) {
								if (s != null) {
										s = s + "," + props;
								} else {
										s = props;
								}
						}
				}
		
		
				if (soldiers != null) {
						int ssize = soldiers.Length;
						for (int i = 0; i < ssize; i++) {
								if (soldiers [i] != null) {
										// Only slot 0 may start the string; later slots always
										// prepend a comma.
										if (i == 0) {
												if (s != null) {
														s = s + "," + soldiers [i].getName () + ":[118c0a]" + soldiers [i].getNums () + "[-]";
												} else {
														s = soldiers [i].getName () + ":[118c0a]" + soldiers [i].getNums () + "[-]";
												}
										} else {
												s = s + "," + soldiers [i].getName () + ":[118c0a]" + soldiers [i].getNums () + "[-]";
										}
								}
						}
				}
		
				if (angles != null) {
						int size = angles.Length;
						for (int i = 0; i < size; i++) {
								if (angles [i] != null) {
										if (i == 0) {
												if (s != null) {
														s = s + "," + angles [i].getName ();
												} else {
														s = angles [i].getName ();
												}
										} else {
												s = s + "," + angles [i].getName ();
										}
								}
						}
				}
		
				return s;
		}
	
}
