/*
 * Holds one player's manor state: five resource counters, three slot arrays of buildings, soldier
 * and wounded arrays, attribute effects, talents (angles), timed services, tasks, guards, runes
 * and battle records, and converts all of it to and from a ByteBuffer. Each building action is
 * split into a check method that returns a numeric code and a separate method that deducts the
 * cost; callers run the deduction only after the check returns 0, and the build queue is asked
 * about pending work. Output and storage caps are sums over every building, scaled by percentages
 * from active services and stored effects. Effects live in effectArray and are pushed onto each
 * soldier, and soldiers added later receive the current set, so the two lists have to stay in
 * step. Working instances come from copy, which creates the queue, the effect list and the service
 * list that the other methods read directly.
 */
using System;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// 玩家基类
/// </summary>
public class ManorBases : Bases
{
    //玩家正常使用资源
    public const int MONEY = 1;
    /// <summary>
    /// IRON through FOOD, together with MONEY above, are also used as column indexes into the
    /// consume and refund tables read by the building methods, so a row's [IRON] entry is its iron
    /// amount; those methods never read column 0.
    /// </summary>
    public const int IRON = 2;
    public const int WOOD = 3;
    public const int LEATHER = 4;
    public const int FOOD = 5;
    //玩家的属性加成
    public const int SPEED = 6;
    public const int ATTACT = 7;
    public const int DEFEND = 8;

    private long id;
    private int money;
    private int iron;
    private int wood;
    private int food;
    private int leather;
    private bool _isAdd;

    /// <summary>
    /// Exposed through getChangeListenerList; copy gives each new instance its own list.
    /// </summary>
    private ChangeListenerList eventDispacher = new ChangeListenerList();

    /// <summary>
    /// Assigned only in copy, where its source is set to the new instance; every check method that
    /// counts or queues building tasks reads it directly.
    /// </summary>
    private BuildQueue buildQueue;

    /// <summary>
    /// Assigned only in copy. It holds ChangeAttributeEffect objects with at most one per sid,
    /// because addEffect merges a repeated sid into the stored entry.
    /// </summary>
    private ObjectArray effectArray;


    /// <summary>
    /// These static lengths are read by the array field initializers when an instance is
    /// constructed and again by copy, so they must be set before any ManorBases is created or
    /// copied. bytesReadBuild, bytesReadSoldiers and bytesReadWoundeds later replace the arrays
    /// with the lengths found in the stream.
    /// </summary>
    public static int FUNCTION_LENGTH;
    public static int RESOURCE_VARIABLE_LENGTH;
    public static int RESOURCE_FIXED_LENGTH;

    public static int SOLDIER_LENGTH;

    /// <summary>
    /// Slot 0 of functionBuilds is the building whose level the checks below compare against, in
    /// checkUpLevelBuild, getBuildLevelBySid and getResourceVariableMax.
    /// </summary>
    private Build[] functionBuilds = new Build[FUNCTION_LENGTH];
    private Build[] resourceVariableBuilds = new Build[RESOURCE_VARIABLE_LENGTH];
    private Build[] resourceFixedBuilds = new Build[RESOURCE_FIXED_LENGTH];

    //各等级建造数量限制 第一纬度需要建筑主城等级 第二纬度需要建筑建筑方式 第三纬度建造个数 第四纬度建筑
    public static int[][] BUILD_LIMIT_NUMS;
    /// <summary>
    /// addSoldier keeps one entry per sid, so a soldier type is found by a linear scan on getSid.
    /// </summary>
    private Soldier[] soldiers = new Soldier[SOLDIER_LENGTH];

    //每个等级兵营带兵上限
    public static int[] WOUNDEDS_MAX;
    public static int[] MAX_COMBATVALUE_INDEX;
    /// <summary>
    /// GOLD_COST and MONEY_COST are indexed directly by soldier sid, so each table must be at least
    /// as long as the largest sid that reaches getCostGold or getCostMoney.
    /// </summary>
    public static double[] GOLD_COST;
    public static double[] MONEY_COST;

    /// <summary>
    /// Uses the same slot layout as soldiers, but incrWoundeds caps the total troop count held here
    /// at getWoundedsMax.
    /// </summary>
    private Soldier[] woundeds = new Soldier[SOLDIER_LENGTH];


    public static int GOLD_CHANGE_RATE = 10;

    /// <summary>
    /// checkUpLevelBuild rejects an upgrade when the queue already holds this many upgrades for the
    /// same building, so with 1 any pending upgrade blocks another.
    /// </summary>
    public static int MAXLEVELUPSAME = 1;


    //每种兵的基本战斗力
    private ComatValueComparator comatValueComparator = new ComatValueComparator();


    //玩家信息
    private int commanderLevel;
    private int nobilityLevel;
    private int commanderValue;

    private long unionId;
    private string unionName = string.Empty;
    private int unionApplyTimes;
    private Union union;

    private int systemSwitch;

    private int sex;


    /// <summary>
    /// addRecord drops the oldest entries so recordList never grows past this count.
    /// </summary>
    public static int MAX_PLAYERRECORD = 50;
    /// <summary>
    /// Number of sid/count slots autoArmy fills when it builds a new army.
    /// </summary>
    public static int ARMY_SOLDIER_LENGTH = 6;

    private ObjectArray angles = new ObjectArray();
    /// <summary>
    /// Assigned only in copy. getTypeService and getAddTypeService remove expired services from it
    /// whenever they scan it.
    /// </summary>
    private ObjectArray services;
    private int exploit;

    //主城守军
    private Army defendArmy;
    /// <summary>
    /// Set only by bytesViewRead. getFightPower computes its value from the barracks and does not
    /// read this field.
    /// </summary>
    private int fightPower;

    private int protectedEndTime;

    private int fightScore;

    private int noReadRecord;

    /// <summary>
    /// Stays null until addTask or bytesReadTask creates the map. getTask, addTask, removeTask and
    /// bytesWriteTask handle the null case; getTaskByType does not.
    /// </summary>
    private IntKeyHashMap tasks;

    
    private DailyTaskContainer dailyTaskContainer = new DailyTaskContainer();

    /// <summary>
    /// Static, so all instances share it; bytesRead reassigns it on every load.
    /// </summary>
    public static int SEASON;

    private ArrayListYK armyInfoList = new ArrayListYK();
    private Stalag stalag = new Stalag();

    private ObjectArray runes = new ObjectArray();
    private ArrayListYK recordList = new ArrayListYK();
    private ArenaInfo arenaInfo = new ArenaInfo();

    private ObjectArray guards = new ObjectArray();

    //各等级资源建造数量限制 第一纬度需要建筑主城等级  第二纬度建造个数
    public static int[][] RESOURCE_VARIABLE_BUILD_LIMIT_NUMS;

    //每种兵种每个阶层刷新出来的标识
    public static int[][] SIDBYQUALITYS;

    /// <summary>
    /// 目标任务
    /// </summary>
    private IntKeyHashMap targetTasks = new IntKeyHashMap();

    private int vipLeavl;

    public void setId(long id)
    {
        this.id = id;
    }

    public long getId()
    {
        return id;
    }

    public ArrayListYK getRecordList()
    {
        return recordList;
    }

    public PlayerRecord[] getRecords()
    {
        // Returns a new array filled from recordList, so changes to the array do not affect the
        // stored list.
        PlayerRecord[] recordArray = new PlayerRecord[recordList.size()];
        recordList.toArray(recordArray);
        return recordArray;
    }

    public void addRecord(PlayerRecord record)
    {
        // Removes from the front until there is room. With 50 records stored, one is removed and
        // the new one is appended, so the count stays at 50 and the newest record is last.
        while (recordList.size() >= MAX_PLAYERRECORD)
        {
            recordList.remove(0);
        }
        recordList.add(record);
        // Each added record counts as unread until clearNoReadRecord or setNoReadRecord changes
        // the counter.
        noReadRecord++;
    }

    public void clearNoReadRecord()
    {
        noReadRecord = 0;
    }

    public int getNoReadRecord()
    {
        return noReadRecord;
    }

    public void setNoReadRecord(int num)
    {
        noReadRecord = num;
    }

    public void clearRecordList()
    {
        recordList.clear();
    }

    public void setVipLevel(int vipLevel)
    {
        vipLeavl = vipLevel;
    }

    public int getVipLevel()
    {
        return vipLeavl;
    }

    public int getMoney()
    {
        return money;
    }

    public int getIron()
    {
        return iron;
    }

    public int getWood()
    {
        return wood;
    }

    public int getFood()
    {
        return food;
    }

    public int getLeather()
    {
        return leather;
    }

    public void setMoney(int money)
    {
        this.money = money;
    }

    public void setIron(int iron)
    {
        this.iron = iron;
    }

    public void setWood(int wood)
    {
        this.wood = wood;
    }

    public void setFood(int food)
    {
        this.food = food;
    }

    public void setLeather(int leather)
    {
        this.leather = leather;
    }

    /// 减少金钱
    public bool checkDecrMoney(int n)
    {
        // A negative amount is refused. Any other amount passes when money covers it, so zero
        // passes whenever money is non-negative.
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        return money >= n;
    }

    /// <summary>
    /// Changes money only on success. A shortfall returns false and leaves the balance as it was,
    /// and zero returns true without touching it. The body does not read addType.
    /// </summary>
    public bool decrMoney(int n, int addType)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (money >= n)
        {
            money -= n;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A negative amount is refused. A gain that would pass int.MaxValue is clamped instead of
    /// wrapping, and the method still returns true.
    /// </summary>
    public bool incrMoney(int n, int addType)
    {
        if (n < 0)
        {
            //金钱增加不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        // Written as a subtraction so the test itself cannot overflow. Example: money 2147483000
        // and n 1000 give MaxValue - money = 647, which is less than 1000, so money becomes
        // int.MaxValue.
        if (int.MaxValue - money < n)
        {
            money = int.MaxValue;
            return true;
        }
        else
        {
            money += n;
            return true;
        }
    }

    /// <summary>
    /// Same rules as checkDecrMoney, applied to iron.
    /// </summary>
    public bool checkDecrIron(int n)
    {
        if (n < 0)
        {
            return false;
        }
        return iron >= n;
    }

    /// <summary>
    /// Same rules as decrMoney: iron is only lowered when it covers n.
    /// </summary>
    public bool decrIron(int n, int addType)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (iron >= n)
        {
            iron -= n;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same clamping at int.MaxValue as incrMoney.
    /// </summary>
    public bool incrIron(int n, int addType)
    {
        if (n < 0)
        {
            //金钱增加不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (int.MaxValue - iron < n)
        {
            iron = int.MaxValue;
            return true;
        }
        else
        {
            iron += n;
            return true;
        }
    }

    /// <summary>
    /// Same rules as checkDecrMoney, applied to wood.
    /// </summary>
    public bool checkDecrWood(int n)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        return wood >= n;
    }

    /// <summary>
    /// Same rules as decrMoney, applied to wood.
    /// </summary>
    public bool decrWood(int n, int addType)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (wood >= n)
        {
            wood -= n;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same clamping at int.MaxValue as incrMoney, applied to wood.
    /// </summary>
    public bool incrWood(int n, int addType)
    {
        if (n < 0)
        {
            //金钱增加不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (int.MaxValue - wood < n)
        {
            wood = int.MaxValue;
            return true;
        }
        else
        {
            wood += n;
            return true;
        }
    }

    /// <summary>
    /// Unlike the other check methods, a zero amount returns true before food is compared.
    /// </summary>
    public bool checkDecrFood(int n)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        return food >= n;
    }

    /// <summary>
    /// Same rules as decrMoney, applied to food.
    /// </summary>
    public bool decrFood(int n, int addType)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (food >= n)
        {
            food -= n;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same clamping at int.MaxValue as incrMoney, applied to food.
    /// </summary>
    public bool incrFood(int n, int addType)
    {
        if (n < 0)
        {
            //金钱增加不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (int.MaxValue - food < n)
        {
            food = int.MaxValue;
            return true;
        }
        else
        {
            food += n;
            return true;
        }
    }

    /// <summary>
    /// Same rules as checkDecrMoney, applied to leather.
    /// </summary>
    public bool checkDecrLeather(int n)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        return leather >= n;
    }

    /// <summary>
    /// Same rules as decrMoney, applied to leather.
    /// </summary>
    public bool decrLeather(int n, int addType)
    {
        if (n < 0)
        {
            //金钱减少不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (leather >= n)
        {
            leather -= n;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same clamping at int.MaxValue as incrMoney, applied to leather.
    /// </summary>
    public bool incrLeather(int n, int addType)
    {
        if (n < 0)
        {
            //金钱增加不能为负
            return false;
        }
        if (n == 0)
        {
            return true;
        }
        if (int.MaxValue - leather < n)
        {
            leather = int.MaxValue;
            return true;
        }
        else
        {
            leather += n;
            return true;
        }
    }

    public bool isAdd()
    {
        return _isAdd;
    }

    public void setAdd(bool isAdd)
    {
        this._isAdd = isAdd;
    }


    /// <summary>
    /// These five wrappers pass the matching resource constant to getOutput. The getMax wrappers
    /// below do the same with getResourceMax.
    /// </summary>
    public int getOutputMoney()
    {
        return getOutput(MONEY);
    }

    public int getOutputIron()
    {
        return getOutput(IRON);
    }

    public int getOutputWood()
    {
        return getOutput(WOOD);
    }

    public int getOutputLeather()
    {
        return getOutput(LEATHER);
    }

    public int getOutputFood()
    {
        return getOutput(FOOD);
    }

    /// <summary>
    /// Each wrapper computes the cap on every call by summing over all building slots. No cached
    /// value is kept.
    /// </summary>
    public int getMaxMoney()
    {
        return getResourceMax(MONEY);
    }

    public int getMaxIron()
    {
        return getResourceMax(IRON);
    }

    public int getMaxWood()
    {
        return getResourceMax(WOOD);
    }

    public int getMaxLeather()
    {
        return getResourceMax(LEATHER);
    }

    public int getMaxFood()
    {
        return getResourceMax(FOOD);
    }

    /// <summary>
    ///  性别
    /// </summary>
    /// <returns></returns>
    public int getSex()
    {
        return sex;
    }

    /// <summary>
    /// 关押信息
    /// </summary>
    /// <returns></returns>
    public Stalag getStalag()
    {
        return stalag;
    }
    /// <summary>
    /// 战斗力
    /// </summary>
    /// <returns></returns>
    public int getFightScore()
    {
        return fightScore;
    }

    public void setFightScore(int fightScore)
    {
        this.fightScore = fightScore;
    }

    /// 获取产出
    public int getOutput(int resourceType)
    {
        // Sums every non-null building's output for the resource across all three slot arrays. The
        // player's level is passed to each building.
        int i, b = 0;
        for (i = 0; i < functionBuilds.Length; i++)
        {
            if (functionBuilds[i] != null)
            {
                b += functionBuilds[i].getOutput(resourceType, level);
            }
        }
        for (i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null)
            {
                b += resourceVariableBuilds[i].getOutput(resourceType, level);
            }
        }
        for (i = 0; i < resourceFixedBuilds.Length; i++)
        {
            if (resourceFixedBuilds[i] != null)
            {
                b += resourceFixedBuilds[i].getOutput(resourceType, level);
            }
        }
        // Service and effect percentages are added together and applied once. Example: buildings
        // produce 100, services give 0.2 and effects 0.1, so 100 + 100 * 0.3 = 130; the cast to
        // int truncates any fraction.
        b = (int)(b + b * (getValueForOutput(resourceType) + getValueForAbility(convertEffectType(resourceType), 0, 0)));
        return b;
    }

    /// <summary>
    /// Maps a resource constant to the matching effect type for getValueForAbility. Any other value
    /// maps to 0.
    /// </summary>
    public int convertEffectType(int resourceType)
    {
        switch (resourceType)
        {
            case MONEY: return ChangeAttributeEffect.MONEY_INCR;
            case IRON: return ChangeAttributeEffect.IRON_INCR;
            case WOOD: return ChangeAttributeEffect.WOOD_INCR;
            case LEATHER: return ChangeAttributeEffect.LEATHER_INCR;
            case FOOD: return ChangeAttributeEffect.FOOD_INCR;
        }
        return 0;
    }

    /// <summary>
    /// Returns a translated resource name for display; type 0 is named gold, and unknown types
    /// return an empty string.
    /// </summary>
    public String getResourceNameByType(int type)
    {
        switch (type)
        {
            case MONEY:
                return Translator.trans("money");
            case IRON:
                return Translator.trans("iron");
            case FOOD:
                return Translator.trans("food");
            case LEATHER:
                return Translator.trans("leather");
            case WOOD:
                return Translator.trans("wood");
            case 0:
                return Translator.trans("gold");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 该增益百分比下 完全增益的百分比累积
    /// </summary>
    /// <param name="resourceType"></param>
    /// <returns></returns>
    public double getValueForOutput(int resourceType)
    {
        // getAddTypeService also removes expired services as it scans. Any expired or null entry
        // still in the returned array is skipped here. A null result means no service applies and
        // the bonus is 0.
        Service[] services = getAddTypeService(resourceType);
        if (services == null)
        {
            return 0;
        }
        double i = 0;
        for (int j = 0; j < services.Length; j++)
        {
            if (services[j] == null || services[j].isOver())
            {
                continue;
            }
            i += services[j].getIncrPer();
        }
        return i;
    }

    /// <summary>
    /// 基础属性百分比
    /// </summary>
    public double getValueForAbility(int attributeType, int soldierType, int quality)
    {
        // Works on a snapshot from toArray and walks it from the end. Only ChangeAttributeEffect
        // entries whose checkUse accepts the attribute, soldier type and quality add their value.
        Object[] array = effectArray.toArray();
        double rate = 0;
        ChangeAttributeEffect effect = null;

        for (int index = array.Length - 1; index >= 0; index--)
        {
            if (array[index] is ChangeAttributeEffect)
            {
                effect = (ChangeAttributeEffect)array[index];
                // The scene, side and PERCENT arguments are fixed, so only percentage effects
                // valid in the normal scene on the attack side count toward this rate.
                if (effect.checkUse(attributeType, soldierType, FightScene.NORMAL, FightScene.ATTACK, ChangeAttributeEffect.PERCENT, quality))
                {
                    rate += effect.getValue();
                }
            }
        }
        return rate;
    }

    /// 获取资源上限
    private int getResourceMax(int resourceType)
    {
        int i, b = 0;
        // Function buildings count toward the cap except one whose sid is 13, which is skipped.
        // Variable and fixed resource buildings all count.
        for (i = 0; i < functionBuilds.Length; i++)
        {
            //主城可以没有 先hack
            if (functionBuilds[i] != null && functionBuilds[i].getSid() != 13)//功能建造
            {
                b += functionBuilds[i].getResourceMax(resourceType, level);
            }
        }
        for (i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null)
            {
                b += resourceVariableBuilds[i].getResourceMax(resourceType, level);
            }
        }
        for (i = 0; i < resourceFixedBuilds.Length; i++)
        {
            if (resourceFixedBuilds[i] != null)
            {
                b += resourceFixedBuilds[i].getResourceMax(resourceType, level);
            }
        }
        // The effect percentage scales the whole sum. Example: buildings give 1000 and
        // RESOUCE_INCR effects total 0.25, so 1000 * 1.25 = 1250.
        return (int)(b * (1 + getValueForAbility(ChangeAttributeEffect.RESOUCE_INCR, 0, 0)));
    }

    //--------------------- 建筑系统 ---------------------
    /// 初始化建筑
    public void initFunction(int[] args)
    {
        // Fills slots from index 0 in the order of args, so args must not be longer than
        // functionBuilds. Slots past args.Length keep whatever they held.
        for (int i = 0; i < args.Length; i++)
        {
            functionBuilds[i] = (Build)Build.factory.newSample(args[i]);
        }
    }

    /// 初始化固定资源建筑
    public void initResourceFixed(int[] args)
    {
        // Same slot-by-slot fill as initFunction, applied to resourceFixedBuilds.
        for (int i = 0; i < args.Length; i++)
        {
            resourceFixedBuilds[i] = (Build)Build.factory.newSample(args[i]);
        }
    }

    /// 功能建筑
    public Build getFunctionBuild(int index)
    {
        // No range check is made: index must lie inside the array, and an empty slot returns null.
        return functionBuilds[index];
    }

    /// 资源可变建筑
    public Build getResourceVariableBuild(int index)
    {
        return resourceVariableBuilds[index];
    }

    /// 固定资源建筑
    public Build getResourceFixedBuild(int index)
    {
        return resourceFixedBuilds[index];
    }

    /// 检查加入功能建筑
    public int checkAddFunctionBuild(Build build, int sid, int index, int createType, Player player)
    {
        //先检查上限
        int nums = getFunctionBuildNums(sid);
        // The allowed count is the sum of column 2 over every row whose column 1 equals sid and
        // whose column 0 level is met by a HALL-type building. Example: rows {1,sid,1} and
        // {10,sid,2} with a HALL at level 12 allow 3.
        int newnums = 0;
        for (int i = 0; i < BUILD_LIMIT_NUMS.Length; i++)
        {
            if (getBuildLevelBySid(Build.HALL, BUILD_LIMIT_NUMS[i][0]))
            {
                if (sid != BUILD_LIMIT_NUMS[i][1])
                {
                    continue;
                }
                newnums += BUILD_LIMIT_NUMS[i][2];
            }
        }
        // Return codes here: 2 when the limit is reached, 5 when the same slot already has a
        // pending create task, 1 when any resource is short, 4 when the queue refuses the task,
        // and 0 when every check passes.
        if (nums >= newnums)
        {
            return 2;
        }
        //开始检查是否有正在修建或扩建的
        if (buildQueue.getTypeCount(sid, createType, index, QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE) > 0)
        {
            return 5;
        }
        //检查资源
        int[][] resources = build.getUpLevelConsumes();
        // Creation cost comes from row 0 of the consume table, the same row decrFunctionBuildCost
        // deducts. The checks short-circuit at the first resource that is short.
        if (!checkDecrMoney(resources[0][MONEY]) || !checkDecrIron(resources[0][IRON]) || !checkDecrWood(resources[0][WOOD])
            || !checkDecrLeather(resources[0][LEATHER]) || !checkDecrFood(resources[0][FOOD]))
        {
            return 1;
        }
        //检查队列
        BuildCreateTask task = (BuildCreateTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE);
        // The task's finish time is the current second time plus the building's create time.
        // checkAddTask then decides whether the queue takes it.
        task.init(createType, index, sid, TimeKit.getSecondTime() + build.getCreateTime());
        bool success = buildQueue.checkAddTask(task, player);
        if (!success)
        {
            return 4;
        }
        return 0;
    }

    /// 扣除功能建筑造价
    public void decrFunctionBuildCost(Build build)
    {
        // Deducts each resource separately from row 0 with addType 0, without checking the
        // results. It relies on the caller having first had 0 from checkAddFunctionBuild.
        int[][] resources = build.getUpLevelConsumes();
        decrMoney(resources[0][MONEY], 0);
        decrIron(resources[0][IRON], 0);
        decrWood(resources[0][WOOD], 0);
        decrLeather(resources[0][LEATHER], 0);
        decrFood(resources[0][FOOD], 0);
    }

    /// 添加建筑对象 同时充值建筑所占
    public void addBuild(int buildType, int index, Build build)
    {
        // Only the function and variable resource types are placed; any other buildType leaves
        // every array unchanged.
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            functionBuilds[index] = build;
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            resourceVariableBuilds[index] = build;
        }
    }

    /// 获取该类型所有成型建筑
    public ObjectArray getBuilds(int buildType)
    {
        // Scans all three slot arrays and collects the buildings whose getType matches. Only
        // function buildings have their slot index written back through setIndex.
        ObjectArray array = new ObjectArray();
        for (int i = 0; i < functionBuilds.Length; i++)
        {
            if (functionBuilds[i] != null && functionBuilds[i].getType() == buildType)
            {
                functionBuilds[i].setIndex(i);
                array.add(functionBuilds[i]);
            }
        }
        for (int i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null && resourceVariableBuilds[i].getType() == buildType)
            {
                array.add(resourceVariableBuilds[i]);
            }
        }
        for (int i = 0; i < resourceFixedBuilds.Length; i++)
        {
            if (resourceFixedBuilds[i] != null && resourceFixedBuilds[i].getType() == buildType)
            {
                array.add(resourceFixedBuilds[i]);
            }
        }
        return array;
    }

    /// 检查加入资源可变建筑
    public int checkAddResourceVariableBuild(Build build, int sid, int index, int createType, Player player)
    {
        // Return codes: 6 when index is beyond the slots the current level allows, 3 when every
        // variable slot is taken, then 2, 5, 4 and 1 with the same meanings as in
        // checkAddFunctionBuild, and 0 on success.
        if (index >= getResourceVariableMax())
        {
            return 6;
        }
        if (getVariableBuildNums() >= RESOURCE_VARIABLE_LENGTH)
        {
            return 3;
        }
        //先检查上限
        int nums = getVariableBuildNums(sid);
        int newnums = 0;
        for (int i = 0; i < BUILD_LIMIT_NUMS.Length; i++)
        {
            if (getBuildLevelBySid(Build.HALL, BUILD_LIMIT_NUMS[i][0]))
            {
                if (sid != BUILD_LIMIT_NUMS[i][1])
                {
                    continue;
                }
                newnums += BUILD_LIMIT_NUMS[i][2];
            }
        }
        if (nums >= newnums)
        {
            return 2;
        }
        //开始检查是否有正在修建的
        if (buildQueue.getTypeCount(sid, createType, index, QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE) > 0)
        {
            return 5;
        }
        //检查队列
        BuildCreateTask task = (BuildCreateTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.BUILD_CREATE_TYPE);
        // In this method the queue is consulted before the resources, so a player can get 4 even
        // while also short of resources.
        task.init(createType, index, sid, TimeKit.getSecondTime() + build.getCreateTime());
        bool success = buildQueue.checkAddTask(task, player);
        if (!success)
        {
            return 4;
        }
        //检查资源
        int[][] resources = build.getUpLevelConsumes();
        if (!checkDecrMoney(resources[0][MONEY]) || !checkDecrIron(resources[0][IRON]) || !checkDecrWood(resources[0][WOOD])
            || !checkDecrLeather(resources[0][LEATHER]) || !checkDecrFood(resources[0][FOOD]))
        {
            return 1;
        }
        return 0;
    }

    /// 扣除资源可变建筑造价
    public void decrResourceVariableBuildCost(Build build)
    {
        int[][] resources = build.getUpLevelConsumes();
        decrMoney(resources[0][MONEY], 0);
        decrIron(resources[0][IRON], 0);
        decrWood(resources[0][WOOD], 0);
        decrLeather(resources[0][LEATHER], 0);
        decrFood(resources[0][FOOD], 0);
    }

    /// 检查建筑升级
    public int checkUpLevelBuild(int buildType, int index, int sid, Player player)
    {
        // Counts pending upgrades for this exact building. Return codes: 6 pending upgrade, 4
        // missing or wrong sid, 2 level not below slot 0's level, 7 at MAXLEVEL, 5 queue refused,
        // 1 resources short, 0 success.
        int i = buildQueue.getTypeCount(sid, buildType, index, QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE);
        if (i >= MAXLEVELUPSAME)
        {
            return 6;
        }
        Build build = null;
        // An unknown buildType leaves build null, so the next test returns 4.
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = functionBuilds[index];
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = resourceVariableBuilds[index];
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = resourceFixedBuilds[index];
        }
        if (build == null || build.getSid() != sid)
        {
            //建筑不存在
            return 4;
        }
        // A HALL-type building skips the comparison with slot 0's level and goes straight to the
        // MAXLEVEL test.
        if (build.getType() == Build.HALL) //有问题 先hack
        {

        }
        else if (build.getLevel() >= getFunctionBuild(0).getLevel())
        {
            //升级时主城等级大于建筑队列时
            return 2;
        }
        if (build.getLevel() >= Build.MAXLEVEL)
        {
            //建筑等级上限
            return 7;
        }
        BuildLevelUpTask task = (BuildLevelUpTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE);
        // The task finishes at the current second time plus getUpLevelTime.
        task.init(buildType, index, sid, TimeKit.getSecondTime() + build.getUpLevelTime());
        bool success = buildQueue.checkAddTask(task, player);
        if (!success)
        {
            return 5;
        }
        int[][] resources = build.getUpLevelConsumes();
        if (resources != null)
        {
            // The cost row is the building's current level. A level-3 building is charged from row
            // 3, and each column is a resource constant, so resources[3][WOOD] is the wood cost.
            if (!checkDecrMoney(resources[build.getLevel()][MONEY]) || !checkDecrIron(resources[build.getLevel()][IRON]) || !checkDecrWood(resources[build.getLevel()][WOOD])
                || !checkDecrLeather(resources[build.getLevel()][LEATHER]) || !checkDecrFood(resources[build.getLevel()][FOOD]))
            {
                return 1;
            }
        }
        return 0;
    }

    /// 扣除升级建筑造价
    public void decrUpLevelBuildCost(int buildType, int index, int sid, Player player)
    {
        // Looks the building up the same way checkUpLevelBuild does and reads the cost row for its
        // current level. It expects a prior 0 from that check, because an empty slot or unknown
        // type here would dereference null.
        Build build = null;
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = functionBuilds[index];
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = resourceVariableBuilds[index];
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = resourceFixedBuilds[index];
        }
        // A building whose consume table is null is upgraded free. Deducting before the level
        // changes keeps this row in line with the row checkUpLevelBuild tested.
        int[][] resources = build.getUpLevelConsumes();
        if (resources != null)
        {
            decrMoney(resources[build.getLevel()][MONEY], 0);
            decrIron(resources[build.getLevel()][IRON], 0);
            decrWood(resources[build.getLevel()][WOOD], 0);
            decrLeather(resources[build.getLevel()][LEATHER], 0);
            decrFood(resources[build.getLevel()][FOOD], 0);
        }
    }

    /// 不通过队列 直接拆除建筑
    public void deleteBuild(int buildType, int index, int sid, Player player)
    {
        // Removes the building straight away, with no queue step. It expects checkDeleteBuild to
        // have returned 0 for the same arguments, because the slot is dereferenced without a null
        // check.
        Build build = null;
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = functionBuilds[index];
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = resourceVariableBuilds[index];
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = resourceFixedBuilds[index];
        }
        //获取拆除时返还的资源
        int[][] resources = build.getDeleteIncrResources();
        // The refund row is the current level, and each refund goes through the incr methods, so
        // it is clamped at int.MaxValue. A null refund table removes the building with no refund.
        if (resources != null)
        {
            incrMoney(resources[build.getLevel()][MONEY], 0);
            incrIron(resources[build.getLevel()][IRON], 0);
            incrWood(resources[build.getLevel()][WOOD], 0);
            incrLeather(resources[build.getLevel()][LEATHER], 0);
            incrFood(resources[build.getLevel()][FOOD], 0);
        }
        //开始拆除建筑
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            // The slot is cleared only after the refund, because the refund reads the building's
            // level.
            functionBuilds[index] = null;
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            resourceVariableBuilds[index] = null;
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            resourceFixedBuilds[index] = null;
        }
    }

    /// 检查拆除建筑
    public int checkDeleteBuild(int buildType, int index, int sid, Player player)
    {
        // Return codes: 1 missing or wrong sid, 4 building classified as a function building, 2
        // upgrade pending, 3 canRemove refuses, 0 removable.
        Build build = null;
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = functionBuilds[index];
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = resourceVariableBuilds[index];
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = resourceFixedBuilds[index];
        }
        if (build == null || build.getSid() != sid)
        {
            //建筑不存在
            return 1;
        }
        // Classification comes from Build.getBuildType on the object, not from the buildType
        // argument, so a function building is refused whichever array it was found in.
        if (Build.getBuildType(build) == Build.FUNCTIONBUILD_TYPE)
        {
            return 4;
        }
        int i = buildQueue.getTypeCount(sid, buildType, index, QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE);
        if (i > 0)
        {
            return 2;
        }
        if (!build.canRemove())
        {
            return 3;
        }
        return 0;
    }

    /// 查找指定建筑
    public Build getBuild(int buildType, int index)
    {
        // Returns null for an unknown buildType or an empty slot; the index is not range-checked.
        Build build = null;
        if (buildType == Build.FUNCTIONBUILD_TYPE)
        {
            build = functionBuilds[index];
        }
        else if (buildType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = resourceVariableBuilds[index];
        }
        else if (buildType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = resourceFixedBuilds[index];
        }
        return build;
    }

    /// <summary>
    /// Counts occupied variable resource slots of every sid; checkAddResourceVariableBuild compares
    /// this with RESOURCE_VARIABLE_LENGTH.
    /// </summary>
    public int getVariableBuildNums()
    {
        int nums = 0;
        for (int i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null)
            {
                nums++;
            }
        }
        return nums;
    }

    /// <summary>
    /// 解锁等级
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="localPosition"></param>
    /// <returns></returns>
    public int getUnlockLevel(int sid, int localPosition)
    {
        // Walks the BUILD_LIMIT_NUMS rows whose column 1 equals sid. For the listed sid and
        // localPosition pairs it stops at the row whose column 0 equals the given value and
        // returns that value. Any other matching row overwrites nums, so without such a stop the
        // result is column 0 of the last matching row, and 0 when no row matches.
        int nums = 0;
        for (int i = 0; i < BUILD_LIMIT_NUMS.Length; i++)
        {
            if (sid != BUILD_LIMIT_NUMS[i][1])
            {
                continue;
            }
            if (sid == 2 && localPosition == 1 && BUILD_LIMIT_NUMS[i][0] == 1)
            {
                nums = BUILD_LIMIT_NUMS[i][0];
                break;
            }
            else if (sid == 2 && localPosition == 2 && BUILD_LIMIT_NUMS[i][0] == 12)
            {
                nums = BUILD_LIMIT_NUMS[i][0];
                break;
            }
            else if (sid == 2 && localPosition == 3 && BUILD_LIMIT_NUMS[i][0] == 25)
            {
                nums = BUILD_LIMIT_NUMS[i][0];
                break;
            }
            else if (sid == 4 && localPosition == 1 && BUILD_LIMIT_NUMS[i][0] == 5)
            {
                nums = BUILD_LIMIT_NUMS[i][0];
                break;
            }
            else if (sid == 4 && localPosition == 2 && BUILD_LIMIT_NUMS[i][0] == 12)
            {
                nums = BUILD_LIMIT_NUMS[i][0];
                break;
            }
            else
            {
                nums = BUILD_LIMIT_NUMS[i][0];
            }

        }
        return nums;
    }
    /// <summary>
    /// Counts only variable resource buildings with this sid; checkAddResourceVariableBuild
    /// compares it with the BUILD_LIMIT_NUMS total.
    /// </summary>
    public int getVariableBuildNums(int sid)
    {
        int nums = 0;
        for (int i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null && resourceVariableBuilds[i].getSid() == sid)
            {
                nums++;
            }
        }
        return nums;
    }

    /// <summary>
    /// Counts only function buildings with this sid, for the limit in checkAddFunctionBuild.
    /// </summary>
    public int getFunctionBuildNums(int sid)
    {
        int nums = 0;
        for (int i = 0; i < functionBuilds.Length; i++)
        {
            if (functionBuilds[i] != null && functionBuilds[i].getSid() == sid)
            {
                nums++;
            }
        }
        return nums;
    }

    /// <summary>
    /// These getters return the live arrays, so writing to them changes this player's buildings
    /// directly.
    /// </summary>
    public Build[] getFunctionBuilds()
    {
        return functionBuilds;
    }

    public Build[] getResourceVariableBuilds()
    {
        return resourceVariableBuilds;
    }

    public Build[] getResourceFixedBuilds()
    {
        return resourceFixedBuilds;
    }

    //--------------------- 事件监听系统 ---------------------
    public ChangeListenerList getChangeListenerList()
    {
        return eventDispacher;
    }

    //--------------------- 兵种操作 ---------------------
    //增加兵种
    public void addSoldier(Soldier soldier)
    {
        // A soldier whose sid is already present is merged into the existing entry with combine.
        // That entry already carries the current effects, so addSoldierEffect is not called for
        // it.
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] != null && soldiers[i].getSid() == soldier.getSid())
            {
                soldiers[i].combine(soldier);
                return;
            }
        }
        // A new sid goes into the first empty slot and gets every current soldier-wide effect. If
        // no slot is empty, the soldier is not stored.
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] == null)
            {
                soldiers[i] = soldier;
                addSoldierEffect(soldiers[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Same search as the public getSoldier, but over any array. autoArmy uses it to search its
    /// cloned soldiers.
    /// </summary>
    private Soldier getSoldier(int sid, Soldier[] soldiers)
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

    /// 查找指定兵种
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

    /// 查找指定兵种数量
    public int getSoldierCount(int sid)
    {
        // Sums every slot with this sid, although addSoldier keeps at most one entry per sid.
        int nums = 0;

        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] != null && soldiers[i].getSid() == sid)
            {
                nums += soldiers[i].getNums();
            }
        }
        return nums;
    }

    //获取所有兵
    public Soldier[] getSoldiers()
    {
        return soldiers;
    }

    //获取所有兵的克隆体
    public Soldier[] getCloneSoldiers()
    {
        // The result has the same length and layout; empty slots stay null, and each filled slot
        // holds a Clone of the live soldier.
        Soldier[] soldiers = new Soldier[this.soldiers.Length];
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (this.soldiers[i] == null)
            {
                continue;
            }
            soldiers[i] = this.soldiers[i].Clone() as Soldier;
        }
        return soldiers;
    }

    /// 减少士兵根据阵形
    public void reduceSoldier(Army army)
    {
        // Pairs sids and nums by index. A sid of 0 or a sid the player does not own is skipped,
        // and the two arrays are expected to be the same length.
        int[] sids = army.getSoldierSids();
        int[] nums = army.getSoldierNums();
        if (sids != null && nums != null)
        {
            for (int i = 0; i < sids.Length; i++)
            {
                int sid = sids[i];
                if (sid != 0)
                {
                    Soldier soldier = getSoldier(sid);
                    if (soldier != null)
                    {
                        soldier.reduceNums(nums[i]);
                    }
                }
            }
        }
    }

    //--------------------- 属性改变效果操作 ---------------------
    public void addEffect(ChangeAttributeEffect effect)
    {
        // The first effect is stored and passed to the existing troops. Troops added later still
        // pick it up through addSoldierEffect.
        if (effectArray.size() == 0)
        {
            // An empty list takes the effect as it is, and it is pushed onto each existing soldier
            // only when isAppendSoldier is true.
            effectArray.add(effect);
            if (effect.isAppendSoldier())
            {
                for (int i = 0; i < soldiers.Length; i++)
                {
                    if (soldiers[i] != null)
                    {
                        soldiers[i].addEffect(effect);
                    }
                }
            }
        }
        else
        {
            // A stored effect with the same sid absorbs the new one through combine, which keeps
            // at most one entry per sid. The incoming effect object is still what gets handed to
            // the soldiers below.
            ChangeAttributeEffect reffect = getEffect(effect.getSid());
            if (reffect != null)
            {
                reffect.combine(effect);
            }
            else
            {
                effectArray.add(effect);
            }
            // Effects that do not apply to soldiers stop here once they are stored or merged.
            if (!effect.isAppendSoldier())
            {
                return;
            }
            for (int i = 0; i < soldiers.Length; i++)
            {
                if (soldiers[i] != null)
                {
                    soldiers[i].addEffect(effect);
                }
            }
        }
    }

    //已经属性措施类型获取对象
    public ChangeAttributeEffect getEffect(int sid)
    {
        // Linear search by sid; every element of the array is cast to ChangeAttributeEffect.
        Object[] array = effectArray.getArray();
        ChangeAttributeEffect effect = null;
        for (int i = 0; i < array.Length; i++)
        {
            effect = (ChangeAttributeEffect)array[i];
            if (effect.getSid() == sid)
            {
                return effect;
            }
        }
        return null;
    }

    /// 移除对象同时各个兵种删除
    public void removeEffect(int sid)
    {
        // Removes the stored object from the list and from each soldier, so the soldiers must hold
        // that same instance for removeEffect on them to match.
        ChangeAttributeEffect effect = getEffect(sid);
        if (effect == null)
        {
            return;
        }
        effectArray.remove(effect);
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] != null)
            {
                soldiers[i].removeEffect(effect);
            }
        }
    }

    //添加一个新兵种的时候 加入目前存在的属性防止
    private void addSoldierEffect(Soldier soldier)
    {
        // Gives a newly stored soldier every stored effect that applies to soldiers, in list
        // order.
        Object[] array = effectArray.getArray();
        ChangeAttributeEffect effect = null;
        for (int i = 0; i < array.Length; i++)
        {
            effect = (ChangeAttributeEffect)array[i];
            if (!effect.isAppendSoldier())
            {
                continue;
            }
            soldier.addEffect(effect);
        }
    }

    //--------------------- 军队操作 ---------------------
    //进攻和死亡减少兵数量
    public void reduceSoldier(int sid, int nums)
    {
        // A sid or count of 0 is ignored, as is a sid the player does not own.
        if (sid == 0 || nums == 0)
        {
            return;
        }
        Soldier soldier = getSoldier(sid);
        if (soldier != null)
        {
            soldier.reduceNums(nums);
        }
    }


    /// 返回远征
    public void incrSoldier(Army army)
    {
        // Adds the army's surviving counts back to the matching soldiers, and passes its wounded
        // counts to incrWoundeds, which may drop part of them at the cap. Sids the player no
        // longer owns are skipped, wounded count included.
        int[] sids = army.getSoldierSids();
        int[] nums = army.getSoldierNums();

        int[] woundedNums = army.getWoundedNums();
        if (sids != null && nums != null)
        {
            for (int i = 0; i < sids.Length; i++)
            {
                int sid = sids[i];
                if (sid != 0)
                {
                    Soldier soldier = getSoldier(sid);
                    if (soldier != null)
                    {
                        soldier.incrNums(nums[i]);
                        //受伤的也要增加
                        incrWoundeds(sid, woundedNums[i]);
                        // Zeroing the army's wounded entry after it is handed over keeps a
                        // repeated call from adding the same wounded again.
                        woundedNums[i] = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 领导力
    /// </summary>
    public int getCommanderValue()
    {
        // Sum of the stored base value and two table lookups, by player level and by commander
        // level. Example: base 100, level entry 50 and rank entry 30 give 180. Both indexes must
        // lie inside their tables.
        return commanderValue + Player.LEVEL_COMMANDER_VALUE[level]
            + Player.COMMANDER_COMMANDER_VALUE[commanderLevel];
    }

    // 获取额外领导力 (指国战期间额外增加的领导力- 等级和军衔带来的领导力加成)
    public int getExtraCommanderValue()
    {
        // The level and rank parts of getCommanderValue without the stored base.
        return Player.LEVEL_COMMANDER_VALUE[level] + Player.COMMANDER_COMMANDER_VALUE[commanderLevel];
    }

    public int getBaseCommanderValue()
    {
        return commanderValue;
    }

    // 自动小队
    public Army autoArmy(Army army)
    {
        // A null or empty army is built from scratch with ARMY_SOLDIER_LENGTH slots. Otherwise the
        // existing army's slots are topped up. Both branches work on clones, so the player's real
        // soldier counts are not lowered.
        if (army == null || army.isNull())
        {
            army = new Army();
            int[] sids = new int[ARMY_SOLDIER_LENGTH];
            int[] nums = new int[ARMY_SOLDIER_LENGTH];

            Soldier[] soldiers = new Soldier[this.soldiers.Length];
            for (int i = 0; i < soldiers.Length; i++)
            {
                if (this.soldiers[i] == null)
                {
                    continue;
                }
                soldiers[i] = this.soldiers[i].Clone() as Soldier;
            }
            // The comparator gets the commander value as its limit before any sort, so it ranks
            // soldiers with that cap in view.
            comatValueComparator.setLimit(getCommanderValue());
            // This test looks at slot 0 of the cloned array before any sort. If the player's first
            // soldier slot is empty, the method returns null instead of an army.
            if (soldiers[0] == null)
            {
                return null;
            }
            int coumn = 0;
            for (int i = 0; i < sids.Length; i++)
            {
                // Re-sorting before each slot picks up the count just taken from the previous
                // pick. If the first element after sorting is null or has no troops left, the loop
                // stops and the remaining slots stay 0.
                SetKit.shellSort(soldiers, 0, soldiers.Length, comatValueComparator, false);
                coumn = getCommanderValue();
                if (soldiers[0] != null && soldiers[0].getNums() > 0)
                {
                    sids[i] = soldiers[0].getSid();
                    // Each slot takes the smaller of the commander value and the available count.
                    // Example: commander value 500 and 300 available gives 300, and the clone
                    // drops to 0.
                    if (coumn > soldiers[0].getNums())
                    {
                        coumn = soldiers[0].getNums();
                    }
                    nums[i] = coumn;
                    soldiers[0].reduceNums(coumn);
                }
                else
                {
                    break;
                }
            }
            army.setSoldierNums(nums);
            army.setSoldierSids(sids);
        }
        else
        {
            // Top-up branch: the army's own sids are looked up among the clones, so the live
            // soldiers are not changed.
            Soldier[] soldiers = new Soldier[this.soldiers.Length];

            for (int i = 0; i < soldiers.Length; i++)
            {
                if (this.soldiers[i] == null)
                {
                    continue;
                }
                soldiers[i] = this.soldiers[i].Clone() as Soldier;
            }

            int[] sids = army.getSoldierSids();
            int[] nums = army.getSoldierNums();
            Soldier soldier = null;
            for (int i = 0; i < sids.Length; i++)
            {
                soldier = getSoldier(sids[i], soldiers);
                // Only slots whose sid is owned and whose count is below the commander value get
                // more troops.
                if (soldier != null && nums[i] < getCommanderValue())
                {
                    int count = getCommanderValue() - nums[i];
                    // The addition is the gap capped by the troops not already in this army.
                    // Example: commander value 500, slot holding 200, 120 free troops, so the slot
                    // becomes 320.
                    if (soldier.getNumsExceptArmy(army) < count)
                    {
                        count = soldier.getNumsExceptArmy(army);
                    }
                    soldier.reduceNums(count);
                    nums[i] += count;
                }
                // The loop changes the arrays returned by getSoldierSids and getSoldierNums, and
                // no setter is called here. A slot left with 0 troops has its sid cleared too.
                if (nums[i] == 0)
                {
                    sids[i] = 0;
                    nums[i] = 0;
                }
            }
        }
        return army;
    }

    //获取爵位等级
    public int getNobilityLevel()
    {
        return nobilityLevel;
    }

    //获取军衔等级
    public int getCommanderLevel()
    {
        return commanderLevel;
    }

    /// 获取队列
    public BuildQueue getBuildQueue()
    {
        return buildQueue;
    }

    /// 仓库中保护资源数量
    public int getProjectResource(int type)
    {
        // Sums getProjectResource over every STORAGE-type building, each cast to GodownBuild; with
        // no storage building the result is 0.
        ObjectArray array = getBuilds(Build.STORAGE);
        if (array.size() == 0)
        {
            return 0;
        }
        int nums = 0;
        GodownBuild storage = null;
        for (int i = 0; i < array.size(); i++)
        {
            storage = (GodownBuild)array.getArray()[i];
            nums += storage.getProjectResource(type);
        }
        return nums;
    }

    /// 检查医院
    public int getWoundedsMax()
    {
        // The table is indexed by commanderLevel, and a level past the end uses the last entry.
        // Example: a table of length 10 and commanderLevel 12 read index 9. An unset table gives
        // 0.
        if (WOUNDEDS_MAX == null)
        {
            return 0;
        }
        int max = commanderLevel;
        if (max >= WOUNDEDS_MAX.Length)
        {
            max = WOUNDEDS_MAX.Length - 1;
        }
        int i = WOUNDEDS_MAX[max];
        return i;
    }

    public int getCurrentWoundeds()
    {
        int i = 0;

        // Totals troop counts across all wounded slots. incrWoundeds compares this with
        // getWoundedsMax.
        for (int j = woundeds.Length - 1; j >= 0; j--)
        {
            if (woundeds[j] != null)
            {
                i += woundeds[j].getNums();
            }
        }
        return i;
    }

    //治疗伤兵
    public int checkTreatWounded(Player player, int soldierSid, int costType)
    {
        // Return codes: 3 when no wounded entry has this sid, 1 when gold (costType 1) is short, 2
        // when money is short for any other costType, 0 when the whole stack can be treated.
        int i = 3;
        for (int j = 0; j < woundeds.Length; j++)
        {
            if (woundeds[j] != null && woundeds[j].getSid() == soldierSid)
            {
                if (costType == 1) //花费黄金
                {
                    // The cost covers every wounded troop of this sid, and gold is read from the
                    // player argument, not from this object.
                    int k = getCostGold(woundeds[j], woundeds[j].getNums());
                    if (k > player.getGold())
                    {
                        return 1;
                    }
                }
                else
                {
                    int k = getCostMoney(woundeds[j], woundeds[j].getNums());
                    if (k > getMoney())
                    {
                        return 2;
                    }
                }
                i = 0;
                break;
            }
        }
        return i;
    }

    public int getCostMoney(Soldier soldier, int nums)
    {
        // Truncates toward zero. Example: a rate of 0.5 and 7 troops give 3.5, charged as 3 money.
        return (int)(MONEY_COST[soldier.getSid()] * nums);
    }

    public int getCostGold(Soldier soldier, int nums)
    {
        // A fractional gold cost is rounded up. Example: a rate of 0.5 and 7 troops give 3.5,
        // charged as 4 gold.
        if (GOLD_COST[soldier.getSid()] * nums % 1 > 0)
        {
            return (int)(GOLD_COST[soldier.getSid()] * nums) + 1;
        }
        return (int)(GOLD_COST[soldier.getSid()] * nums);
    }

    public Soldier[] getWoundeds()
    {
        return woundeds;
    }

    /// <summary>
    /// Sums money costs per wounded entry, so each entry is truncated separately before adding.
    /// </summary>
    public int getAllCostMoney()
    {
        int j = 0;

        for (int i = 0; i < woundeds.Length; i++)
        {
            Soldier soldier = woundeds[i];
            if (soldier != null)
            {
                j += getCostMoney(soldier, soldier.getNums());
            }
        }
        return j;
    }

    /// <summary>
    /// Sums gold costs per wounded entry, each rounded up on its own, so the total can exceed one
    /// rounded-up total.
    /// </summary>
    public int getAllCostGold()
    {
        int j = 0;
        for (int i = 0; i < woundeds.Length; i++)
        {
            Soldier soldier = woundeds[i];
            if (soldier != null)
            {
                j += getCostGold(soldier, soldier.getNums());
            }
        }
        return j;
    }

    /// <summary>
    ///  costType 1金币 其他资源
    /// </summary>
    /// <param name="player"></param>
    /// <param name="costType"></param>
    /// <returns></returns>
    public int checkAllTreatWounded(Player player, int costType)
    {
        // The starting 3 is always replaced: 1 when gold is short (costType 1), 2 when money is
        // short, 0 otherwise.
        int i = 3;
        if (costType == 1)
        {
            int k = getAllCostGold();
            if (k > player.getGold())
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
        }
        else
        {
            int k = getAllCostMoney();
            if (k > getMoney())
            {
                i = 2;
            }
            else
            {
                i = 0;
            }
        }
        return i;
    }

    //增加伤兵，如果超过上限，则留下多余的
    public void incrWoundeds(int soldierSid, int nums)
    {
        // Only the free room under the cap is filled and the rest is discarded. Example: cap 1000,
        // 900 already wounded and 250 arriving, so 100 are kept.
        int differ = getWoundedsMax() - getCurrentWoundeds();
        if (differ <= 0)
        {
            return;
        }
        if (nums > differ)
        {
            nums = differ;
        }
        // An existing entry with this sid takes the added troops, searching from the end of the
        // array.
        for (int j = woundeds.Length - 1; j >= 0; j--)
        {
            if (woundeds[j] != null && woundeds[j].getSid() == soldierSid)
            {
                woundeds[j].incrNums(nums);
                return;
            }
        }
        // A new sid gets a fresh sample with the capped count in the first empty slot. If every
        // slot is taken, it is not stored.
        Soldier soldier = (Soldier)Soldier.factory.newSample(soldierSid);
        soldier.setNums(nums);
        for (int i = 0; i < woundeds.Length; i++)
        {
            if (woundeds[i] == null)
            {
                woundeds[i] = soldier;
                return;
            }
        }
    }


    /// 查找指定影响类型
    public bool checkEffectLevelBySid(int sid, int level)
    {
        // True when an effect with this sid is stored at the given level or higher.
        Object[] array = effectArray.getArray();
        ChangeAttributeEffect effect = null;
        for (int i = 0; i < array.Length; i++)
        {
            effect = (ChangeAttributeEffect)array[i];
            if (effect.getSid() == sid && effect.getLevel() >= level)
            {
                return true;
            }
        }
        return false;
    }

    public int getEffectNumsByLevel(int level)
    {

        // Counts only EFFECTTALENT effects at the given level or higher.
        Object[] array = effectArray.getArray();
        ChangeAttributeEffect effect = null;
        int nums = 0;
        for (int i = 0; i < array.Length; i++)
        {
            effect = (ChangeAttributeEffect)array[i];
            if (effect.getEffectType() == ChangeAttributeEffect.EFFECTTALENT && effect.getLevel() >= level)
            {
                nums++;
            }
        }
        return nums;
    }

    //获取某建筑类型的某等级
    public bool getBuildLevelBySid(int buildType, int level)
    {
        // Despite its name this returns a bool: true when any building of buildType has at least
        // the given level. That building's manor limit level must also be met by slot 0's level.
        ObjectArray functionBuilds = getBuilds(buildType);
        Object[] functionArray = functionBuilds.getArray();
        int length = functionArray.Length;
        Build eachBuild = null;
        for (int i = 0; i < length; i++)
        {
            eachBuild = (Build)functionArray[i];
            // Example from checkAddFunctionBuild: buildType HALL and a row requiring 10 are true
            // once such a building reaches level 10, provided slot 0's level is at least its
            // getManorLimitLevel.
            if (getFunctionBuild(0).getLevel() >= eachBuild.getManorLimitLevel() && eachBuild.getLevel() >= level)
            {
                return true;
            }
        }
        return false;
    }

    public long getUnionId()
    {
        return unionId;
    }

    public string getUnionName()
    {
        return unionName;
    }

    /// 设置主城防御部队
    public void setDefendArmy(Army army)
    {
        defendArmy = army;
    }

    /// 获取主城防御部队
    public Army getDefendArmy()
    {
        // Created on first read, so callers always get an Army; bytesWriteDefendArmy still writes
        // a 0 flag while the field is null.
        if (defendArmy == null)
        {
            defendArmy = new Army();
        }
        return defendArmy;
    }

    public int getFightPower()
    {
        // Uses the highest barracks level only. Example: barracks at levels 3 and 5 use 5 for
        // every soldier type. With no barracks the result is 0.
        ObjectArray barracks = getBuilds(Build.BARRACKS);
        Object[] barrackArray = barracks.toArray();
        if (barrackArray != null && barrackArray.Length > 0)
        {
            int level = 0; int tempLevel = 0;
            for (int i = 0; i < barrackArray.Length; i++)
            {
                tempLevel = ((Barracks)barrackArray[i]).getLevel();
                if (level < tempLevel)
                {
                    level = tempLevel;
                }
            }
            // The sum adds the maximum combat value of the top soldier for each of the four types
            // at that level, with the commander value passed to each.
            int commandValue = getCommanderValue();
            int sumValue = 0;
            Soldier soldier = getSoldierByBarrackLevel(level, Soldier.FOOTMEN);
            if (soldier != null)
            {
                sumValue += soldier.getComatValueMax(commandValue, false);
            }
            soldier = getSoldierByBarrackLevel(level, Soldier.BOWMEN);
            if (soldier != null)
            {
                sumValue += soldier.getComatValueMax(commandValue, false);
            }
            soldier = getSoldierByBarrackLevel(level, Soldier.CAVALRYMEN);
            if (soldier != null)
            {
                sumValue += soldier.getComatValueMax(commandValue, false);
            }
            soldier = getSoldierByBarrackLevel(level, Soldier.GONGJIAN);
            if (soldier != null)
            {
                sumValue += soldier.getComatValueMax(commandValue, false);
            }
            return sumValue;
        }
        return 0;
    }

    public int getUnionApplyTimes()
    {
        return unionApplyTimes;
    }

    /**
     * 获取兵营的最高兵种 主要是barracksLevel 设置多大会存在影响
     * 
     * @param barracksLevel
     *            等级兵营
     * @param soldierType
     *            兵种类型
     * @return 兵
     */
    public Soldier getSoldierByBarrackLevel(int barrackLevel, int soldierType)
    {
        // Row is the soldier type and column the barracks level, so both must be inside
        // SIDBYQUALITYS.
        int sid = SIDBYQUALITYS[soldierType][barrackLevel]; // 通过兵营等级获取到最高兵种的sid
        Soldier soldier = getSoldier(sid);

        if (soldier == null)
        { // 没有最高兵种则产生一个
            // A soldier the player does not own is made from a factory sample with the current
            // effects. It is returned without being put into the soldiers array.
            soldier = (Soldier)Soldier.factory.newSample(sid);
            if (soldier != null)
            {
                addSoldierEffect(soldier);
            }
            return soldier;
        }
        return soldier;
    }

    public void setUnion(Union union, Player player)
    {
        // Caches the union's id and name in this object; a null union resets them to 0 and an
        // empty string.
        this.union = union;
        if (union != null)
        {
            unionId = union.getId();
            unionName = union.getName(); // 这里不存储到数据库了 但是缓存
        }
        else
        {
            unionId = 0;
            unionName = string.Empty;
        }
    }

    public Union getUnion()
    {
        return union;
    }

    public void setUnionApplyTimes(int times)
    {
        unionApplyTimes = times;
    }

    /// 根据sid获取当前拥有的天赋
    public Angle getAngle(int sid)
    {
        // Linear search by sid that skips null entries; null when the talent is not held.
        Object[] array = angles.getArray();
        Angle angle = null;
        for (int i = 0; i < array.Length; i++)
        {
            angle = (Angle)array[i];
            if (angle == null)
            {
                continue;
            }
            if (angle.getSid() == sid)
            {
                return angle;
            }
        }
        return null;
    }

    /// 增加天赋
    public void addAngle(int sid)
    {
        // A sid already held is ignored. A new talent applies its effects to this object before it
        // is stored, and nothing is added when the factory returns null.
        Angle angle = getAngle(sid);
        if (angle == null)
        {
            angle = (Angle)Angle.factory.newSample(sid);
            if (angle != null)
            {
                angle.addEffect(this);
                angles.add(angle);
            }
        }
    }

    /// 去除某天赋
    public void removeAngle(int sid)
    {
        Angle angle = getAngle(sid);
        if (angle == null)
        {
            return;
        }
        // The talent's effects are removed from this object before it leaves the list.
        angle.removeEffect(this);
        angles.remove(angle);
    }

    /// 增加雕文
    public void addRune(Rune rune)
    {
        // A rune with a sid already held is merged into the stored one with combine.
        Rune oldRune = getRune(rune.getSid());
        if (oldRune == null)
        {
            runes.add(rune);
        }
        else
        {
            oldRune.combine(rune);
        }
    }

    /// 获取雕文
    public Rune getRune(int sid)
    {
        Object[] array = runes.getArray();
        Rune rune = null;
        for (int i = 0; i < array.Length; i++)
        {
            rune = (Rune)array[i];
            if (rune.getSid() == sid)
            {
                return rune;
            }
        }
        return null;
    }

    /// 检查是否添加了同类天赋
    public bool checkSameTypeAngle(int type)
    {
        // Compares each held talent's type with type. The Log.debug call runs for every held
        // talent that is checked.
        Object[] array = angles.getArray();
        Angle angle = null;
        for (int i = 0; i < array.Length; i++)
        {
            angle = (Angle)array[i];
            if (angle == null)
            {
                continue;
            }
            Log.debug("Type is " + angle.getType() + " and " + type);
            if (angle.getType() == type)
            {
                return true;
            }
        }
        return false;
    }

    /// 按最后选择的天赋重新强化
    public int lineupAngle(Player player, int[] sids)
    {
        // Removes every held talent, then adds those in sids in order, so sids becomes the full
        // set. Always returns 0, and the player argument is not read.
        Object[] array = angles.getArray();
        Angle angle = null;
        for (int i = 0; i < array.Length; i++)
        {
            angle = (Angle)array[i];
            if (angle == null)
            {
                continue;
            }
            removeAngle(angle.getSid());
        }
        for (int i = 0; i < sids.Length; i++)
        {
            addAngle(sids[i]);
        }
        return 0;
    }

    /// 检查能否增加天赋
    public int checkAddAngle(Player player, int[] sids)
    {
        // Return codes: 1 when player.checkRecruitAngle returns true for any non-zero sid, 2 when
        // two non-zero sids share a talent type, 0 otherwise. Zero entries are skipped.
        for (int i = 0; i < sids.Length; i++)
        {
            if (sids[i] != 0 && player.checkRecruitAngle(sids[i]))
            {
                return 1;
            }
        }
        // Compares every pair of non-zero sids through the factory samples. Example: three sids of
        // types A, B, A return 2 when the first and third are compared.
        for (int i = 0; i < sids.Length - 1; i++)
        {
            int sid = sids[i];
            if (sid == 0)
            {
                continue;
            }
            for (int j = i + 1; j < sids.Length; j++)
            {
                if (sids[j] == 0)
                {
                    continue;
                }
                Angle angle1 = Angle.factory.getSample(sid) as Angle;
                Angle angle2 = Angle.factory.getSample(sids[j]) as Angle;
                if (angle1.getType() == angle2.getType())
                {
                    return 2;
                }
            }
        }
        return 0;
    }

    /// 获取已经学会的Angle 的 Id
    public int[] getAngleSids()
    {
        // Result is aligned with the list array, and positions holding null stay 0.
        Object[] array = angles.getArray();
        Angle angle = null;
        int[] results = new int[array.Length];
        for (int i = 0; i < results.Length; i++)
        {
            angle = (Angle)array[i];
            if (angle != null)
            {
                results[i] = angle.getSid();
            }
        }
        return results;
    }

    public int getSystemSwitch()
    {
        return systemSwitch;
    }

    public void setSystemSwitch(int clock)
    {
        systemSwitch = clock;
    }

    public void setNobilityLevel(int nobilityLevel)
    {
        this.nobilityLevel = nobilityLevel;
    }

    public void setCommanderLevel(int commanderLevel)
    {
        this.commanderLevel = commanderLevel;
    }

    public Service getTypeService(int type)
    {
        // Scans a snapshot so expired services can be reset and removed during the loop. It
        // returns at the first live service whose type matches exactly, so expired services after
        // that point are left for a later scan.
        Service[] services = new Service[this.services.size()];
        this.services.toArray(services);
        for (int i = 0; i < services.Length; i++)
        {
            // An expired service is reset against this object before removal, so it can undo its
            // effect before leaving the list.
            if (services[i].isOver())
            {
                services[i].reset(this);
                this.services.remove(services[i]);
            }
            else if (services[i].getType() == type)
            {
                return services[i];
            }
        }
        return null;
    }

    public Service[] getAddTypeService(int addType)
    {
        // Returns null rather than an empty array when nothing matches; getValueForOutput treats
        // null as no bonus.
        Service[] rs = null;
        ArrayListYK tempArray = new ArrayListYK();
        Service[] services = new Service[this.services.size()];
        this.services.toArray(services);
        // A service's type is read as a bit set, and a service matches when bit addType is set.
        // Example: addType IRON (2) matches any service whose type has the value-4 bit set.
        for (int i = 0; i < services.Length; i++)
        {
            if (services[i].isOver())
            {
                services[i].reset(this);
                this.services.remove(services[i]);
            }
            else if ((services[i].getType() & (1 << addType)) != 0)
            {
                tempArray.add(services[i]);
            }
        }
        if (tempArray.size() > 0)
        {
            rs = new Service[tempArray.size()];
            tempArray.toArray(rs);
            return rs;
        }
        return null;
    }

    /// <summary>
    /// 添加某一类型的服务
    /// </summary>
    /// <param name="service"></param>
    /// <returns></returns>
    public bool addService(Service service)
    {
        // A null service returns false. Otherwise a live service of exactly the same type absorbs
        // it with mix, or it is appended, and the method returns true.
        if (service == null)
        {
            return false;
        }
        Service tempService = getTypeService(service.getType());
        if (tempService != null)
        {
            tempService.mix(service);
        }
        else
        {
            services.add(service);
        }
        return true;
    }

    public int getExploit()
    {
        return exploit;
    }

    public void setExploit(int exploit)
    {
        this.exploit = exploit;
    }


    /// <summary>
    /// 获取指定任务
    /// </summary>
    /// <param name="taskSid"></param>
    /// <returns></returns>
    public Task getTask(int taskSid)
    {
        // Null when the map has not been created or the sid is absent.
        if (tasks != null)
        {
            return (Task)tasks.get(taskSid);
        }
        return null;
    }

    public IntKeyHashMap getTasks()
    {
        return tasks;
    }

    public bool addTask(int taskSid)
    {
        // Creates the map on first use. Returns false only when the sid is already present, which
        // keeps the existing task.
        if (tasks != null)
        {
            if (tasks.get(taskSid) == null)
            {
                Task task = (Task)Task.factory.newSample(taskSid);
                tasks.put(taskSid, task);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            Task task = (Task)Task.factory.newSample(taskSid);
            tasks = new IntKeyHashMap();
            tasks.put(taskSid, task);
            return true;
        }
    }

    public bool removeTask(int taskSid)
    {
        // Returns true whenever the map exists, even when the sid was not in it.
        if (tasks != null)
        {
            tasks.remove(taskSid);
            return true;
        }
        return false;
    }

    public IntKeyHashMap getTaskByType(int taskType)
    {
        // Reads tasks without a null check, so the map must already exist. The result is a new map
        // holding the same Task objects whose type matches.
        Object[] values = tasks.valueArray();
        IntKeyHashMap newTasks = new IntKeyHashMap();
        Task task = null;
        for (int i = 0, length = values.Length; i < length; i++)
        {
            task = (Task)values[i];
            if (taskType == task.getType())
            {
                newTasks.put(task.getSid(), task);
            }
        }
        return newTasks;
    }

    public void addTargetTask(TargetTask targetTask)
    {
        // A sid already present is left as it is; the incoming object is discarded.
        TargetTask task = (TargetTask)targetTasks.get(targetTask.getSid());
        if (task == null)
        {
            targetTasks.put(targetTask.getSid(), targetTask);
        }
    }

    public TargetTask getTargetTask(int sid)
    {
        return (TargetTask)targetTasks.get(sid);
    }

    public TargetTask[] getTargetTaskByType(int type)
    {
        TargetTask[] tasks = null;
        // The lock covers only the copy into the snapshot; filtering by type runs on that snapshot
        // without the lock.
        lock (targetTasks)
        {
            tasks = new TargetTask[targetTasks.size()];
            targetTasks.valueArray(tasks);
        }
        ArrayListYK temp = new ArrayListYK();
        for (int i = 0; i < tasks.Length; i++)
        {
            if (tasks[i].getType() == type)
            {
                temp.add(tasks[i]);
            }
        }
        tasks = new TargetTask[temp.size()];
        temp.toArray(tasks);
        return tasks;
    }

    public DailyTaskContainer getDailyTaskContainer()
    {
        return dailyTaskContainer;
    }

    /// 目前允许几个资源可变建筑
    public int getResourceVariableMax()
    {
        // Adds column 1 of each row whose column 0 level is met by slot 0's level. Example: rows
        // {1,2}, {10,1} and {20,1} with level 12 allow 3 slots.
        int hallLevel = getFunctionBuild(0).getLevel();
        int addNums = 0;
        for (int i = 0; i < RESOURCE_VARIABLE_BUILD_LIMIT_NUMS.Length; i++)
        {
            if (hallLevel >= RESOURCE_VARIABLE_BUILD_LIMIT_NUMS[i][0])
            {
                addNums += RESOURCE_VARIABLE_BUILD_LIMIT_NUMS[i][1];
            }
        }
        return addNums;
    }

    public void addGuard(Guard guard)
    {
        // A guard with a sid already held is merged with combine; otherwise it is appended.
        Guard old = getGuard(guard.getSid());
        if (old == null)
        {
            guards.add(guard);
        }
        else
        {
            old.combine(guard);
        }
    }

    public Guard getGuard(int sid)
    {
        Object[] array = guards.getArray();
        Guard guard = null;
        for (int i = 0; i < array.Length; i++)
        {
            guard = (Guard)array[i];
            if (guard.getSid() == sid)
            {
                return guard;
            }
        }
        return null;
    }

    /// 获取保护罩结束时间
    public int getProtectedEndTime()
    {
        return protectedEndTime;
    }

    public void setProtectedEndTime(int protectedEndTime)
    {
        this.protectedEndTime = protectedEndTime;
    }

    public ArrayListYK getArmyInfo()
    {
        return armyInfoList;
    }

    public void setArmyInfo(ArrayListYK armyInfoList)
    {
        this.armyInfoList = armyInfoList;
    }

    public ArenaInfo getArenaInfo()
    {
        return arenaInfo;
    }

    /// 写
    public void bytesWrite(ByteBuffer data)
    {
        // Base fields go first, then this class's fields and sub-blocks in a fixed order. Each
        // helper writes its own length prefix, so changing the order changes the stream layout.
        base.bytesWrite(data);
        data.writeLong(id);                                      //ID
        data.writeUTF(name);                                     //玩家名称
        data.writeByte(level);                                   //玩家等级
        data.writeInt(x);                                        //玩家坐标
        data.writeInt(y);                                        //玩家坐标
        data.writeBoolean(_isAdd);                               //是否投资
        data.writeInt(money);                                    //个人金币
        data.writeInt(iron);                                     //铁矿 
        data.writeInt(wood);                                     //木材
        data.writeInt(leather);                                    //皮革
        data.writeInt(food);                                     //食物

        data.writeInt(nobilityLevel);                           //爵位等级
        data.writeInt(commanderLevel);                          //军衔等级

        data.writeLong(unionId);                                  //联盟id
        data.writeUTF(unionName);                                //联盟名称
        data.writeShort(unionApplyTimes);                       //给联盟申请次数

        data.writeInt(systemSwitch);

        data.writeByte(sex);
        data.writeInt(exploit);

        // The sub-blocks are written in this order: soldiers, buildings, effects, wounded,
        // talents, services, queue, defence army, tasks, daily tasks, army info.
        bytesWriteSoldiers(data);                                 //兵种

        bytesWriteBuild(data);                                    //建筑

        bytesWriteEffects(data);                                  //影响属性
        bytesWriteWoundeds(data);  //重伤
        bytesWriteAngles(data);                                   //天赋
        bytesWriteService(data);                                  //增益属性
        buildQueue.bytesWrite(data);                              //建造队列

        bytesWriteDefendArmy(data);                               //主城守军

        bytesWriteTask(data);                                      //任务

        bytesWriteDailyTaskContainer(data);                        //日常任务

        bytesWriteArmyInfo(data);                                 //军队信息 若军事胜利+军队损失计算获得军功
    }

    /// <summary>
    /// 读
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>	
    public Object bytesRead(ByteBuffer data)
    {
        // The read order here defines which bytes fill which field; each helper must consume
        // exactly its own block for the ones after it to line up.
        id = data.readLong();                  //ID
        name = data.readUTF();                      //玩家名称
        level = data.readUnsignedByte();            //玩家等级
        x = data.readInt();                          //玩家坐标
        y = data.readInt();                          //玩家坐标
        _isAdd = data.readBoolean();                  //是否投资
        money = data.readInt();                       //个人金币
        iron = data.readInt();                        //铁矿 
        wood = data.readInt();                        //木材
        leather = data.readInt();                       //皮革
        food = data.readInt();                        //食物
        nobilityLevel = data.readUnsignedByte();      //爵位等级
        commanderLevel = data.readUnsignedByte();     //军衔等级
        unionId = data.readLong();                     //联盟id
        unionName = data.readUTF();                    //联盟名称
        unionApplyTimes = data.readUnsignedShort();     //给联盟申请次数
        systemSwitch = data.readInt();

        sex = data.readUnsignedByte();
        exploit = data.readInt();
        fightScore = data.readInt();
        noReadRecord = data.readUnsignedByte();
        // Soldiers are read before effects, so bytesReadEffects can pass each effect through
        // addEffect onto soldiers that already exist.
        bytesReadSoldiers(data);
        bytesReadBuild(data); //建筑 
        bytesReadEffects(data); //影响属性
        bytesReadWoundeds(data);  //重伤
        bytesReadAngles(data);  //天赋
        bytesReadService(data);
        buildQueue.bytesRead(data);   //建造队列 
        bytesReadDefendArmy(data);      //主城守军
        bytesReadTask(data);

        bytesReadDailyTaskContainer(data);    //日常任务
        bytesReadArmyInfo(data);             //军队信息 若军事胜利+军队损失计算获得军功
        bytesReadStalagInfo(data);
        bytesReadRune(data);
        bytesReadRecordList(data);             //战报记录
        bytesReadArenaInfo(data);

        bytesReadGuard(data);
        // Each load also sets the shared static SEASON from RandomKit.randomValue(1, 4), so the
        // value every instance sees changes whenever any player is read.
        SEASON = RandomKit.randomValue(1, 4);
        return this;
    }

    /// 写建筑
    public void bytesWriteBuild(ByteBuffer data)
    {
        // Each array is written as a byte count, then per slot a presence flag followed by the
        // building's own bytes. The length is cast to sbyte and read back unsigned, so lengths up
        // to 255 come back intact.
        data.writeByte((sbyte)(functionBuilds.Length));
        for (int i = 0; i < functionBuilds.Length; i++)
        {
            if (functionBuilds[i] != null)
            {
                data.writeBoolean(true);
                functionBuilds[i].bytesWrite(data);
            }
            else
            {
                data.writeBoolean(false);
            }
        }
        data.writeByte((sbyte)(resourceVariableBuilds.Length));
        for (int i = 0; i < resourceVariableBuilds.Length; i++)
        {
            if (resourceVariableBuilds[i] != null)
            {
                data.writeBoolean(true);
                resourceVariableBuilds[i].bytesWrite(data);
            }
            else
            {
                data.writeBoolean(false);
            }
        }
        data.writeByte((sbyte)(resourceFixedBuilds.Length));
        for (int i = 0; i < resourceFixedBuilds.Length; i++)
        {
            if (resourceFixedBuilds[i] != null)
            {
                data.writeBoolean(true);
                resourceFixedBuilds[i].bytesWrite(data);
            }
            else
            {
                data.writeBoolean(false);
            }
        }
    }

    /// 读取 建筑
    public Object bytesReadBuild(ByteBuffer data)
    {
        // The arrays take the lengths found in the stream. A present slot is rebuilt from a sid
        // read as an unsigned short, and the new building reads the rest of its bytes.
        int length = data.readUnsignedByte();
        functionBuilds = new Build[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readBoolean())
            {
                int sid = data.readUnsignedShort();
                functionBuilds[i] = (Build)Build.factory.newSample(sid);
                functionBuilds[i].bytesRead(data);
            }
        }
        length = data.readUnsignedByte();
        resourceVariableBuilds = new Build[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readBoolean())
            {
                int sid = data.readUnsignedShort();
                resourceVariableBuilds[i] = (Build)Build.factory.newSample(sid);
                resourceVariableBuilds[i].bytesRead(data);
            }
        }
        length = data.readUnsignedByte();
        resourceFixedBuilds = new Build[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readBoolean())
            {
                int sid = data.readUnsignedShort();
                resourceFixedBuilds[i] = (Build)Build.factory.newSample(sid);
                resourceFixedBuilds[i].bytesRead(data);
            }
        }
        return this;
    }

    /// <summary>
    /// 读战报
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public Object bytesReadRecordList(ByteBuffer data)
    {
        // Clears the current list first, so the records read replace any held, up to 255 of them
        // by the byte count.
        int length = data.readUnsignedByte();
        recordList.clear();
        PlayerRecord record = null;
        for (int i = 0; i < length; i++)
        {
            record = new PlayerRecord();
            record.bytesRead(data);
            recordList.add(record);
        }

        return this;
    }

    public void bytesWriteSoldiers(ByteBuffer data)
    {
        // One presence byte per slot, 1 or 0, followed by the soldier's bytes when present.
        data.writeByte((sbyte)(soldiers.Length));
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] != null)
            {
                data.writeByte(1);
                soldiers[i].bytesWrite(data);
            }
            else
            {
                data.writeByte(0);
            }
        }
    }

    public Object bytesReadSoldiers(ByteBuffer data)
    {
        // The reader expects a sid as an unsigned short after each non-zero flag, makes a factory
        // sample and lets it read its own bytes.
        int length = data.readUnsignedByte();
        soldiers = new Soldier[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readUnsignedByte() != 0)
            {
                int sid = data.readUnsignedShort();
                soldiers[i] = (Soldier)Soldier.factory.newSample(sid);
                soldiers[i].bytesRead(data);
            }
        }
        return this;
    }

    public void bytesWriteWoundeds(ByteBuffer data)
    {
        // Same slot layout as bytesWriteSoldiers, applied to the wounded array.
        data.writeByte(woundeds.Length);
        for (int i = 0; i < woundeds.Length; i++)
        {
            if (woundeds[i] != null)
            {
                data.writeByte(1);
                woundeds[i].bytesWrite(data);
            }
            else
            {
                data.writeByte(0);
            }
        }
    }

    public Object bytesReadWoundeds(ByteBuffer data)
    {
        int length = data.readUnsignedByte();
        woundeds = new Soldier[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readUnsignedByte() != 0)
            {
                int sid = data.readUnsignedShort();
                woundeds[i] = (Soldier)Soldier.factory.newSample(sid);
                woundeds[i].bytesRead(data);
            }
        }

        return this;
    }

    public void bytesWriteEffects(ByteBuffer data)
    {
        // A byte count followed by each stored effect in list order, copied into a typed array
        // first.
        int length = this.effectArray.size();
        data.writeByte(length);
        ChangeAttributeEffect[] effectArray = new ChangeAttributeEffect[length];
        this.effectArray.toArray(effectArray);
        for (int i = 0; i < effectArray.Length; i++)
        {
            effectArray[i].bytesWrite(data);
        }
    }

    public Object bytesReadEffects(ByteBuffer data)
    {
        // Effects are re-added through addEffect, not appended directly, so repeated sids merge
        // and soldier-wide effects reach the soldiers already loaded.
        int length = data.readUnsignedByte();
        effectArray.clear();
        for (int i = 0; i < length; i++)
        {
            int sid = data.readUnsignedShort();
            ChangeAttributeEffect effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
            effect.bytesRead(data);
            addEffect(effect);
        }
        return this;
    }

    public void bytesWriteAngles(ByteBuffer data)
    {
        int length = this.angles.size();
        data.writeByte(length);
        Angle[] angles = new Angle[length];
        this.angles.toArray(angles);
        for (int i = 0; i < angles.Length; i++)
        {
            angles[i].bytesWrite(data);
        }
    }

    public Object bytesReadAngles(ByteBuffer data)
    {
        // Each talent is rebuilt from its sid alone. Unlike addAngle, the talent's addEffect is
        // not called here.
        int length = data.readUnsignedByte();
        angles.clear();
        for (int i = 0; i < length; i++)
        {
            int sid = data.readUnsignedShort();
            Angle angle = (Angle)Angle.factory.newSample(sid);
            angles.add(angle);
        }
        return this;
    }

    public Object bytesReadRune(ByteBuffer data)
    {
        // Clears the current runes, then reads a sid and the rune's own bytes for each entry.
        int length = data.readUnsignedByte();
        runes.clear();
        for (int i = 0; i < length; i++)
        {
            int sid = data.readUnsignedShort();
            Rune rune = (Rune)Rune.factory.newSample(sid);
            rune.bytesRead(data);
            runes.add(rune);
        }
        return this;
    }

    public Object bytesReadService(ByteBuffer data)
    {
        // services must already exist, as set by copy, because it is cleared before the count is
        // read.
        services.clear();
        int length = data.readUnsignedByte();
        for (int i = 0; i < length; i++)
        {
            Service service = new Service();
            service.bytesRead(data);
            services.add(service);
        }
        return this;
    }

    public void bytesWriteService(ByteBuffer data)
    {
        // A byte count, then each service in list order; expired services not yet purged are
        // written too.
        Service[] srevices = new Service[services.size()];
        services.toArray(srevices);
        data.writeByte(srevices.Length);
        for (int j = 0; j < srevices.Length; j++)
        {
            srevices[j].bytesWrite(data);
        }
    }

    public void bytesWriteDefendArmy(ByteBuffer data)
    {

        // A single flag byte marks whether army bytes follow.
        if (defendArmy == null)
        {
            data.writeByte(0);
        }
        else
        {
            data.writeByte(1);
            defendArmy.bytesWriteSelf(data);
        }
    }

    public Object bytesReadDefendArmy(ByteBuffer data)
    {
        // A 0 flag leaves defendArmy as it was; a non-zero flag replaces it with a freshly read
        // army.
        int length = data.readUnsignedByte();
        if (length != 0)
        {
            defendArmy = new Army();
            defendArmy.bytesReadSelf(data);
        }
        return this;
    }

    public override Object bytesShowRead(ByteBuffer data)
    {
        // Summary read: base fields, then name, union id, protection end time, id and VIP level.
        base.bytesShowRead(data);
        name = data.readUTF();
        unionId = data.readLong();
        protectedEndTime = data.readInt();
        id = data.readLong();
        vipLeavl = data.readUnsignedByte();
        return this;
    }

    public override void bytesShowWrite(ByteBuffer data)
    {
        // Writes the base fields, then name, union id and protection end time.
        base.bytesWrite(data);
        data.writeUTF(name);                  //玩家名稱        
        data.writeLong(unionId);             //聯盟id 
        data.writeInt(protectedEndTime);      //保護罩時間截
    }

    public override Object bytesViewRead(ByteBuffer data)
    {
        // Profile read: base view fields, then name, sex, nobility level, union name, fight power
        // and VIP level.
        base.bytesViewRead(data);
        name = data.readUTF();                       //玩家名稱 
        sex = data.readUnsignedByte();
        nobilityLevel = data.readUnsignedByte();     //爵位等級
        unionName = data.readUTF();                  //玩家聯盟
        fightPower = data.readInt();                 //戰鬥力
        vipLeavl = data.readUnsignedByte();
        return this;
    }

    public override void bytesViewWrite(ByteBuffer data)
    {
        // Writes the base view fields, then name, sex, commander level and union name.
        base.bytesViewWrite(data);
        data.writeUTF(name);                            //玩家名稱 
        data.writeByte(sex);
        data.writeByte(commanderLevel);       //军衔等级
        data.writeUTF(unionName);
    }

    /// <summary>
    /// 读取任务快照
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public Object bytesReadTask(ByteBuffer data)
    {
        // Always replaces the map. Each entry starts with a sid as an unsigned short; a sid the
        // factory returns null for is not stored and its task bytes are not read.
        tasks = new IntKeyHashMap();
        int nums = data.readUnsignedShort();
        Task task = null;
        int sid = 0;
        for (int i = 0; i < nums; i++)
        {       // 读取任务快照
            sid = data.readUnsignedShort();
            task = (Task)Task.factory.newSample(sid);
            if (task != null)
            {
                task.bytesRead(data);
                tasks.put(sid, task);
            }
        }
        return this;
    }

    /// <summary>
    /// 写任务快照
    /// </summary>
    /// <param name="data"></param>
    public void bytesWriteTask(ByteBuffer data)
    {
        // The count is written as a short, and 0 when the map is missing or empty, so a reader
        // always finds a count.
        if (tasks != null)
        {
            Object[] array = tasks.valueArray();
            if (array != null)
            {
                int length = array.Length;
                if (length > 0)
                {
                    data.writeShort(length);
                    Task task = null;
                    for (int i = 0; i < length; i++)
                    {
                        task = (Task)array[i];
                        task.bytesWrite(data);
                    }
                }
                else
                {
                    data.writeShort(0);
                }
            }
        }
        else
        {
            data.writeShort(0);
        }
    }

    /// <summary>
    /// 读取日常任务快照
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public Object bytesReadDailyTaskContainer(ByteBuffer data)
    {
        // Delegates the whole daily-task block to the container.
        dailyTaskContainer.bytesReadDailyTask(data);
        return this;
    }


    /// <summary>
    ///  写日常任务快照
    /// </summary>
    /// <param name="data"></param>
    public void bytesWriteDailyTaskContainer(ByteBuffer data)
    {
        dailyTaskContainer.bytesWriteDailyTask(data);
    }

    public void bytesWriteArmyInfo(ByteBuffer data)
    {
        // A short count followed by each entry's bytes; with no entries only the count is written.
        int length = armyInfoList.size();
        data.writeShort(length);

        if (length > 0)
        {
            ArmyInfo[] rs = new ArmyInfo[length];
            armyInfoList.toArray(rs);
            for (int i = 0; i < length; i++)
            {
                rs[i].bytesWrite(data);
            }
        }
    }

    public Object bytesReadArmyInfo(ByteBuffer data)
    {
        // Replaces the list with the entries read after an unsigned short count.
        armyInfoList.clear();
        int length = data.readUnsignedShort();
        ArmyInfo armyInfo = null;
        for (int i = 0; i < length; i++)
        {
            armyInfo = new ArmyInfo();
            armyInfo.bytesRead(data);
            armyInfoList.add(armyInfo);
        }
        return this;
    }

    public Object bytesReadStalagInfo(ByteBuffer data)
    {
        stalag.bytesRead(data);
        return this;
    }


    public void bytesReadArenaInfo(ByteBuffer data)
    {
        arenaInfo.bytesRead(data);
    }

    public Object bytesReadGuard(ByteBuffer data)
    {
        // Replaces the guards with ones rebuilt from a sid and their own bytes.
        int length = data.readUnsignedByte();
        guards.clear();
        Guard guard = null;
        for (int i = 0; i < length; i++)
        {
            int sid = data.readUnsignedShort();
            guard = (Guard)Guard.factory.newSample(sid);
            guard.bytesRead(data);
            guards.add(guard);
        }

        return this;
    }

    public Object bytesReadTargetTask(ByteBuffer data)
    {
        // Entries go through addTargetTask, so a sid repeated in the stream keeps only its first
        // entry.
        int lenth = data.readUnsignedShort();
        targetTasks.clear();
        TargetTask targetTask = null;
        for (int i = 0; i < lenth; i++)
        {
            int sid = data.readUnsignedShort();
            targetTask = (TargetTask)TargetTask.factory.newSample(sid);
            targetTask.bytesRead(data);
            addTargetTask(targetTask);
        }
        return this;
    }

    public override Object copy(Object obj)
    {
        // Builds on base.copy, then gives the new object its own fresh arrays, lists, queue and
        // containers, so it shares none of them with the source. Array sizes come from the static
        // lengths at the time of the copy.
        ManorBases newObj = (ManorBases)base.copy(obj);
        newObj.functionBuilds = new Build[FUNCTION_LENGTH];
        newObj.resourceVariableBuilds = new Build[RESOURCE_VARIABLE_LENGTH];
        newObj.resourceFixedBuilds = new Build[RESOURCE_FIXED_LENGTH];
        newObj.soldiers = new Soldier[SOLDIER_LENGTH];
        newObj.woundeds = new Soldier[SOLDIER_LENGTH];
        newObj.effectArray = new ObjectArray();
        // The build queue comes from Queue.getTypeQueue and is pointed at the new instance with
        // setSource before anything can use it.
        newObj.buildQueue = (BuildQueue)Queue.getTypeQueue(Queue.QueueTypeEnum.BUILD_TYPE);
        newObj.buildQueue.setSource(newObj);
        newObj.eventDispacher = new ChangeListenerList();
        newObj.comatValueComparator = new ComatValueComparator();
        newObj.union = null;
        newObj.angles = new ObjectArray();
        newObj.services = new ObjectArray();
        newObj.tasks = null;
        newObj.dailyTaskContainer = new DailyTaskContainer();
        newObj.armyInfoList = new ArrayListYK();
        newObj.stalag = new Stalag();
        newObj.runes = new ObjectArray();
        newObj.recordList = new ArrayListYK();
        newObj.arenaInfo = new ArenaInfo();
        newObj.guards = new ObjectArray();
        return newObj;
    }
}
