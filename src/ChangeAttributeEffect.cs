/*
 * Holds one attribute-changing effect's settings and current level, turns that level into an
 * effect value, and decides whether the effect applies to a given combat situation. getValue and
 * getNextValue add a base value to either a per-level table entry or a linear per-level factor,
 * and getDesc puts that value into the describe text. The two checkUse overloads split effects
 * into active and passive ones by whether enemySoldierTypes is set. Only the level is serialized,
 * and combine keeps the higher of two levels.
 */
using UnityEngine;

public class ChangeAttributeEffect : Sample {
	// 属性类型常量
	public static readonly int LIFE = 1;// 生命
	public static readonly int ATTACK = 2;// 攻击
	public static readonly int DEFENSE = 3;// 防御
	public static readonly int HIT = 4;// 命中
	public static readonly int DODGE = 5;// 闪躲
	public static readonly int CRITICALSTRIKE = 6;// 暴击
	public static readonly int TOUGHNESS = 7;// 韧性
	public static readonly int ADD_HURT = 8;// 伤害加成
	public static readonly int REDUCE_HURT = 9;// 伤害减免

	public static readonly int MONEY_INCR = 10;// 金币产量
	public static readonly int IRON_INCR = 11; // 铁矿加成
	public static readonly int WOOD_INCR = 12;// 木头加成
	public static readonly int LEATHER_INCR = 13;// 皮革加成
	public static readonly int FOOD_INCR = 14;// 粮食加成
	public static readonly int RESOUCE_INCR = 15;// 资源产量加成
	public static readonly int SPEED_INCR = 16; // 采集速度
	public static readonly int SPEED_BUILD_DECR = 17; // 建设速度
	public static readonly int SOLDIER_RECRUIT_DECR = 18; // 城堡征兵

	// 加成类型
	public static readonly int PERCENT = 1;// 百分比
	public static readonly int ABSOLUTE = 2;// 绝对值
	// 效果类型
	public static readonly int EFFECTKEJI = 1;
	public static readonly int EFFECTTALENT = 2;
	public static readonly int EFFECTUNION = 3;

	public static SampleFactory factory = new SampleFactory();

	private string name;
	// 等级
	private int level;
	// 效果值为概率和时候代表概率,为攻击和防御时代表百分比,为暴击时表示暴击倍数.生命时为绝对值
	// 刷新概率类技能无效果值读取valueFactor
	private double effectValue;
	// 效果系数技能的等级效果[1-10]
	private double[] effectValues;
	/// <summary>
	/// Per-level multiplier used only when effectValues is null or empty: factor 0.5 at level 4
	/// adds 2.0 to effectValue.
	/// </summary>
	private double effectFacotry;
	// 属性类型
	private int attributeType;
	// 兵种,为0时包含所有兵种
	private int soldierType;
	// 生产等级时间
	private int[] produceTimes;
	// 各级所声生消耗
	private int[][] produceConsumes;

	private string style;
	private string describe;
	// 加成类型:1.百分比,2.绝对值
	private int addType;
	// 战场类型
	private int fightType;
	// 位置
	private int indexType;

	// 是否是联盟战类型效果
	private bool unionEffect;
	// 效果类型
	private int effectType;

	// 是否需要自己兵种 招募部队等成功是需要判断自己生产设施中的兵种,
	private bool appendSoldier = true;

	// 被动技能关联兵种
	private int[] enemySoldierTypes;

	// 士兵品质
	private int quality;

	public ChangeAttributeEffect() {
	}
	
	public string getName() {
		return name;
	}

	public bool isUnionEffect() {
		return unionEffect;
	}

	public int getEffectType() {
		return effectType;
	}

	public string getDesc() {
		string desc = null;
		// Percent effects format the value with StringKit.PERCENT_FORMAT1; any other addType
		// truncates it to int, so 2.9 shows as 2.
		if (addType == PERCENT) {
			desc = TextKit.replaceAll(describe, "%$1%", getValue().ToString(
				StringKit.PERCENT_FORMAT1));
		} else {
			desc = TextKit.replaceAll(describe, "%$1%",
				((int) getValue()).ToString());
		}
		return desc;
	}

	public string getStyle() {
		return style;
	}

	public int[] getProduceConsumes() {
		// Levels past the table reuse the last row, whereas getProduceTime returns 0 past its
		// table.
		if (level >= produceConsumes.Length) {
			return produceConsumes[produceConsumes.Length - 1];
		}
		return produceConsumes[level];
	}

	public int getProduceTime() {
		if (level >= produceTimes.Length) {
			return 0;
		}
		return produceTimes[level];
	}

	public bool isAppendSoldier() {
		return appendSoldier;
	}

	public int getLevel() {
		return level;
	}

	public void setLevel(int level) {
		this.level = level;
	}

	public int getAttributeType() {
		return attributeType;
	}

	public double getValue() {
		double v2 = 0;
		// Without a table the value grows linearly: effectValue 1, factor 0.5 and level 3 give 1 +
		// 1.5 = 2.5. With a five-entry table and level 7, level is rewritten to 4 and entry 4 is
		// used, so reading the value can change getLevel.
		if (effectValues == null || effectValues.Length < 1) {
			v2 = effectFacotry * this.level;
		} else {
			if (this.level >= effectValues.Length) {
				// 有可能是属性改变而造成level>size的情况,应该采取与改变前等级相同的校准方式
				this.level = effectValues.Length - 1;
			}
			v2 = effectValues[this.level];
		}
		return effectValue + v2;
	}

	public bool isPassive() {
		return (enemySoldierTypes != null);
	}

	/// <summary>
	/// Same rule as getValue but for level + 1; the table path reads index level + 1, capped at
	/// the last entry of the table.
	/// </summary>
	public double getNextValue() {
		double v2 = 0;
		if (effectValues == null || effectValues.Length < 1) {
			v2 = effectFacotry * (this.level + 1);
		} else {
			// The clamp is written back into level just as in getValue; at the last table entry
			// the next value equals the current one.
			if (this.level >= effectValues.Length) {
				this.level = effectValues.Length - 1;
			}
			v2 = effectValues[Mathf.Min(this.level + 1, effectValues.Length - 1)];
		}
		return effectValue + v2;
	}

	public bool checkUse(int attributeType, int soldierType, int fightType,
		int indexType, int addType, int quality) {
		// Only active effects, those without enemySoldierTypes, pass here. A zero fightType,
		// soldierType, quality or indexType on this effect matches anything; fightType is a bit
		// mask, so an effect with 6 matches fight type 2 or 4 but not 1.
		if (isPassive()) {
			return false;
		}
		if (this.addType != addType) {
			return false;
		}
		if (this.fightType != 0 && (this.fightType & fightType) == 0) {
			return false;
		}
		if (this.soldierType != 0 && this.soldierType != soldierType) {
			return false;
		}
		if (this.quality != 0 && this.quality != quality) {
			return false;
		}
		if (this.indexType != 0 && this.indexType != indexType) {
			return false;
		}
		return this.attributeType == attributeType;
	}

	public bool checkUse(int attributeType, int soldierType, int fightType,
		int indexType, int addType, int enemySoldierType, int quality) {
		// Passive counterpart with the same wildcard and mask rules, but without the indexType
		// check, and enemySoldierType must also appear in enemySoldierTypes.
		if (!isPassive()) {
			return false;
		}
		if (this.addType != addType) {
			return false;
		}
		if (this.fightType != 0 && (this.fightType & fightType) == 0) {
			return false;
		}
		if (this.soldierType != 0 && this.soldierType != soldierType) {
			return false;
		}
		if (this.quality != 0 && this.quality != quality) {
			return false;
		}
		if (this.attributeType != attributeType) {
			return false;
		}
		return checkPassive(enemySoldierType);
	}

	/// <summary>
	/// Linear scan that needs a non-null enemySoldierTypes; inside checkUse, isPassive has already
	/// ensured that.
	/// </summary>
	public bool checkPassive(int enemySoldierType) {
		for (int i = 0; i < enemySoldierTypes.Length; i++) {
			if (enemySoldierTypes[i] == enemySoldierType) {
				return true;
			}
		}
		return false;
	}

	public int getAddType() {
		return addType;
	}

	/// <summary>
	/// Merges a duplicate effect by keeping the higher level; all other fields of the given effect
	/// are ignored.
	/// </summary>
	public void combine(ChangeAttributeEffect effect) {
		if (this.level < effect.getLevel()) {
			this.level = effect.getLevel();
		}
	}

	public override void bytesWrite(ByteBuffer data) {
		base.bytesWrite(data);
		// Only level follows the base data, as one byte; bytesRead restores just that byte as an
		// unsigned value and does not call base.bytesRead.
		data.writeByte(level);
	}

	public override object bytesRead(ByteBuffer data) {
		level = data.readUnsignedByte();
		return this;
	}

	public override string ToString() {
		// Calls getValue, so printing the effect can clamp level as described there.
		return base.ToString() + "[attributeType=" + attributeType
				+ ",soldierType=" + soldierType + ", effectValue="
				+ getValue() + "] ";
	}
}
