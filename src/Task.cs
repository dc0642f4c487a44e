/// <summary>
/// 任务
/// </summary>
public class Task : Sample
{
    /// <summary>
    /// Static factory shared by Task and all its subclasses.
    /// </summary>
    public static SampleFactory factory = new SampleFactory();

    /// <summary>
    /// The type codes are static fields rather than constants, so they can be reassigned at
    /// runtime.
    /// </summary>
    public static int TYPE_MISSION = 1;//关卡任务
    public static int TYPE_NOBILITY = 2;//爵位任务
    public static int TYPE_RENOWN = 3;//威望任务
    public static int TYPE_TALENT = 4;//天赋任务
    public static int TYPE_PILLAGE_RESOURCE = 5;//资源掠夺任务
    public static int TYPE_PILLAGE_PLAYER = 6;//玩家掠夺任务
    public static int TYPE_BULIDE_RESOURCE = 7;//资源建造任务
    public static int TYPE_BULIDE_FUNCTION = 8;//功能建造任务
    public static int TYPE_OWNSOLDIER = 9;//拥有士兵任务
    public static int TYPE_SOURCE = 10;//拥有资源

    internal int type;//任务类型
    private string name;//任务名称
    private string description;//任务描述
    private int awardSid;//任务奖励

    private bool isEffective;
    private int nextTaskSid;    //下一任务
    private int playerLevel;    //主角爵位等级要求

    /// <summary>
    /// The only field this class serializes and deserializes.
    /// </summary>
    private bool finish = false;	// 完成 

    private int getTaskPlayerLevel;//获取此任务奖励时的主角爵位等级


    private string taskSprite;//任务图片
    public string getTaskSprite()
    {
        return taskSprite;
    }
    public void setTaskSprite(string tasksprite)
    {
        taskSprite = tasksprite;
    }

    //基本get set方法
    public int getType()
    {
        return type;
    }
    public string getName()
    {
        return name;
    }
    public string getDescription()
    {
        return description;
    }
    public int getAwardSid()
    {
        return awardSid;
    }
    public bool getIsEffective()
    {
        return isEffective;
    }
    public void setIsEffective(bool bl)
    {
        isEffective = bl;
    }
    public int getNextTaskSid()
    {
        return nextTaskSid;
    }

    public int getPlayerLevel()
    {
        return playerLevel;
    }

    /// <summary>
    /// Subclasses override this to set the flag from player state. The base version only reports
    /// the flag.
    /// </summary>
    public virtual bool isFinish(Player player)
    {
        return finish;
    }

    /// <summary>
    /// Raw flag, except in SourceTask, which routes it to a live check.
    /// </summary>
    public virtual bool getIsFinish()
    {
        return finish;
    }
    public void setIsFinish(bool bl)
    {
        finish = bl;
    }

    public void init()
    {
    }


    public override void bytesWrite(ByteBuffer bb)
    {
        base.bytesWrite(bb);
        bb.writeBoolean(finish);
    }
    public override object bytesRead(ByteBuffer bb)
    {
        // Reads only the flag and returns this.
        finish = bb.readBoolean();
        return this;
    }

}
