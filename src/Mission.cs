/// <summary>
/// Mission is a Sample that holds one stage's settings: its name, comatValue, its starting and
/// total star counts, its award sid, the mission that must be cleared first, and a description. The
/// fields other than the description have getters only, so their values come from outside this
/// class. getMissionInfo turns a Mission into a MissionInfo, the form that stores the player's
/// progress on it. The static factory is shared by every Mission.
/// </summary>
public class Mission : Sample {

    public static SampleFactory factory = new SampleFactory ();
	/// <summary>
	/// 关卡名.
	/// </summary>
	private string name;

    /// <summary>
    /// 滞留值
    /// </summary>
    private int comatValue;

    /// <summary>
    /// 初始星级数
    /// </summary>
    private int starLevel;

    public int getStarLevel()
    {
        return starLevel;
    }
    /// <summary>
    /// 星级总数
    /// </summary>
    private int maxStarLevel;

    public int getMaxStarLevel()
    {
        return maxStarLevel;
    }
 
    /// <summary>
    /// 关卡奖励ID.
    /// </summary>
    private int awardSid;

    public int getAwardSid()
    {
        return awardSid;
    }

    /// <summary>
    /// 需要开启的前提关卡ID.
    /// </summary>
    private int needMissionSid;

    public int getNeedMissionSid()
    {
        return needMissionSid;
    }

    public string getName()
    {
        return name;
    }

    private string description;
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    /// <summary>
    /// Each call returns a new MissionInfo holding this mission's sid and its starting star level,
    /// so changing the result never affects the Mission.
    /// </summary>
    public MissionInfo getMissionInfo()
    {
        MissionInfo missionInfo = new MissionInfo();
        missionInfo.init(this);
        return missionInfo;
    }

    public int getComatValue()
    {
        return comatValue;
    }
}
