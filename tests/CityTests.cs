// Jobs J07-J15 (jobs.md "B. City, manor and buildings"): moving between city, manor and world,
// constructing, upgrading, speeding up / cancelling, demolishing, build queues, resources and buffs.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CityTests
{
	readonly ITestOutputHelper output;
	public CityTests(ITestOutputHelper output) { this.output = output; }

	// The default book leaves the manor's fixed resource slots 1-4 empty, which WindowManor cannot
	// show (BuildView.update reads the slot's building); a real server sends them as level-0 buildings.
	const string FIXED_SLOTS = "byte 5\nbool true\nshort 11\nbyte 1\nbool false\nbool false\nbool false\nbool false\n";

	const string HALL = "# slot 0: Hall (sid 1, level 1)\nbool true\nshort 1\nbyte 1\n";

	static string manorBook(string more = "", int hallLevel = 1)
	{
		Assert.Contains(FIXED_SLOTS, TestGame.DefaultBook);
		Assert.Contains(HALL, TestGame.DefaultBook);
		return TestGame.DefaultBook.Replace(HALL, "bool true\nshort 1\nbyte " + hallLevel + "\n").Replace(FIXED_SLOTS, "byte 5\nbool true\nshort 11\nbyte 1\nbool true\nshort 12\nbyte 0\nbool true\nshort 15\nbyte 0\nbool true\nshort 16\nbyte 0\nbool true\nshort 17\nbyte 0\n") + "\n" + more;
	}

	static WindowUI ui()
	{
		return TestGame.window<WindowUI>("WindowUI");
	}

	static void pressGoCity()
	{
		ui().change(ui().goCityBtn.GetComponent<NGUI_buttonBase>(), 11);
	}

	static string tip()
	{
		Tips tips = TestGame.window<Tips>("WindowTips");
		return tips == null ? null : tips.msgLabel.text;
	}

	static Alert alert()
	{
		return TestGame.window<Alert>("Alert");
	}

	static BuildView view(int index)
	{
		return BuildManager.instance.getAllBuildViewVO()[index].view;
	}

	static int sent(TestGame game, int port, int sub)
	{
		return game.server.Requests.Count(r => r.Port == port && r.Sub == sub);
	}

	void dump(int from = 0)
	{
		foreach (string l in Engine.log.Skip(from)) output.WriteLine(l);
	}

	// J07: the scene button cycles city -> manor -> world (placing the manor on first entry) -> city.
	[Fact]
	public void sceneButtonCyclesCityManorWorld()
	{
		using (TestGame game = new TestGame(manorBook("reply 1002 6\nint 123\nint 45\n"))) {
			game.toCity();
			pressGoCity();
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			Assert.True(SceneManager.instance.compareScene("SceneManor"));
			Assert.Equal("Window UIplace 1", ui().goCityLabel.text);

			pressGoCity();
			game.runUntil(() => WindowManager.getWindow("WindowWorldBackGround") != null);
			Assert.Equal(1, sent(game, 1002, 6));
			ManorBases bases = Player.self.getManorBases();
			Assert.True(bases.isAdd());
			Assert.Equal(123, bases.getX());
			Assert.Equal(45, bases.getY());
			Assert.Equal("Window UIplace 2", ui().goCityLabel.text);

			pressGoCity();
			game.runUntil(() => WindowManager.getWindow("WindowBuilding") != null);
			Assert.True(SceneManager.instance.compareScene("SceneCity"));
			Assert.Equal("Window UIplace 0", ui().goCityLabel.text);
		}
	}

	// J07 input check: the next-scene arrow refuses the world map below level 5 and its OK leads to the city.
	[Fact]
	public void nextSceneStopsBelowWorldLevel()
	{
		using (TestGame game = new TestGame(manorBook())) {
			game.toCity();
			ui().change(null, 69);
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			ui().change(null, 68);
			game.run(0.5f);
			Assert.Equal("The world map opens at level 5.", alert().message.text);
			Assert.True(SceneManager.instance.compareScene("SceneManor"));
			Assert.Equal(0, sent(game, 1002, 6));
			alert().change(null, (int)ButtonCommand.CMD_ALERT_OK);
			game.runUntil(() => WindowManager.getWindow("WindowBuilding") != null);
		}
	}

	// J08: an empty manor slot opens WindowBuildCreate; choosing the farm and building sends
	// 1002/2 (sid, index), charges the cost and puts the construction into the build queue.
	[Fact]
	public void buildFarmOnEmptyManorSlot()
	{
		string reply = "reply 1002 2\nbyte 0\nbyte 0\nbyte 1\nbyte 2\nint 501\nshort 8\nbyte 2\nbyte 1\nint 1765000600\nbyte 0\n";
		using (TestGame game = new TestGame(manorBook(reply))) {
			game.toCity();
			ui().change(null, 69);
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			view(13).SendMessage("OnClick");
			WindowBuildCreate create = TestGame.window<WindowBuildCreate>("WindowBuildCreate");
			Assert.NotNull(create);
			create.change(null, 48);
			int[] cost = create.mode.getUpLevelConsumes()[0];
			Assert.Equal(8, create.mode.getSid());
			Assert.Equal(1, create.mode.getIndex());
			int food = Player.self.getManorBases().getFood();
			create.change(null, 54);
			game.runUntil(() => tip() == "Create build success");
			Assert.Null(WindowManager.getWindow("WindowBuildCreate"));
			var req = game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 2);
			Assert.Equal(new byte[] { 2, 0, 8, 1 }, req.Body);
			Assert.Equal(food - cost[ManorBases.FOOD], Player.self.getManorBases().getFood());
			Assert.NotNull(Player.self.getManorBases().getBuildQueue().getTask(501));
		}
	}

	// The farm of the default book (manor variable slot 0, level 1), opened as the player does.
	static WindowFarm openFarm(TestGame game)
	{
		game.toCity();
		ui().change(null, 69);
		game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
		view(12).SendMessage("OnClick");
		WindowFarm farm = TestGame.window<WindowFarm>("WindowFarm");
		Assert.Equal(8, farm.mode.getSid());
		return farm;
	}

	// 1002/4 reply: the build queue with farm slot 0's upgrade as running task 601, ending at `end`.
	static string upgradeReply(int end)
	{
		return "reply 1002 4\nbyte 0\nbyte 0\nbyte 1\nbyte 1\nint 601\nshort 8\nbyte 2\nbyte 0\nint " + end + "\nbyte 0\n";
	}

	static WindowFarm upgradeFarm(TestGame game, int end = 1765000600)
	{
		game.answer(upgradeReply(end));
		WindowFarm farm = openFarm(game);
		farm.change(null, 55);
		game.runUntil(() => tip() == "Level Up Build Success");
		return farm;
	}

	static void confirm(TestGame game)
	{
		alert().change(null, (int)ButtonCommand.CMD_ALERT_OK);
		game.run(0.1f);
	}

	// J09: the farm's upgrade button sends 1002/4 (sid, index), charges the level's cost and shows the
	// running upgrade (time bar, speed-up and cancel buttons).
	[Fact]
	public void upgradeFarmFromItsWindow()
	{
		using (TestGame game = new TestGame(manorBook("", 2))) {
			ManorBases bases = null;
			game.answer(upgradeReply(1765000600));
			WindowFarm farm = openFarm(game);
			bases = Player.self.getManorBases();
			int money = bases.getMoney();
			Assert.True(farm.buttonUpgrade.gameObject.activeSelf);
			farm.change(null, 55);
			game.runUntil(() => tip() == "Level Up Build Success");
			Assert.Equal(new byte[] { 4, 0, 8, 0 }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 4).Body);
			Assert.Equal(money - farm.mode.getUpLevelConsumes()[1][ManorBases.MONEY], bases.getMoney());
			Assert.NotNull(bases.getBuildQueue().getTask(601));
			Assert.True(farm.buttonSpeedUpgrade.gameObject.activeSelf);
			Assert.True(farm.buttonEsc.gameObject.activeSelf);
			Assert.False(farm.buttonUpgrade.gameObject.activeSelf);
		}
	}

	// J09 input checks: the window's requirement rows (hall below the next level) and the level cap
	// stop the upgrade with a tip; a second upgrade of the same building is refused by
	// ManorBases.checkUpLevelBuild (code 6) with an alert. None of them reaches the server.
	[Fact]
	public void upgradeRefusals()
	{
		using (TestGame game = new TestGame(manorBook("", 2))) {
			WindowFarm farm = upgradeFarm(game);
			farm.change(null, 55);
			Assert.Equal("Up Level build error,error 6", alert().message.text);
			confirm(game);

			Player.self.getManorBases().getFunctionBuild(0).setLevel(1);
			farm.update();
			farm.change(null, 55);
			Assert.Equal("Build Up Error 0", tip());

			farm.mode.setLevel(Player.MAX_LEVEL);
			farm.change(null, 55);
			Assert.Equal("Build Up Error 7", tip());
			Assert.Equal(1, sent(game, 1002, 4));
		}
	}

	// J10: speed-up asks for the gold of the remaining minutes, sends 1009/5 (false, task sid) and
	// takes the gold; the task ends at once.
	[Fact]
	public void speedUpUpgradeWithGold()
	{
		using (TestGame game = new TestGame(manorBook("reply 1009 5\n", 2))) {
			WindowFarm farm = upgradeFarm(game);
			QueueTask task = Player.self.getManorBases().getBuildQueue().getTask(601);
			int cost = (task.getLeaveTime() + 59) / 60;
			long gold = Player.self.getTolGold();
			farm.change(null, 56);
			Assert.Equal("Spend " + cost + " gold to finish at once?", alert().message.text);
			confirm(game);
			game.runUntil(() => Player.self.getTolGold() != gold);
			Assert.Equal(gold - cost, Player.self.getTolGold());
			Assert.Equal(new byte[] { 5, 0, 0, 0, 2, 0x59 }, game.server.Requests.Single(r => r.Port == 1009 && r.Sub == 5).Body);
			Assert.Equal(0, task.getLeaveTime());
		}
	}

	// J10 check: with less gold than the speed-up costs, the gold alert offers the recharge window.
	[Fact]
	public void speedUpWithoutGoldLeadsToRecharge()
	{
		using (TestGame game = new TestGame(manorBook("", 2))) {
			WindowFarm farm = upgradeFarm(game, 1765000000 + 600 * 60);
			farm.change(null, 56);
			Assert.Equal("Not enough gold", alert().title.text);
			Assert.StartsWith("Finishing at once costs", alert().message.text);
			confirm(game);
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			Assert.Equal(0, sent(game, 1009, 5));
		}
	}

	// J10: cancelling asks for confirmation, sends 1009/4 (false, task sid) and drops the task: the
	// window shows the upgrade button again.
	[Fact]
	public void cancelUpgrade()
	{
		using (TestGame game = new TestGame(manorBook("reply 1009 4\n", 2))) {
			WindowFarm farm = upgradeFarm(game);
			farm.change(null, 52);
			Assert.Equal("Cancel the upgrade?", alert().message.text);
			confirm(game);
			game.runUntil(() => Player.self.getManorBases().getBuildQueue().getTask(601) == null);
			Assert.Equal(new byte[] { 4, 0, 0, 0, 2, 0x59 }, game.server.Requests.Single(r => r.Port == 1009 && r.Sub == 4).Body);
			Assert.True(farm.buttonUpgrade.gameObject.activeSelf);
			Assert.False(farm.buttonEsc.gameObject.activeSelf);
		}
	}

	// J11: demolishing the farm asks for confirmation, sends 1002/3 (sid, index), empties the slot
	// and gives back the level's resources.
	[Fact]
	public void demolishFarm()
	{
		using (TestGame game = new TestGame(manorBook("reply 1002 3\n"))) {
			WindowFarm farm = openFarm(game);
			ManorBases bases = Player.self.getManorBases();
			int food = bases.getFood();
			farm.change(null, 53);
			Assert.Equal("Window DTitle 5", alert().message.text);
			confirm(game);
			Assert.Null(WindowManager.getWindow("WindowFarm"));
			game.runUntil(() => tip() == "Window DTitle 6");
			Assert.Equal(new byte[] { 3, 0, 8, 0 }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 3).Body);
			Assert.Null(bases.getResourceVariableBuild(0));
			Assert.Equal(food + 10, bases.getFood());
		}
	}

	// J11 check: a farm that is being upgraded cannot be demolished (checkDeleteBuild code 2).
	[Fact]
	public void demolishRefusedWhileUpgrading()
	{
		using (TestGame game = new TestGame(manorBook("", 2))) {
			WindowFarm farm = upgradeFarm(game);
			farm.change(null, 53);
			confirm(game);
			Assert.Equal("Delete build error,error 2", tip());
			Assert.Equal(0, sent(game, 1002, 3));
			Assert.NotNull(Player.self.getManorBases().getResourceVariableBuild(0));
		}
	}
}
