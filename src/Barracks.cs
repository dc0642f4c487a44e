/*
 * Recruits soldiers into a SoldierQueue: checkRecruit verifies that no recruit of the same soldier
 * is queued, that the barracks level unlocks the soldier, that the queue takes the task and that
 * the manor can pay the unit costs times nums, and decrRecruitCost then deducts those costs.
 * recruitLevelSids rows hold a required level in element 0 followed by soldier sids, and
 * recruitConsumes rows hold a soldier sid followed by five unit costs. Recruit time divides each
 * soldier's time by the level factor from recruitTimes plus a manor ability bonus.
 */
using System.Collections.Generic;

internal class Barracks : Build {
    private SoldierQueue queue;
    private int[][] recruitLevelSids;
    private int[] soldierSids;
    private int[][] recruitConsumes;
    private double[] recruitTimes;

    public static int MAXPRODUCESAME = 1;
    public static int RECRUITMAXSOLDIER = 100;

    public int getMaxNumsByLevel(ManorBases manorBases, int recruitSid) {
        // Starts at RECRUITMAXSOLDIER and lowers it to the smallest stock divided by unit cost
        // over iron, wood, leather and food; e.g. 500 iron at 20 and 300 wood at 10, with more
        // leather and food, gives 25. An unknown sid leaves 100.
        int maxNums = RECRUITMAXSOLDIER;
        int temp = 0;
        for (int i = 0; i < recruitConsumes.Length; i++) {
            if (recruitConsumes[i][0] == recruitSid) {
                temp = manorBases.getIron() / recruitConsumes[i][2];
                if (maxNums > temp) {
                    maxNums = temp;
                }
                temp = manorBases.getWood() / recruitConsumes[i][3];
                if (maxNums > temp) {
                    maxNums = temp;
                }
                temp = manorBases.getLeather() / recruitConsumes[i][4];
                if (maxNums > temp) {
                    maxNums = temp;
                }
                temp = manorBases.getFood() / recruitConsumes[i][5];
                if (maxNums > temp) {
                    maxNums = temp;
                }
            }
        }
        return maxNums;
    }

    public SoldierQueue getQueue() {
        return queue;
    }

    public override bool canRemove() {
        return queue.getRunSize() == 0;
    }

    public double RecruitTime() {
        return recruitTimes[level];
    }

    public int getRecruitTime() {
        if (this.level == 0) {
            // Turns the level's time factor into a percentage, e.g. 1.25 gives 25; level 0 reads
            // the row for level 1.
            return (int)(((double)this.recruitTimes[1] - 1f) * 100f);
        }
        return (int)(((double)this.recruitTimes[level] - 1f) * 100f);
    }

    public int[] getSIDS(int barrackLevel) {
        return soldierSids;
    }

    public List<int> getSoilderLevel() {
        List<int> temp = new List<int>();
        for (int i = 0; i < recruitLevelSids.Length; i++) {
            temp.Add(recruitLevelSids[i][0]);
        }
        return temp;
    }

    public int needLevel(int sosid) {
        int temp = -1;
        // Scans rows from last to first without leaving the outer loop, so a sid listed in several
        // rows ends with the level of the lowest-indexed row; -1 when no row lists it.
        for (int i = recruitLevelSids.Length - 1; i >= 0; i--) {
            for (int j = 1; j < recruitLevelSids[i].Length; j++) {
                if (recruitLevelSids[i][j] == sosid) {
                    temp = recruitLevelSids[i][0];
                    break;
                }
            }
        }
        return temp;
    }

    public int[] getConsumesNeed(int sid) {
        // Returns the whole recruitConsumes row (sid, then five unit costs), or null for an
        // unknown sid.
        int[] need = null;
        for (int i = 0; i < recruitConsumes.Length; i++) {
            if (recruitConsumes[i][0] == sid) {
                need = recruitConsumes[i];
                break;
            }
        }
        return need;
    }

    public int getRecruitTime(ManorBases manorBases, int recruitSid, int nums) {
        Soldier sold = (Soldier)Soldier.factory.getSample(recruitSid);
        // Seconds per soldier: the sample's recruit time over the level factor plus the manor's
        // SOLDIER_RECRUIT_DECR value, floored at 1, then times nums and truncated. Example: 30 /
        // (1.5 + 0) = 20, times 10 soldiers = 200.
        double val = sold.getRecruitTimes() / (this.recruitTimes[level] + manorBases.getValueForAbility(ChangeAttributeEffect.SOLDIER_RECRUIT_DECR, 0, 0));
        if (val < 1) {
            val = 1;
        }

        return (int)(val * nums);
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

    public bool checkAddTask(QueueTask task, Player player) {
        return queue.checkAddTask(task, player);
    }

    public int checkRecruit(int buildType, int typeIndex, ManorBases manorBases, int recruitSid, int nums, Player player) {
        // Return codes in check order: 4 this soldier is already being recruited (MAXPRODUCESAME
        // is 1), 1 no unlocked row lists the soldier, 3 the queue rejects the task, 2 a cost is
        // unaffordable, 0 otherwise.
        int sameCount = queue.getRecruitCount(recruitSid);
        if (sameCount >= MAXPRODUCESAME) {
            return 4;
        }

        bool flag = false;
        // Only rows whose level in element 0 is at most the barracks level are searched for
        // recruitSid.
        for (int i = this.recruitLevelSids.Length - 1; i >= 0; i--) {
            if (level >= this.recruitLevelSids[i][0]) {
                for (int j = 1; j < this.recruitLevelSids[i].Length; j++) {
                    if (this.recruitLevelSids[i][j] == recruitSid) {
                        flag = true;
                        break;
                    }
                }
                if (flag) {
                    break;
                }
            }
        }
        if (!flag) {
            return 1;
        }

        SoldierTask task = (SoldierTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.SOLDIERRECRUIT_TYPE);
        // The task ends the whole batch's recruit time after now and goes to checkAddTask, whose
        // answer decides code 3.
        task.init(buildType, typeIndex, getSid(), TimeKit.getSecondTime() + getRecruitTime(manorBases, recruitSid, nums), recruitSid, nums);
        bool isAdd = checkAddTask(task, player);
        if (!isAdd) {
            return 3;
        }
        int money = 0;
        int iron = 0;
        int wood = 0;
        int leather = 0;
        int food = 0;
        for (int i = 0; i < recruitConsumes.Length; i++) {
            if (recruitConsumes[i][0] == recruitSid) {
                // Costs scale with nums; e.g. a unit iron cost of 5 for 20 soldiers checks 100
                // iron.
                money = recruitConsumes[i][1] * nums;
                iron = recruitConsumes[i][2] * nums;
                wood = recruitConsumes[i][3] * nums;
                leather = recruitConsumes[i][4] * nums;
                food = recruitConsumes[i][5] * nums;
                if (!manorBases.checkDecrMoney(money) || !manorBases.checkDecrIron(iron) || !manorBases.checkDecrWood(wood)
                    || !manorBases.checkDecrLeather(leather) || !manorBases.checkDecrFood(food)) {

                    return 2;
                }
                break;
            }
        }
        return 0;
    }

    public void decrRecruitCost(int buildType, int typeIndex, ManorBases manorBases, int recruitSid, int nums, Player player) {
        int money = 0;
        int iron = 0;
        int wood = 0;
        int leather = 0;
        int food = 0;
        // Deducts the first matching row's costs times nums without checking them again, which
        // checkRecruit does; an unknown sid deducts nothing.
        for (int i = 0; i < recruitConsumes.Length; i++) {
            if (recruitConsumes[i][0] == recruitSid) {
                money = recruitConsumes[i][1] * nums;
                iron = recruitConsumes[i][2] * nums;
                wood = recruitConsumes[i][3] * nums;
                leather = recruitConsumes[i][4] * nums;
                food = recruitConsumes[i][5] * nums;
                manorBases.decrMoney(money, 0);
                manorBases.decrIron(iron, 0);
                manorBases.decrWood(wood, 0);
                manorBases.decrLeather(leather, 0);
                manorBases.decrFood(food, 0);
                break;
            }
        }
    }

    public override bool checkHarvest(int time, ManorBases bases, Player player) {
        return queue.checkHarvest(time, bases, player);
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
        Barracks barr = (Barracks)base.copy(obj);
        // The copy's queue comes from Queue.getTypeQueue with the copy set as its source.
        barr.queue = (SoldierQueue)Queue.getTypeQueue(Queue.QueueTypeEnum.SOLDIER_TYPE);
        barr.queue.setSource(barr);
        return barr;
    }
}
