/// <summary>
/// 任务信息.
/// </summary>
public class MissionInfo {


	/// <summary>
	/// 任务Sid.
	/// </summary>
	private int sid;
	
	/// <summary>
	/// 开启状态.
	/// </summary>
	private int starLevel;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MissionInfo"/> class.  默认构造函数.
	/// </summary>
	public MissionInfo () {
	}

    /// <summary>
    /// 初始化任务内容.
    /// </summary>
    /// <param name="mission">【Mission】.</param>
    public void init(Mission mission)
    {
        sid = mission.getSid();
        starLevel = mission.getStarLevel();
    }

    /// <summary>
    /// 获取任务Sid.
    /// </summary>
    /// <returns>返回任务Sid.</returns>
    public int getSid()
    {
        return sid;
    }
	
	/// <summary>
	/// 获取开启状态.
	/// </summary>
	/// <returns>返回开启状态.</returns>
	public int getStarLevel() {
		return starLevel;
	}
	
	/// <summary>
	/// 设置开启状态.
	/// </summary>
	/// <param name="startLevel">开启状态.</param>
	public void setStarLevel(int startLevel) {
		starLevel = startLevel;
	}

    /// <summary>
    /// 合并任务状态.
    /// </summary>
    /// <param name="missionInfo">【MissionInfo】.</param>
    public void combine(MissionInfo missionInfo)
    {
        // Merging keeps the higher star count, so a worse result never lowers the stored progress.
        if (missionInfo.starLevel > starLevel)
        {
            starLevel = missionInfo.starLevel;
        }
    }



    /// <summary>
    /// 写入数据.
    /// </summary>
    /// <param name="data">【ByteBuffer】.</param>
    public void bytesWrite(ByteBuffer data) {
		// Wire format is an unsigned short sid and one star byte, so sid must fit in 0–65535 and
		// the star level in 0–255.
		data.writeShort (sid);
		data.writeByte (starLevel);
	}

    /// <summary>
    /// 读取数据.
    /// </summary>
    /// <param name="data">【ByteBuffer】.</param>
    public object bytesRead(ByteBuffer data) {
		sid = data.readUnsignedShort ();
		starLevel = data.readUnsignedByte ();

		return this;
	}
}
