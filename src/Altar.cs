/// <summary>
/// Produces magic books through a ManaBookQueue: checkProduce runs its checks in a fixed order and
/// returns 0 or an error code, and decrProduceCost then deducts the resources listed in
/// produceConsumes and, when COSTBOOKSID is positive, one extra prop from the player's bundle. Task
/// lookup, removal, cooldown cost and harvest are passed to the queue. Serialization writes the
/// base Build data before the queue.
/// </summary>
internal class Altar : Build {
    public static int MAXPRODUCESAME = 3;
    public static int[] RESOURCE_SIDS;
    public static int[] MAGICBOOK_SIDS;
    public static int COSTBOOKSID;
    /// <summary>
    /// produceConsumes[i][0]是直接生成的魔法书id， produceConsumes[i][1..5]是生成一个书的花费。
    /// </summary>
    private int[][] produceConsumes;
    private int produceTimes;

    private ManaBookQueue queue;

    /// <summary>
    /// Linear search of MAGICBOOK_SIDS that returns the position of sid, or -1, which checkProduce
    /// turns into code 4.
    /// </summary>
    private int getMagicBookIndex(int sid) {
        for (int i = 0; i < MAGICBOOK_SIDS.Length; i++) {
            if (MAGICBOOK_SIDS[i] == sid) {
                return i;
            }
        }
        return -1;
    }

    public int getProduceTime(ManorBases manorBases) {
        return this.produceTimes;
    }

    public ManaBookQueue getQueue() {
        return queue;
    }

    public override bool canRemove() {
        return queue.getRunSize() == 0;
    }

    public override QueueTask getTask(int taskSid) {
        return this.queue.getTask(taskSid);
    }

    public override QueueTask removeTask(int taskSid, Player player) {
        return this.queue.removeTask(taskSid, player);
    }

    public override int getClearCDCost(QueueTask task) {
        return queue.getClearCDCost(task);
    }

    public override bool checkHarvest(int time, ManorBases bases, Player player) {
        return queue.checkHarvest(time, bases, player);
    }

    /// <summary>
    /// 根据产生的魔法书id得到产生的需要的宝书
    /// </summary>
    /// <param name="bookSid"></param>
    /// <returns></returns>
    public int[] getConsumesNeed(int bookSid) {
        // Returns the whole row, so element 0 is the book sid itself and elements 1 to 5 are the
        // costs; null when no row matches.
        for (int i = 0; i < this.produceConsumes.Length; i++) {
            if (this.produceConsumes[i][0] == bookSid) {
                return this.produceConsumes[i];
            }
        }
        return null;
    }

    public bool checkAddTask(ManaTask task, Player player) {
        return this.queue.checkAddTask(task, player);
    }

    public int checkProduce(int buildType, int typeIndex, ManorBases manorBases, int bookSid, Player player) {
        // Return codes in check order: 4 unknown book, 3 too many of this book queued, 5 bundle
        // lacks one COSTBOOKSID prop, 2 queue rejects the task, 1 a resource is short, 0 all
        // checks pass.
        int index = getMagicBookIndex(bookSid);
        if (index < 0) {
            return 4;
        }
        // Example: with MAXPRODUCESAME at 3, a request for a book already queued three times
        // returns 3.
        int sameCount = queue.getTypeCount(bookSid);
        if (sameCount >= MAXPRODUCESAME) {
            return 3;
        }

        // 检查能否生成辅用的彩书
        if (COSTBOOKSID > 0) {
            // Only checks that one prop could be taken; the prop itself is deducted later in
            // decrProduceCost.
            bool isCheck = player.getBundle().checkDecrProp(COSTBOOKSID, 1);
            if (!isCheck) {
                return 5;
            }
        }

        ManaTask task = (ManaTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.MANABOOK_TYPE);
        task.init(buildType, typeIndex, getSid(), TimeKit.getSecondTime() + getProduceTime(manorBases), bookSid);
        bool isAdd = checkAddTask(task, player);
        if (!isAdd) {
            return 2;
        }
        int money = 0;
        int iron = 0;
        int wood = 0;
        int leather = 0;
        int food = 0;
        // Only the first row with a matching book sid is checked; a book listed in MAGICBOOK_SIDS
        // but absent from produceConsumes passes with no resource check.
        for (int i = 0; i < produceConsumes.Length; i++) {
            if (produceConsumes[i][0] == bookSid) {
                money = produceConsumes[i][1];
                iron = produceConsumes[i][2];
                wood = produceConsumes[i][3];
                leather = produceConsumes[i][4];
                food = produceConsumes[i][5];
                if (!manorBases.checkDecrMoney(money) || !manorBases.checkDecrIron(iron) || !manorBases.checkDecrWood(wood)
                    || !manorBases.checkDecrLeather(leather) || !manorBases.checkDecrFood(food)) {

                    return 1;
                }
                break;
            }
        }
        return 0;
    }

    public void decrProduceCost(int buildType, int typeIndex, ManorBases manorBases, int bookSid, Player player) {
        int money = 0;
        int iron = 0;
        int wood = 0;
        int leather = 0;
        int food = 0;
        // Deducts the five costs of the first matching row without checking them again;
        // checkProduce is where affordability is verified.
        for (int i = 0; i < produceConsumes.Length; i++) {
            if (produceConsumes[i][0] == bookSid) {
                money = produceConsumes[i][1];
                iron = produceConsumes[i][2];
                wood = produceConsumes[i][3];
                leather = produceConsumes[i][4];
                food = produceConsumes[i][5];
                manorBases.decrMoney(money, 0);
                manorBases.decrIron(iron, 0);
                manorBases.decrWood(wood, 0);
                manorBases.decrLeather(leather, 0);
                manorBases.decrFood(food, 0);
                break;
            }
        }

        // 制作新的魔法书需要消耗彩书
        if (COSTBOOKSID > 0) {
            player.getBundle().decrProp(COSTBOOKSID, 1);
        }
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
        Altar barr = (Altar)base.copy(obj);
        // The clone gets a queue from Queue.getTypeQueue and is set as its source, so the queue
        // refers to the clone and not the original building.
        barr.queue = (ManaBookQueue)Queue.getTypeQueue(Queue.QueueTypeEnum.MANABOOK_TYPE);
        barr.queue.setSource(barr);
        return barr;
    }
}
