// World map and campaign jobs: each test runs the job through the
// game's own code from the city, with the server replies the job needs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	// 1002/6 "addManorBases" (SceneWorld.cs:30): int x, int y of the placed manor.
	const string PlaceManor = "reply 1002 6\nint 100\nint 100\n";

	// 1002/1 "requestWorldBases" (WindowWorldBackGround.cs:497): ushort count, per base ushort sid +
	// bytesShowRead. Another player's manor (ManorBases.bytesShowRead: level, x, y, name, unionId,
	// protectedEndTime, id, vip) and a gold field (ResourceBases.bytesShowRead: level, x, y, playerName, id).
	const string EnemyAndField = @"short 1
byte 3
short 102
short 100
utf Enemy
long 0
int 0
long 20002
byte 0
short 2
byte 2
short 98
short 102
utf
int 7
";
	const string WorldBases = "reply 1002 1\nshort 2\n" + EnemyAndField;

	// The same list with the player's own manor at (100,100) added.
	const string WorldBasesWithHome = "reply 1002 1\nshort 3\n" + EnemyAndField + @"short 1
byte 1
short 100
short 100
utf Tester
long 0
int 0
long 10001
byte 0
";

	/// <summary>
	/// The default load reply (212) with, if soldiers &gt; 0, the first soldier slot holding that many Militia (sid 1), the
	/// manor's money, `records` resource bookmarks (the first at (150,200)), the gold, and `moveItems` Targeted Move items (sid 23) in the bag.
	/// </summary>
	static string load(int soldiers, int money = 5000, int records = 0, int gold = 500, int moveItems = 0)
	{
		string book = TestGame.DefaultBook.Replace("\r\n", "\n");
		int start = book.IndexOf("reply 212 *");
		int end = book.IndexOf("\nreply ", start + 1);
		string body = book.Substring(start, end - start + 1);
		if (soldiers > 0) {
			string slots = "byte 16\n# 16 empty slots (ManorBases.SOLDIER_LENGTH in config/main.xml)\nbyte 0\n";
			Assert.Contains(slots, body);
			// slot 0: byte 1, ushort sid, Soldier.bytesRead: int nums, byte 0 effects
			body = body.Replace(slots, "byte 16\nbyte 1\nshort 1\nint " + soldiers + "\nbyte 0\n");
		}
		string cash = "# money, iron, wood, leather, food\nint 5000\n";
		Assert.Contains(cash, body);
		body = body.Replace(cash, "int " + money + "\n");
		string marks = "# bytesReadRecord (Player.cs:2315): byte 0\nbyte 0\n";
		Assert.Contains(marks, body);
		string list = "byte " + records + "\n";
		for (int i = 0; i < records; i++) list += "int " + (150 + 2 * i) + "\nint 200\nutf Mark " + i + "\n";
		body = body.Replace(marks, list);
		string purse = "byte 0\nint 0\nint 500\n";
		Assert.Contains(purse, body);
		body = body.Replace(purse, "byte 0\nint 0\nint " + gold + "\n");
		string bag = "# (PropList.cs:79): ushort prop count 0 (each prop would be ushort sid + Prop.bytesRead: int nums)\nshort 0\n";
		Assert.Contains(bag, body);
		body = body.Replace(bag, moveItems == 0 ? "short 0\n" : "short 1\nshort 23\nint " + moveItems + "\n");
		return body;
	}

	// 1002/12 "getBasesInfo" (ArmyTaskManager.cs:722 -> WindowBasesInfo.SetData), zlib body: ushort style,
	// ManorBases.bytesViewRead (level, x, y, name, sex, nobilityLevel, unionName, fightPower, vip),
	// byte garrison count (utf name, int power each), int remaining time.
	const string EnemyInfo = @"reply 1002 12
zip
short 1
byte 3
short 102
short 100
utf Enemy
byte 1
byte 2
utf Wolves
int 1500
byte 0
byte 1
utf Ally
int 2500
int 3600
end
";

	// The gold field's view (ResourceBases.bytesViewRead: level, x, y, playerName, commanderLevel,
	// unionName, comatValue, playerLevel) held by `owner` ("" = NPC), then int remaining time.
	static string fieldInfo(string owner)
	{
		return "reply 1002 12\nzip\nshort 2\nbyte 2\nshort 98\nshort 102\nutf " + owner + "\nbyte 1\nutf\nint 100\nbyte 5\nint 0\nend\n";
	}

	/// <summary>Army.bytesRead (Army.cs:519): `nums` Militia in slot 0, the target, times, no loot.</summary>
	static string army(int id, int nums, int x, int y, int start, int arrive)
	{
		return "byte " + id + "\nbyte 6\nshort 1\nshort 0\nshort 0\nshort 0\nshort 0\nshort 0\nbyte 6\nint " + nums
			+ "\nint 0\nint 0\nint 0\nint 0\nint 0\nbyte 6\nint 0\nint 0\nint 0\nint 0\nint 0\nint 0\nint " + x + "\nint " + y
			+ "\nint " + arrive + "\nint " + start + "\nutf Enemy\nint 0\nint 0\nint 0\nint 0\nint 0\nint 0\nint 0\nshort 0\nbyte 0\nbool false\n";
	}

	const int Now = 1765000000; // the stand-in's clock (default book, 6 "timeFix")

	/// <summary>Taps the world map view whose label holds `name` and waits for WindowBasesInfo's data.</summary>
	static WindowBasesInfo inspect(TestGame game, string name)
	{
		game.runUntil(() => basesViews().Any(v => v.label.text.Contains(name)));
		basesViews().First(v => v.label.text.Contains(name)).gameObject.SendMessage("OnClick");
		WindowBasesInfo info = TestGame.window<WindowBasesInfo>("WindowBasesInfo");
		game.runUntil(() => info.positionLabel.text != "");
		return info;
	}

	static windowReadyFight armyWindow()
	{
		return TestGame.window<windowReadyFight>("WindowArmy");
	}

	static void pressAlertYes()
	{
		TestGame.window<Alert>("Alert").change(null, (int)ButtonCommand.CMD_ALERT_OK);
	}

	static int[] ints(byte[] body, int from, int count)
	{
		int[] r = new int[count];
		for (int i = 0; i < count; i++) r[i] = (body[from + 4 * i] << 24) | (body[from + 4 * i + 1] << 16) | (body[from + 4 * i + 2] << 8) | body[from + 4 * i + 3];
		return r;
	}

	static string tr(string key, params string[] args) { return Translator.trans(key, args); }

	static string tip()
	{
		Tips t = TestGame.window<Tips>("WindowTips");
		return t == null ? null : t.msgLabel.text;
	}

	static string alert()
	{
		Alert a = TestGame.window<Alert>("Alert");
		return a == null ? null : a.message.text;
	}

	/// <summary>The HUD's scene button (type 11) twice: city → manor → world.</summary>
	static WindowWorldBackGround toWorld(TestGame game)
	{
		foreach (string scene in new[] { "SceneManor", "SceneWorld" }) {
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(ui.goCityBtn.GetComponent<NGUI_buttonBase>(), 11);
			game.runUntil(() => SceneManager.instance.compareScene(scene) && WindowManager.getWindow("WindowUI") != null);
		}
		game.runUntil(() => WindowManager.getWindow("WindowWorldBackGround") != null);
		return TestGame.window<WindowWorldBackGround>("WindowWorldBackGround");
	}

	static List<BasesView> basesViews()
	{
		WindowWorldBackGround w = TestGame.window<WindowWorldBackGround>("WindowWorldBackGround");
		return w == null ? new List<BasesView>() : w.GetComponentsInChildren<BasesView>(true).ToList();
	}

	[Fact]
	public void worldMapShowsTheBasesAroundTheManor()
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases)) {
			game.toCity();
			toWorld(game);
			game.runUntil(() => basesViews().Count == 2);
			Assert.Contains(basesViews(), v => v.label.text.Contains("Enemy"));
			Assert.Contains(basesViews(), v => v.label.text == "Gold Field Lv.2");
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 1);
			// left = centre x − 3, top = centre y − 4
			Assert.Equal(new byte[] { 1, 0, 97, 0, 96, 5, 8 }, req.Body);
		}
	}

	[Theory]
	[InlineData("150", "200", 147, 196)]
	// values past 500 are clamped to the map edge
	[InlineData("900", "0", 497, 0)]
	public void coordinateSearchCentresTheMapOnTheTypedCell(string x, string y, int left, int top)
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases)) {
			game.toCity();
			toWorld(game);
			game.runUntil(() => basesViews().Count == 2);
			int asked = game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1);
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			ui.xcoordinate.selected = true;
			game.run(0.04f);
			ui.xcoordinate.text = x;
			ui.ycoordinate.selected = true;
			game.run(0.04f);
			ui.ycoordinate.text = y;
			ui.change(null, 78);
			game.runUntil(() => game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1) > asked);
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 1);
			Assert.Equal(new byte[] { 1, (byte)(left >> 8), (byte)left, (byte)(top >> 8), (byte)top, 5, 8 }, req.Body);
		}
	}

	[Theory]
	[InlineData("1a", "5")]
	[InlineData("5", "")]
	public void coordinateSearchRefusesWhatIsNotANumber(string x, string y)
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases)) {
			game.toCity();
			toWorld(game);
			game.runUntil(() => basesViews().Count == 2);
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			ui.xcoordinate.selected = true;
			game.run(0.04f);
			ui.xcoordinate.text = x;
			ui.ycoordinate.selected = true;
			game.run(0.04f);
			ui.ycoordinate.text = y;
			int asked = game.server.Requests.Count;
			ui.change(null, 78);
			Assert.Equal(tr("inputNumber"), tip());
			game.run(1.5f);
			Assert.DoesNotContain(game.server.Requests.Skip(asked), r => r.Port == 1002 && r.Sub == 1);
		}
	}

	[Fact]
	public void inspectingAnEnemyManorShowsItsOwnerAndOffersAttack()
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + EnemyInfo)) {
			game.toCity();
			toWorld(game);
			WindowBasesInfo info = inspect(game, "Enemy");
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 12);
			Assert.Equal(new[] { 102, 100 }, ints(req.Body, 1, 2));
			Assert.Equal("EnemyLv.3", info.nameLabel.text);
			Assert.Equal(" (102,100)", info.positionLabel.text);
			Assert.Equal("Wolves", info.unionLabel.text);
			Assert.True(info.attackButton.activeSelf);
			Assert.True(info.detectButton.activeSelf);
			Assert.False(info.enterButton.activeSelf);
			Assert.False(info.assistButton.activeSelf);
			UILabel garrison = info.grid.transform.GetChild(0).FindChild("nameLabel").GetComponent<UILabel>();
			Assert.Equal("1.  Ally", garrison.text);
		}
	}

	[Theory]
	// held by nobody: NPC troops, no union row, attack offered
	[InlineData("", true, false)]
	// held by the player's own garrison: only "cancel garrison" is offered
	[InlineData("Tester", false, true)]
	public void inspectingAResourceFieldShowsWhoHoldsIt(string owner, bool attack, bool cancel)
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + fieldInfo(owner))) {
			game.toCity();
			toWorld(game);
			WindowBasesInfo info = inspect(game, "Gold Field");
			Assert.Equal("Gold Field Lv.2", info.nameLabel.text);
			Assert.Equal(owner == "" ? tr("resource_have", tr("NPC army")) : tr("resource_have", "Tester Lv.5"), info.nobilityLabel.text);
			Assert.Equal(owner != "", info.unionLabel.gameObject.activeSelf);
			Assert.Equal(attack, info.attackButton.activeSelf);
			Assert.Equal(cancel, info.garrisonCancleButton.activeSelf);
		}
	}

	[Fact]
	public void attackingAManorSendsTheArmyAndQueuesItsMarch()
	{
		string answers = load(100) + PlaceManor + WorldBases + EnemyInfo
			+ "reply 1002 7\nbyte 0\n" + army(0, 40, 102, 100, Now, Now + 600);
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			toWorld(game);
			WindowBasesInfo info = inspect(game, "Enemy");
			info.change(null, 3036);
			Assert.Null(WindowManager.getWindow("WindowBasesInfo"));
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			fight.change(null, 23);
			game.runUntil(() => WindowManager.getWindow("WindowArmy") == null);
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 7);
			// Army.bytesWrite: id, 6 sids, 6 nums, 6 wounded, then the target x, y
			Assert.Equal(new[] { 102, 100 }, ints(req.Body, 3 + 12 + 1 + 24 + 1 + 24, 2));
			Assert.Equal(tr("window army task desc1"), tip());
			Assert.Equal(1, ArmyTaskManager.instance.getArmyQueue().getArmyLength());
			Assert.Equal(95, Player.self.getGinger());
			Assert.Equal(60, Player.self.getManorBases().getSoldiers()[0].getNums());
		}
	}

	[Theory]
	// nothing arranged: refused before any request
	[InlineData(false, "", "window army error1")]
	// the server refuses: an army is already going there
	[InlineData(true, "reply 1002 7\nbyte 4\n", "window army task err4")]
	public void anAttackThatCannotGoShowsWhy(bool arrange, string reply, string key)
	{
		using (TestGame game = new TestGame(load(100) + PlaceManor + WorldBases + EnemyInfo + reply)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 3036);
			windowReadyFight fight = armyWindow();
			if (arrange) fight.change(null, 3027);
			fight.change(null, 23);
			game.runUntil(() => alert() != null);
			Assert.Equal(tr(key), alert());
			Assert.NotNull(WindowManager.getWindow("WindowArmy"));
			Assert.Equal(0, ArmyTaskManager.instance.getArmyQueue().getArmyLength());
			Assert.Equal(100, Player.self.getGinger());
		}
	}

	[Fact]
	public void attackingWithAFullMarchQueueIsRefused()
	{
		// 1002/8 "requestArmyTask" (ArmyTaskManager.cs:491): bool true, ArmyQueue.bytesRead: byte slots, per slot bool + Army
		// Four armies on the march: the queue's size at VIP 0 (VipFunction.maxCounts[2]).
		string queue = "reply 1002 8\nbool true\nbyte 4\n";
		for (int i = 0; i < 4; i++) queue += "bool true\n" + army(i, 10, 90 + 2 * i, 90, Now, Now + 600);
		using (TestGame game = new TestGame(load(100) + PlaceManor + WorldBases + EnemyInfo + queue)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 3036);
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			int sent = game.server.Requests.Count;
			fight.change(null, 23);
			Assert.Equal(tr("window army task err1"), alert());
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests.Skip(sent), r => r.Port == 1002 && r.Sub == 7);
		}
	}

	// 1002/11 "detectArmy" (ArmyTaskManager.cs:704): long mail uid; then 1017/12 "type_read" (:762), zlib body:
	// byte mail type 7 (DetectLogMail), Mail.bytesRead (uid, state, subject, toPlayerName, type, time),
	// DetectLogMail.bytesRead (place, x, y, money, food, wood, iron, leather, basesType, distanceTime,
	// unionName, soldier names, styles, nums, qualities).
	const string ScoutReport = @"reply 1002 11
long 555
reply 1017 12
zip
byte 7
long 555
byte 0
utf Scout
utf Tester
byte 7
int 1765000000
utf Enemy
int 102
int 100
int 1200
int 800
int 600
int 400
int 200
byte 0
short 60
utf Wolves
byte 1
utf Militia
byte 1
utf soldier_1
byte 1
int 30
byte 1
int 1
end
";

	[Fact]
	public void scoutingAManorPaysAndOpensTheScoutReport()
	{
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + EnemyInfo + ScoutReport)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 3035);
			// level 3 base: Army.DETECT_MONEY_CONSUME[3]
			Assert.Equal(tr("window army detect decs1", "300"), alert());
			pressAlertYes();
			game.runUntil(() => WindowManager.getWindow("WindowMail_SeeSurvey") != null);
			Assert.Null(WindowManager.getWindow("WindowBasesInfo"));
			Assert.Equal(new[] { 102, 100 }, ints(game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 11).Body, 1, 2));
			var read = game.server.Requests.Last(r => r.Port == 1017 && r.Sub == 12);
			Assert.Equal(new byte[] { 12, 2, 0, 0, 0, 0, 0, 0, 0, 0, 2, 43 }, read.Body);
			WindowMail_SeeSurvey report = TestGame.window<WindowMail_SeeSurvey>("WindowMail_SeeSurvey");
			Assert.Equal(tr("Mail_ZC1", "Enemy", "102", "100"), report.label_MuBiao[0].text);
			Assert.Equal("1,200", report.label_ZiYuan_Num[0].text);
			Assert.Contains("Militia 30", report.label_JunDui[0].text);
			Assert.True(report.attackButton.activeSelf);
			Assert.Equal(4700, Player.self.getManorBases().getMoney());
		}
	}

	[Fact]
	public void scoutingWithoutTheMoneyIsRefused()
	{
		string poor = load(0, 100) + "reply 1002 5\nint 100\nint 5000\nint 5000\nint 5000\nint 5000\n";
		using (TestGame game = new TestGame(poor + PlaceManor + WorldBases + EnemyInfo + ScoutReport)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 3035);
			Assert.Equal(tr("alert2"), alert());
			pressAlertYes();
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1002 && r.Sub == 11);
			Assert.Equal(100, Player.self.getManorBases().getMoney());
		}
	}

	[Fact]
	public void enteringTheOwnManorFromTheMapReturnsToTheCity()
	{
		string own = EnemyInfo.Replace("short 102\nshort 100\nutf Enemy", "short 100\nshort 100\nutf Tester");
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBasesWithHome + own)) {
			game.toCity();
			toWorld(game);
			WindowBasesInfo info = inspect(game, "Tester");
			Assert.True(info.enterButton.activeSelf);
			Assert.False(info.attackButton.activeSelf);
			info.change(null, 3037);
			game.runUntil(() => SceneManager.instance.compareScene("SceneCity") && WindowManager.getWindow("WindowBuilding") != null);
		}
	}

	// The player's own garrison on the gold field: tapping the field opens the army window on its
	// task tab, where the garrison is called back (1002/13).
	[Fact]
	public void tappingAGarrisonedFieldOpensTheArmyTasks()
	{
		string queue = "reply 1002 8\nbool true\nbyte 1\nbool true\n" + army(1, 10, 98, 102, Now - 60, Now - 60)
			+ "reply 1002 13\nbool true\nbyte 1\nbool false\n";
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + queue)) {
			game.toCity();
			toWorld(game);
			game.runUntil(() => basesViews().Any(v => v.label.text.Contains("Gold Field")));
			basesViews().First(v => v.label.text.Contains("Gold Field")).gameObject.SendMessage("OnClick");
			Assert.Null(WindowManager.getWindow("WindowBasesInfo"));
			Assert.True(armyWindow().taskGroup.activeSelf);
			game.run(0.5f);
			WindowArmyTaskItem row = armyWindow().taskGroup.GetComponent<PanelArmyTask>().grid.GetComponentsInChildren<WindowArmyTaskItem>(true).Single();
			SceneManager.instance.getScene().change(row.cancleButton, 3034);
			pressAlertYes();
			game.runUntil(() => game.server.Requests.Any(r => r.Port == 1002 && r.Sub == 13));
			Assert.Equal(new byte[] { 13, 1 }, game.server.Requests.Single(r => r.Port == 1002 && r.Sub == 13).Body);
		}
	}

	[Fact]
	public void cancellingAGarrisonTheQueueDoesNotHoldShowsAnError()
	{
		// the march queue is empty (the default 1002/8: no array at all)
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + fieldInfo("Tester"))) {
			game.toCity();
			toWorld(game);
			inspect(game, "Gold Field").change(null, 3038);
			Assert.Equal(tr("error"), TestGame.window<Alert>("Alert").title.text);
			Assert.Null(WindowManager.getWindow("WindowBasesInfo"));
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1002 && r.Sub == 13);
		}
	}

	[Fact]
	public void bookmarkingABaseSavesItAndTheListDeletesIt()
	{
		// 1002/20 "addRecordMessage" (WindowUI.cs:724): byte list type, Player.bytesReadRecord: byte n, (int x, int y, utf name) each
		string saved = "reply 1002 20\nbyte 1\nbyte 1\nint 102\nint 100\nutf Enemy\n";
		// 1002/21 "deleterecordMessage" (WindowRecordPosition.cs:168): only isOK() is read
		string deleted = "reply 1002 21\n";
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + EnemyInfo + saved + deleted)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 83);
			WindowSelectRecord select = TestGame.window<WindowSelectRecord>("WindowSelectRecord");
			select.checkBoxs[0].isChecked = true;
			select.change(null, 7014);
			game.runUntil(() => WindowManager.getWindow("WindowSelectRecord") == null);
			Assert.Equal(tr("recordsuccess"), tip());
			var add = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 20);
			Assert.Equal(new[] { 102, 100 }, ints(add.Body, 1, 2));
			Assert.Equal(1, add.Body[add.Body.Length - 1]);
			Assert.Equal(1, Player.self.getLocationXY().size());

			TestGame.window<WindowUI>("WindowUI").change(null, 76);
			WindowRecordPosition list = TestGame.window<WindowRecordPosition>("WindowRecordPosition");
			Transform rows = list.parentsRoots[0];
			Assert.Equal(1, rows.childCount);
			RecordMessageBox row = rows.GetChild(0).GetComponent<RecordMessageBox>();
			Assert.Equal("Enemy", row.nameLabel.text);
			list.change(row.deleteBase, (int)Tab2FuncType.BUTTONCLICK);
			Assert.Equal(tr("deletePositionRecord"), alert());
			pressAlertYes();
			game.runUntil(() => Player.self.getLocationXY().size() == 0);
			Assert.Equal(new byte[] { 21, 0, 1 }, game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 21).Body);
			Assert.Equal(0, rows.childCount);
		}
	}

	[Fact]
	public void aBookmarkLeadsTheMapToItsPlace()
	{
		using (TestGame game = new TestGame(load(0, 5000, 1) + PlaceManor + WorldBases)) {
			game.toCity();
			toWorld(game);
			game.runUntil(() => basesViews().Count == 2);
			TestGame.window<WindowUI>("WindowUI").change(null, 76);
			WindowRecordPosition list = TestGame.window<WindowRecordPosition>("WindowRecordPosition");
			RecordMessageBox row = list.parentsRoots[0].GetChild(0).GetComponent<RecordMessageBox>();
			Assert.Equal("Mark 0", row.nameLabel.text);
			int asked = game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1);
			list.change(row.viewBase, (int)Tab2FuncType.tabClick);
			Assert.Null(WindowManager.getWindow("WindowRecordPosition"));
			game.runUntil(() => game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1) > asked);
			// the map is centred on (150,200): left = 150 − 3, top = 200 − 4
			Assert.Equal(new byte[] { 1, 0, 147, 0, 196, 5, 8 }, game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 1).Body);
		}
	}

	[Theory]
	// no list ticked
	[InlineData(false, 0, "recorderror01")]
	// the resource list already holds its 10 bookmarks
	[InlineData(true, 10, "WindowBaseInfo1_3")]
	public void aBookmarkThatCannotBeSavedShowsWhy(bool tick, int stored, string key)
	{
		using (TestGame game = new TestGame(load(0, 5000, stored) + PlaceManor + WorldBases + EnemyInfo)) {
			game.toCity();
			toWorld(game);
			inspect(game, "Enemy").change(null, 83);
			WindowSelectRecord select = TestGame.window<WindowSelectRecord>("WindowSelectRecord");
			select.checkBoxs[0].isChecked = tick;
			select.change(null, 7014);
			Assert.Equal(tr(key), tip());
			Assert.NotNull(WindowManager.getWindow("WindowSelectRecord"));
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1002 && r.Sub == 20);
			Assert.Equal(stored, Player.self.getLocationXY().size());
		}
	}

	/// <summary>
	/// 1004/1 "fightStart" (windowReadyFight.cs:530): bool accepted, then the battle (FightScene.bytesRead:
	/// type 1 normal, seed, two empty fighter lines, attacker, defender, stars left/right, winner, no
	/// angels), then SceneBattle's drop flag (read when the player won as attacker). 1006/1 "getArmy"
	/// (:590) after the battle: soldiers (90 Militia left), 16 empty wounded slots, no defending army.
	/// </summary>
	internal static string missionFight(string winner, int stars)
	{
		string fight = "reply 1004 1\nbool true\nbyte 1\nint 1\n" + fighters("Militia", 1000) + fighters("Goblin", 100) + "utf Tester\nutf Goblins\nbyte " + stars
			+ "\nbyte 0\nutf " + winner + "\nbyte 0\nbyte 0\n" + (winner == "Tester" ? "bool false\n" : "");
		string army = "reply 1006 1\nbyte 16\nbyte 1\nshort 1\nint 90\nbyte 0\n";
		for (int i = 1; i < 16; i++) army += "byte 0\n";
		army += "byte 16\n";
		for (int i = 0; i < 16; i++) army += "byte 0\n";
		return fight + army + "byte 0\n";
	}

	/// <summary>
	/// FighterContainer.bytesRead: byte 6 slots, the first holding one squad (Fighter.bytesRead: name,
	/// type, style, life, double lifeBase 100, attack, defense, hit, dodge, critical, toughness, quality,
	/// range, doubles addHurt/reduceHurt, isNpc, double specialAddHurt, no effects, skill 1 level 1).
	/// </summary>
	static string fighters(string name, int life)
	{
		const long hundred = 4636737291354636288; // BitConverter.DoubleToInt64Bits(100.0)
		return "byte 6\nbyte 1\nutf " + name + "\nbyte 1\nutf Soldier\nlong " + life + "\nlong " + hundred
			+ "\nint 10\nint 5\nint 80\nint 5\nint 5\nint 5\nbyte 1\nbyte 1\nlong 0\nlong 0\nbool false\nlong 0\nbyte 0\nshort 1\nbyte 1\nbool false\n"
			+ "byte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n";
	}

	/// <summary>HUD 71 → WindowMission, its first listed part (101) → WindowSubTask, the first stage (13) → WindowMissionInfo.</summary>
	static WindowMissionInfo openStage(TestGame game)
	{
		TestGame.window<WindowUI>("WindowUI").change(null, 71);
		WindowMission mission = TestGame.window<WindowMission>("WindowMission");
		mission.change(mission.content.transform.GetChild(0).GetComponent<NGUI_buttonBase>(), 101);
		WindowSubTask sub = TestGame.window<WindowSubTask>("WindowSubTask");
		sub.change(sub.container.transform.GetChild(0).GetComponent<IconSubTask>(), 13);
		return TestGame.window<WindowMissionInfo>("WindowMissionInfo");
	}

	[Theory]
	// won with 3 stars: the win window, and the stage is recorded with its stars
	[InlineData("Tester", 3, "WindowBattleEnd_Win")]
	[InlineData("Goblins", 0, "WindowBattleEnd_Lost")]
	public void aCampaignStageIsFoughtAndTheBattleResultShown(string winner, int stars, string window)
	{
		using (TestGame game = new TestGame(load(100) + missionFight(winner, stars))) {
			game.toCity();
			WindowMissionInfo info = openStage(game);
			Assert.Equal("Stage 1", info.nameLabel.text);
			Assert.Equal("100", info.fightLabel.text);
			info.change(null, 3026);
			Assert.Null(WindowManager.getWindow("WindowMissionInfo"));
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			fight.change(null, 23);
			game.runUntil(() => WindowManager.getWindow(window) != null, 60);
			var req = game.server.Requests.Last(r => r.Port == 1004 && r.Sub == 1);
			// sub-command, short mission sid 1, then Army.bytesWrite: id, 6 sids (Militia first)
			Assert.Equal(new byte[] { 1, 0, 1, 0, 6, 0, 1 }, req.Body.Take(7).ToArray());
			Assert.Equal(95, Player.self.getGinger());
			Assert.True(SceneManager.instance.compareScene("SceneBattle"));
			Assert.NotNull(WindowManager.getWindow("WindowBattle"));
			// the army as the server gives it after the battle (1006/1)
			Assert.Equal(90, Player.self.getManorBases().getSoldiers()[0].getNums());
			MissionInfo done = Player.self.getMissionInfo(1);
			if (winner == "Tester") Assert.Equal(stars, done.getStarLevel());
			else Assert.Null(done);
		}
	}

	// The chapter buttons and the chapter scroll switch the parts listed: of the two chapters only the
	// first has an open part, and the scroll's start shows the first chapter again.
	[Fact]
	public void theChapterButtonsAndScrollSwitchTheChapterShown()
	{
		using (TestGame game = new TestGame(load(0))) {
			game.toCity();
			TestGame.window<WindowUI>("WindowUI").change(null, 71);
			WindowMission w = TestGame.window<WindowMission>("WindowMission");
			Func<int> parts = () => { game.run(0.05f); return w.content.transform.childCount; };
			Assert.Equal(1, parts());
			w.nextMission.SendMessage("OnClick");
			Assert.Equal(0, parts());
			Assert.Equal("icon_radio_fg", w.sps[1].spriteName);
			w.preMission.SendMessage("OnClick");
			Assert.Equal(1, parts());
			w.scrollBar.scrollValue = 1f;
			Assert.Equal(0, parts());
			w.scrollBar.scrollValue = 0f;
			Assert.Equal(1, parts());
		}
	}

	[Fact]
	public void aLostBattleLeadsBackToTheCaptainPage()
	{
		using (TestGame game = new TestGame(load(100) + missionFight("Goblins", 0))) {
			game.toCity();
			openStage(game).change(null, 3026);
			armyWindow().change(null, 3027);
			armyWindow().change(null, 23);
			game.runUntil(() => WindowManager.getWindow("WindowBattleEnd_Lost") != null, 60);
			WindowBattleEnd_Lost lost = TestGame.window<WindowBattleEnd_Lost>("WindowBattleEnd_Lost");
			lost.change(lost, 3060);
			game.runUntil(() => SceneManager.instance.compareScene("SceneCity") && TestGame.window<WindowPlayer>("WindowPlayer") != null);
			game.run(0.5f);
			// the captain page alone
			GameObject[] pages = TestGame.window<WindowPlayer>("WindowPlayer").groups;
			Assert.Equal(new[] { true, false, false }, pages.Take(3).Select(g => g.activeSelf));
		}
	}

	[Theory]
	// no soldiers arranged
	[InlineData(false, "", "window army error1")]
	// the server refuses the fight
	[InlineData(true, "reply 1004 1\nbool false\n", "parameter error")]
	public void aCampaignFightThatCannotStartShowsWhy(bool arrange, string reply, string key)
	{
		using (TestGame game = new TestGame(load(100) + reply)) {
			game.toCity();
			openStage(game).change(null, 3026);
			if (arrange) armyWindow().change(null, 3027);
			armyWindow().change(null, 23);
			game.runUntil(() => alert() != null);
			Assert.Equal(tr(key), alert());
			Assert.False(SceneManager.instance.compareScene("SceneBattle"));
			Assert.Equal(100, Player.self.getGinger());
		}
	}

	[Fact]
	public void aCampaignFightWithoutVigorOffersToBuyIt()
	{
		// 1003/1 "getGinger" keeps the vigor at 3, below GingerConsumeKit.GINGER_CONSUME1 (5)
		string vigor = "# sex (1 male), ginger, level, exp, nobilityLevel, commanderLevel, renownExp, renownLevel\nbyte 1\nint 100\n";
		Assert.Contains(vigor, load(100));
		string tired = load(100).Replace(vigor, "byte 1\nint 3\n") + "reply 1003 1\nint 3\n";
		using (TestGame game = new TestGame(tired)) {
			game.toCity();
			Assert.Equal(3, Player.self.getGinger());
			openStage(game).change(null, 3026);
			armyWindow().change(null, 3027);
			armyWindow().change(null, 23);
			Assert.Equal(tr("buyVigorDesc", "10"), alert());
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1004);
		}
	}

	/// <summary>The world map's empty cell at (104,100), once the ground tiles have recorded their cells' coordinates.</summary>
	static MapGlass emptyTile(TestGame game)
	{
		game.runUntil(() => basesViews().Count == 2);
		MapGlass glass = null;
		game.runUntil(() => (glass = TestGame.window<WindowWorldBackGround>("WindowWorldBackGround").GetComponentsInChildren<MapGlass>(true)
			.FirstOrDefault(g => g.worldPosition.x == 104 && g.worldPosition.y == 100)) != null);
		return glass;
	}

	// 1002/18 "getmoveneed" (WindowMoveHome.cs:137): int gold cost
	const string MoveCost = "reply 1002 18\nint 40\n";

	[Fact]
	public void movingTheManorWithoutAMoveItemBuysTheMoveWithGold()
	{
		// 1002/22 "buyPropAndMove" (WindowMoveHome.cs:153): only isOK() is read
		using (TestGame game = new TestGame(load(0) + PlaceManor + WorldBases + MoveCost + "reply 1002 22\n")) {
			game.toCity();
			toWorld(game);
			emptyTile(game).gameObject.SendMessage("OnClick");
			WindowMoveHome move = TestGame.window<WindowMoveHome>("WindowMoveHome");
			Assert.Equal("(104,100)", move.curPosLabel.text);
			Assert.True(move.attackButton.activeSelf);
			game.runUntil(() => move.contentLabel.text == tr("othermovehouse").Replace("%money%", "40"));
			Assert.Equal(new[] { 104, 100 }, ints(game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 18).Body, 1, 2));
			move.change(null, (int)Tab2FuncType.MOVEHOME);
			Assert.Equal(tr("buyPropForMoveHouse", "50"), alert());
			int asked = game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1);
			pressAlertYes();
			game.runUntil(() => WindowManager.getWindow("WindowMoveHome") == null);
			Assert.Equal(new[] { 104, 100 }, ints(game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 22).Body, 1, 2));
			Assert.Equal(104, Player.self.getManorBases().getX());
			Assert.Equal(100, Player.self.getManorBases().getY());
			Assert.Equal(460, Player.self.getGold());
			game.runUntil(() => game.server.Requests.Count(r => r.Port == 1002 && r.Sub == 1) > asked);
		}
	}

	[Fact]
	public void movingTheManorUsesAMoveItemFromTheBag()
	{
		// 1002/14 "movehomemessage" (WindowMoveHome.cs:112): only isOK() is read
		using (TestGame game = new TestGame(load(0, 5000, 0, 500, 1) + PlaceManor + WorldBases + MoveCost + "reply 1002 14\n")) {
			game.toCity();
			toWorld(game);
			emptyTile(game).gameObject.SendMessage("OnClick");
			TestGame.window<WindowMoveHome>("WindowMoveHome").change(null, (int)Tab2FuncType.MOVEHOME);
			game.runUntil(() => WindowManager.getWindow("WindowMoveHome") == null);
			Assert.Equal(new[] { 104, 100 }, ints(game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 14).Body, 1, 2));
			Assert.Equal(104, Player.self.getManorBases().getX());
			Assert.False(Player.self.getBundle().checkDecrProp(23, 1));
			Assert.Equal(500, Player.self.getGold());
		}
	}

	[Fact]
	public void movingTheManorWithoutGoldLeadsToRecharge()
	{
		using (TestGame game = new TestGame(load(0, 5000, 0, 10) + PlaceManor + WorldBases + MoveCost)) {
			game.toCity();
			toWorld(game);
			emptyTile(game).gameObject.SendMessage("OnClick");
			WindowMoveHome move = TestGame.window<WindowMoveHome>("WindowMoveHome");
			game.runUntil(() => move.contentLabel.text.EndsWith("40"));
			move.change(null, (int)Tab2FuncType.MOVEHOME);
			pressAlertYes();
			// the price (50) less the gold (10)
			Assert.Equal(tr("needgoldmovehouse", "40"), alert());
			pressAlertYes();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1002 && (r.Sub == 22 || r.Sub == 14));
			Assert.Equal(100, Player.self.getManorBases().getX());
		}
	}

	// 1016/2 "GET_UNION" (WindowUI.cs:778): bool true, Union.bytesRead: the player's union "Lions"
	// (id, name, level, ranking, leader, member count/max, declaration, chairman, no vices, shiQi,
	// commanderValue, maxArmyNum, levelTime, 5 resources, one member, no applicants, records, effects,
	// queue, castles, long trials, troops).
	const string InLions = @"reply 1016 2
bool true
long 77
utf Lions
byte 3
int 1
utf Tester
short 1
short 30
utf Hello
long 10001
byte 0
int 100
int 500
int 5
int 3600
int 1000
int 1000
int 1000
int 1000
int 1000
short 1
long 10001
utf Tester
byte 10
int 1200
int 1765000000
short 0
byte 0
byte 0
byte 1
byte 0
byte 0
byte 0
short 0
short 0
byte 0
";

	// 1002/7 "attackBases" (ArmyTaskManager.cs:514) for the help march to the ally at (102,100)
	static readonly string Helped = "reply 1002 7\nbyte 0\n" + army(0, 40, 102, 100, Now, Now + 600);

	[Fact]
	public void anAllysManorIsReinforcedFromTheMap()
	{
		string ally = EnemyInfo.Replace("utf Wolves", "utf Lions");
		using (TestGame game = new TestGame(load(100) + InLions + PlaceManor + WorldBases + ally + Helped)) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getUnionName() == "Lions");
			toWorld(game);
			WindowBasesInfo info = inspect(game, "Enemy");
			Assert.True(info.assistButton.activeSelf);
			Assert.False(info.attackButton.activeSelf);
			info.change(null, 3050);
			Assert.Null(WindowManager.getWindow("WindowBasesInfo"));
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			fight.change(null, 3050);
			game.runUntil(() => WindowManager.getWindow("WindowArmy") == null);
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 7);
			Assert.Equal(new[] { 102, 100 }, ints(req.Body, 3 + 12 + 1 + 24 + 1 + 24, 2));
			Assert.Equal(tr("window army task desc1"), tip());
			Assert.Equal(1, ArmyTaskManager.instance.getArmyQueue().getArmyLength());
		}
	}

	[Fact]
	public void anAllyIsReinforcedFromItsScoutReport()
	{
		string report = ScoutReport.Replace("utf Wolves", "utf Lions");
		using (TestGame game = new TestGame(load(100) + InLions + PlaceManor + WorldBases + EnemyInfo + report + Helped)) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getUnionName() == "Lions");
			toWorld(game);
			inspect(game, "Enemy").change(null, 3035);
			pressAlertYes();
			game.runUntil(() => WindowManager.getWindow("WindowMail_SeeSurvey") != null);
			WindowMail_SeeSurvey survey = TestGame.window<WindowMail_SeeSurvey>("WindowMail_SeeSurvey");
			Assert.True(survey.assistButton.activeSelf);
			survey.change(null, 3050);
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			fight.change(null, 3050);
			game.runUntil(() => WindowManager.getWindow("WindowArmy") == null);
			var req = game.server.Requests.Last(r => r.Port == 1002 && r.Sub == 7);
			// the march goes to the reported manor
			Assert.Equal(new[] { 102, 100 }, ints(req.Body, 3 + 12 + 1 + 24 + 1 + 24, 2));
		}
	}

	[Fact]
	public void reinforcingWithAFullMarchQueueIsRefused()
	{
		string ally = EnemyInfo.Replace("utf Wolves", "utf Lions");
		string queue = "reply 1002 8\nbool true\nbyte 4\n";
		for (int i = 0; i < 4; i++) queue += "bool true\n" + army(i, 10, 90 + 2 * i, 90, Now, Now + 600);
		using (TestGame game = new TestGame(load(100) + InLions + PlaceManor + WorldBases + ally + queue)) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getUnionName() == "Lions");
			toWorld(game);
			inspect(game, "Enemy").change(null, 3050);
			windowReadyFight fight = armyWindow();
			fight.change(null, 3027);
			fight.change(null, 3050);
			Assert.Equal(tr("window army task err1"), alert());
			game.run(0.5f);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1002 && r.Sub == 7);
		}
	}
}
