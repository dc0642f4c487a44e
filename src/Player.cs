/*
 * Holds one player's account, progress, currency, gift, recruitment, scouting and activity state,
 * and moves it to and from a ByteBuffer. bytesReadPlayer reads a sid, builds an instance through
 * the shared factory, and lets bytesRead fill the scalar fields in a fixed order. bytesRead then
 * calls the sub-readers, starting with bytesReadManorBases, which creates the manorBases object
 * that later level, nobility, commander and task methods write into. Adding experience or renown
 * runs a refresh that turns the totals into levels, using the static threshold tables, which must
 * be filled first. Currency is split into gold and systemGold, and spending takes systemGold
 * first.
 */
using System;
using LitJson;


/// <summary>
/// Extends Role, which supplies name (read and written here) and the base parts of bytesWrite, copy
/// and ToString.
/// </summary>
public class Player : Role
{
    /// <summary>
    /// Per-level experience thresholds: flashLevel reads entry level-1 as the cost of leaving the
    /// current level, so a level 3 player is tested against LEVEL_EXPS[2].
    /// </summary>
    public static int[] LEVEL_EXPS;//等级对应当前等级所需经验表

    /// <summary>
    /// flashLevel clamps level into 1..MAX_LEVEL and reads at most the first MAX_LEVEL-1 entries of
    /// LEVEL_EXPS.
    /// </summary>
    public static int MAX_LEVEL;//等级上限

    /// <summary>
    /// Cap that flashRenownLevel applies to renownLevel, in the same way MAX_LEVEL caps level.
    /// </summary>
    public static int MAX_RENOWN_LEVEL;//功勋等级上限

    /// <summary>
    /// Per-level renown thresholds, read by flashRenownLevel at index renownLevel-1, in the same
    /// way LEVEL_EXPS is read.
    /// </summary>
    public static int[] RENOWN_LEVEL_EXPS;//功勋等级

    public static int[] LEVEL_COMMANDER_VALUE;//等级更改提升统帅值，若结果为偶数则每次变成需求，若为奇数需二次变化。

    public static int[] COMMANDER_COMMANDER_VALUE;//将领等级加强统帅值，少于15级时需要+2，36后需+4.

    /// <summary>
    /// upNobilityLevel stops increasing at this value.
    /// </summary>
    public static int MAX_NOBILITY_LEVEL;//玩家贵族等级上限

    /// <summary>
    /// upCommanderLevel stops increasing at this value.
    /// </summary>
    public static int MAX_COMMANDER_LEVEL;//将领上限

    /// <summary>
    /// canGetTotalLoginGift compares entry index-1 with totalLoginCount to decide whether
    /// cumulative gift number index has been reached.
    /// </summary>
    public static int[] TOTALLOGINGIFTGETDAY;//领取累积奖励要求天数

    public static string[] contLogins;//连续登录信息

    public static string[] cumuLogins;//累积登录信息

    public static string[] contdays;

    public static string[] cumudays;

    /// <summary>
    /// The four instance getters return the shared static arrays themselves, so every Player
    /// instance sees the same contents, and a caller that writes into a returned array changes it
    /// for all of them.
    /// </summary>
    public string[] getContDays()
    {
        return Player.contdays;
    }

    public string[] getCumuDays()
    {
        return Player.cumudays;
    }

    public string[] getContiLogins()
    {
        return Player.contLogins;
    }

    public string[] getCumuLogins()
    {
        return Player.cumuLogins;
    }

    /// <summary>
    /// bytesReadPlayer passes the sid from the stream to this factory to get the concrete Player
    /// instance to fill.
    /// </summary>
    public static SampleFactory factory = new SampleFactory();

    /// <summary>
    /// Backing field for the static self property, which is the one Player slot shared by every
    /// caller.
    /// </summary>
    private static Player _self;

    private long pid;

    private string uid;

    private int plantID;

    private int serverID;

    private string loginIP;

    private int loginTime;

    private int logoutTime;

    private int sex;

    private int exp;

    /// <summary>
    /// Starts at 1, the same lower bound that flashLevel enforces.
    /// </summary>
    private int level = 1;

    /// <summary>
    /// Created up front so that bytesReadBundle can read straight into it; copy gives the copy its
    /// own new empty list.
    /// </summary>
    private PropList bundle = new PropList();

    private int ginger;//点将消耗道具

    private int maxGinger;

    private int nobilityLevel;//玩家贵族等级

    private int commanderLevel;//玩家将领等级

    private int renownExp;//玩家功勋经验

    private int renownLevel;//功勋等级

    private int armyRate;//玩家战力

    /// <summary>
    /// Keyed by mission sid. It stays null until addMissionInfo, checkMission or a non-empty
    /// bytesReadMissionInfo creates it, and getMissionInfo treats null as "no missions".
    /// </summary>
    private IntKeyHashMap missionInfoMap;//所有任务信息

    /// <summary>
    /// Null until bytesReadManorBases runs; flashLevel, upNobilityLevel, upCommanderLevel,
    /// getFinishTaskNum and initTask all dereference it.
    /// </summary>
    private ManorBases manorBases;//玩家主城

    private string style;

    private int dailyTaskTime;

    private int dailyTaskCount;

    private int gold;

    private int systemGold;//系统赠送的金币

    private int getNobilityLevelRenownTime;//玩家最近一次获取军衔功勋的时间,一个月获取一次功勋

    private int getRenownLevelRenownTime;//玩家最近一次获取功勋等级功勋的时间,一个月获取一次功勋

    private int mailTime;//最近一次可以发邮箱的时间

    private int sendMailNum;//发邮件数量

    private int[] recruitAngleSids;//已招募角色sid列表

    private int recruitTimes;//当日点将次数

    private int recruitAllTimes;//总点将次数

    private int lastRecruitTime;//最近一次点将时间

    private int vipLevel;//玩家vip等级

    private int muteTime;//禁言时间（0：未禁言，大于0：禁言截止时间）

    private int gingerTime;//押镖次数重置时间

    private int gingerCount;//已押镖次数

    private int resetDailyTaskNum;//重置每日任务次数

    private int dailyGiftTime;//领取日常活动礼包时间

    /// <summary>
    /// Seven slots addressed by canGetLoginGift with 1-based indexes: slot index-1 belongs to gift
    /// number index, and a positive value is reported as already claimed.
    /// </summary>
    private int[] loginGift = new int[7];

    private int chouJiangCount;//抽奖次数

    private int chouJiangCount10;

    private int chouJiangTime;//抽奖时间

    private int moveBasesNum;//迁城次数

    /// <summary>
    /// Filled by addLocationXY and by bytesReadRecord, which clears it first; bytesWriteRecord
    /// writes its size as a single byte.
    /// </summary>
    private ArrayListYK locationXYs = new ArrayListYK();//侦察记录

    /**
	 * 玩家服务器列表
	 */
    private ArrayListYK serverList = new ArrayListYK();

    private ArrayListYK locationXYForFriend = new ArrayListYK();

    private ArrayListYK locationXYForEnemy = new ArrayListYK();

    private int shareFriendNums;//玩家分享朋友过来的登记数

    private int shareGiftState;//分享礼包领取情况

    private int friendGiftState;//已领取的好友礼包情况

    /// <summary>
    /// Same seven-slot, 1-based layout as loginGift, used by canGetTotalLoginGift.
    /// </summary>
    private int[] totalLoginGift = new int[7];//累积登录礼包情况

    /// <summary>
    /// Flat array of pairs: pair k sits at indexes 2k (sid) and 2k+1 (count), and a sid of 0 marks
    /// a free pair. Its length comes from bytesReadChangeNum.
    /// </summary>
    private int[] changeNums;//元宝兑换次数

    private int changeTime;//元宝次数重置时间

    private ChangeListenerList eventDispacher = new ChangeListenerList();//事件监听队列

    /// <summary>
    /// Static, so every caller reads and replaces the same single Player reference.
    /// </summary>
    public static Player self
    {
        get
        {
            return _self;
        }
        set
        {
            _self = value;
        }
    }

    /// <summary>
    /// Reads an unsigned short sid and asks the factory for a matching instance. An exception from
    /// the factory or from the cast is logged and swallowed, which leaves player null. That null is
    /// then reported as DataAccessException code 500 naming the sid, so callers see one error type
    /// for both an unknown sid and a wrong class.
    /// </summary>
    public static Player bytesReadPlayer(ByteBuffer data)
    {
        int sid = data.readUnsignedShort();
        Player player = null;
        try
        {
            player = (Player)factory.newSample(sid);
        }
        catch (Exception e)
        {
            Log.error("bytesReadPlayer error", e);
        }
        if (player == null)
        {
            throw new DataAccessException(500, "" + typeof(Player) + ",bytesReadPlayer error, invalid sid:" + sid);
        }
        // The sid has already been consumed, so bytesRead starts at the name field.
        player.bytesRead(data);
        return player;
    }

    private long shareCode;//玩家给朋友分享码



    public int getCharge()
    {
        return charge;
    }

    public void setCharge(int charge)
    {
        this.charge = charge;
    }

    private string activityFight;//会战

    private int fightTime;//获取战力更新时间

    private int state;//玩家状态

    private int gm;//玩家模式（目前0普通，1gm，2测试）



    private int totalLoginCount;//累积登陆次数

    private int lianxuLoginCount;//连续登陆次数

    private bool isEvaluate;//是否评论过游戏

    /// <summary>
    /// Jagged array indexed [chapter][entry]: 0 means the star reward is unclaimed and 1 means
    /// claimed. Only bytesReadMissionMaxStar fills it.
    /// </summary>
    private int[][] missionMaxStar;//战役最大星数奖励领取情况

    private int charge;

    private int fightLongCount;//领取战力大于统计礼包次数

    private int fightLongTime;//已领取的战力大于统计礼包时间

    /**
	 * 设置玩家pid
	 * 
	 * @param pid
	 */
    public void setPid(long pid)
    {
        this.pid = pid;
    }

    /**
	 * 得到玩家pid
	 * 
	 * @return
	 */
    public long getPid()
    {
        return pid;
    }

    /**
	 * 设置玩家uid
	 * 
	 * @param uid
	 */
    public void setUid(string uid)
    {
        this.uid = uid;
    }

    public int getSex()
    {
        return sex;
    }

    public string Style
    {
        get
        {
            return style;
        }
        set
        {
            style = value;
        }
    }

    /// <summary>
    /// Falls back to a default icon name only when Style is null. Sex 1 picks the male icon and any
    /// other value the female one, while an empty Style string is returned as it is.
    /// </summary>
    public string getHeadName()
    {
        if (Style == null)
        {
            return getSex() == 1 ? "icon_head_male1" : "icon_head_female1";
        }
        return Style;
    }

    /**
	 * 得到玩家uid
	 * 
	 * @return
	 */
    public string getUid()
    {
        return uid;
    }

    /**
	 * 设置玩家平台id
	 * 
	 * @param plantID
	 */
    public void setPlantID(int plantID)
    {
        this.plantID = plantID;
    }

    /**
	 * 得到玩家平台id
	 * 
	 * @return
	 */
    public int getPlantID()
    {
        return plantID;
    }

    /**
	 * 设置玩家服务器id
	 * 
	 * @param serverID
	 */
    public void setServerID(int serverID)
    {
        this.serverID = serverID;
    }

    /**
	 * 得到玩家服务器id
	 * 
	 * @return
	 */
    public int getServerID()
    {
        return serverID;
    }

    public int getGm()
    {
        return gm;
    }

    public int getTotalLoginCount()
    {
        return totalLoginCount;
    }

    public void setTotalLoginCount(int totalLoginCount)
    {
        this.totalLoginCount = totalLoginCount;
    }

    public void incrTotalLoginCount()
    {
        totalLoginCount++;
    }

    public int getLianXuLoginCount()
    {
        return lianxuLoginCount;
    }

    public void setLianXuLoginCount(int lianxuLoginCount)
    {
        this.lianxuLoginCount = lianxuLoginCount;
    }

    /**
	 * 设置玩家登陆IP
	 * 
	 * @param loginIP
	 */
    public void setLoginIP(string loginIP)
    {
        this.loginIP = loginIP;
    }

    /**
	 * 得到玩家登陆IP
	 * 
	 * @return
	 */
    public string getLoginIP()
    {
        return loginIP;
    }

    /**
	 * 获取玩家登陆时间
	 * 
	 * @return
	 */
    public int getLoginTime()
    {
        return loginTime;
    }

    /**
	 * 设置玩家登陆时间
	 * 
	 * @param loginTime
	 */
    public void setLoginTime(int loginTime)
    {
        this.loginTime = loginTime;
    }

    /**
	 * 获取玩家登出时间
	 * 
	 * @return
	 */
    public int getLogoutTime()
    {
        return logoutTime;
    }

    /**
	 * 设置玩家登出时间
	 */
    public void setLogoutTime(int logoutTime)
    {
        this.logoutTime = logoutTime;
    }

    /**
	 * 得到玩家主城
	 * 
	 * @return
	 */
    public ManorBases getManorBases()
    {
        return manorBases;
    }

    public int getGinger()
    {
        return ginger;
    }

    /// <summary>
    /// Negative amounts are ignored, and the sum saturates at Int32.MaxValue. The test is written
    /// as a subtraction so that it cannot overflow itself: with ginger = MaxValue-5 and n = 10, 5
    /// &lt; 10, so ginger becomes MaxValue.
    /// </summary>
    public void incrGinger(int n)
    {
        if (n < 0)
        {
            return;
        }
        if (Int32.MaxValue - ginger < n)
        {
            ginger = Int32.MaxValue;//超出int最大值
            return;
        }
        ginger += n;
    }

    public int getMaxGinger()
    {
        return maxGinger;
    }

    /// <summary>
    /// Unlike incrGinger, there is no range check here.
    /// </summary>
    public void setGinger(int ginger)
    {
        this.ginger = ginger;
    }

    /**
	 * 得到玩家当前等级
	 * 
	 * @return
	 */
    public int getLevel()
    {
        return level;
    }

    /**
	 * 获取贵族等级
	 * 
	 * @return
	 */
    public int getNobilityLevel()
    {
        return nobilityLevel;
    }

    /**
	 * 获取功勋等级
	 * 
	 * @return
	 */
    public int getRenownLevel()
    {
        return renownLevel;
    }

    /**
	 * <p>
	 * 描述：清零元宝兑换次数
	 * </p>
	 */
    public void clearChangeNum()
    {
        // Keeps the array length but zeroes every sid and count, so every pair becomes free for
        // incrChangeNumBySid. changeNums must already have been read by bytesReadChangeNum.
        int length = changeNums.Length;
        changeNums = new int[length];
    }

    /**
	 * <p>
	 * 描述：获得元宝兑换次数
	 * </p>
	 */
    public int getChangeNumBySid(int sid, int index)
    {
        // Only pair number index can match, and only if it holds sid. With changeNums =
        // [12,3,40,1], (40,1) returns 1, (40,0) returns 0 and (99,1) returns 0.
        for (int i = 0; i < changeNums.Length; i += 2)
        {
            if (changeNums[i] == sid && index == i / 2)
            {
                return changeNums[i + 1];
            }
        }
        return 0;
    }

    /**
	 * <p>
	 * 描述：增加元宝兑换次数
	 * </p>
	 */
    public void incrChangeNumBySid(int sid, int num, int index)
    {
        // The first pass adds num to pair index if it already holds sid. The second pass claims
        // pair index if its sid is 0, writes sid into it and adds num. If the pair holds a
        // different nonzero sid, nothing changes. Example: [0,0,0,0] with (40,2,1) becomes
        // [0,0,40,2].
        for (int i = 0; i < changeNums.Length; i += 2)
        {
            if (changeNums[i] == sid && index == i / 2)
            {
                changeNums[i + 1] += num;
                return;
            }
        }
        for (int i = 0; i < changeNums.Length; i += 2)
        {
            if (changeNums[i] == 0 && index == i / 2)
            {
                changeNums[i] = sid;
                changeNums[i + 1] += num;
                return;
            }
        }
    }

    /**
	 * <p>
	 * 获取元宝兑换兑换时间
	 * </p>
	 */
    public int getChangeTime()
    {
        return changeTime;
    }

    /**
	 * <p>
	 * 设置元宝兑换兑换时间
	 * </p>
	 */
    public void setChangeTime(int changeTime)
    {
        this.changeTime = changeTime;
    }

    /**
	 * 得到监听者队列
	 */
    public ChangeListenerList getChangeListenerList()
    {
        return eventDispacher;
    }

    /**
	 * 添加或更新任务信息到玩家任务集合
	 * 
	 * @param missionInfo
	 */
    public void addMissionInfo(MissionInfo missionInfo)
    {
        // Creates the map on first use. A second info with the same sid is merged into the stored
        // one through combine; otherwise the passed object itself becomes the stored entry.
        if (missionInfoMap == null)
        {
            missionInfoMap = new IntKeyHashMap();
        }
        MissionInfo tempMissionInfo = (MissionInfo)missionInfoMap.get(missionInfo.getSid());
        if (tempMissionInfo != null)
        {
            tempMissionInfo.combine(missionInfo);//重复，汇总信息
        }
        else
        {
            missionInfoMap.put(missionInfo.getSid(), missionInfo);
        }
    }

    /**
	 * 检查玩家是否解锁该关卡
	 * 
	 * @param missionInfo
	 * @return
	 */
    public bool checkMission(Mission mission)
    {
        // A required sid of 0 means the mission has no prerequisite and is always unlocked.
        if (mission.getNeedMissionSid() == 0)
        {
            return true;
        }
        if (mission == null)
        {
            return false;
        }
        // Creates an empty map so that valueArray below has something to scan when no mission info
        // has been added.
        if (missionInfoMap == null)
        {
            missionInfoMap = new IntKeyHashMap();
        }
        Object[] missionInfos = missionInfoMap.valueArray();
        MissionInfo missionInfo = null;
        // Having any stored MissionInfo whose sid equals the required sid unlocks the mission,
        // whatever else that info contains.
        for (int i = 0; i < missionInfos.Length; i++)
        {
            missionInfo = (MissionInfo)missionInfos[i];
            if (missionInfo.getSid() == mission.getNeedMissionSid())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null both when no map exists and when the sid is not stored.
    /// </summary>
    public MissionInfo getMissionInfo(int sid)
    {
        if (missionInfoMap == null)
        {
            return null;
        }
        return missionInfoMap.get(sid) as MissionInfo;
    }

    /// <summary>
    /// Stores the value without clamping; flashLevel is the step that keeps level within
    /// 1..MAX_LEVEL.
    /// </summary>
    internal void setLevel(int level)
    {
        this.level = level;
    }

    /**
	 * 设置功勋等级
	 * 
	 * @param renownLevel
	 */
    private void setRenownLevel(int renownLevel)
    {
        this.renownLevel = renownLevel;
    }

    /// <summary>
    /// Non-positive amounts are ignored, and so is any amount that makes exp + n wrap to a negative
    /// int. Otherwise the amount is added and flashLevel converts the new total into levels, so
    /// manorBases must already be loaded.
    /// </summary>
    public void incrExp(int n, int addType)
    {
        if (n <= 0 || exp + n < 0)
        {
            return;
        }
        exp = Int32.MaxValue - exp < n ? Int32.MaxValue : exp + n;
        flashLevel();
    }

    public int getExp()
    {
        return exp;
    }

    /**
	 * 刷新玩家等级
	 * 
	 * @return 等级刷新大于0的值
	 */
    private int flashLevel()
    {
        // Clamps level, then spends exp on successive thresholds starting at the current level and
        // carries the remainder forward. Example: MAX_LEVEL 5, LEVEL_EXPS [10,20,30,40,50], level
        // 1, exp 35. The bound is min(4,5)=4; 35 pays 10 and then 20, leaving 5, which is below
        // 30, so level becomes 3 and the method returns 2.
        if (level < 1)
        {
            level = 1;
        }
        if (level > MAX_LEVEL)
        {
            level = MAX_LEVEL;
        }
        int sub = 0;
        // The scan stops at MAX_LEVEL-1 or the table length, whichever is smaller, so a player
        // cannot pass MAX_LEVEL. This index must be at least 1 for the LEVEL_EXPS[length-1] read
        // below.
        int length = MAX_LEVEL - 1 < LEVEL_EXPS.Length ? MAX_LEVEL - 1 : LEVEL_EXPS.Length;
        for (int i = level - 1; i < length; i++)
        {
            if (exp >= LEVEL_EXPS[i])
            {
                sub++;
                exp -= LEVEL_EXPS[i];
            }
            else
            {
                break;
            }
        }
        // Caps leftover exp at the last usable threshold. In the example, a level 5 player skips
        // the loop (i=4 is not below 4) and any exp above 40 is cut to 40.
        if (exp > LEVEL_EXPS[length - 1])
        {
            exp = LEVEL_EXPS[length - 1];
        }
        setLevel(level + sub);
        // Mirrors the new level into the main city object, which is why manorBases must be loaded
        // before experience is added.
        manorBases.setLevel(getLevel());
        return sub;
    }

    /// <summary>
    /// Same guard as incrExp, applied to renown: non-positive or wrapping amounts are ignored, and
    /// otherwise flashRenownLevel turns the total into renown levels.
    /// </summary>
    public void incrRenownExp(int n, int addType)
    {
        if (n <= 0 || renownExp + n < 0)
        {
            return;
        }
        renownExp = Int32.MaxValue - renownExp < n ? Int32.MaxValue : renownExp + n;
        flashRenownLevel();
    }

    /**
	 * 刷新玩家功勋等级
	 * 
	 * @return 等级刷新大于0的值
	 */
    private int flashRenownLevel()
    {
        // Same algorithm as flashLevel, using MAX_RENOWN_LEVEL and RENOWN_LEVEL_EXPS. For example,
        // renownLevel 2 with thresholds [5,8,12] and renownExp 20 pays 8 and then 12, reaching
        // level 4. Unlike flashLevel, it does not push the result into manorBases.
        if (renownLevel < 1)
        {
            renownLevel = 1;
        }
        if (renownLevel > MAX_RENOWN_LEVEL)
        {
            renownLevel = MAX_RENOWN_LEVEL;
        }
        int sub = 0;
        int length = MAX_RENOWN_LEVEL - 1 < RENOWN_LEVEL_EXPS.Length ? MAX_RENOWN_LEVEL - 1 : RENOWN_LEVEL_EXPS.Length;
        for (int i = renownLevel - 1; i < length; i++)
        {
            if (renownExp >= RENOWN_LEVEL_EXPS[i])
            {
                sub++;
                renownExp -= RENOWN_LEVEL_EXPS[i];
            }
            else
            {
                break;
            }
        }
        if (renownExp > RENOWN_LEVEL_EXPS[length - 1])
        {
            renownExp = RENOWN_LEVEL_EXPS[length - 1];
        }
        setRenownLevel(renownLevel + sub);
        return sub;
    }

    /**
	 * 获得玩家装备包
	 * 
	 * @return
	 */
    public PropList getBundle()
    {
        return bundle;
    }

    /**
	 * 得到玩家最近一次每日任务时间
	 * 
	 * @return
	 */
    public int getDailyTaskTime()
    {
        return dailyTaskTime;
    }

    /**
	 * 设置玩家最近一次每日任务时间
	 * 
	 * @param time
	 */
    public void setDailyTaskTime(int time)
    {
        dailyTaskTime = time;
    }

    /**
	 * 得到玩家完成每日任务总数
	 * 
	 * @return
	 */
    public int getDailyTaskCount()
    {
        return dailyTaskCount;
    }

    /**
	 * 设置玩家完成每日任务总数
	 * 
	 * @param count
	 */
    public void setDailyTaskCount(int count)
    {
        dailyTaskCount = count;
    }

    public void incrDailyTaskCount()
    {
        dailyTaskCount++;
    }

    /** 玩家金币数 */

    public int getGold()
    {
        // Returns the combined total of gold and systemGold from getTolGold, cast back to int, not
        // the gold field alone.
        return (int)getTolGold();
    }

    /**
	 * 设置玩家金币数
	 * 
	 * @param gold
	 */
    public void setGold(int gold)
    {
        this.gold = gold;
    }

    /**
	 * 设置玩家系统赠送的金币数
	 * 
	 * @param gold
	 */
    public void setSystemGold(int systemGold)
    {
        this.systemGold = systemGold;
    }

    /**
	 * 得到玩家系统赠送的金币数
	 * 
	 * @return
	 */
    public int getSystemGold()
    {
        return systemGold;
    }

    /**
	 * 计算游戏币总数
	 * 
	 * @return
	 */
    public long getTolGold()
    {
        // Both values are widened to long before adding, so the sum of two large ints does not
        // wrap.
        return (long)gold + (long)systemGold;
    }

    /**
	 * 增加游戏币
	 * 
	 * @param n
	 * @return
	 */
    public bool incrGold(int n)
    {
        // Returns false only for a negative n. A sum that would pass Int32.MaxValue saturates
        // there and still returns true.
        if (n < 0)
        {
            return false;
        }
        if (Int32.MaxValue - gold < n)
        {
            gold = Int32.MaxValue;//超出int最大值
            return true;
        }
        gold += n;
        return true;
    }

    /**
	 * 增加系统赠送的游戏币
	 * 
	 * @param n
	 * @return
	 */
    public bool inceSystemGold(int n)
    {
        // Same saturating rule as incrGold, applied to systemGold.
        if (n < 0)
        {
            return false;
        }
        if (Int32.MaxValue - systemGold < n)
        {
            systemGold = Int32.MaxValue;//超出int最大值
            return true;
        }
        systemGold += n;
        return true;
    }

    /**
	 * 仅仅验证金币是否足够，不扣除金币
	 * 
	 * @param n
	 * @return
	 */
    public bool checkDecrGold(int n)
    {
        // Uses the same test as decrGold and changes nothing, so a true result means an equal
        // decrGold call would succeed.
        if (n < 0 || getTolGold() < n)
        {
            return false;
        }
        return true;
    }

    /**
	 * 扣除游戏币
	 * 
	 * @param n
	 * @return
	 */
    public bool decrGold(int n)
    {
        // Spends systemGold first and takes the rest from gold. Because the total is at least n,
        // gold cannot go below zero. Example: systemGold 30, gold 100, n 50 leaves gold 80 and
        // systemGold 0.
        if (n < 0 || getTolGold() < n)
        {
            return false;
        }
        if (systemGold >= n)
        {
            systemGold -= n;
        }
        else
        {
            gold -= n - systemGold;
            systemGold = 0;
        }
        return true;
    }

    public int getGetNobilityLevelRenownTime()
    {
        return getNobilityLevelRenownTime;
    }

    public void setGetNobilityLevelRenownTime(int getNobilityLevelRenownTime)
    {
        this.getNobilityLevelRenownTime = getNobilityLevelRenownTime;
    }

    public int getGetRenownLevelRenownTime()
    {
        return getRenownLevelRenownTime;
    }

    public void setGetRenownLevelRenownTime(int getRenownLevelRenownTime)
    {
        this.getRenownLevelRenownTime = getRenownLevelRenownTime;
    }

    public void upNobilityLevel()
    {
        // Below the cap, the level rises by one and manorBases is told. At or above the cap, the
        // level is set to the cap and manorBases is not updated.
        if (nobilityLevel < MAX_NOBILITY_LEVEL)
        {
            nobilityLevel++;
            manorBases.setNobilityLevel(nobilityLevel);
        }
        else
        {
            nobilityLevel = MAX_NOBILITY_LEVEL;
        }
    }

    public int getCommanderLevel()
    {
        return commanderLevel;
    }

    public void upCommanderLevel()
    {
        // Same pattern as upNobilityLevel: increase by one and mirror into manorBases below
        // MAX_COMMANDER_LEVEL, otherwise just set the level to the cap.
        if (commanderLevel < MAX_COMMANDER_LEVEL)
        {
            commanderLevel++;
            manorBases.setCommanderLevel(commanderLevel);
        }
        else
        {
            commanderLevel = MAX_COMMANDER_LEVEL;
        }
    }

    /// <summary>
    /// Returns the same field as getCommanderLevel.
    /// </summary>
    public int getCommandLevel()
    {
        return commanderLevel;
    }

    public int getRenownExp()
    {
        return renownExp;
    }

    public int getMailTime()
    {
        return mailTime;
    }

    public void setMailTime(int mailTime)
    {
        this.mailTime = mailTime;
    }

    public int getSendMailNum()
    {
        return sendMailNum;
    }

    public void setSendMailNum(int sendMailNum)
    {
        this.sendMailNum = sendMailNum;
    }

    /**
	 * 添加已招募角色sid列表
	 * 
	 * @param sid
	 */
    public void addRecruitAngleSid(int sid)
    {
        // Grows the array by exactly one slot on each call by copying it, then stores sid in the
        // last slot. Duplicates are not checked here; checkRecruitAngle is the lookup that reports
        // whether a sid is already present.
        if (recruitAngleSids == null)
        {
            recruitAngleSids = new int[1];
        }
        else
        {
            int[] tempRecruitAngleSids = new int[recruitAngleSids.Length + 1];
            Array.Copy(recruitAngleSids, 0, tempRecruitAngleSids, 0, recruitAngleSids.Length);
            recruitAngleSids = tempRecruitAngleSids;
        }
        recruitAngleSids[recruitAngleSids.Length - 1] = sid;
    }

    /**
	 * 验证角色是否达到可招募条件
	 * 
	 * @param sid
	 *            角色sid
	 * @return true 满足
	 */
    public bool checkRecruitAngle(int sid)
    {
        // Sid 0 is never recruitable. When nothing has been recruited, any other sid passes;
        // otherwise a sid passes only if it is not in the list yet.
        if (sid == 0)
        {
            return false;
        }
        if (recruitAngleSids == null)
        {
            return true;
        }
        for (int i = 0; i < recruitAngleSids.Length; i++)
        {
            if (recruitAngleSids[i] == sid)
            {
                return false;
            }
        }
        return true;
    }

    /**
	 * 获取已经招募角色sid列表
	 * 
	 * @return
	 */
    public int[] getRecruitAngleSids()
    {
        return recruitAngleSids;
    }

    /**
	 * 获取上一次点将时间
	 * 
	 * @return
	 */
    public int getLastRecruitTime()
    {
        return lastRecruitTime;
    }

    /**
	 * 获取当日点将次数
	 * 
	 * @return
	 */
    public int getRecruitTimes()
    {
        return recruitTimes;
    }

    /**
	 * 获取总点将次数
	 * 
	 * @return
	 */
    public int getRecruitAllTimes()
    {
        return recruitAllTimes;
    }

    /**
	 * 增加点将次数
	 * 
	 * @param time
	 *            点将时间
	 */
    public void incrRecruitTimes(int time)
    {
        // One call raises both the daily and the total counter and records the time.
        // clearRecruitTimes resets only the daily counter.
        recruitTimes++;
        recruitAllTimes++;
        lastRecruitTime = time;
    }

    /**
	 * 清空点将次数
	 */
    public void clearRecruitTimes()
    {
        recruitTimes = 0;
    }

    /**
	 * 设置玩家vip等级
	 * 
	 * @param vipLevel
	 */
    public void setVipLevel(int vipLevel)
    {
        // A negative level is ignored and leaves the previous value in place.
        if (vipLevel < 0)
        {
            return;
        }
        if (vipLevel > Int32.MaxValue)
        {
            vipLevel = Int32.MaxValue;
        }
        this.vipLevel = vipLevel;
    }

    /**
	 * 获取VIP等级
	 * 
	 * @return
	 */
    public int getVipLevel()
    {
        // A stored level of 0 falls back to the VIP value granted by an active service. Any
        // nonzero stored level takes precedence; getReallyVipLevel returns the stored level alone.
        if (vipLevel == 0)
        {
            return getServerVip();
        }
        return vipLevel;
    }

    /**
	 * 获取VIP等级
	 * 
	 * @return
	 */
    public int getReallyVipLevel()
    {
        return vipLevel;
    }

    /**
	 * 获取额外vip等级
	 * 
	 * @return
	 */
    public int getServerVip()
    {
        // Only TimeActivityService entries of type TYPE_VIP count. Expired ones are removed from
        // serverList during the scan, so this getter also changes the list. The first unexpired
        // one supplies the value, and 0 is returned when none is found.
        if (serverList != null && serverList.size() > 0)
        {
            ActivityService activityService = null;
            for (int i = 0; i < serverList.size(); i++)
            {
                if (serverList.get(i) is TimeActivityService)
                {
                    activityService = (TimeActivityService)serverList.get(i);
                    if (activityService.getType() == ActivityService.TYPE_VIP)
                    {
                        if (activityService.checkOver())
                        {
                            removeActivityServer(activityService);
                        }
                        else
                        {
                            return activityService.getValue();
                        }
                    }

                }

            }
        }
        return 0;
    }

    public int getMuteTime()
    {
        return muteTime;
    }

    public void setMuteTime(int muteTime)
    {
        this.muteTime = muteTime;
    }

    /**
	 * 获取一次性任务和每日任务完成的总数
	 * 
	 * @return
	 */
    public int getFinishTaskNum()
    {
        // Counts the entries of the main city's task map whose isFinish is true for this player,
        // then adds the daily container's finished count. getTasks() is dereferenced directly, so
        // it must not be null here.
        int pointNum = 0;
        Object[] temp = manorBases.getTasks().valueArray();
        if (temp != null)
        {
            int length = temp.Length;
            if (length > 0)
            {
                Task task = null;
                for (int i = 0; i < length; i++)
                {
                    task = (Task)temp[i];
                    if (task.isFinish(this))
                    {
                        pointNum++;
                    }
                }
            }
        }
        pointNum += manorBases.getDailyTaskContainer().getFinishNum();
        return pointNum;
    }

    /**
	 * 设置押镖次数重置时间
	 * 
	 * @param gingerTime
	 */
    public void setGingerTime(int gingerTime)
    {
        this.gingerTime = gingerTime;
    }

    /**
	 * 获取押镖次数重置时间
	 * 
	 * @return
	 */
    public int getGingerTime()
    {
        return gingerTime;
    }

    /**
	 * 设置已押镖次数
	 * 
	 * @param gingerCount
	 */
    public void setGingerCount(int gingerCount)
    {
        this.gingerCount = gingerCount;
    }

    /**
	 * 获取已押镖次数
	 * 
	 * @return
	 */
    public int getGingerCount()
    {
        return gingerCount;
    }

    /**
	 * 增加已押镖次数
	 */
    public void incrGingerCount()
    {
        gingerCount++;
    }

    /**
	 * 设置重置每日任务次数
	 * 
	 * @param num
	 */
    public void setResetDailyTaskNum(int num)
    {
        resetDailyTaskNum = num;
    }

    /**
	 * 获取重置每日任务次数
	 * 
	 * @return
	 */
    public int getResetDailyTaskNum()
    {
        return resetDailyTaskNum;
    }

    /**
	 * 增加重置每日任务次数
	 */
    public void incrResetDailyTaskNum()
    {
        resetDailyTaskNum++;
    }

    /**
	 * 玩家领取日常活动礼包
	 * 
	 * @param time
	 * @return
	 */
    public bool canGetDailyGift(int time)
    {
        // A gift can be claimed unless the last claim time falls on the same day as time;
        // setDailyGiftTime records a claim.
        if (DateKit.isInSameDay(dailyGiftTime, time))
        {
            return false;
        }
        return true;
    }

    public void setDailyGiftTime(int time)
    {
        dailyGiftTime = time;
    }

    /**
	 * 0：未到天数 1：已签到 2.可领
	 * 
	 * @param index
	 * @return
	 */
    public int canGetLoginGift(int index)
    {
        // Index is 1-based and must be at least 1. It returns 0 above 7 or beyond the
        // consecutive-login count, 1 when the slot is positive, and 2 otherwise. With
        // lianxuLoginCount 3 and empty slots, index 2 gives 2 and index 5 gives 0.
        if (index > loginGift.Length)
        {
            return 0;
        }
        if (loginGift[index - 1] > 0)
        {
            return 1;
        }
        else if (index > lianxuLoginCount)
        {
            return 0;
        }
        return 2;
    }

    public void setGetLoginGift(int index)
    {
        if (index > loginGift.Length)
        {
            return;
        }
        loginGift[index - 1]--;

    }

    /// <summary>
    /// Same 1-based scheme as canGetLoginGift, but the day requirement comes from
    /// TOTALLOGINGIFTGETDAY. With a requirement of 5 and totalLoginCount 4, an unclaimed slot gives
    /// 0; at 5 it gives 2.
    /// </summary>
    public int canGetTotalLoginGift(int index)
    {
        if (index > totalLoginGift.Length)
        {
            return 0;
        }
        if (totalLoginGift[index - 1] > 0)
        {
            return 1;
        }
        else if (TOTALLOGINGIFTGETDAY[index - 1] > totalLoginCount)
        {
            return 0;
        }
        return 2;
    }

    public void setGetToTalLoginGift(int index)
    {
        if (index > totalLoginGift.Length)
        {
            return;
        }
        totalLoginGift[index - 1]--;
    }

    /**
	 * 获取抽奖次数
	 * 
	 * @return
	 */
    public int getChouJiangCount()
    {
        return chouJiangCount;
    }

    /**
	 * 获取10连抽次数
	 * 
	 * @return
	 */
    public int getChouJiangCount10()
    {
        return chouJiangCount10;
    }

    /**
	 * 增加抽奖次数
	 */
    public void incrChouJiangCount()
    {
        chouJiangCount++;
    }

    /**
	 * 增加10购抽次数
	 */
    public void incrChouJiangCount10()
    {
        chouJiangCount10++;
    }

    /**
	 * 设置抽奖次数
	 * 
	 * @param chouJiangCount
	 */
    public void setChouJiangCount(int chouJiangCount)
    {
        this.chouJiangCount = chouJiangCount;
    }

    /**
	 * 设置10连抽次数
	 * 
	 * @param chouJiangChout10
	 */
    public void setChouJiangCount10(int chouJiangChout10)
    {
        this.chouJiangCount10 = chouJiangChout10;
    }

    /**
	 * 获取抽奖时间
	 * 
	 * @return
	 */
    public int getChouJiangTime()
    {
        return chouJiangTime;
    }

    /**
	 * 设置抽奖时间
	 * 
	 * @param chouJiangTime
	 */
    public void setChouJiangTime(int chouJiangTime)
    {
        this.chouJiangTime = chouJiangTime;
    }

    /**
	 * 添加侦察记录
	 * 
	 * @param locationXY
	 */
    public void addLocationXY(LocationXY locationXY)
    {
        locationXYs.add(locationXY);
    }

    /**
	 * 移除侦察记录
	 * 
	 * @param index
	 */
    public void removeLocationXY(int index)
    {
        // Out-of-range indexes are ignored silently rather than raising an error.
        if (index >= 0 && index < locationXYs.size())
        {
            locationXYs.remove(index);
        }
    }

    /**
	 * 得到侦察记录
	 */
    public ArrayListYK getLocationXY()
    {
        return locationXYs;
    }

    public void addLocationXYForFriend(LocationXY locationXY)
    {
        locationXYForFriend.add(locationXY);
    }

    /// <summary>
    /// Same bounds-checked removal as removeLocationXY, for the friend list.
    /// </summary>
    public void removeLocationXYForFriend(int index)
    {
        if (index >= 0 && index < locationXYForFriend.size())
        {
            locationXYForFriend.remove(index);
        }
    }

    /**
	 * 获取友好/中立侦察记录
	 */
    public ArrayListYK getLocationXYForFriend()
    {
        return locationXYForFriend;
    }

    public void addLocationXYForEnemy(LocationXY locationXY)
    {
        locationXYForEnemy.add(locationXY);
    }

    /// <summary>
    /// Same bounds-checked removal as removeLocationXY, for the enemy list.
    /// </summary>
    public void removeLocationXYForEnemy(int index)
    {
        if (index >= 0 && index < locationXYForEnemy.size())
        {
            locationXYForEnemy.remove(index);
        }
    }

    /**
	 * 获得敌人侦察记录
	 */
    public ArrayListYK getLocationXYForEnemy()
    {
        return locationXYForEnemy;
    }

    /**
	 * 获取迁城次数
	 * 
	 * @return
	 */
    public int getMoveBasesNum()
    {
        return moveBasesNum;
    }

    /**
	 * 设置迁城次数
	 * 
	 * @param moveBasesNum
	 */
    public void setMoveBasesNum(int moveBasesNum)
    {
        this.moveBasesNum = moveBasesNum;
    }

    /**
	 * 增加迁城次数
	 */
    public void incrMoveBasesNum()
    {
        moveBasesNum++;
    }

    /**
	 * 获得分享玩家的朋友数
	 * 
	 * @return
	 */
    public int getShareFriendNums()
    {
        return shareFriendNums;
    }

    /**
	 * 增加分享玩家的朋友数目
	 */
    public void incrShareFriendNums()
    {
        shareFriendNums++;
    }

    /**
	 * 设置分享玩家的朋友数
	 * 
	 * @param friendsNums
	 */
    public void setShareFriendsNums(int friendsNums)
    {
        shareFriendNums = friendsNums;
    }

    /**
	 * 得到分享礼包状态
	 * 
	 * @return
	 */
    public int getShareGiftState()
    {
        return shareGiftState;
    }

    /**
	 * 设置分享礼包状态
	 * 
	 * @param state
	 */
    public void setShareGiftState(int state)
    {
        shareGiftState = state;
    }

    public int getFriendGiftState()
    {
        return friendGiftState;
    }

    public void setFriendGiftState(int state)
    {
        friendGiftState = state;
    }

    public void setShareCode(long shareCode)
    {
        this.shareCode = shareCode;
    }

    public long getShareCode()
    {
        return shareCode;
    }

    /**
	 * 设置会战信息
	 * 
	 * @param activityFight
	 */
    public void setActivityFight(string activityFight)
    {
        this.activityFight = activityFight;
    }

    /**
	 * 获取玩家当天会战已经战斗次数
	 */
    public int getActivityFightNum(int activitySid)
    {
        // The value is colon-separated: time, activity sid, fight count and maximum. The count is
        // returned only when the time falls on today and the sid matches; otherwise the result is
        // 0. The fields are parsed with int.Parse, so non-numeric text throws instead of giving 0.
        if (activityFight != null && activityFight.Length > 0)
        {
            string[] s = TextKit.split(activityFight, ":");
            if (DateKit.isInSameDay(TimeKit.getSecondTime(), int.Parse(s[0])) && activitySid == int.Parse(s[1]))
            {
                return int.Parse(s[2]);
            }
        }
        return 0;
    }

    /**
	 * 获取玩家会战最大可战斗数
	 */
    public int getActivityFightMaxNum(int activitySid)
    {
        // Returns the fourth field whenever the string is non-empty, with no check of the activity
        // sid or the date.
        if (activityFight != null && activityFight.Length > 0)
        {
            string[] s = TextKit.split(activityFight, ":");
            return int.Parse(s[3]);
        }
        return 0;
    }

    /**
	 * 设置玩家状态
	 * 
	 * @param state
	 */
    public void setState(int state)
    {
        // ORs the given bits into state, so bits can be added but never cleared through this
        // method.
        this.state |= state;
    }

    /**
	 * 得到玩家是否可用该功能
	 * 
	 * @param type
	 * @return
	 */
    public bool getState(int type)
    {
        // True means usable, that is, none of the bits in type are set. With state 4, getState(4)
        // is false and getState(2) is true.
        return (state & type) == 0;
    }

    public void setEvaluate(bool isEvaluate)
    {
        this.isEvaluate = isEvaluate;
    }

    public bool getEvaluate()
    {
        return isEvaluate;
    }

    public void setFightTime(int time)
    {
        fightTime = time;
    }

    public int getFightTime()
    {
        return fightTime;
    }

    public Object bytesReadChangeNum(ByteBuffer data)
    {
        // The length counts ints, not pairs, so a length of 4 yields two sid/count pairs. The
        // array is replaced outright, which discards earlier counts.
        int len = data.readUnsignedShort();
        changeNums = new int[len];
        for (int i = 0; i < len; i++)
        {
            changeNums[i] = data.readUnsignedShort();
        }
        return this;
    }

    /**
	 * 添加玩家服
	 * 
	 * @param activityService
	 */
    public void addActivityServer(ActivityService activityService)
    {
        // An entry with the same sid is updated in place through update; otherwise the new service
        // is appended.
        ActivityService temp = getActivityServer(activityService.getSid());
        if (temp != null)
        {
            temp.update(activityService);
        }
        else
        {
            serverList.add(activityService);
        }
    }

    /**
	 * 通过类型获得玩家服
	 * 
	 * @param type
	 */
    public ActivityService getActivityServerByType(int type)
    {
        // Returns the first service of that type without any expiry check, unlike getServerVip.
        if (serverList != null && serverList.size() > 0)
        {
            ActivityService activityService = null;
            for (int i = 0; i < serverList.size(); i++)
            {
                if (serverList.get(i) is ActivityService)
                {
                    activityService = (ActivityService)serverList.get(i);
                    if (activityService.getType() == type)
                    {
                        return activityService;
                    }
                }

            }
        }
        return null;
    }

    /**
	 * 通过服务活动sid获得活动
	 * 
	 * @param activityServiceSid
	 * @return
	 */
    public ActivityService getActivityServer(int sid)
    {
        // Linear scan that returns the first service whose sid matches, or null.
        if (serverList != null && serverList.size() > 0)
        {
            ActivityService activityService = null;
            for (int i = 0; i < serverList.size(); i++)
            {
                if (serverList.get(i) is ActivityService)
                {
                    activityService = (ActivityService)serverList.get(i);
                    if (activityService.getSid() == sid)
                    {
                        return activityService;
                    }
                }

            }
        }

        return null;
    }

    /**
	 * 
	 * @param activityServiceSid
	 * @return
	 */
    public bool removeActivityServer(int sid)
    {
        // Finds the service by sid, then removes that object through the overload below.
        ActivityService activityService = getActivityServer(sid);
        return this.removeActivityServer(activityService);
    }

    /**
	 * 
	 * @param activityServiceSid
	 * @return
	 */
    public bool removeActivityServer(ActivityService activityService)
    {
        if (serverList != null)
        {
            return serverList.remove(activityService);
        }
        return false;
    }

    /**
	 * 返回玩家所有的服务数组
	 * 
	 * @return
	 */
    public ArrayListYK getActivityServices()
    {
        return serverList;
    }

    /// <summary>
    /// True when the reward is unclaimed. missionMaxStar is filled only by bytesReadMissionMaxStar,
    /// which bytesRead does not call, so that reader must run separately before this method or
    /// setMissionMaxStarGet is used.
    /// </summary>
    public bool checkMissionMaxStarAward(int chapterIndex, int index)
    {
        return missionMaxStar[chapterIndex][index] == 0;
    }

    public void setMissionMaxStarGet(int chapterIndex, int index)
    {
        missionMaxStar[chapterIndex][index] = 1;
    }

    /**
	 * 获取领取战力大于统计礼包次数
	 * 
	 * @return
	 */
    public int getFightLongCount()
    {
        return fightLongCount;
    }

    /**
	 * 设置领取战力大于统计礼包次数
	 * 
	 * @param fightLongCount
	 */
    public void setFightLongCount(int fightLongCount)
    {
        this.fightLongCount = fightLongCount;
    }

    /**
	 * 增加领取战力大于统计礼包次数
	 */
    public void incrFightLongCount()
    {
        fightLongCount++;
    }

    /**
	 * 获取已领取的战力大于统计礼包时间
	 * 
	 * @return
	 */
    public int getFightLongTime()
    {
        return fightLongTime;
    }

    /**
	 * 设置已领取的战力大于统计礼包时间
	 * 
	 * @param fightLongTime
	 */
    public void setFightLongTime(int fightLongTime)
    {
        this.fightLongTime = fightLongTime;
    }

    /**
	 * 读取二进制流的字节
	 * 
	 * @param data
	 * @return
	 */
    public override Object bytesRead(ByteBuffer data)
    {
        // Field order and width fix the wire layout: readUnsignedByte fields hold 0..255,
        // readUnsignedShort fields hold 0..65535, and the rest are ints, longs or UTF strings. Any
        // change must match whatever produces the stream.
        name = data.readUTF();
        pid = data.readLong();
        uid = data.readUTF();
        plantID = data.readInt();
        serverID = data.readInt();
        loginIP = data.readUTF();
        loginTime = data.readInt();
        logoutTime = data.readInt();
        sex = data.readUnsignedByte();
        ginger = data.readInt();
        level = data.readUnsignedByte();
        exp = data.readInt();
        nobilityLevel = data.readUnsignedByte();
        commanderLevel = data.readUnsignedByte();
        renownExp = data.readInt();
        renownLevel = data.readUnsignedByte();
        dailyTaskCount = data.readUnsignedByte();
        dailyTaskTime = data.readInt();
        gold = data.readInt();
        systemGold = data.readInt();
        getNobilityLevelRenownTime = data.readInt();
        getRenownLevelRenownTime = data.readInt();
        mailTime = data.readInt();
        sendMailNum = data.readUnsignedShort();
        recruitTimes = data.readUnsignedByte();
        lastRecruitTime = data.readInt();
        vipLevel = data.readUnsignedByte();
        muteTime = data.readInt();
        gingerTime = data.readInt();
        gingerCount = data.readUnsignedByte();
        resetDailyTaskNum = data.readUnsignedShort();
        dailyGiftTime = data.readInt();
        chouJiangCount = data.readUnsignedShort();
        chouJiangTime = data.readInt();
        moveBasesNum = data.readInt();
        chouJiangCount10 = data.readUnsignedShort();
        shareGiftState = data.readInt();
        friendGiftState = data.readInt();
        shareCode = data.readLong();
        shareFriendNums = data.readInt();
        changeTime = data.readInt();
        activityFight = data.readUTF();
        fightTime = data.readInt();
        state = data.readInt();
        totalLoginCount = data.readUnsignedByte();
        lianxuLoginCount = data.readUnsignedByte();
        isEvaluate = data.readBoolean();
        fightLongCount = data.readUnsignedShort();
        fightLongTime = data.readInt();
        style = data.readUTF();
        // The main city must be read first, because the readers after it and later level updates
        // rely on manorBases. The remaining blocks follow in the stream's order.
        bytesReadManorBases(data);
        bytesReadMissionInfo(data);
        bytesReadBundle(data);
        bytesReadAngle(data);
        bytesReadLoginGift(data);
        bytesReadRecord(data);
        bytesReadChangeNum(data);
        bytesReadActivityServer(data);
        bytesReadTotalLoginGift(data);
        bytesReadRecordForEnemy(data);
        bytesReadRecordForFriend(data);
        return this;
    }

    /**
	 * 写出二进制流的字节
	 * 
	 * @param data
	 */
    public override void bytesWrite(ByteBuffer data)
    {
        // The base class's data comes first and the player fields follow, each sized with
        // writeByte, writeShort, writeInt or writeLong.
        base.bytesWrite(data);
        data.writeUTF(name);
        data.writeLong(pid);
        data.writeUTF(uid);
        data.writeInt(plantID);
        data.writeInt(serverID);
        data.writeUTF(loginIP);
        data.writeInt(loginTime);
        data.writeInt(logoutTime);
        data.writeByte(sex);
        data.writeInt(ginger);
        data.writeByte(level);
        data.writeInt(exp);
        data.writeByte(nobilityLevel);
        data.writeByte(commanderLevel);
        data.writeInt(renownExp);
        data.writeByte(renownLevel);
        data.writeByte(dailyTaskCount);
        data.writeInt(dailyTaskTime);
        data.writeInt(gold);
        data.writeInt(systemGold);
        data.writeInt(getNobilityLevelRenownTime);
        data.writeInt(getRenownLevelRenownTime);
        data.writeInt(mailTime);
        data.writeShort(sendMailNum);
        data.writeByte(recruitTimes);
        data.writeInt(lastRecruitTime);
        data.writeByte(vipLevel);
        data.writeInt(muteTime);
        data.writeInt(gingerTime);
        data.writeByte(gingerCount);
        data.writeShort(resetDailyTaskNum);
        data.writeInt(dailyGiftTime);
        data.writeShort(chouJiangCount);
        data.writeInt(chouJiangTime);
        data.writeInt(moveBasesNum);
        data.writeShort(chouJiangCount10);
        data.writeInt(shareGiftState);
        data.writeInt(friendGiftState);
        data.writeLong(shareCode);
        data.writeInt(shareFriendNums);
        data.writeInt(state);
        // The nested blocks are written after the scalar fields, in this order.
        bytesWriteManorBases(data);
        bytesWriteMissionInfo(data);
        bytesWriteBundle(data);
        bytesWriteAngle(data);
        bytesWriteLoginGift(data);
        bytesWriteRecord(data);
        bytesWriteRecordForEnemy(data);
        bytesWriteRecordForFriend(data);
    }

    /**
	 * 写出根据的mainCopy
	 * 
	 * @param data
	 */
    public void bytesWriteManorBases(ByteBuffer data)
    {
        // Requires manorBases to be non-null, which means bytesReadManorBases must have run.
        manorBases.bytesWrite(data);
    }

    /**
	 * 读取根据的mainCopy
	 * 
	 * @param data
	 * @return
	 */
    public Object bytesReadManorBases(ByteBuffer data)
    {
        // The leading sid picks the concrete main-city class from Bases.factory. The new object
        // replaces any previous manorBases.
        int sid = data.readUnsignedShort();
        manorBases = (ManorBases)Bases.factory.newSample(sid);
        manorBases.bytesRead(data);
        return this;
    }

    /**
	 * 读取任务信息
	 * 
	 * @param data
	 * @return
	 */
    public Object bytesReadMissionInfo(ByteBuffer data)
    {
        // Any existing map is cleared first. With a count of 0, the old map object stays, but
        // empty. With a positive count, a fresh map is filled, keyed by each info's sid.
        int len = data.readUnsignedShort();
        if (missionInfoMap != null)
        {
            missionInfoMap.clear();
        }
        if (len > 0)
        {
            missionInfoMap = new IntKeyHashMap();
            MissionInfo missionInfo = null;
            for (int i = 0; i < len; i++)
            {
                missionInfo = new MissionInfo();
                missionInfo.bytesRead(data);
                missionInfoMap.put(missionInfo.getSid(), missionInfo);
            }
        }
        return this;
    }

    /**
	 * 写出任务信息
	 * 
	 * @param data
	 */
    public void bytesWriteMissionInfo(ByteBuffer data)
    {
        // A null map is written as a count of 0. Otherwise the size is written, followed by each
        // entry's own bytes.
        if (missionInfoMap == null)
        {
            data.writeShort(0);
        }
        else
        {
            data.writeShort(missionInfoMap.size());
            Object[] temp = missionInfoMap.valueArray();
            MissionInfo missionInfo = null;
            for (int i = 0; i < temp.Length; i++)
            {
                missionInfo = (MissionInfo)temp[i];
                missionInfo.bytesWrite(data);
            }
        }
    }

    /**
	 * 写出玩家装备包
	 * 
	 * @param data
	 */
    public void bytesWriteBundle(ByteBuffer data)
    {
        bundle.bytesWrite(data);
    }

    /**
	 * 读取玩家装备包
	 * 
	 * @param data
	 * @return
	 */
    public Object bytesReadBundle(ByteBuffer data)
    {
        bundle.bytesRead(data);
        return this;
    }

    public void bytesWriteAngle(ByteBuffer data)
    {
        // The count is written as a single byte and each sid as a short, which is the layout
        // bytesReadAngle expects.
        if (recruitAngleSids == null)
        {
            data.writeByte(0);
        }
        else
        {
            data.writeByte(recruitAngleSids.Length);
            for (int i = 0; i < recruitAngleSids.Length; i++)
            {
                data.writeShort(recruitAngleSids[i]);
            }
        }
    }

    /**
	 * 读取点将记录
	 * 
	 * @param data
	 * @return
	 */
    public Object bytesReadAngle(ByteBuffer data)
    {
        // A count of 0 leaves any existing recruitAngleSids unchanged, and a positive count
        // replaces the array. Each sid read is written to the debug log.
        int length = data.readUnsignedByte();
        Log.debug("length=" + length);
        if (length > 0)
        {
            recruitAngleSids = new int[length];
            for (int i = 0; i < length; i++)
            {
                recruitAngleSids[i] = data.readUnsignedShort();
                Log.debug("i=" + i + ",sid=" + recruitAngleSids[i]);
            }
        }
        return this;
    }

    public void bytesWriteLoginGift(ByteBuffer data)
    {
        data.writeShort(loginGift.Length);
        for (int i = 0; i < loginGift.Length; i++)
        {
            data.writeByte(loginGift[i]);
        }
    }

    public Object bytesReadLoginGift(ByteBuffer data)
    {
        // Every value in the stream is read so that the following data stays aligned, but only the
        // first seven are kept. A length of 9 reads 9 bytes and stores 7, and slots beyond a
        // shorter length keep their old values.
        int length = data.readUnsignedShort();
        for (int i = 0; i < length; i++)
        {
            int value = data.readUnsignedByte();
            if (i < loginGift.Length)
            {
                loginGift[i] = value;
            }
        }
        return this;
    }

    public Object bytesReadTotalLoginGift(ByteBuffer data)
    {
        // Same read-all, keep-seven rule as bytesReadLoginGift, applied to totalLoginGift.
        int length = data.readUnsignedShort();
        for (int i = 0; i < length; i++)
        {
            int value = data.readUnsignedByte();
            if (i < totalLoginGift.Length)
            {
                totalLoginGift[i] = value;
            }
        }
        return this;
    }

    public void bytesWriteRecord(ByteBuffer data)
    {
        // The record count is written as a single byte, followed by each LocationXY's own bytes,
        // which is the layout bytesReadRecord consumes.
        int length = locationXYs.size();
        data.writeByte(length);
        LocationXY[] tempXYs = new LocationXY[length];
        locationXYs.toArray(tempXYs);
        for (int i = 0; i < length; i++)
        {
            tempXYs[i].bytesWrite(data);
        }
    }

    public Object bytesReadRecord(ByteBuffer data)
    {
        // The list is cleared before reading, so the stream fully replaces the previous scouting
        // records.
        locationXYs.clear();
        int length = data.readUnsignedByte();
        LocationXY tempXY = null;
        for (int i = 0; i < length; i++)
        {
            tempXY = new LocationXY();
            tempXY.bytesRead(data);
            locationXYs.add(tempXY);
        }
        return this;
    }

    public void bytesWriteRecordForFriend(ByteBuffer data)
    {
        // Same byte-count layout as bytesWriteRecord, for the friend list.
        int length = locationXYForFriend.size();
        data.writeByte(length);
        LocationXY[] tempXYs = new LocationXY[length];
        locationXYForFriend.toArray(tempXYs);
        for (int i = 0; i < length; i++)
        {
            tempXYs[i].bytesWrite(data);
        }
    }

    public Object bytesReadRecordForFriend(ByteBuffer data)
    {
        // Clears and refills the friend list using the same layout as bytesReadRecord.
        locationXYForFriend.clear();
        int length = data.readUnsignedByte();
        LocationXY tempXY = null;
        for (int i = 0; i < length; i++)
        {
            tempXY = new LocationXY();
            tempXY.bytesRead(data);
            locationXYForFriend.add(tempXY);
        }
        return this;
    }

    public void bytesWriteRecordForEnemy(ByteBuffer data)
    {
        // Same byte-count layout as bytesWriteRecord, for the enemy list.
        int length = locationXYForEnemy.size();
        data.writeByte(length);
        LocationXY[] tempXYs = new LocationXY[length];
        locationXYForEnemy.toArray(tempXYs);
        for (int i = 0; i < length; i++)
        {
            tempXYs[i].bytesWrite(data);
        }
    }

    public Object bytesReadRecordForEnemy(ByteBuffer data)
    {
        // Clears and refills the enemy list using the same layout as bytesReadRecord.
        locationXYForEnemy.clear();
        int length = data.readUnsignedByte();
        LocationXY tempXY = null;
        for (int i = 0; i < length; i++)
        {
            tempXY = new LocationXY();
            tempXY.bytesRead(data);
            locationXYForEnemy.add(tempXY);
        }
        return this;
    }

    /**
	 * 读取玩家服
	 * 
	 * @param data
	 */
    public Object bytesReadActivityServer(ByteBuffer data)
    {
        // Each entry starts with a presence flag. A false flag consumes only that flag, while a
        // true flag is followed by a sid and the service's own bytes. Services are appended
        // without clearing serverList and without the sid merge that addActivityServer performs.
        int length = data.readUnsignedShort();
        int sid = 0;
        for (int i = 0; i < length; i++)
        {
            if (data.readBoolean())
            {
                sid = data.readUnsignedShort();
                ActivityService activityService = (ActivityService)ActivityService.factory.newSample(sid);
                activityService.bytesRead(data);
                serverList.add(activityService);
            }
        }
        return this;
    }

    /**
	 * 读取战役最大星数奖励领取情况
	 * 
	 * @param data
	 */
    public Object bytesReadMissionMaxStar(ByteBuffer data)
    {
        // A byte count of chapters, then for each chapter a byte count followed by that many byte
        // values, so chapters can have different lengths.
        int length = data.readUnsignedByte();
        missionMaxStar = new int[length][];
        for (int i = 0; i < length; i++)
        {
            int tempLength = data.readUnsignedByte();
            missionMaxStar[i] = new int[tempLength];
            for (int j = 0; j < tempLength; j++)
            {
                missionMaxStar[i][j] = data.readUnsignedByte();
            }
        }
        return this;
    }


    /**
	 * 克隆玩家部分数据
	 * 
	 * @param obj
	 * @return
	 */
    public override Object copy(Object obj)
    {
        // After base.copy, every container is replaced with a new empty one or with null, so the
        // copy shares none of them with the source. manorBases, missionInfoMap, recruitAngleSids
        // and missionMaxStar end up null and must be read or created again before methods that
        // dereference them.
        Player player = (Player)base.copy(obj);
        player.missionInfoMap = null;
        player.manorBases = null;
        player.bundle = new PropList();
        player.eventDispacher = new ChangeListenerList();
        player.recruitAngleSids = null;
        player.loginGift = new int[7];
        player.locationXYs = new ArrayListYK();
        player.locationXYForEnemy = new ArrayListYK();
        player.locationXYForFriend = new ArrayListYK();
        player.serverList = new ArrayListYK();
        player.missionMaxStar = null;
        return player;
    }

    /**
	 * 玩家转字符串
	 * 
	 * @return
	 */
    public override String ToString()
    {
        // Appends the identifying ids to the base class's text.
        return base.ToString() + "[pid=" + pid + ",uid=" + uid + ",plantID=" + plantID + ",serverID=" + serverID + "]";
    }

    /**
	 * 初始化任务容器
	 */
    public void initTask()
    {
        // Runs only when the main city has no task container, adding tasks with the arguments 1,
        // 3, 5 and so on up to 15. Calling it again after that does nothing.
        if (manorBases.getTasks() == null)
        {
            for (int i = 0; i < 8; i++)
            {
                manorBases.addTask(i * 2 + 1);
            }
        }
    }
}
