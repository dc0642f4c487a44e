// City, manor and buildings: moving between city, manor and world,
// constructing, upgrading, speeding up / cancelling, demolishing, build queues, resources and buffs.
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
	const string HALL = "# slot 0: Hall (sid 1, level 1)\nbool true\nshort 1\nbyte 1\n";

	// The default book with the hall at `hallLevel`, and the replies `more`.
	static string bookWith(string more = "", int hallLevel = 1)
	{
		return edit(TestGame.DefaultBook, HALL, "bool true\nshort 1\nbyte " + hallLevel + "\n") + "\n" + more;
	}

	// The book `book` with one passage of the default load reply replaced (asserted present).
	static string edit(string book, string old, string now)
	{
		Assert.Contains(old, book);
		return book.Replace(old, now);
	}

	const string GOLD = "# dailyTaskCount, dailyTaskTime, gold, systemGold, getNobilityLevelRenownTime, getRenownLevelRenownTime, mailTime\nbyte 0\nint 0\nint 500\n";
	const string VIP = "# sendMailNum, recruitTimes, lastRecruitTime, vipLevel, muteTime, gingerTime, gingerCount\nshort 0\nbyte 0\nint 0\nbyte 0\n";
	const string BUILD_QUEUE = "# byte buySize, byte buyWaitSize, byte 0 running tasks, byte 0 waiting tasks\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n";

	static string goldAndVip(int gold, int vip)
	{
		string book = edit(TestGame.DefaultBook, GOLD, "byte 0\nint 0\nint " + gold + "\n");
		return edit(book, VIP, "short 0\nbyte 0\nint 0\nbyte " + vip + "\n");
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

	// The scene button cycles city -> manor -> world (placing the manor on first entry) -> city, and again.
	[Fact]
	public void sceneButtonCyclesCityManorWorld()
	{
		using (TestGame game = new TestGame(bookWith("reply 1002 6\nint 123\nint 45\n"))) {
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

			// the world map a second time
			pressGoCity();
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			pressGoCity();
			game.runUntil(() => WindowManager.getWindow("WindowWorldBackGround") != null);
			game.run(0.5f);
			// its nine ground tiles, "11" to "33"
			Assert.NotNull(WindowManager.getWindow("WindowWorldBackGround").transform.Find("backGround/33"));
		}
	}

	// Input check: the next-scene arrow refuses the world map below level 5 and its OK leads to the city.
	[Fact]
	public void nextSceneStopsBelowWorldLevel()
	{
		using (TestGame game = new TestGame(bookWith())) {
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

	// An empty manor slot opens WindowBuildCreate; choosing the farm and building sends
	// 1002/2 (sid, index), charges the cost and puts the construction into the build queue.
	[Fact]
	public void buildFarmOnEmptyManorSlot()
	{
		string reply = "reply 1002 2\nbyte 0\nbyte 0\nbyte 1\nbyte 2\nint 501\nshort 8\nbyte 2\nbyte 1\nint 1765000600\nbyte 0\n";
		using (TestGame game = new TestGame(bookWith(reply))) {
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

	// In the city: the mint's level-0 slot opens its window, whose build button sends 1002/2
	// (sid, index), charges the cost and queues the construction.
	[Fact]
	public void buildMintInTheCity()
	{
		string reply = "reply 1002 2\nbyte 0\nbyte 0\nbyte 1\nbyte 2\nint 502\nshort 6\nbyte 1\nbyte 5\nint 1765000600\nbyte 0\n";
		using (TestGame game = new TestGame(reply)) {
			game.toCity();
			int money = Player.self.getManorBases().getMoney();
			view(5).SendMessage("OnClick");
			TestGame.window<WindowMoney>("WindowMoney").change(null, 54);
			game.runUntil(() => tip() == "Create build success");
			Assert.Equal(new byte[] { 2, 0, 6, 5 }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 2).Body);
			Assert.Equal(money - 100, Player.self.getManorBases().getMoney());
			Assert.NotNull(Player.self.getManorBases().getBuildQueue().getTask(502));
		}
	}

	// The city `book` with its second barracks in slot 10 and the magic tower in the hidden slot 8.
	static string barracksInSlot10(string book)
	{
		book = edit(book, "# slot 8: Barracks (sid 2, level 0)\nbool true\nshort 2\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n", "bool true\nshort 19\nbyte 0\n");
		return edit(book, "# slot 10: Magic Tower (sid 19, level 0)\nbool true\nshort 19\nbyte 0\n", "bool true\nshort 2\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n");
	}

	// Checks: the city's second barracks slot is still locked at hall level 1 (tip naming the
	// hall level that opens it, no window); a farm the stock cannot pay is refused by
	// checkAddResourceVariableBuild (code 1). Nothing reaches the server.
	[Fact]
	public void constructionRefusals()
	{
		string stock = "# money, iron, wood, leather, food\nint 5000\nint 5000\nint 5000\nint 5000\nint 5000\n";
		using (TestGame game = new TestGame(edit(barracksInSlot10(bookWith()), stock, "int 5000\nint 5000\nint 5000\nint 5000\nint 10\n"))) {
			game.toCity();
			view(10).SendMessage("OnClick");
			// (The level shown is 25, not 12: the default book sends unbuilt slots as level-0
			// buildings, which getFunctionBuildNums counts.)
			Assert.StartsWith("Create build error,error 7: Barracks, ", tip());
			Assert.Null(WindowManager.getWindow("WindowBarracks1"));

			ui().change(null, 69);
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			view(13).SendMessage("OnClick");
			WindowBuildCreate create = TestGame.window<WindowBuildCreate>("WindowBuildCreate");
			create.change(null, 48);
			create.change(null, 54);
			Assert.Equal("Create build error,error 1", tip());
			Assert.Equal(0, sent(game, 1002, 2));
		}
	}

	// Error reply: the server's refusal of 1002/2 reaches NetErrorManager, which shows its text;
	// nothing is charged and no construction is queued.
	[Fact]
	public void buildRefusedByServer()
	{
		using (TestGame game = new TestGame(bookWith("reply 1002 2\nerror 7 Slot is taken\n"))) {
			game.toCity();
			ui().change(null, 69);
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			int food = Player.self.getManorBases().getFood();
			view(13).SendMessage("OnClick");
			WindowBuildCreate create = TestGame.window<WindowBuildCreate>("WindowBuildCreate");
			create.change(null, 48);
			create.change(null, 54);
			game.runUntil(() => tip() == "Slot is taken");
			Assert.Equal(food, Player.self.getManorBases().getFood());
			Assert.Equal(0, Player.self.getManorBases().getBuildQueue().getRunSize());
		}
	}

	// The farm's upgrade button sends 1002/4 (sid, index), charges the level's cost and shows the
	// running upgrade (time bar, speed-up and cancel buttons).
	[Fact]
	public void upgradeFarmFromItsWindow()
	{
		using (TestGame game = new TestGame(bookWith("", 2))) {
			game.answer(upgradeReply(1765000600));
			WindowFarm farm = openFarm(game);
			ManorBases bases = Player.self.getManorBases();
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

	// The farm's countdown runs on after another building's task ends and the build queue is flushed.
	[Fact]
	public void upgradeCountdownOutlivesAQueueFlush()
	{
		string farmTask = "byte 1\nint 601\nshort 8\nbyte 2\nbyte 0\nint 1765000600\n";
		string hallTask = "byte 1\nint 701\nshort 1\nbyte 1\nbyte 0\nint 1765000000\n";
		using (TestGame game = new TestGame(bookWith("reply 1009 6\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 1\n" + farmTask + "byte 0\n", 2))) {
			game.answer("reply 1002 4\nbyte 0\nbyte 0\nbyte 2\n" + farmTask + hallTask + "byte 0\n");
			WindowFarm farm = openFarm(game);
			farm.change(null, 55);
			game.runUntil(() => game.server.Requests.Any(r => r.Port == 1009 && r.Sub == 6) && Player.self.getManorBases().getBuildQueue().getTask(701) == null);
			string left = farm.labelUpTime.text;
			game.runUntil(() => farm.labelUpTime.text != left, 3);
		}
	}

	// In the city: the hall's window (city slot 0) upgrades the hall through the same 1002/4.
	[Fact]
	public void upgradeHallInTheCity()
	{
		string reply = "reply 1002 4\nbyte 0\nbyte 0\nbyte 1\nbyte 1\nint 701\nshort 1\nbyte 1\nbyte 0\nint 1765000060\nbyte 0\n";
		using (TestGame game = new TestGame(reply)) {
			game.toCity();
			ManorBases bases = Player.self.getManorBases();
			int money = bases.getMoney();
			view(0).SendMessage("OnClick");
			WindowOffice office = TestGame.window<WindowOffice>("WindowOffice");
			office.change(null, 55);
			game.runUntil(() => tip() == "Level Up Build Success");
			Assert.Equal(new byte[] { 4, 0, 1, 0 }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 4).Body);
			Assert.Equal(money - 200, bases.getMoney());
			Assert.NotNull(bases.getBuildQueue().getTask(701));
		}
	}

	// Input checks: the window's requirement rows (hall below the next level) and the level cap
	// stop the upgrade with a tip; a second upgrade of the same building is refused by
	// ManorBases.checkUpLevelBuild (code 6) with an alert. None of them reaches the server.
	[Fact]
	public void upgradeRefusals()
	{
		using (TestGame game = new TestGame(bookWith("", 2))) {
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

	// Speed-up asks for the gold of the remaining minutes, sends 1009/5 (false, task sid) and
	// takes the gold; the task ends at once.
	[Fact]
	public void speedUpUpgradeWithGold()
	{
		using (TestGame game = new TestGame(bookWith("reply 1009 5\n", 2))) {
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

	// Check: with less gold than the speed-up costs, the gold alert offers the recharge window.
	[Fact]
	public void speedUpWithoutGoldLeadsToRecharge()
	{
		using (TestGame game = new TestGame(bookWith("", 2))) {
			WindowFarm farm = upgradeFarm(game, 1765000000 + 600 * 60);
			farm.change(null, 56);
			Assert.Equal("Not enough gold", alert().title.text);
			Assert.StartsWith("Finishing at once costs", alert().message.text);
			confirm(game);
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			Assert.Equal(0, sent(game, 1009, 5));
		}
	}

	// Cancelling asks for confirmation, sends 1009/4 (false, task sid) and drops the task: the
	// window shows the upgrade button again.
	[Fact]
	public void cancelUpgrade()
	{
		using (TestGame game = new TestGame(bookWith("reply 1009 4\n", 2))) {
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

	// Demolishing the farm asks for confirmation, sends 1002/3 (sid, index), empties the slot
	// and gives back the level's resources.
	[Fact]
	public void demolishFarm()
	{
		using (TestGame game = new TestGame(bookWith("reply 1002 3\n"))) {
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

	// Check: a farm that is being upgraded cannot be demolished (checkDeleteBuild code 2).
	[Fact]
	public void demolishRefusedWhileUpgrading()
	{
		using (TestGame game = new TestGame(bookWith("", 2))) {
			WindowFarm farm = upgradeFarm(game);
			farm.change(null, 53);
			confirm(game);
			Assert.Equal("Delete build error,error 2", tip());
			Assert.Equal(0, sent(game, 1002, 3));
			Assert.NotNull(Player.self.getManorBases().getResourceVariableBuild(0));
		}
	}

	// At VIP 2, with two queues bought, the queue panel's buy button asks for the third
	// queue's price (300 gold), sends 1002/19 (int cost) and on the reply takes the gold and adds a
	// running build slot.
	[Fact]
	public void buyBuildQueue()
	{
		string book = edit(goldAndVip(500, 2), BUILD_QUEUE, "byte 2\nbyte 0\nbyte 0\nbyte 0\n");
		using (TestGame game = new TestGame(book + "\nreply 1002 19\n")) {
			game.toCity();
			BuildQueue queue = Player.self.getManorBases().getBuildQueue();
			int slots = queue.getRunMaxSize(Player.self);
			ui().queue.change(null, 25);
			Assert.Equal("Window Queue buy Build Queue: 300", alert().message.text);
			confirm(game);
			game.runUntil(() => tip() == "Window Pop Buy Success Title");
			Assert.Equal(new byte[] { 19, 0, 0, 1, 0x2C }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 19).Body);
			Assert.Equal(200, Player.self.getTolGold());
			Assert.Equal(3, queue.getBuySize());
			Assert.Equal(slots + 1, queue.getRunMaxSize(Player.self));
		}
	}

	// Check: short of gold, the purchase is not sent and the gold alert leads to recharge.
	[Fact]
	public void buyBuildQueueWithoutGold()
	{
		using (TestGame game = new TestGame(goldAndVip(30, 1))) {
			game.toCity();
			ui().queue.change(null, 25);
			confirm(game);
			Assert.Equal("Not enough gold", alert().title.text);
			Assert.Equal("You need 70 more gold.", alert().message.text);
			confirm(game);
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			Assert.Equal(0, sent(game, 1002, 19));
			Assert.Equal(0, Player.self.getManorBases().getBuildQueue().getBuySize());
		}
	}

	// With both build slots busy the queue panel counts down to the earliest end; its build
	// buff button opens the resource window on its buff tab.
	[Fact]
	public void queuePanelShowsBusyBuildQueue()
	{
		string tasks = "byte 0\nbyte 0\nbyte 2\n"
			+ "byte 1\nint 601\nshort 8\nbyte 2\nbyte 0\nint 1765000300\n"
			+ "byte 1\nint 602\nshort 1\nbyte 1\nbyte 0\nint 1765000125\n"
			+ "byte 0\n";
		using (TestGame game = new TestGame(edit(TestGame.DefaultBook, BUILD_QUEUE, tasks))) {
			game.toCity();
			WindowQueues queues = ui().queue;
			game.run(0.3f);
			Assert.Equal("00:02:05", queues.disText[0].text);
			Assert.False(queues.add_text[0].gameObject.activeSelf);
			queues.change(null, 2998);
			WindowResourceList list = TestGame.window<WindowResourceList>("WindowResourceList");
			Assert.True(list.rightGroup.activeSelf);
			Assert.False(list.leftGroup.activeSelf);
		}
	}

	// The queue panel's build button opens the profile's build tab, which sorts the buildings
	// with BuildComparator (it puts some buildings before themselves; in this slot order a library
	// sort threw); its science button opens the science centre of slot 4.
	[Fact]
	public void queueButtonsOpenTheBuildTabAndTheScienceCentre()
	{
		using (TestGame game = new TestGame(barracksInSlot10(TestGame.DefaultBook))) {
			game.toCity();
			WindowQueues queues = ui().queue;
			game.run(0.3f);
			queues.change(null, 2005);
			game.run(0.1f);
			WindowPlayer player = TestGame.window<WindowPlayer>("WindowPlayer");
			Assert.True(player.groups[2].activeSelf);
			Assert.Contains(player.playScroller.GetComponentsInChildren<WindowPlayer_Box2>(true), row => row.labelName.text == "BarracksLv.0");
			queues.change(queues.buts.First(b => b.data is TechnologyBuild), 2007);
			WindowScience science = TestGame.window<WindowScience>("WindowScience");
			Assert.Equal(3, science.mode.getSid());
			Assert.Equal(4, science.mode.getIndex());
			Assert.True(science.centerGroup.activeSelf);
		}
	}

	// Once the store's price list is in (GameDataPort, 1015/1), the resource window from the HUD's resource button (WindowUI 3017), switched to its buff tab
	// by its own tab button.
	static WindowResourceList openBuffTab(TestGame game)
	{
		game.runUntil(() => GameDataPort.Instance.StoreAllGoods.Any(g => g.goodssId == 5001));
		ui().change(null, 3017);
		WindowResourceList list = TestGame.window<WindowResourceList>("WindowResourceList");
		list.tapGroup.tapButtonList[1].SendMessage("OnClick");
		return list;
	}

	static Transform buffRow(WindowResourceList list, int i)
	{
		return list.magicEffectPanel.panelRoot.transform.Find(i.ToString("D6"));
	}

	const string BUFF_PRICES = "reply 1015 1\nshort 2\nshort 5001\nint 30\n";

	// The buff tab lists the gold book at its store price; buying it asks for the price, sends
	// 1015/4 (sid, 1), takes the gold the reply gives and starts the gold buff (the row turns into
	// an active-effect row, the queue panel counts it).
	[Fact]
	public void buyGoldBuffBook()
	{
		using (TestGame game = new TestGame(BUFF_PRICES + "reply 1015 4\nbyte 0\nint 470\nint 0\n")) {
			game.toCity();
			WindowResourceList list = openBuffTab(game);
			WindowMagicEffect_box row = buffRow(list, 0).GetComponent<WindowMagicEffect_box>();
			Assert.Equal("30", row.priceLabel.text);
			row.buyButton.SendMessage("OnClick");
			Assert.Equal("Window Resource List 6: 30", alert().message.text);
			confirm(game);
			game.runUntil(() => tip() == "Window Resource List 6 1");
			Assert.Equal(new byte[] { 4, 0x13, 0x89, 0, 1 }, game.server.Requests.Single(r => r.Port == 1015 && r.Sub == 4).Body);
			Assert.Equal(470, Player.self.getTolGold());
			Assert.NotNull(Player.self.getManorBases().getTypeService(10));
			Assert.NotNull(buffRow(list, 0).GetComponent<WindowMagicEffect_box1>());
			Assert.Equal("1/5", ui().queue.resourceListLabe.text);
		}
	}

	// Check: with less gold than the price nothing is sent and the gold alert leads to recharge.
	[Fact]
	public void buyBuffBookWithoutGold()
	{
		using (TestGame game = new TestGame(BUFF_PRICES + goldAndVip(10, 0))) {
			game.toCity();
			WindowResourceList list = openBuffTab(game);
			buffRow(list, 0).GetComponent<WindowMagicEffect_box>().buyButton.SendMessage("OnClick");
			confirm(game);
			Assert.Equal("You need 20 more gold.", alert().message.text);
			confirm(game);
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			Assert.Equal(0, sent(game, 1015, 4));
			Assert.Null(Player.self.getManorBases().getTypeService(10));
		}
	}

	// The resource rows PanelResourceList clones under its grid: money, food, wood, leather, iron.
	static GridResource[] resourceRows(WindowResourceList list)
	{
		return list.panel.grid.GetComponentsInChildren<GridResource>(true);
	}

	const string ITEM_PRICES = "reply 1015 3\nint 10\nreply 1015 3\nint 20\nreply 1015 3\nint 30\n";

	// Opens the resource window from the HUD and the detail of resource row `row`, whose three item
	// prices arrive from 1015/3.
	static ResourceMore openResourceDetail(TestGame game, int row)
	{
		ui().change(null, 3017);
		WindowResourceList list = TestGame.window<WindowResourceList>("WindowResourceList");
		ResourceMore more = list.panel.resourceMoreObject.GetComponent<ResourceMore>();
		list.change(resourceRows(list)[row].buttonBase, 3016);
		game.runUntil(() => more.storeBoxs[2].storeGoodsPrice.text == "30");
		return more;
	}

	// The resource list shows stock against storage; a row's detail asks the price of its three
	// items (1015/3 sid each); buying one confirms the price, sends 1015/4 (sid, 1) and sets the
	// gold from the reply.
	[Fact]
	public void viewResourcesAndBuyResourceItem()
	{
		using (TestGame game = new TestGame(ITEM_PRICES + "reply 1015 4\nbyte 0\nint 490\nint 0\n")) {
			game.toCity();
			ManorBases bases = Player.self.getManorBases();
			ResourceMore more = openResourceDetail(game, 0);
			Assert.StartsWith("5,000/", more.resourceItem.percentLabel.text);
			Assert.Equal(new[] { 8001, 8002, 8003 }, game.server.Requests.Where(r => r.Port == 1015 && r.Sub == 3).Select(r => r.Body[1] * 256 + r.Body[2]));
			Assert.Equal("Money Pack 1", more.storeBoxs[0].storeGoodsName.text);
			WindowResourceList list = TestGame.window<WindowResourceList>("WindowResourceList");
			list.change(more.storeBoxs[0].baseData, 4013);
			Assert.Equal("Window Resource List 6: 10", alert().message.text);
			confirm(game);
			game.runUntil(() => tip() == "Window Resource List 6 1");
			Assert.Equal(new byte[] { 4, 0x1F, 0x41, 0, 1 }, game.server.Requests.Single(r => r.Port == 1015 && r.Sub == 4).Body);
			Assert.Equal(490, Player.self.getTolGold());
		}
	}

	// A resource row's detail offers that resource's items (PanelResourceList fixes the sid
	// ranges per row: money 8001-, food 8013-, wood 8007-, leather 8010-, iron 8004-).
	[Fact]
	public void resourceDetailOffersItsOwnItems()
	{
		using (TestGame game = new TestGame(ITEM_PRICES)) {
			game.toCity();
			Assert.Equal("Iron Pack 1", openResourceDetail(game, 4).storeBoxs[0].storeGoodsName.text);
		}
	}

	// Checks: the buy reply's codes 1-3 keep the gold and show their reason.
	[Theory]
	[InlineData(1, "Not enough gold")]
	[InlineData(2, "Goods Not Found")]
	[InlineData(3, "Backpack Not Enough Space")]
	public void resourceItemPurchaseRefused(int code, string text)
	{
		using (TestGame game = new TestGame(ITEM_PRICES + "reply 1015 4\nbyte " + code + "\nint 0\nint 0\n")) {
			game.toCity();
			ResourceMore more = openResourceDetail(game, 0);
			TestGame.window<WindowResourceList>("WindowResourceList").change(more.storeBoxs[0].baseData, 4013);
			confirm(game);
			game.runUntil(() => tip() == text);
			Assert.Equal(500, Player.self.getTolGold());
		}
	}
}
