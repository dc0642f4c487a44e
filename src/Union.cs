/// <summary>
/// A union (guild) as the server sends it: bytesSimpleRead for list rows, bytesRead for the player's own union.
/// </summary>
public class Union
{
	/// <summary>
	/// Money to create a union; the server sends it (UnionPortDef.GET_CREATENEED).
	/// </summary>
	public static int CREATECOSTMONEY;

	public static int MAX_NAME_LENGTH = 8;

	public static int MAX_DECLARATION = 100;

	public static int MAX_VICESIZE = 2;

	/// <summary>
	/// UPLEVEL_CONSUMES[level] = {0, money, iron, wood, leather, food} to raise the union from that level; set from config.
	/// </summary>
	public static int[][] UPLEVEL_CONSUMES;

	private long id;
	private string name;
	private int level;
	private int ranking;
	private string leaderName;
	private int memberSize;
	private int memberMaxSize;
	private string declaration;
	private long chairmanId;
	private long[] viceChairmanIds = new long[0];
	private int shiQi;
	private int commanderValue;
	private int maxArmyNum;
	private int levelTime;
	/// <summary>
	/// Indexes 1..5: money, iron, wood, leather, food (as in upgrade cost arrays); 0 unused.
	/// </summary>
	private int[] resources = new int[6];
	private MemberBox memberBox = new MemberBox();
	private ApplyBox applyBox = new ApplyBox();
	private RecordBox recordBox = new RecordBox();
	private EffectBox effectBox = new EffectBox();
	private UnionQueue queue = new UnionQueue();
	public CastleBox castleBox = new CastleBox();
	private LongTrials longTrials = new LongTrials();
	private Soldier[] soldiers = new Soldier[0];

	/// <summary>
	/// Props the union holds for allocation to members, parallel arrays (bytesReadProp).
	/// </summary>
	public int[] propSids = new int[0];
	public int[] propNums = new int[0];

	public Union()
	{
		queue.setSource(this);
	}

	public long getId() { return id; }
	public string getName() { return name; }
	public int getLevel() { return level; }
	public void setLevel(int level) { this.level = level; }
	public int getRanking() { return ranking; }
	public string getLeaderName() { return leaderName; }
	public int getMemberSize() { return memberSize; }
	public int getMemberMaxSize() { return memberMaxSize; }
	public string getDeclaration() { return declaration; }
	public int getShiQi() { return shiQi; }
	public int getCommanderValue() { return commanderValue; }
	public int getMaxArmyNum() { return maxArmyNum; }
	/// <summary>
	/// Seconds that raising the union's level takes.
	/// </summary>
	public int getLevelTime() { return levelTime; }
	public int[] getResources() { return resources; }
	public MemberBox getMemberBox() { return memberBox; }
	public ApplyBox getApplyBox() { return applyBox; }
	public RecordBox getRecordBox() { return recordBox; }
	public EffectBox getEffectBox() { return effectBox; }
	public UnionQueue getQueue() { return queue; }
	public LongTrials getLongTrials() { return longTrials; }
	public Soldier[] getSoldiers() { return soldiers; }

	public bool isChairman(Player player)
	{
		return isChairman(player.getPid());
	}

	public bool isChairman(long pid)
	{
		return pid == chairmanId;
	}

	public bool isViceChairman(Player player)
	{
		return isViceChairman(player.getPid());
	}

	public bool isViceChairman(long pid)
	{
		for (int i = 0; i < viceChairmanIds.Length; i++)
		{
			if (viceChairmanIds[i] == pid)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 0 ok, 1 name empty or longer than MAX_NAME_LENGTH, 2 name holds a forbidden word, 3 already in a union, 4 short of CREATECOSTMONEY.
	/// </summary>
	public static int checkCreate(string name, Player player, TextValidity textValidity)
	{
		if (string.IsNullOrEmpty(name) || name.Length > MAX_NAME_LENGTH)
		{
			return 1;
		}
		if (KeyWordKit.isKeyWords(name) != null)
		{
			return 2;
		}
		if (player.getManorBases().getUnion() != null)
		{
			return 3;
		}
		if (!player.getManorBases().checkDecrMoney(CREATECOSTMONEY))
		{
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// 0 ok, 1 forbidden word, 2 longer than MAX_DECLARATION.
	/// </summary>
	public int checkUpdateDeclaration(TextValidity textValidity, string text)
	{
		if (text != null && KeyWordKit.isKeyWords(text) != null)
		{
			return 1;
		}
		if (text != null && text.Length > MAX_DECLARATION)
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// 0 ok, 1 player is not the chairman, 2 not a member, 3 already chairman or vice, 4 MAX_VICESIZE reached.
	/// </summary>
	public int checkAddViceChairman(long pid, string name, Player player)
	{
		if (!isChairman(player))
		{
			return 1;
		}
		if (memberBox.getMember(name, pid) == null)
		{
			return 2;
		}
		if (isChairman(pid) || isViceChairman(pid))
		{
			return 3;
		}
		if (viceChairmanIds.Length >= MAX_VICESIZE)
		{
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// 0 ok, 1 player is not the chairman, 2 pid is not a vice chairman.
	/// </summary>
	public int checkRemoveViceChairman(long pid, string name, Player player)
	{
		if (!isChairman(player))
		{
			return 1;
		}
		if (!isViceChairman(pid))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// 0 ok, 1 player is neither chairman nor vice, 2 already researching it, 3 next level above the union level, 4 short of resources.
	/// </summary>
	public int checkUpEffectLevel(int effectSid, Player player)
	{
		if (!isChairman(player) && !isViceChairman(player))
		{
			return 1;
		}
		if (queue.getTechnologyTask(effectSid) != null)
		{
			return 2;
		}
		ChangeAttributeEffect effect = effectBox.getEffect(effectSid);
		if (effect == null)
		{
			effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.getSample(effectSid);
		}
		if (effect.getLevel() + 1 > level)
		{
			return 3;
		}
		int[] need = effect.getProduceConsumes();
		for (int i = 1; i < resources.Length && i < need.Length; i++)
		{
			if (need[i] > resources[i])
			{
				return 4;
			}
		}
		return 0;
	}

	/// <summary>
	/// Lowers the held count of prop sid by nums, not below 0.
	/// </summary>
	public void decrProp(int sid, int nums)
	{
		for (int i = 0; i < propSids.Length; i++)
		{
			if (propSids[i] == sid)
			{
				propNums[i] = propNums[i] > nums ? propNums[i] - nums : 0;
				return;
			}
		}
	}

	public Soldier getSoldier(int sid)
	{
		for (int i = 0; i < soldiers.Length; i++)
		{
			if (soldiers[i] != null && soldiers[i].getSid() == sid)
			{
				return soldiers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Donated troops join the entry of the same sid, else fill a new slot.
	/// </summary>
	public void addSoldier(Soldier soldier)
	{
		Soldier old = getSoldier(soldier.getSid());
		if (old != null)
		{
			old.combine(soldier);
			return;
		}
		Soldier[] array = new Soldier[soldiers.Length + 1];
		System.Array.Copy(soldiers, array, soldiers.Length);
		array[soldiers.Length] = soldier;
		soldiers = array;
	}

	/// <summary>
	/// An army back from a union fight returns its troops.
	/// </summary>
	public void incrSoldier(Army army)
	{
		int[] sids = army.getSoldierSids();
		int[] nums = army.getSoldierNums();
		for (int i = 0; sids != null && nums != null && i < sids.Length; i++)
		{
			Soldier soldier = sids[i] == 0 ? null : getSoldier(sids[i]);
			if (soldier != null)
			{
				soldier.incrNums(nums[i]);
			}
		}
	}

	public void reduceSoldier(Army army)
	{
		int[] sids = army.getSoldierSids();
		int[] nums = army.getSoldierNums();
		for (int i = 0; sids != null && nums != null && i < sids.Length; i++)
		{
			Soldier soldier = sids[i] == 0 ? null : getSoldier(sids[i]);
			if (soldier != null)
			{
				soldier.reduceNums(nums[i]);
			}
		}
	}

	/// <summary>
	/// Fills an empty army slot by slot with the union troop type that has most left, each slot up to the commander value;
	/// a given army is returned unchanged. Null when the union has no troops.
	/// </summary>
	public Army autoArmy(Army army)
	{
		if (army != null && !army.isNull())
		{
			return army;
		}
		int[] left = new int[soldiers.Length];
		for (int i = 0; i < soldiers.Length; i++)
		{
			left[i] = soldiers[i] == null ? 0 : soldiers[i].getNums();
		}
		int[] sids = new int[ManorBases.ARMY_SOLDIER_LENGTH];
		int[] nums = new int[ManorBases.ARMY_SOLDIER_LENGTH];
		bool any = false;
		for (int k = 0; k < sids.Length; k++)
		{
			int best = -1;
			for (int i = 0; i < left.Length; i++)
			{
				if (left[i] > 0 && (best < 0 || left[i] > left[best]))
				{
					best = i;
				}
			}
			if (best < 0)
			{
				break;
			}
			int count = left[best] < commanderValue ? left[best] : commanderValue;
			if (count <= 0)
			{
				break;
			}
			sids[k] = soldiers[best].getSid();
			nums[k] = count;
			left[best] -= count;
			any = true;
		}
		if (!any)
		{
			return null;
		}
		army = new Army();
		army.setSoldierSids(sids);
		army.setSoldierNums(nums);
		return army;
	}

	/// <summary>
	/// List row: long id, utf name, ubyte level, int ranking, utf leaderName, ushort memberSize, ushort memberMaxSize, utf declaration.
	/// </summary>
	public object bytesSimpleRead(ByteBuffer data)
	{
		id = data.readLong();
		name = data.readUTF();
		level = data.readUnsignedByte();
		ranking = data.readInt();
		leaderName = data.readUTF();
		memberSize = data.readUnsignedShort();
		memberMaxSize = data.readUnsignedShort();
		declaration = data.readUTF();
		return this;
	}

	/// <summary>
	/// The simple row, then long chairmanId, ubyte vice count + longs, int shiQi, int commanderValue, int maxArmyNum,
	/// int levelTime, 5 ints (money, iron, wood, leather, food), then MemberBox, ApplyBox, RecordBox, EffectBox,
	/// UnionQueue, CastleBox, LongTrials, and the troops (ubyte count, each ushort sid + Soldier.bytesRead).
	/// </summary>
	public object bytesRead(ByteBuffer data)
	{
		bytesSimpleRead(data);
		chairmanId = data.readLong();
		viceChairmanIds = new long[data.readUnsignedByte()];
		for (int i = 0; i < viceChairmanIds.Length; i++)
		{
			viceChairmanIds[i] = data.readLong();
		}
		shiQi = data.readInt();
		commanderValue = data.readInt();
		maxArmyNum = data.readInt();
		levelTime = data.readInt();
		for (int i = 1; i < resources.Length; i++)
		{
			resources[i] = data.readInt();
		}
		memberBox = new MemberBox();
		memberBox.bytesRead(data);
		memberSize = memberBox.size();
		applyBox = new ApplyBox();
		applyBox.bytesRead(data);
		recordBox = new RecordBox();
		recordBox.bytesRead(data);
		effectBox = new EffectBox();
		effectBox.bytesRead(data);
		queue = new UnionQueue();
		queue.setSource(this);
		queue.bytesRead(data);
		castleBox = new CastleBox();
		castleBox.bytesRead(data);
		longTrials = new LongTrials();
		longTrials.bytesRead(data);
		soldiers = new Soldier[data.readUnsignedByte()];
		for (int i = 0; i < soldiers.Length; i++)
		{
			soldiers[i] = (Soldier)Soldier.factory.newSample(data.readUnsignedShort());
			soldiers[i].bytesRead(data);
		}
		return this;
	}

	/// <summary>
	/// ubyte count, then per prop ushort sid and int count.
	/// </summary>
	public object bytesReadProp(ByteBuffer data)
	{
		int size = data.readUnsignedByte();
		propSids = new int[size];
		propNums = new int[size];
		for (int i = 0; i < size; i++)
		{
			propSids[i] = data.readUnsignedShort();
			propNums[i] = data.readInt();
		}
		return this;
	}
}
