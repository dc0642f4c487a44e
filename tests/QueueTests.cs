/*
 * Builds BuildQueue objects from the bytes they read and checks slot limits, removal and cool-down
 * cost against the player's limits and gold. The queue helper writes two zero bytes, the running
 * level-up tasks and an empty waiting list, then reads them into a new queue.
 */
using Xunit;

/// <summary>The wait-queue rules that building, recruiting, research and the altar rest on.</summary>
public class QueueTests
{
	static BuildQueue queue(int running, int endTime)
	{
		ByteBuffer data = new ByteBuffer();
		data.writeByte(0);
		data.writeByte(0);
		data.writeByte(running);
		for (int i = 0; i < running; i++) {
			BuildLevelUpTask task = (BuildLevelUpTask)QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE);
			task.init(Build.FUNCTIONBUILD_TYPE, i, 1, endTime);
			// Sids start at 1, so getTask(1) and removeTask(1) find the first task.
			task.sid = i + 1;
			task.bytesWrite(data);
		}
		data.writeByte(0);
		BuildQueue result = new BuildQueue();
		result.bytesRead(new ByteBuffer(data.toArray()));
		return result;
	}

	[Fact]
	public void aTaskFitsUntilTheRunningAndWaitingSlotsAreFull()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			int now = TimeKit.getSecondTime();
			BuildQueue free = queue(0, now + 600);
			QueueTask task = QueueTask.getTypeQueue(QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE);
			Assert.True(free.checkAddTask(task, Player.self));
			BuildQueue full = queue(free.getRunMaxSize(Player.self), now + 600);
			Assert.True(full.isRunningFull(Player.self));
			// A full running list still takes a task while waiting slots are free, so the
			// expectation follows isWaitingFull.
			Assert.Equal(full.isWaitingFull(Player.self) == false, full.checkAddTask(task, Player.self));
			Assert.NotNull(full.removeTask(1, Player.self));
			Assert.False(full.isRunningFull(Player.self));
			Assert.Null(full.removeTask(1, Player.self));
		}
	}

	[Fact]
	public void clearingTheCoolDownCostsGoldByTimeLeftAndFinishesTheTask()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			int now = TimeKit.getSecondTime();
			BuildQueue busy = queue(1, now + 125);
			QueueTask task = busy.getTask(1);
			// With 125 seconds left the cost is 3 gold; clearCD finishes the task, so the cost
			// falls to 0.
			Assert.Equal(3, busy.getClearCDCost(task));
			int gold = Player.self.getGold();
			task.clearCD(Player.self, busy.getClearCDCost(task));
			Assert.Equal(gold - 3, Player.self.getGold());
			Assert.Equal(0, busy.getClearCDCost(task));
		}
	}
}
