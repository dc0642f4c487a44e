/// <summary>
/// Base for every building sample: keeps per-level tables (upgrade times, upgrade costs, outputs,
/// resource caps) indexed by the current level, plus a manor-level threshold below which output and
/// caps read as 0. Subclasses with queues override the virtual task, cooldown, harvest and removal
/// hooks, which by default return null, 0, false and true. Serialization writes base Sample data
/// and then the level as one byte.
/// </summary>
public class Build : Sample {
    public static readonly int HALL = 1;
    public static readonly int BARRACKS = 2;
    public static readonly int STCENTER = 3;
    public static readonly int STORAGE = 4;
    public static readonly int ALTAR = 5;
    public static readonly int MINTAGE = 6;
    public static readonly int TAVERN = 7;
    public static readonly int FARM = 8;
    public static readonly int SAWMILL = 9;
    public static readonly int LEATHERFACTORY = 10;
    public static readonly int MINE = 11;
    public static readonly int UNION = 12;
    public static readonly int POWCAMP = 13;
    public static readonly int MAGICTOWER = 15;
    public static readonly int FUNCTIONBUILD_TYPE = 1;
    public static readonly int RESOURCEVARIABLEBUILD_TYPE = 2;
    public static readonly int RESOURCEFIXEDBUILD_TYPE = 3;
    public static readonly int MAXLEVEL = 60;
    public static SampleFactory factory = new SampleFactory();

    public static int getBuildType(Build build) {
        return getBuildType(build.getSid());
    }

    public static int getBuildType(int buildSid) {
        // Maps a building sid to a category: the first listed sids are function buildings, the
        // second list fixed-resource buildings, and any other sid, unknown ones included,
        // variable-resource.
        switch (buildSid) {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 13:
            case 14:
            case 18:
            case 19:
                return Build.FUNCTIONBUILD_TYPE;
            case 11:
            case 12:
            case 15:
            case 16:
            case 17:
                return Build.RESOURCEFIXEDBUILD_TYPE;
            default:
                return Build.RESOURCEVARIABLEBUILD_TYPE;
        }
    }

    private string name;
    private int type;
    private int[] upLevelTimes;
    /// <summary>
    /// Starts at 1 and indexes every per-level table; upLevelTimes[0] is kept for the creation
    /// time.
    /// </summary>
    public int level = 1;
    private int[][] upLevelConsumes;
    private int upLevelStartTime;
    private int upLevelEndTime;
    private int[][] outputs;
    private int[][] resourceMax;
    private int manorLimitLevel;
    private int[][] deleteIncrResources;
    private string style;
    public string getName() {
        return this.name;
    }

    public int getType() {
        return this.type;
    }

    public int getLevel() {
        return this.level;
    }

    public void setLevel(int level) {
        this.level = level;
    }

    public string getStyle() {
        return style;
    }

    private int arrIndex;
    public void setIndex(int index) {
        arrIndex = index;
    }

    public int getIndex() {
        return arrIndex;
    }

    private bool isAccess;
    public bool getIsAccess() {
        return isAccess;
    }

    public void setIsAccess(bool isaccess) {
        isAccess = isaccess;
    }

    public virtual QueueTask getTask(int taskSid) {
        return null;
    }

    public virtual QueueTask removeTask(int taskSid, Player player) {
        return null;
    }

    public virtual int getClearCDCost(QueueTask task) { return 0; }

    public virtual bool checkHarvest(int time, ManorBases bases, Player player) {
        return false;
    }

    public virtual bool canRemove() {
        return true;
    }

    public int getOutput(int resourceType, int manorLevel) {
        // Returns 0 while the manor is below manorLimitLevel or when there is no output table;
        // otherwise the current level's row at column resourceType.
        if (manorLevel < manorLimitLevel) {
            return 0;
        }
        if (outputs == null) {
            return 0;
        }
        return this.outputs[level][resourceType];
    }

    public int getResourceMax(int resourceType, int manorLevel) {
        if (manorLevel < manorLimitLevel) {
            return 0;
        }
        return this.resourceMax[level][resourceType];
    }

    public void setManorLimitLevel(int manorLimitLevel) {
        this.manorLimitLevel = manorLimitLevel;
    }

    public int getManorLimitLevel() {
        return this.manorLimitLevel;
    }

    public int[][] getUpLevelConsumes() {
        return upLevelConsumes;
    }

    public int getCreateTime() {
        // Index 0 is read for a new building, while getUpLevelTime reads the index equal to the
        // current level.
        return upLevelTimes[0];
    }

    public int getUpLevelTime() {
        return upLevelTimes[level];
    }

    public override void bytesWrite(ByteBuffer data) {
        base.bytesWrite(data);
        // The level goes out as one byte, so it has to stay within 0 to 255; MAXLEVEL is 60.
        data.writeByte(level);
    }

    public override object bytesRead(ByteBuffer data) {
        // Subclasses call this before reading their queue, so the level byte is consumed first,
        // matching the write order.
        level = data.readUnsignedByte();
        return this;
    }

    public void upLevel() {
        level++;
    }

    public int[][] getDeleteIncrResources() {
        return deleteIncrResources;
    }
}
