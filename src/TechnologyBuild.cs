/// <summary>
/// Researches technologies, which are ChangeAttributeEffect entries, through a TechnologyQueue:
/// checkProduce resolves the effect, runs its checks in a fixed order and returns 0 or an error
/// code, and decrProduceCost deducts the effect's own costs. The static tables are shared by all
/// instances: EFFECT_SIDS lists researchable effects, EFFECT_LIMIT_NUMS gates effects by building
/// level, and BUILD_LEVEL_LIMITS, indexed by the effect's current level, gives the required renown
/// level.
/// </summary>
public class TechnologyBuild : Build {

    public static int MAXPRODUCESAME = 1;
    private TechnologyQueue queue;

    public static int[] BUILD_LEVEL_LIMITS;

    /// <summary>
    /// 科技增加的影响项目sid
    /// </summary>
    public static int[] EFFECT_SIDS;

    /// <summary>
    /// EFFECT_LIMIT_NUMS[i][0]是建筑等级，其后是该等级可升级的科技sid。
    /// </summary>
    public static int[][] EFFECT_LIMIT_NUMS;

    private double[] produceTimes;

    public TechnologyQueue getQueue() {
        return queue;
    }

    public int getProduceTime(ManorBases manorBases, ChangeAttributeEffect effect) {
        // The time comes from the effect, not from this building's produceTimes.
        return effect.getProduceTime();
    }

    public int getProduceTimes() {
        // Turns the level factor into a percentage, e.g. 1.5 gives 50; level 0 reads row 1.
        if (this.level == 0) {
            return (int)(((double)this.produceTimes[1] - 1f) * 100f);
        }
        return (int)(((double)this.produceTimes[level] - 1f) * 100f);
    }

    public override QueueTask getTask(int taskSid) {
        return this.queue.getTask(taskSid);
    }

    public override QueueTask removeTask(int taskSid, Player player) {
        return this.queue.removeTask(taskSid, player);
    }

    public override int getClearCDCost(QueueTask task) {
        return this.queue.getClearCDCost(task);
    }

    public int getEffectIndex(int sid) {
        for (int i = 0; i < EFFECT_SIDS.Length; i++) {
            if (EFFECT_SIDS[i] == sid) {
                return i;
            }
        }
        return -1;
    }

    public bool checkAddTask(TechnologyTask task, Player player) {
        return queue.checkAddTask(task, player);
    }

    public static int getEffectBuildLevel(int effectSid) {
        // Returns the level in element 0 of the first row listing effectSid, or -1 when no row
        // does.
        for (int i = 0; i < EFFECT_LIMIT_NUMS.Length; i++) {
            for (int k = 1; k < EFFECT_LIMIT_NUMS[i].Length; k++) {
                if (effectSid == EFFECT_LIMIT_NUMS[i][k]) {
                    return EFFECT_LIMIT_NUMS[i][0];
                }
            }
        }
        return -1;
    }

    public int checkProduce(int buildType, int typeIndex, ManorBases manorBases, int effectSid, Player player) {
        // Return codes in check order: 6 unknown effect, 3 already queued, 7 not unlocked at this
        // building level, 2 queue rejects the task, 5 effect at the end of BUILD_LEVEL_LIMITS, 4
        // building level not above the effect level, 8 renown too low, 1 a cost is unaffordable, 0
        // otherwise.
        int index = getEffectIndex(effectSid);
        if (index < 0) {
            return 6;
        }
        int sameCount = queue.getTypeCount(effectSid);
        if (sameCount >= MAXPRODUCESAME) {
            return 3;
        }

		bool isAllowImp=false;
		// Rows whose level in element 0 exceeds the building level are skipped, so an effect is
		// allowed once any row at or below the current level lists it.
		for (int i = 0; i < EFFECT_LIMIT_NUMS.Length; i++) {
			if(level>=EFFECT_LIMIT_NUMS[i][0]){
				for (int k = 1; k < EFFECT_LIMIT_NUMS[i].Length; k++) {
					if (effectSid == EFFECT_LIMIT_NUMS[i][k]) {
						isAllowImp=true;;
						break;
					}
				}
			}
			
			if(isAllowImp){
				break;		
			}
		}
        if(!isAllowImp){
			return 7;
        }
        // The manor's own effect is preferred, so its level and costs drive the later checks; the
        // factory sample is used when the manor has none.
        ChangeAttributeEffect effect = player.getManorBases().getEffect(effectSid);
        if (effect == null) {
            effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.getSample(effectSid);
        }
        TechnologyTask task = (TechnologyTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.TECHNOLOGY_TYPE);
        task.init(buildType, typeIndex, getSid(), TimeKit.getSecondTime() + getProduceTime(manorBases, effect), effectSid);
        bool isAdd = checkAddTask(task, player);
        if (!isAdd) {
            return 2;
        }
        if (effect.getLevel() >= BUILD_LEVEL_LIMITS.Length) {
            return 5;
        }
        // The building must be above the effect's level: an effect at level 2 needs a building at
        // level 3 or higher.
        if (level < effect.getLevel() + 1) {
            return 4;
        }
        if (player.getRenownLevel() < BUILD_LEVEL_LIMITS[effect.getLevel()]) {
            return 8;
        }
        // Costs come from the effect, columns 1 to 5 as money, iron, wood, leather and food.
        int[] upLevelConsumes = effect.getProduceConsumes();
        int money = upLevelConsumes[1];
        int iron = upLevelConsumes[2];
        int wood = upLevelConsumes[3];
        int leather = upLevelConsumes[4];
        int food = upLevelConsumes[5];
        if (!manorBases.checkDecrMoney(money) || !manorBases.checkDecrIron(iron) || !manorBases.checkDecrWood(wood)
            || !manorBases.checkDecrLeather(leather) || !manorBases.checkDecrFood(food)) {

            return 1;
        }
        return 0;
    }

    public void decrProduceCost(int buildType, int typeIndex, ManorBases manorBases, int effectSid, Player player) {
        // Resolves the effect the same way checkProduce does, so both read the same cost row; no
        // affordability check happens here.
        ChangeAttributeEffect effect = player.getManorBases().getEffect(effectSid);
        if (effect == null) {
            effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.getSample(effectSid);
        }
        int[] upLevelConsumes = effect.getProduceConsumes();
        int money = upLevelConsumes[1];
        int iron = upLevelConsumes[2];
        int wood = upLevelConsumes[3];
        int leather = upLevelConsumes[4];
        int food = upLevelConsumes[5];
        manorBases.decrMoney(money, 0);
        manorBases.decrIron(iron, 0);
        manorBases.decrWood(wood, 0);
        manorBases.decrLeather(leather, 0);
        manorBases.decrFood(food, 0);

    }

    public override bool checkHarvest(int time, ManorBases bases, Player player) {
        return queue.checkHarvest(time, bases, player);
    }

    public override bool canRemove() {
        return queue.getRunSize() == 0;
    }

    public override object bytesRead(ByteBuffer data) {
        base.bytesRead(data);
        queue.bytesRead(data);
        return this;
    }

    public override void bytesWrite(ByteBuffer data) {
        base.bytesWrite(data);
        queue.bytesWrite(data);
    }

    public override object copy(object obj) {
        TechnologyBuild techBuild = (TechnologyBuild)base.copy(obj);;
        techBuild.queue = (TechnologyQueue)Queue.getTypeQueue(Queue.QueueTypeEnum.TECHNOLOGY_TYPE);
        techBuild.queue.setSource(techBuild);
        return techBuild;
    }
}
