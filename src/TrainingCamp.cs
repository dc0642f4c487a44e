/// <summary>
/// Training camp: turns soldiers of a lower level into the next one through a SoldierTrainQueue.
/// trainSids rows are [camp level, soldier sid...] unlocked at that level; trainFrom rows are
/// [trained sid, consumed lower sid]; trainConsumes rows are [soldier sid, money, iron, wood,
/// leather, food] per soldier; trainTimes is a speed factor per level.
/// </summary>
public class TrainingCamp : Build {
	private SoldierTrainQueue queue;
	private int[][] trainSids;
	private int[] soldierSids;
	private int[][] trainFrom;
	private int[][] trainConsumes;
	private double[] trainTimes;

	public static int TRAINMAXSOLDIER = 100;

	public SoldierTrainQueue getQueue() {
		return queue;
	}

	public override bool canRemove() {
		return queue.getRunSize() == 0;
	}

	public double trainTime() {
		return trainTimes[level];
	}

	public int[] getSIDS(int level) {
		return soldierSids;
	}

	/// <summary>The lower soldier sid used up to train sid, or sid itself when none is listed.</summary>
	public int ConsumeSoldierSid(int sid) {
		for (int i = 0; i < trainFrom.Length; i++) {
			if (trainFrom[i][0] == sid) return trainFrom[i][1];
		}
		return sid;
	}

	public int LowLevelSoldierNums(int sid, ManorBases manorBases) {
		return manorBases.getSoldierCount(ConsumeSoldierSid(sid));
	}

	/// <summary>The camp level that unlocks sosid, or -1.</summary>
	public int needLevel(int sosid) {
		for (int i = 0; i < trainSids.Length; i++) {
			for (int j = 1; j < trainSids[i].Length; j++) {
				if (trainSids[i][j] == sosid) return trainSids[i][0];
			}
		}
		return -1;
	}

	public int[] getConsumesNeed(int sid) {
		for (int i = 0; i < trainConsumes.Length; i++) {
			if (trainConsumes[i][0] == sid) return trainConsumes[i];
		}
		return null;
	}

	/// <summary>TRAINMAXSOLDIER, lowered by whichever resource runs out first.</summary>
	public int getMaxTrainNums(ManorBases manorBases, int sid) {
		int max = TRAINMAXSOLDIER;
		int[] need = getConsumesNeed(sid);
		if (need == null) return max;
		int[] have = { manorBases.getMoney(), manorBases.getIron(), manorBases.getWood(), manorBases.getLeather(), manorBases.getFood() };
		for (int i = 0; i < have.Length; i++) {
			if (need[i + 1] > 0 && have[i] / need[i + 1] < max) max = have[i] / need[i + 1];
		}
		return max;
	}

	/// <summary>Like Barracks.getRecruitTime, from the soldier's train time and this level's factor.</summary>
	public int getTrainTime(ManorBases manorBases, int sid, int nums) {
		Soldier sold = (Soldier)Soldier.factory.getSample(sid);
		double val = sold.getTrainTimes() / (trainTimes[level] + manorBases.getValueForAbility(ChangeAttributeEffect.SOLDIER_RECRUIT_DECR, 0, 0));
		if (val < 1) val = 1;
		return (int)(val * nums);
	}

	public override QueueTask getTask(int taskSid) {
		return queue.getTask(taskSid);
	}

	public override QueueTask removeTask(int taskSid, Player player) {
		return queue.removeTask(taskSid, player);
	}

	public override int getClearCDCost(QueueTask task) {
		return queue.getClearCDCost(task);
	}

	/// <summary>
	/// 1 not unlocked at this level, 5 too few lower soldiers, 3 queue refuses, 2 resources short, 0 ok.
	/// Nothing is deducted here.
	/// </summary>
	public int checkTrain(int buildType, int typeIndex, ManorBases manorBases, int sid, int nums, Player player) {
		int need = needLevel(sid);
		if (need < 0 || level < need) return 1;
		if (LowLevelSoldierNums(sid, manorBases) < nums) return 5;
		SoldierTrainTask task = (SoldierTrainTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.SOLDIERTRAIN_TYPE);
		task.init(buildType, typeIndex, getSid(), TimeKit.getSecondTime() + getTrainTime(manorBases, sid, nums), sid, nums);
		if (!queue.checkAddTask(task, player)) return 3;
		int[] c = getConsumesNeed(sid);
		if (c != null && (!manorBases.checkDecrMoney(c[1] * nums) || !manorBases.checkDecrIron(c[2] * nums) || !manorBases.checkDecrWood(c[3] * nums)
			|| !manorBases.checkDecrLeather(c[4] * nums) || !manorBases.checkDecrFood(c[5] * nums))) return 2;
		return 0;
	}

	/// <summary>Takes the resources and the lower soldiers; call after checkTrain returned 0.</summary>
	public void decrTrainCost(int buildType, int typeIndex, ManorBases manorBases, int sid, int nums, Player player) {
		int[] c = getConsumesNeed(sid);
		if (c != null) {
			manorBases.decrMoney(c[1] * nums, 0);
			manorBases.decrIron(c[2] * nums, 0);
			manorBases.decrWood(c[3] * nums, 0);
			manorBases.decrLeather(c[4] * nums, 0);
			manorBases.decrFood(c[5] * nums, 0);
		}
		manorBases.reduceSoldier(ConsumeSoldierSid(sid), nums);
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
		TrainingCamp camp = (TrainingCamp)base.copy(obj);
		camp.queue = (SoldierTrainQueue)Queue.getTypeQueue(Queue.QueueTypeEnum.TRAININGCAMP_TYPE);
		camp.queue.setSource(camp);
		return camp;
	}
}
