/*
 * Replays a battle between two fighter containers from a serialized snapshot. bytesRead restores
 * the fight type, the random seed, both sides and the names. startFight then reports the starting
 * state to the current scene and runs rounds until one side has no living fighters or MAX_ROUND is
 * passed. Within each round, left and right fighters act in turn in slot order. In randomly chosen
 * rounds, one camp adds a combined fire volley. Progress and the end of the fight reach the scene
 * through SceneManager change calls carrying the status constants.
 */
using System;

public class FightScene {
	// fightScene 状态
	public const int BATTLE_OVER = 7;
	public const int FIGHT_OVER_NOTHING = 6;
	public const int FIGHT_OVER_LOSE = 5;
	public const int FIGHT_OVER_WIN = 4;
	public const int FIGHTER_STYLE_UPDATE = 3; // 只是更新士兵的攻防血
	public const int FIGHTER_UPDATE_UP = 2; // 刷新战斗画面
	public const int FIGHTER_INIT = 2; // 初始化战斗界面
	public const int FIGHTING = 1;
	public const int FIGHT_OVER = 0;

	// 战斗类型
	public static readonly int NORMAL = 1; // 普通战斗
	public static readonly int BASE = 2; // 据点战斗
	public static readonly int CASTLE = 4; // 领主战斗
	public static readonly int MANORBASES = 8; // 领主据点战
	public static readonly int BOSSBATTLE = 16; // 打Boss
	public static readonly int ARENA = 32; // 竞技场
	public static readonly int LONG = 64; //本次战斗时间过长.计算战报用
	// 开火类型 
	public static readonly int ATTACK = 1;
	public static readonly int DEFEND = 2;
	public static int MAX_ROUND = 20;
	public static bool isAthletics = true;//最后一回合竞技场 is true
	
	public static  bool isLog;// 是否打印Log
	public static bool isReported = false;// 是否汇报战斗
	public static double[] WOUNDEDS;
	public static int[] KILLROUNDS;

	// 开火时间,% 概率每回合开火
	public static int[] fireSeedsForRound;
	// 开火阵营, 100 % 率
	public static string[] fireSeedsForCamp;
	// 开火位置% 概率,只判断开火阵营的第N个.
	public static string[][] fireIndexSeeds;

	private int id;
	private int type;
	private int round;
	private string leftName;
	private string rightName;

	private int starLevelLeft;
	private int starLevelRight;

	private string winnerName;

	private int[] leftAngleSids;
	private int[] rightAngleSids;

	// 开火 
	private bool isFire;
	/// <summary>
	/// Slot in the firing camp whose attack triggers the volley; it stays -1 until the first fire
	/// round and is only read while isFire is set.
	/// </summary>
	private int fireIndex = -1;

	private int fireCamp;

	FighterComparator fighterComparator = new FighterComparator();
	RandomYK rd = new RandomYK();
	FighterContainer leftContainer = new FighterContainer();
	FighterContainer rightContainer = new FighterContainer();

	public FightScene() {
	}


	/// <summary>
	/// isReported is static, so once it is set every scene returns FIGHT_OVER_NOTHING. Otherwise
	/// win or lose comes from comparing the local player's name with winnerName as read in
	/// bytesRead.
	/// </summary>
	public int getResult() {
		if (isReported) {
			return FIGHT_OVER_NOTHING;
		}
		if (Player.self.getName().Equals(winnerName)) {
			return FIGHT_OVER_WIN;
		} else {
			return FIGHT_OVER_LOSE;
		}
	}

	public string getAttackName() {
		return leftName;
	}

	public string getDefenseName() {
		return rightName;
	}

	public static void log(string message) {
		if (isLog) {
			Log.info(message);
		}
	}

	public RandomYK getRandom() {
		return rd;
	}

	public int getType() {
		return type;
	}

	public void addLeftFighter(Fighter fighter, int location) {
		// Null fighters still go to the container at location; only non-null ones are bound to
		// this scene. Left fighters take location as their id, and fireAttack adds 6 to right-side
		// ids to tell the sides apart.
		if (fighter != null) {
			fighter.setFightScene(this);
			fighter.setId(location); // 靠后的客户端使用所以生成在靠前的全局id
		}
		leftContainer.addFighter(fighter, location);
	}

	public void addRightFighter(Fighter fighter, int location) {
		if (fighter != null) {
			fighter.setFightScene(this);
		}
		rightContainer.addFighter(fighter, location);
	}

	public FighterContainer getLeftFighterContainer() {
		return leftContainer;
	}

	public FighterContainer getRightFighterContainer() {
		return rightContainer;
	}

	public int getRound() {
		return round;
	}

	public int getStarLevelLeft() {
		return starLevelLeft;
	}

	public int getStarLevelRight() {
		return starLevelRight;
	}

	public string getWinnerName() {
		return winnerName;
	}

	public void startFight() {
		Fighter[] fighters = leftContainer.getFighters();
		// Twelve entries: left fighters fill indexes 0 to 5 and right fighters i + 6, so neither
		// container may hold more than six fighters here.
		long[] lifes = new long[12];
		int[] lifeBases = new int[12];
		string[] styles = new string[12];
		for (int i = 0; i < fighters.Length; i++) {
			if (fighters[i] != null) {
				fighters[i].setFightScene(this);
				lifes[i] = fighters[i].getLife();
				// The style is sent as "style:1" for an NPC and "style:0" otherwise.
				styles[i] = fighters[i].getStyle() + ":" + (fighters[i].getIsNpc() ? "1" : "0");
				lifeBases[i] = (int) fighters[i].getLifeBase();
			}
		}
		fighters = rightContainer.getFighters();
		for (int i = 0; i < fighters.Length; i++) {
			if (fighters[i] != null) {
				fighters[i].setFightScene(this);
				lifes[i + 6] = fighters[i].getLife();
				styles[i + 6] = fighters[i].getStyle() + ":" + (fighters[i].getIsNpc() ? "1" : "0");
				lifeBases[i + 6] = (int) fighters[i].getLifeBase();
			}
		}
		SceneManager.instance.getScene().change(this, FIGHTER_INIT, lifes,
			styles, lifeBases);
		// Each call plays one full round; the loop ends on the round limit or when a side is wiped
		// out.
		while (startRound()) {
		}
		fightOver();
	}

	// 火矩开火,所有开火的伤害累计到被攻击的敌人身上
	public int fireAttack(FighterContainer attackContainer, Fighter defenseFighter) {
		// Every living fighter of attackContainer adds its fire damage to total and writes its own
		// share into hurtArray at position j. Both arrays are sized by getLiveSize, so that count
		// must match the non-dead fighters found below.
		int size = attackContainer.getLiveSize();
		object[] values = new object[6];
		// 参加开火的位置列表
		int[] array = new int[size];
		int[] defId = new int[1];
		long[] Hurt = new long[1];
		// 参加开火的伤害值
		int[] hurtArray = new int[size];
		Fighter[] fighters = attackContainer.getFighters();
		int j = 0;
		int total = 0;
		for (int i = 0; i < fighters.Length; i++) {
			if (fighters[i] != null && !fighters[i].isDead()) {
				if (leftContainer == attackContainer) {
					array[j] = fighters[i].getId();
				} else {
					// Right-side ids are shifted by 6 for the scene, so right slot 2 is reported
					// as 8.
					array[j] = fighters[i].getId() + 6;
				}
				total += fighters[i].fireAttactHurt(defenseFighter, hurtArray, j);
				j++;
			}
		}
		// The scene receives attacker ids, defender id, total damage, per-attacker damage and the
		// defender's base life. The total is only returned here; the caller applies it with
		// decrLife.
		values[0] = 0;
		values[1] = array;
		if (leftContainer == attackContainer) {
			defId[0] = defenseFighter.getId() + 6;
		} else {
			defId[0] = defenseFighter.getId();
		}
		values[2] = defId;
		Hurt[0] = total;
		values[3] = Hurt;
		values[4] = hurtArray;
		int[] defLife = new int[1];
		defLife[0] = (int) defenseFighter.getLifeBase();
		values[5] = defLife;
		SceneManager.instance.getScene().change(this, FIGHTING, values, null, round);
		return total;
	}

	bool startRound() {
		// The counter rises before the check: with MAX_ROUND 20, rounds 1 to 20 play and the 21st
		// call returns false, leaving round at 21.
		round++;
		log("...... round start round=" + round);
		if (round > MAX_ROUND) {
			log("...... round is max round=" + round + " maxRound=" + MAX_ROUND);
			return false;
		}
		Fighter[] left = leftContainer.getFighters();
		Fighter[] right = rightContainer.getFighters();
		int l = 0;
		int r = 0;
		// 随机开火回合
		isFire = rd.randomValue(1, 101) <= fireSeedsForRound[type];
		if (isFire) {
			// 随机开火阵营
			fireCamp = RandomKit.getRandomNumber(fireSeedsForCamp[type], rd);
			fireIndex = RandomKit.getRandomNumber(
				fireIndexSeeds[fireCamp][type], rd);
		}
		// Each pass lets the next living left fighter after l act, then the next living right one
		// after r. A fighter therefore acts at most once per round, and a side that runs out of
		// living fighters just skips its turn.
		for (int i = 0; i < FighterContainer.MAX_NUMBER; i++) {
			for (int j = l; j < left.Length; j++) {
				object[][] result = null;
				if (left[j] == null || left[j].isDead()) {
					continue;
				}
				l = j + 1;
				result = left[j].attack(leftContainer, rightContainer);
				// attack returns rows of target and damage; the damage is applied here, and null
				// targets are skipped.
				if (result != null) {
					for (int k = 0; k < result.Length; k++) {
						if (result[k][0] != null) {
							((Fighter) result[k][0]).decrLife((int) result[k][1]);
						}
					}
				}
				// In a left fire round, after the fighter in slot fireIndex attacks, the last
				// target in its result that is still alive takes the whole left side's combined
				// fire damage.
				if (isFire && fireCamp == ATTACK && j == fireIndex && result != null) {
					Fighter fighter = null;
					for (int k = 0; k < result.Length; k++) {
						if (result[k][0] != null && !((Fighter) result[k][0]).isDead()) {
							fighter = ((Fighter) result[k][0]);
						}
					}
					if (fighter != null) {
						int fhd = fireAttack(leftContainer, fighter);
						fighter.decrLife(fhd);
					}
				}
				break;
			}
			for (int j = r; j < right.Length; j++) {
				object[][] result = null;
				if (right[j] == null || right[j].isDead()) {
					continue;
				}
				r = j + 1;
				result = right[j].attack(rightContainer, leftContainer);
				if (result != null) {
					for (int k = 0; k < result.Length; k++) {
						if (result[k][0] != null) {
							((Fighter) result[k][0]).decrLife((int) result[k][1]);
						}
					}
				}
				// Same volley rule for the right side when DEFEND was drawn.
				if (isFire && fireCamp == DEFEND && j == fireIndex && result != null) {
					Fighter fighter = null;
					for (int k = 0; k < result.Length; k++) {
						if (result[k][0] != null && !((Fighter) result[k][0]).isDead()) {
							fighter = ((Fighter) result[k][0]);
						}
					}
					if (fighter != null) {
						int fhd = fireAttack(rightContainer, fighter);
						fighter.decrLife(fhd);
					}
				}
				break;
			}
			// Stops as soon as either side has no living fighters, which also skips the fire reset
			// below.
			if (leftContainer.getLiveSize() <= 0 || rightContainer.getLiveSize() <= 0) {
				return false;
			}
		}
		// Cleared so the next round rolls again for fire.
		isFire = false;
		fireCamp = 0;
		return true;
	}

	void fightOver() {
		SceneManager.instance.getScene().change(this, FIGHT_OVER, new object(), null, null);
		log("。。。。。。。。。。。Fight over round=" + round + " winnerName=" + winnerName);
	}

	/// <summary>
	/// Field order must match bytesWrite exactly. Each angle list is a one-byte count followed by
	/// unsigned shorts, so it holds at most 255 ids. A null list is written as count 0 and reads
	/// back as an empty array.
	/// </summary>
	public object bytesRead(ByteBuffer data) {
		this.type = data.readUnsignedByte();
		this.rd.setSeed(data.readInt());
		this.leftContainer.bytesRead(data);
		this.rightContainer.bytesRead(data);
		this.leftName = data.readUTF();
		this.rightName = data.readUTF();
		this.starLevelLeft = data.readUnsignedByte();
		this.starLevelRight = data.readUnsignedByte();
		this.winnerName = data.readUTF();
		int size = data.readUnsignedByte();
		this.leftAngleSids = new int[size];
		for (int i = 0; i < leftAngleSids.Length; i++) {
			this.leftAngleSids[i] = data.readUnsignedShort();
		}
		size = data.readUnsignedByte();
		this.rightAngleSids = new int[size];
		for (int i = 0; i < rightAngleSids.Length; i++) {
			this.rightAngleSids[i] = data.readUnsignedShort();
		}
		return this;
	}

	public void bytesWrite(ByteBuffer data) {
		data.writeByte(type);
		data.writeInt(rd.getSeed());
		leftContainer.bytesWrite(data);
		rightContainer.bytesWrite(data);
		data.writeUTF(leftName);
		data.writeUTF(rightName);
		data.writeByte(starLevelLeft);
		data.writeByte(starLevelRight);
		data.writeUTF(winnerName);
		if (leftAngleSids == null) {
			data.writeByte(0);
		} else {
			data.writeByte(leftAngleSids.Length);
			for (int i = 0; i < leftAngleSids.Length; i++) {
				data.writeShort(leftAngleSids[i]);
			}
		}
		if (rightAngleSids == null) {
			data.writeByte(0);
		} else {
			data.writeByte(rightAngleSids.Length);
			for (int i = 0; i < rightAngleSids.Length; i++) {
				data.writeShort(rightAngleSids[i]);
			}
		}
	}

	public int[] getLeftAngles() {
		return leftAngleSids;
	}

	public int[] getRightAngles() {
		return rightAngleSids;
	}
}
