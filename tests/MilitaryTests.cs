// Military, research and army jobs: barracks recruitment and its
// queue, training camp, science, altar, runes, magic-tower guards, army arrangement and healing.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class MilitaryTests
{
	// The stand-in's clock: 6 "timeFix" in the default book (seconds).
	const int NOW = 1765000000;

	static T openBuilding<T>(int sid, int index) where T : NGUI_windowBase
	{
		BuildManager.instance.getBuildView(sid, index).OnClick();
		return WindowManager.getWindow(typeof(T) == typeof(windowReadyFight) ? "WindowArmy" : typeof(T).Name) as T;
	}

	/// <summary>The window's tab button of this name (its change reads the name).</summary>
	static ButtonBase tab(Component window, string name)
	{
		return window.GetComponentsInChildren<ButtonBase>(true).Single(b => b.name == name);
	}

	static void click(Component c)
	{
		c.gameObject.SendMessage("OnClick");
	}

	/// <summary>Nothing the game ran threw (the engine logs exceptions as "Error" lines).</summary>
	static void noErrors()
	{
		Assert.Equal("", string.Join("\n", Engine.log.FindAll(l => l.StartsWith("Error") && !l.StartsWith("Error: [error]"))));
	}

	static string tip()
	{
		Tips tips = WindowManager.getWindow("WindowTips") as Tips;
		return tips == null ? null : tips.msgLabel.text;
	}

	static void alertOk()
	{
		WindowManager.getWindow("Alert").change(null, (int)ButtonCommand.CMD_ALERT_OK);
	}

	static Request last(TestGame game, int port, int sub)
	{
		return game.server.Requests.LastOrDefault(r => r.Port == port && r.Sub == sub);
	}

	static ByteBuffer body(Request r)
	{
		ByteBuffer b = new ByteBuffer(r.Body);
		return b;
	}

	// ---- barracks ----

	/// <summary>One running recruit task of the barracks in function slot 1 (SoldierTask bytes).</summary>
	static string soldierQueue(int taskSid, int soldierSid, int nums, int endTime)
	{
		return "byte 0\nbyte 0\nbyte 1\nbyte 3\nint " + taskSid + "\nshort 2\nbyte 1\nbyte 1\nint " + endTime + "\nshort " + soldierSid + "\nint " + nums + "\nbyte 0\n";
	}

	/// <summary>The task of the building in function slot `index`, or null.</summary>
	static QueueTask task(int index, int taskSid)
	{
		return Player.self.getManorBases().getBuild(Build.FUNCTIONBUILD_TYPE, index).getTask(taskSid);
	}

	/// <summary>Recruit tab, then the soldier's row: the row calls OnSubItemPop (blank list rows carry the
	/// detail box's picker, so their own click would close instead of open).</summary>
	static WindowBarracks1_box recruitBox(TestGame game, WindowBarracks1 barracks, int soldierSid)
	{
		// the window opens on its first tab (blank prefab groups start active)
		barracks.change(tab(barracks, "buildButton1"), 14);
		barracks.change(tab(barracks, "buildButton2"), 14);
		game.run(0.1f);
		Assert.Equal(8, barracks.contentResearch.GetComponentsInChildren<WindowBarracks1_box>().Length);
		barracks.OnSubItemPop(Soldier.factory.newSample(soldierSid) as Soldier);
		return barracks.dialogHook.GetComponentInChildren<WindowBarracks1_box>();
	}

	[Fact]
	public void recruitSoldiersInTheBarracks()
	{
		using (TestGame game = new TestGame("reply 1009 1\nbyte 0\n" + soldierQueue(501, 1, 3, NOW + 600))) {
			game.toCity();
			WindowBarracks1 barracks = openBuilding<WindowBarracks1>(2, 1);
			WindowBarracks1_box box = recruitBox(game, barracks, 1);
			Assert.Equal("1", box.allNum.text);
			for (int i = 0; i < 2; i++) click(box.addButtonLis);
			Assert.Equal("3", box.allNum.text);
			barracks.change(box.devButtonBase, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
			game.runUntil(() => task(1, 501) != null);
			ByteBuffer sent = body(last(game, 1009, 1));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 1, 1, 1, 3 }, new[] { sent.readUnsignedByte(), sent.readUnsignedByte(), sent.readUnsignedShort(), sent.readInt() });
			// 3 militia at 10 money, 5 iron, 5 wood, 2 leather, 5 food each
			ManorBases bases = Player.self.getManorBases();
			Assert.Equal(new[] { 4970, 4985, 4985, 4994, 4985 }, new[] { bases.getMoney(), bases.getIron(), bases.getWood(), bases.getLeather(), bases.getFood() });
			barracks.change(tab(barracks, "buildButton3"), 14);
			WindowBarracks1_Box3 row = barracks.contentResearching.GetComponentInChildren<WindowBarracks1_Box3>();
			Assert.Equal(Translator.trans("WindowBarracks_2") + 3, row.labelCurNum.text);
			Assert.Equal(DateKit.toString(600), row.labelTime.text);
			noErrors();
		}
	}

	/// <summary>Recruits `count` of soldier `soldierSid` as the player does: box (showing 1), + pressed count - 1 times, recruit.</summary>
	static void recruit(TestGame game, WindowBarracks1 barracks, int soldierSid, int count)
	{
		WindowBarracks1_box box = recruitBox(game, barracks, soldierSid);
		for (int i = 1; i < count; i++) click(box.addButtonLis);
		barracks.change(box.devButtonBase, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
	}

	static int requests(TestGame game, int port, int sub)
	{
		return game.server.Requests.Count(r => r.Port == port && r.Sub == sub);
	}

	[Fact]
	public void recruitIsRefusedByTheBarracksRulesBeforeAnyRequest()
	{
		// money 20: the picker's maximum counts iron, wood, leather and food only
		string book = "reply 1002 5\nint 20\nint 5000\nint 5000\nint 5000\nint 5000\n"
			+ "reply 1009 1\nbyte 0\n" + soldierQueue(501, 1, 1, NOW + 600);
		using (TestGame game = new TestGame(book)) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getMoney() == 20);
			WindowBarracks1 barracks = openBuilding<WindowBarracks1>(2, 1);
			recruit(game, barracks, 2, 1);
			Assert.Equal(Translator.trans("@Barracks1 build add task error,error1"), tip());   // swordsman needs barracks level 2
			recruit(game, barracks, 1, 3);
			Assert.Equal(Translator.trans("@Barracks1 build add task error,error2"), tip());   // 30 money > 20
			Assert.Equal(0, requests(game, 1009, 1));
			recruit(game, barracks, 1, 1);
			game.runUntil(() => task(1, 501) != null);
			recruit(game, barracks, 1, 1);
			Assert.Equal(Translator.trans("@Barracks1 build add task error,error4"), tip());   // militia already recruiting
			recruit(game, barracks, 3, 1);
			Assert.Equal(Translator.trans("@Barracks1 build add task error,error3"), tip());   // one run slot, no wait slot
			Assert.Equal(1, requests(game, 1009, 1));
			noErrors();
		}
	}

	[Fact]
	public void aRefusedRecruitShowsTheServersReasonAndCostsNothing()
	{
		using (TestGame game = new TestGame("reply 1009 1\nerror 12 queue busy\n")) {
			game.toCity();
			WindowBarracks1 barracks = openBuilding<WindowBarracks1>(2, 1);
			recruit(game, barracks, 1, 2);
			game.runUntil(() => tip() == "queue busy");
			Assert.Equal(5000, Player.self.getManorBases().getMoney());
			Assert.Null(task(1, 501));
			noErrors();
		}
	}

	/// <summary>16 soldier slots, the first ones holding (sid, count) pairs (sid 0: an empty slot).</summary>
	static string soldierSlots(params int[] sidCount)
	{
		string text = "byte 16\n";
		for (int i = 0; i < 16; i++)
			text += 2 * i < sidCount.Length && sidCount[2 * i] != 0 ? "byte 1\nshort " + sidCount[2 * i] + "\nint " + sidCount[2 * i + 1] + "\nbyte 0\n" : "byte 0\n";
		return text;
	}

	/// <summary>Barracks with 3 militia recruiting (task 501, ending at endTime), its queue tab open.</summary>
	static WindowBarracks1_Box3 recruiting(TestGame game, int endTime)
	{
		game.answer("reply 1009 1\nbyte 0\n" + soldierQueue(501, 1, 3, endTime));
		game.toCity();
		WindowBarracks1 barracks = openBuilding<WindowBarracks1>(2, 1);
		recruit(game, barracks, 1, 3);
		game.runUntil(() => task(1, 501) != null);
		barracks.change(tab(barracks, "buildButton3"), 14);
		return barracks.contentResearching.GetComponentInChildren<WindowBarracks1_Box3>();
	}

	static void assertQueueRequest(Request r, int sub, int taskSid)
	{
		ByteBuffer b = body(r);
		Assert.Equal(sub, b.readUnsignedByte());
		Assert.True(b.readBoolean());
		Assert.Equal(new[] { taskSid, 1, 1 }, new[] { b.readInt(), b.readUnsignedByte(), b.readUnsignedByte() });
	}

	[Fact]
	public void speedUpRecruitmentWithGoldThenTheSoldiersArrive()
	{
		// the finished queue is flushed: 3 militia in the first slot, an empty queue
		string book = "reply 1009 5\nreply 1009 7\n" + soldierSlots(1, 3) + "byte 0\nbyte 0\nbyte 0\nbyte 0\n";
		using (TestGame game = new TestGame(book)) {
			WindowBarracks1_Box3 row = recruiting(game, NOW + 600);
			click(row.vButton);
			Assert.Equal(Translator.trans("WindowMagicT13", "10"), (WindowManager.getWindow("Alert") as Alert).message.text);
			alertOk();
			game.runUntil(() => Player.self.getManorBases().getSoldierCount(1) == 3);
			assertQueueRequest(last(game, 1009, 5), 5, 501);
			Assert.Equal(490, Player.self.getGold());
			Assert.Null(task(1, 501));
			noErrors();
		}
	}

	[Fact]
	public void cancelRecruitmentRemovesTheQueueRow()
	{
		using (TestGame game = new TestGame("reply 1009 4\n")) {
			WindowBarracks1_Box3 row = recruiting(game, NOW + 600);
			click(row.xButton);
			alertOk();
			game.runUntil(() => task(1, 501) == null);
			assertQueueRequest(last(game, 1009, 4), 4, 501);
			WindowBarracks1 barracks = TestGame.window<WindowBarracks1>("WindowBarracks1");
			game.run(0.1f);
			Assert.Empty(barracks.contentResearching.GetComponentsInChildren<WindowBarracks1_Box3>());
			noErrors();
		}
	}

	[Fact]
	public void speedUpBeyondTheGoldOffersRecharge()
	{
		using (TestGame game = new TestGame()) {
			// 10 hours left: 600 gold, the player has 500
			WindowBarracks1_Box3 row = recruiting(game, NOW + 36000);
			click(row.vButton);
			Assert.Equal(Translator.trans("WindowMagicT10", "600"), (WindowManager.getWindow("Alert") as Alert).message.text);
			alertOk();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			Assert.Equal(0, requests(game, 1009, 5));
			noErrors();
		}
	}

	// ---- shared: the player load (212) of the default book, edited ----

	const string EMPTY_SOLDIERS = "byte 16\n# 16 empty slots (ManorBases.SOLDIER_LENGTH in config/main.xml)\n";

	/// <summary>The default book's 212 "load" reply with each (old, new) text pair replaced.</summary>
	static string load(params string[] oldNew)
	{
		string book = TestGame.DefaultBook.Replace("\r\n", "\n");
		int start = book.IndexOf("reply 212 *");
		string reply = book.Substring(start, book.IndexOf("\nreply ", start) - start + 1);
		for (int i = 0; i < oldNew.Length; i += 2) {
			Assert.Contains(oldNew[i], reply);
			reply = reply.Replace(oldNew[i], oldNew[i + 1]);
		}
		return reply;
	}

	/// <summary>Load edit: the soldier slots hold (sid, count) pairs.</summary>
	static string[] soldiers(params int[] sidCount)
	{
		string empty = EMPTY_SOLDIERS;
		for (int i = 0; i < 16; i++) empty += "byte 0\n";
		return new[] { empty, soldierSlots(sidCount) };
	}

	static string[] join(params string[][] edits)
	{
		return edits.SelectMany(e => e).ToArray();
	}

	// ---- training camp ----

	static readonly string[] CAMP_LEVEL1 = { "short 18\nbyte 0\n", "short 18\nbyte 1\n" };

	/// <summary>Training camp (slot 9) at level 1, its soldier tab, and the detail box of soldierSid.</summary>
	static WindowBarracks1_box trainBox(TestGame game, int soldierSid)
	{
		WindowTrainingCamp camp = TestGame.window<WindowTrainingCamp>("WindowTrainingCamp") ?? openBuilding<WindowTrainingCamp>(18, 9);
		camp.change(camp.button2.GetComponent<ButtonBase>(), 14);
		camp.OnSubItemPop(Soldier.factory.newSample(soldierSid) as Soldier);
		return camp.dialoghook.GetComponentInChildren<WindowBarracks1_box>();
	}

	[Fact]
	public void trainMilitiaIntoSwordsmenInTheTrainingCamp()
	{
		// queue: one training task (type 7) of 5 swordsmen in function slot 9
		string queue = "byte 0\nbyte 0\nbyte 1\nbyte 7\nint 601\nshort 18\nbyte 1\nbyte 9\nint " + (NOW + 600) + "\nshort 2\nint 5\nbyte 0\n";
		using (TestGame game = new TestGame(load(join(CAMP_LEVEL1, soldiers(1, 50))) + "reply 1009 11\nbyte 0\n" + queue)) {
			game.toCity();
			WindowTrainingCamp camp = openBuilding<WindowTrainingCamp>(18, 9);
			camp.change(camp.button2.GetComponent<ButtonBase>(), 14);
			Assert.Equal(4, camp.centerContent.GetComponentsInChildren<WindowBarracks1_box>().Length);   // swordsman, knight, ranger, arbalest
			WindowBarracks1_box box = trainBox(game, 2);
			for (int i = 1; i < 5; i++) click(box.addButtonLis);
			camp.change(box.devButtonBase, (int)ButtonCommand.CMD_BUILD_BARRACK_TRAIN);
			game.runUntil(() => task(9, 601) != null);
			ByteBuffer sent = body(last(game, 1009, 11));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 1, 9, 2, 5 }, new[] { sent.readUnsignedByte(), sent.readUnsignedByte(), sent.readUnsignedShort(), sent.readInt() });
			// 5 swordsmen: 5 militia and 20 money, 10 iron, 10 wood, 5 leather, 10 food each
			ManorBases bases = Player.self.getManorBases();
			Assert.Equal(45, bases.getSoldierCount(1));
			Assert.Equal(new[] { 4900, 4950, 4950, 4975, 4950 }, new[] { bases.getMoney(), bases.getIron(), bases.getWood(), bases.getLeather(), bases.getFood() });
			camp.change(camp.button3.GetComponent<ButtonBase>(), 14);
			WindowBarracks1_Box3 row = camp.rightContent.GetComponentInChildren<WindowBarracks1_Box3>();
			Assert.Equal(Translator.trans("WindowBarracks_2") + 5, row.labelCurNum.text);
			noErrors();
		}
	}

	[Fact]
	public void trainingIsLimitedByTheLowerSoldiersAndTheCampLevel()
	{
		using (TestGame game = new TestGame(load(join(CAMP_LEVEL1, soldiers(1, 2))))) {
			game.toCity();
			WindowBarracks1_box box = trainBox(game, 2);
			for (int i = 0; i < 3; i++) click(box.addButtonLis);
			Assert.Equal(Translator.trans("@Barracks1 build train task error,error7"), tip());
			Assert.Equal("2", box.allNum.text);
			WindowTrainingCamp camp = TestGame.window<WindowTrainingCamp>("WindowTrainingCamp");
			box = trainBox(game, 6);
			click(box.addButtonLis);
			camp.change(box.devButtonBase, (int)ButtonCommand.CMD_BUILD_BARRACK_TRAIN);
			Assert.Equal(Translator.trans("@Barracks1 build train task error,error1"), tip());   // rangers need camp level 2
			Assert.Equal(0, requests(game, 1009, 11));
			noErrors();
		}
	}

	// ---- science ----

	static readonly string[] SCIENCE_LEVEL1 = { "short 3\nbyte 0\n", "short 3\nbyte 1\n" };
	/// <summary>Load edit: the player's renown level (the value just before the dailyTaskCount comment).</summary>
	static string[] renown(int level)
	{
		string book = TestGame.DefaultBook.Replace("\r\n", "\n");
		int end = book.IndexOf("\n# dailyTaskCount");
		string line = book.Substring(book.LastIndexOf('\n', end - 1) + 1, end - book.LastIndexOf('\n', end - 1) - 1);
		return new[] { line + "\n# dailyTaskCount", "byte " + level + "\n# dailyTaskCount" };
	}

	/// <summary>The HUD queue panel's button with this cmd, as pressed (its window gets the cmd's change).</summary>
	static void queueButton(TestGame game, string cmd)
	{
		WindowQueues queues = TestGame.window<WindowUI>("WindowUI").queue;
		game.run(0.3f);
		NGUI_buttonFather b = queues.buts.First(q => q.cmd == cmd);
		queues.change(b, ButtonBase.getCmdType(cmd));
	}

	/// <summary>The queue panel's science button: the science centre (slot 4) on its research list.</summary>
	static WindowScience scienceList(TestGame game)
	{
		queueButton(game, "CMD_WindowQueues_Sicence_CLICKED");
		return TestGame.window<WindowScience>("WindowScience");
	}

	/// <summary>The research list's row of effectSid: its detail button pressed (type 42).</summary>
	static void scienceDetail(WindowScience science, int effectSid)
	{
		WindowScience_Box row = science.contentResearch.GetComponentsInChildren<WindowScience_Box>().First(r => r.effect.getSid() == effectSid);
		science.change(row.buttonDes, (int)ButtonCommand.CMD_BUILD_OPEN_DES);
	}

	[Fact]
	public void researchAScience()
	{
		// queue: one technology task (type 4) for effect 1, 60 s
		string queue = "byte 0\nbyte 0\nbyte 1\nbyte 4\nint 701\nshort 3\nbyte 1\nbyte 4\nint " + (NOW + 60) + "\nshort 1\nbyte 0\n";
		using (TestGame game = new TestGame(load(join(SCIENCE_LEVEL1, renown(1))) + "reply 1009 3\nbyte 0\n" + queue)) {
			game.toCity();
			WindowScience science = scienceList(game);
			scienceDetail(science, 1);
			Assert.True(science.scienceDes.upgradeButton.gameObject.activeSelf);
			science.change(science.scienceDes.upgradeButton, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
			game.runUntil(() => task(4, 701) != null);
			ByteBuffer sent = body(last(game, 1009, 3));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 1, 4, 1 }, new[] { sent.readUnsignedByte(), sent.readUnsignedByte(), sent.readUnsignedShort() });
			Assert.False(science.scienceDes.upgradeButton.gameObject.activeSelf);
			Assert.True(science.scienceDes.cancelButton.gameObject.activeSelf);
			science.change(tab(science, "buildButton3"), 14);
			Assert.Equal(DateKit.toString(60), science.contentResearching.GetComponentInChildren<WindowScience_Box3>().labelTime.text);
			noErrors();
		}
	}

	[Fact]
	public void researchNeedsRenownAndTheCentresLevel()
	{
		using (TestGame game = new TestGame(load(join(SCIENCE_LEVEL1, renown(0))))) {
			game.toCity();
			WindowScience science = scienceList(game);
			scienceDetail(science, 1);
			science.change(science.scienceDes.upgradeButton, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
			Assert.Equal(Translator.trans("@Science build add task error,error8"), tip());   // renown level 0 < 1
			science.change(tab(science, "buildButton2"), 14);   // back to the research list
			scienceDetail(science, 3);
			science.change(science.scienceDes.upgradeButton, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
			Assert.Equal(Translator.trans("@Science build add task error,error7"), tip());   // Vitality needs centre level 2
			Assert.Equal(0, requests(game, 1009, 3));
			noErrors();
		}
	}

	// ---- altar ----

	static readonly string[] ALTAR_LEVEL1 = { "short 5\nbyte 0\n", "short 5\nbyte 1\n" };
	const string EMPTY_BUNDLE = "# (PropList.cs:79): ushort prop count 0 (each prop would be ushort sid + Prop.bytesRead: int nums)\nshort 0\n";
	/// <summary>Load edit: two blank books (prop 21) in the bag.</summary>
	static readonly string[] BLANK_BOOKS = { EMPTY_BUNDLE, "short 1\nshort 21\nint 2\n" };

	/// <summary>The altar's book list (open on the tapped altar), then the book's detail as its row opens it
	/// (WindowMagic_box.OnButtonClick; blank list rows carry the detail's buttons, so their click would close).</summary>
	static WindowMagic_box bookBox(WindowMagic altar, int bookSid)
	{
		MagicBook book = Prop.factory.newSample(bookSid) as MagicBook;
		Assert.Contains(altar.contentResearch.GetComponentsInChildren<WindowMagic_box>(), r => r.labelName.text == book.getName());
		altar.OnSubItemPop(book);
		return altar.dialogHook.GetComponentInChildren<WindowMagic_box>();
	}

	[Fact]
	public void produceAMagicBookAtTheAltar()
	{
		// queue: one book task (type 5) for book 101, 600 s
		string queue = "byte 0\nbyte 0\nbyte 1\nbyte 5\nint 801\nshort 5\nbyte 1\nbyte 3\nint " + (NOW + 600) + "\nshort 101\nbyte 0\n";
		using (TestGame game = new TestGame(load(join(ALTAR_LEVEL1, BLANK_BOOKS)) + "reply 1009 2\nbyte 0\n" + queue)) {
			game.toCity();
			WindowMagic altar = openBuilding<WindowMagic>(5, 3);
			WindowMagic_box box = bookBox(altar, 101);
			Assert.True(box.devButton.gameObject.activeSelf);
			altar.change(box.devButton, (int)SelfEventType.ADD_TASK);
			game.runUntil(() => task(3, 801) != null);
			ByteBuffer sent = body(last(game, 1009, 2));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 1, 3, 101 }, new[] { sent.readUnsignedByte(), sent.readUnsignedByte(), sent.readUnsignedShort() });
			Assert.False(box.devButton.gameObject.activeSelf);
			Assert.True(box.cancelButton.gameObject.activeSelf);
			Assert.Equal(DateKit.toString(600), box.labelBarTime.text);
			noErrors();
		}
	}

	[Theory]
	[InlineData(false, 5000, 5)]   // no blank book
	[InlineData(true, 50, 1)]      // 100 money needed
	public void aBookNeedsABlankBookAndItsMoney(bool blankBook, int money, int error)
	{
		string book = load(blankBook ? join(ALTAR_LEVEL1, BLANK_BOOKS) : ALTAR_LEVEL1)
			+ "reply 1002 5\nint " + money + "\nint 5000\nint 5000\nint 5000\nint 5000\n";
		using (TestGame game = new TestGame(book)) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getMoney() == money);
			WindowMagic altar = openBuilding<WindowMagic>(5, 3);
			WindowMagic_box box = bookBox(altar, 101);
			altar.change(box.devButton, (int)SelfEventType.ADD_TASK);
			Assert.Equal(Translator.trans("@Magic build add task error,error" + error), tip());
			Assert.Equal(0, requests(game, 1009, 2));
			noErrors();
		}
	}

	// ---- runes ----

	static readonly string[] LEVEL30 = { "int 100\nbyte 1\nint 0\n", "int 100\nbyte 30\nint 0\n" };

	/// <summary>Load edit: `count` rune stones (prop 30) in the bag.</summary>
	static string[] runeStones(int count)
	{
		return new[] { EMPTY_BUNDLE, "short 1\nshort 30\nint " + count + "\n" };
	}

	/// <summary>Altar's rune tab (opens at level 30; the runes are made there), on rune 1 as it opens.</summary>
	static RuneGroup runeTab()
	{
		WindowMagic altar = openBuilding<WindowMagic>(5, 3);
		altar.change(tab(altar, "buildButton1"), (int)SelfEventType.BUTTON_CLICK);
		Assert.True(altar.runeGroup.gameObject.activeSelf);
		return altar.runeGroup;
	}

	[Fact]
	public void upgradeARuneWithItsStones()
	{
		using (TestGame game = new TestGame(load(join(ALTAR_LEVEL1, LEVEL30, runeStones(2))) + "reply 1034 1\nbool true\n")) {
			game.toCity();
			RuneGroup runes = runeTab();
			Rune rune = Player.self.getManorBases().getRune(1);
			Assert.Equal(1, rune.getLevel());   // a new rune is at its first level
			Assert.Equal(Translator.trans("WindowMagic_rune_NameAndLevel", "Rune 1", ColorKit.setLabelColor(Translator.trans("WindowMagic_order1"), 0), "1"), runes.nameorLevelLabel.text);
			Assert.Equal(2, rune.getPropNum());
			Assert.Equal("CMD_WINDOWMAGIC_RUNE_STRONGTH", runes.button1.cmd);
			runes.change(runes.button1, ButtonBase.getCmdType(runes.button1.cmd));
			game.runUntil(() => rune.getLevel() == 2);
			ByteBuffer sent = body(last(game, 1034, 1));
			sent.readUnsignedByte();
			Assert.Equal(1, sent.readUnsignedShort());
			Assert.Equal(Translator.trans("@WindowMagic_rune_updatelevelsuc"), tip());
			Assert.Equal(0, Player.self.getBundle().getPropCount(30));
			noErrors();
		}
	}

	[Fact]
	public void missingRuneStonesAreBoughtWithGoldAndTheRuneUpgraded()
	{
		// 1015/3 price 10 a stone; 1034/2: bought (0), upgraded, gold 490 + 0 system gold
		string book = "reply 1015 3\nint 10\nreply 1034 2\nbyte 0\nbool true\nint 490\nint 0\n";
		using (TestGame game = new TestGame(load(join(ALTAR_LEVEL1, LEVEL30, runeStones(1))) + book)) {
			game.toCity();
			RuneGroup runes = runeTab();
			Rune rune = Player.self.getManorBases().getRune(1);
			Assert.Equal("CMD_WINDOWMAGIC_RUNE_BUYUPLEVEL", runes.button1.cmd);
			runes.change(runes.button1, ButtonBase.getCmdType(runes.button1.cmd));
			game.runUntil(() => WindowManager.getWindow("Alert") != null);
			Assert.Equal(Translator.trans("windowMagic_rune_buyNotice", "10"), (WindowManager.getWindow("Alert") as Alert).message.text);
			alertOk();
			game.runUntil(() => rune.getLevel() == 2);
			ByteBuffer sent = body(last(game, 1034, 2));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 30, 1, 1 }, new[] { sent.readUnsignedShort(), sent.readUnsignedShort(), sent.readUnsignedShort() });
			Assert.Equal(490, Player.self.getGold());
			Assert.Equal(Translator.trans("@WindowMagic_rune_updatelevelsuc"), tip());
			noErrors();
		}
	}

	// ---- magic-tower guards ----

	[Fact]
	public void upgradeAMagicTowerGuardWithCrystals()
	{
		// two crystals (prop 11); 1043/1 answers with an empty body
		string[] crystals = { EMPTY_BUNDLE, "short 1\nshort 11\nint 2\n" };
		string[] tower = { "short 19\nbyte 0\n", "short 19\nbyte 1\n" };
		using (TestGame game = new TestGame(load(join(tower, crystals)) + "reply 1043 1\n")) {
			game.toCity();
			BuildManager.instance.getBuildView(19, 10).OnClick();
			WindowMagicTowers towers = TestGame.window<WindowMagicTowers>("WindowMagicTowers");
			Towersoldier_box row = towers.allDietScroller.GetComponentsInChildren<Towersoldier_box>().First(r => r.getGuard().getSid() == 1);
			towers.change(row.button, 10050);
			Assert.True(towers.towerContent.gameObject.activeSelf);
			towers.change(towers.towerContent.upButton, (int)ButtonCommand.CMD_BUILD_UPLEVEL);
			game.runUntil(() => Player.self.getManorBases().getGuard(1) != null);
			ByteBuffer sent = body(last(game, 1043, 1));
			sent.readUnsignedByte();
			Assert.Equal(new[] { 1, 0 }, new[] { sent.readUnsignedShort(), sent.readUnsignedShort() });
			Assert.Equal(1, Player.self.getManorBases().getGuard(1).getLevel());
			Assert.Equal(1, Player.self.getBundle().getPropCount(11));
			Assert.Equal(Translator.trans("@upSuccess"), tip());
			noErrors();
		}
	}

	// ---- army window ----

	/// <summary>The HUD's arming button (3021): the army window in state 2 (own army / defence).</summary>
	static windowReadyFight armyWindow()
	{
		WindowUI ui = TestGame.window<WindowUI>("WindowUI");
		ui.change(new GameObject("armingButton").AddComponent<NGUI_buttonBase>(), (int)ButtonCommand.CMD_WINDOW_UI_ARMING);
		return TestGame.window<windowReadyFight>("WindowArmy");
	}

	static Army arranged(windowReadyFight army)
	{
		return army.armyGroup.GetComponent<ArmyGroup>().getArmy();
	}

	static NGUI_buttonBase button()
	{
		return new GameObject("button").AddComponent<NGUI_buttonBase>();
	}

	[Fact]
	public void arrangeTheArmySetItAsDefenceAndCancelIt()
	{
		// 1006/5 setDefendArmy: true; 1006/6 cancel: true, then the soldiers as they are back home
		string book = "reply 1006 5\nbool true\nreply 1006 6\nbool true\n" + soldierSlots(1, 50);
		using (TestGame game = new TestGame(load(soldiers(1, 50)) + book)) {
			game.toCity();
			windowReadyFight army = armyWindow();
			Assert.Equal(Translator.trans("@WindowArmy Label arming"), army.armingLabel.text);
			army.change(button(), (int)ButtonCommand.CMD_WINDOW_READY_FIGHT_MOST);
			Assert.Equal(1, arranged(army).getSoldierSids()[0]);
			int placed = arranged(army).getSoldierNums().Sum();
			Assert.True(placed > 0);
			army.change(button(), (int)ButtonCommand.CMD_WINDOW_ARMY_ARMING);
			game.runUntil(() => !Player.self.getManorBases().getDefendArmy().isNull());
			Assert.Equal(5, game.server.Requests.Last(r => r.Port == 1006 && r.Sub == 5).Body[0]);
			Assert.Equal(Translator.trans("@window army set defense army desc1"), tip());
			Assert.Equal(Translator.trans("@windowArmy_Disaming"), army.armingLabel.text);
			Assert.Equal(50 - placed, Player.self.getManorBases().getSoldierCount(1));
			army.change(button(), (int)ButtonCommand.CMD_WINDOW_ARMY_DISARMING);
			game.runUntil(() => Player.self.getManorBases().getDefendArmy().isNull());
			Assert.Equal(Translator.trans("@window army set defense army desc2"), tip());
			Assert.Equal(Translator.trans("@WindowArmy Label arming"), army.armingLabel.text);
			Assert.Equal(50, Player.self.getManorBases().getSoldierCount(1));
			noErrors();
		}
	}

	[Fact]
	public void anArmyAutoArrangeCannotFillIsNotSetAsDefence()
	{
		// the first soldier slot empty: ManorBases.autoArmy gives no army, the arrangement stays empty
		using (TestGame game = new TestGame(load(soldiers(0, 0, 1, 50)))) {
			game.toCity();
			windowReadyFight army = armyWindow();
			army.change(button(), (int)ButtonCommand.CMD_WINDOW_READY_FIGHT_MOST);
			Assert.True(arranged(army).isNull());
			army.change(button(), (int)ButtonCommand.CMD_WINDOW_ARMY_ARMING);
			game.run(0.5f);
			Assert.Equal(0, requests(game, 1006, 5));
			Assert.True(Player.self.getManorBases().getDefendArmy().isNull());
			noErrors();
		}
	}

	/// <summary>Load edit: the wounded slots hold (sid, count) pairs.</summary>
	static string[] wounded(params int[] sidCount)
	{
		string empty = "# bytesReadWoundeds (ManorBases.cs:2809): byte slot count, per slot byte 0 = empty\nbyte 16\n";
		for (int i = 0; i < 16; i++) empty += "byte 0\n";
		return new[] { empty, soldierSlots(sidCount) };
	}

	/// <summary>The army window's cure tab ("fixButton") with its wounded list built.</summary>
	static PanelCureArmy cureTab(TestGame game, windowReadyFight army)
	{
		army.change(tab(army, "fixButton"), 14);
		PanelCureArmy cure = army.cureGroup.GetComponent<PanelCureArmy>();
		game.run(0.1f);
		return cure;
	}

	static NGUI_buttonBase woundedButton(int sid)
	{
		NGUI_buttonBase b = button();
		b.data = Player.self.getManorBases().getWoundeds().First(w => w != null && w.getSid() == sid);
		return b;
	}

	static string alertText()
	{
		Alert alert = WindowManager.getWindow("Alert") as Alert;
		return alert == null ? null : alert.message.text;
	}

	[Fact]
	public void healWoundedSoldiersWithGold()
	{
		// 1006/2: cured (0), gold 498, system gold 0, money 5000, soldiers (20 militia), no wounded
		string book = "reply 1006 2\nbyte 0\nint 498\nint 0\nint 5000\n" + soldierSlots(1, 20) + soldierSlots();
		using (TestGame game = new TestGame(load(wounded(1, 20)) + book)) {
			game.toCity();
			windowReadyFight army = armyWindow();
			PanelCureArmy cure = cureTab(game, army);
			Assert.True(cure.firstItem.activeSelf);   // the cure-all row shows while there are wounded
			cure.change(woundedButton(1), (int)ButtonCommand.CMD_CURE_ITEM_GOLD);
			Assert.Contains("Militia", alertText());
			alertOk();
			game.runUntil(() => Player.self.getManorBases().getSoldierCount(1) == 20);
			Assert.Equal(new byte[] { 2, 1, 0, 1 }, last(game, 1006, 2).Body);
			Assert.Equal(498, Player.self.getGold());
			Assert.Equal(Translator.trans("@Curing soldier success"), tip());
			Assert.Equal(0, Player.self.getManorBases().getCurrentWoundeds());
			Assert.True(army.armyGroup.activeSelf);   // nothing left to heal: back to the army tab
			noErrors();
		}
	}

	[Fact]
	public void healingBeyondTheGoldOrMoneyIsRefused()
	{
		// 6000 wounded militia: 600 gold (the player has 500) or 6000 money (5000)
		using (TestGame game = new TestGame(load(wounded(1, 6000)))) {
			game.toCity();
			PanelCureArmy cure = cureTab(game, armyWindow());
			cure.change(woundedButton(1), (int)ButtonCommand.CMD_CURE_ITEM_GOLD);
			Assert.Equal(Translator.trans("WindowMagicT10", "600"), alertText());
			WindowManager.getWindow("Alert").change(null, (int)ButtonCommand.CMD_ALERT_CANCEL);
			cure.change(woundedButton(1), (int)ButtonCommand.CMD_CURE_ITEM_MONEY);
			Assert.Equal(Translator.trans("Curing soldier failed2"), alertText());
			Assert.Equal(0, requests(game, 1006, 2));
			noErrors();
		}
	}

	// ---- speed-up and cancel in the other queue windows ----

	/// <summary>Load edit: building `sid` at level 1 whose queue runs one task (type byte and fields as book lines).</summary>
	static string[] runningTask(int sid, string task)
	{
		string old = "short " + sid + "\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n";
		return new[] { old, "short " + sid + "\nbyte 1\nbyte 0\nbyte 0\nbyte 1\n" + task + "byte 0\n" };
	}

	static void assertQueueRequest(Request r, int sub, int taskSid, int index)
	{
		ByteBuffer b = body(r);
		Assert.Equal(sub, b.readUnsignedByte());
		Assert.True(b.readBoolean());
		Assert.Equal(new[] { taskSid, 1, index }, new[] { b.readInt(), b.readUnsignedByte(), b.readUnsignedByte() });
	}

	[Fact]
	public void cancelTrainingInTheCamp()
	{
		string training = "byte 7\nint 601\nshort 18\nbyte 1\nbyte 9\nint " + (NOW + 600) + "\nshort 2\nint 5\n";
		using (TestGame game = new TestGame(load(runningTask(18, training)) + "reply 1009 4\n")) {
			game.toCity();
			WindowTrainingCamp camp = openBuilding<WindowTrainingCamp>(18, 9);
			camp.change(camp.button3.GetComponent<ButtonBase>(), 14);
			WindowBarracks1_Box3 row = camp.rightContent.GetComponentInChildren<WindowBarracks1_Box3>();
			Assert.Equal(Translator.trans("WindowBarracks_2") + 5, row.labelCurNum.text);
			click(row.xButton);
			alertOk();
			game.runUntil(() => task(9, 601) == null);
			assertQueueRequest(last(game, 1009, 4), 4, 601, 9);
			game.run(0.1f);
			Assert.Empty(camp.rightContent.GetComponentsInChildren<WindowBarracks1_Box3>());
			noErrors();
		}
	}

	[Fact]
	public void cancelAResearch()
	{
		string research = "byte 4\nint 701\nshort 3\nbyte 1\nbyte 4\nint " + (NOW + 60) + "\nshort 1\n";
		using (TestGame game = new TestGame(load(runningTask(3, research)) + "reply 1009 4\n")) {
			game.toCity();
			WindowScience science = scienceList(game);
			// the running research heads the list as a queue row (WindowScience_Box3)
			click(science.contentResearch.GetComponentInChildren<WindowScience_Box3>().xButton);
			alertOk();
			game.runUntil(() => task(4, 701) == null);
			assertQueueRequest(last(game, 1009, 4), 4, 701, 4);
			game.run(0.1f);
			Assert.Empty(science.contentResearch.GetComponentsInChildren<WindowScience_Box3>());
			Assert.Contains(science.contentResearch.GetComponentsInChildren<WindowScience_Box>(), r => r.effect.getSid() == 1);
			noErrors();
		}
	}

	[Fact]
	public void speedUpAMagicBookWithGold()
	{
		string book = "byte 5\nint 801\nshort 5\nbyte 1\nbyte 3\nint " + (NOW + 600) + "\nshort 101\n";
		using (TestGame game = new TestGame(load(runningTask(5, book)) + "reply 1009 5\n")) {
			game.toCity();
			// the queue panel's altar button opens the altar; its queue tab lists the running book
			queueButton(game, "CMD_WindowQueues_Altar_CLICKED");
			WindowMagic altar = TestGame.window<WindowMagic>("WindowMagic");
			altar.change(tab(altar, "buildButton3"), (int)SelfEventType.BUTTON_CLICK);
			WindowMagic_Box3 row = altar.contentResearching.GetComponentInChildren<WindowMagic_Box3>();
			Assert.Equal(DateKit.toString(600), row.labelTime.text);
			click(row.vButton);
			Assert.Equal(Translator.trans("WindowMagicT13", "10"), alertText());
			alertOk();
			game.runUntil(() => Player.self.getGold() == 490);
			assertQueueRequest(last(game, 1009, 5), 5, 801, 3);
			Assert.Equal(0, task(3, 801).getLeaveTime());
			noErrors();
		}
	}
}
