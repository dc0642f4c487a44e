// Tasks, daily tasks, sign-in, login rewards, activities, growth targets, dragon boss,
// arena and prisoner camp, driven through the game's own windows against the stand-in server.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game's task, daily task, sign-in, login reward, activity, growth target, dragon boss
/// and arena windows through the same change calls their buttons make, and checks what reaches the
/// player's state and the server. Each test builds the player's starting data with TestGame.load
/// and string pairs from the helpers here, then queues scripted "reply port sub" answers. It enters
/// the city, opens a window and presses buttons. It waits with runUntil for the reply to land, then
/// asserts on the request body sent, the tip or alert text and the player's gold, money and
/// counters. The helpers above the tests share no state beyond the game's static windows and
/// Player.self, so each TestGame is disposed before the next opens.
/// </summary>
public class TaskTests
{
	// ---- shared steps ----

	const string GOLD = "# dailyTaskCount, dailyTaskTime, gold, systemGold, getNobilityLevelRenownTime, getRenownLevelRenownTime, mailTime\nbyte 0\nint 0\nint 500";
	/// <summary>
	/// Default text of the main task list: an empty list, which tests pair with a replacement list
	/// of their own.
	/// </summary>
	const string TASKS = "# bytesReadTask (ManorBases.cs:2991): ushort 0\nshort 0";
	/// <summary>
	/// Default text of the daily task list, again empty.
	/// </summary>
	const string DAILY = "# bytesReadDailyTaskContainer -> DailyTaskContainer.bytesReadDailyTask (DailyTaskContainer.cs:71): ushort 0\nshort 0";
	/// <summary>The server's clock (default book 6 "timeFix") in seconds: a daily-task time of the same day.</summary>
	const int NOW = 1765000000;

	/// <summary>
	/// Builds a pair for TestGame.load: the GOLD text, then the same three values with the given
	/// count, time and gold. The tests concatenate several such pairs into one array, so the result
	/// must stay an even-length pair. For example, gold(500, 4, NOW) gives "byte 4\nint
	/// 1765000000\nint 500".
	/// </summary>
	static string[] gold(int gold, int dailyTaskCount = 0, int dailyTaskTime = 0)
	{
		// The replacement omits the "#" header line and gives only the three values, in the order
		// GOLD lists them.
		return new[] { GOLD, "byte " + dailyTaskCount + "\nint " + dailyTaskTime + "\nint " + gold };
	}

	/// <summary>Runs frames for 300 ms of real time, so that replies already sent are handled.</summary>
	static void settle(TestGame game)
	{
		// Wall-clock time, not frame count: replies arrive on real time, so a fixed number of
		// frames could end before they are handled.
		DateTime end = DateTime.Now.AddMilliseconds(300);
		// Used before an assertion that some request was never sent, so the absence is not just a
		// reply still in flight.
		game.runUntil(() => DateTime.Now > end);
	}

	/// <summary>
	/// A throwaway button on a new GameObject, for change calls whose handlers need a source but do
	/// not care which button it is.
	/// </summary>
	static NGUI_buttonBase button(string name)
	{
		return new GameObject(name).AddComponent<NGUI_buttonBase>();
	}

	static WindowUI ui()
	{
		// Returns the HUD window, whose change codes open the task, sign-in and activity windows.
		return TestGame.window<WindowUI>("WindowUI");
	}

	static Alert alert()
	{
		// Returns null when no alert is open, which the runUntil conditions rely on.
		return WindowManager.getWindow("Alert") as Alert;
	}

	/// <summary>
	/// Confirms the alert that is open now. If none is open, the call on a null Alert throws, so
	/// each yes() also checks that the previous step raised an alert.
	/// </summary>
	static void yes()
	{
		Alert a = alert();
		a.change(a, (int)ButtonCommand.CMD_ALERT_OK);
	}

	/// <summary>
	/// Returns null while no tips window exists, so tests can wait on tip() != null for the first
	/// tip to appear.
	/// </summary>
	static string tip()
	{
		Tips t = WindowManager.getWindow("WindowTips") as Tips;
		return t == null ? null : t.msgLabel.text;
	}

	static bool asked(TestGame game, int port, int sub)
	{
		// Matches on port and sub only; the body is checked separately through request().
		return game.server.Requests.Any(r => r.Port == port && r.Sub == sub);
	}

	static Request request(TestGame game, int port, int sub)
	{
		// Takes the newest matching request, so a repeated call is checked by its latest body.
		// Enumerable.Last throws when none matches, which fails the test.
		return game.server.Requests.Last(r => r.Port == port && r.Sub == sub);
	}

	static int money()
	{
		// The manor's money, distinct from gold. Awards of type 1 in these replies raise this
		// value, not getGold().
		return Player.self.getManorBases().getMoney();
	}

	// ---- tasks ----

	/// <summary>Daily task rows: sid, accepted, finished, progress.</summary>
	static string dailies(params object[] rows)
	{
		string s = "short " + rows.Length / 4 + "\n";
		for (int i = 0; i < rows.Length; i += 4)
			s += "short " + rows[i] + "\nbool " + rows[i + 1].ToString().ToLower() + "\nbool " + rows[i + 2].ToString().ToLower() + "\nshort " + rows[i + 3] + "\n";
		return s;
	}

	/// <summary>
	/// Change code 59 on the HUD opens the task window. That window asks for the daily list
	/// (1007/1), so a test must have queued that reply or this wait never ends.
	/// </summary>
	static WindowTask openTask(TestGame game)
	{
		ui().change(ui(), 59);
		WindowTask w = TestGame.window<WindowTask>("WindowTask");
		// dts is filled only once the daily list reply is handled. Waiting here makes later
		// lookups through daily() safe to index.
		game.runUntil(() => w.tab2Content.dts != null);
		return w;
	}

	/// <summary>The task window on its daily tab (tab2).</summary>
	static WindowTask openDaily(TestGame game)
	{
		WindowTask w = openTask(game);
		// Code 14 with tab2 as the source switches to the daily tab; the daily buttons are only
		// active in the hierarchy after this.
		w.change(w.tab2, 14);
		return w;
	}

	/// <summary>The claim button of the first main task's row ("tab_page_row_1", DisItem.SetIndex), shown once the task is done.</summary>
	static NGUI_buttonBase claimButton(WindowTask w)
	{
		// The claim button is found by its generated name for the first row. Single fails the test
		// unless exactly one row carries that name.
		DisItem row = w.GetComponentsInChildren<DisItem>().Single(d => d.button.name == "0_0_0_1");
		// A hidden claim button is kept at a scale other than one, so unit scale and the
		// "butState4" label together show the task is claimable.
		Assert.Equal(Vector3.one, row.button.transform.localScale);
		Assert.Equal(Translator.trans("butState4"), row.buttonText.text);
		return row.button;
	}

	/// <summary>The button of the daily task's row.</summary>
	static GameObject daily(WindowTask w, int sid)
	{
		// disItems is indexed in step with dts, so the row of a sid is found by its position in
		// dts. An unknown sid gives index -1, and the array access then throws.
		return w.tab2Content.disItems[Array.FindIndex(w.tab2Content.dts, d => ((DailyTask)d).getSid() == sid)].button.gameObject;
	}

	/// <summary>Presses a shown button of the daily tab: the change call it makes, with itself as the source.</summary>
	static void press(WindowTask w, GameObject button, int type)
	{
		// Checks both active state and unit scale, since these windows hide buttons either way.
		// Pressing a hidden one would test a path no player can reach.
		Assert.True(button.activeInHierarchy && button.transform.localScale == Vector3.one, button.name + " is not shown");
		w.change(button.GetComponent<NGUI_buttonBase>(), type);
	}

	[Fact]
	public void mainTaskClaimGivesTheAward()
	{
		// Task 1 loaded as finished and the daily list empty. The 1005/1 reply carries an award of
		// one entry (type 1, value 1000) followed by an empty list.
		string answers = TestGame.load(TASKS, "short 1\nshort 1\nbool true") + "reply 1007 1\nshort 0\n"
			+ "reply 1005 1\nshort 1\nint 1\nint 1000\nshort 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			int before = money();
			// Code 10 with the row's button as source claims that row's task.
			w.change(claimButton(w), 10);
			game.runUntil(() => tip() != null);
			// The body is the sub byte followed by the task sid as a two-byte big-endian short: 1,
			// then 0 and 1.
			Assert.Equal(new byte[] { 1, 0, 1 }, request(game, 1005, 1).Body);
			Assert.Contains("1000", tip());
			Assert.Equal(before + 1000, money());
			// A claimed main task is removed from the manor's task list.
			Assert.Null(Player.self.getManorBases().getTask(1));
		}
	}

	[Fact]
	public void mainTaskClaimRefusedShowsTheErrorAndReloadsTasks()
	{
		string answers = TestGame.load(TASKS, "short 1\nshort 1\nbool true") + "reply 1007 1\nshort 0\n"
			+ "reply 1005 1\nerror 7 task not finished\nreply 1005 2\nshort 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			w.change(claimButton(w), 10);
			// Waits for both the alert and the reload request, since either can come first.
			game.runUntil(() => alert() != null && asked(game, 1005, 2));
			Assert.Equal("task not finished", alert().message.text);
			// Task 1 disappears only once the empty 1005/2 list is applied.
			game.runUntil(() => Player.self.getManorBases().getTask(1) == null);
		}
	}

	[Fact]
	public void aBuildTaskIsDoneOnlyByItsOwnBuilding()
	{
		// task 2 "Build a Farm" (buildSid 8, buidleType 2) open; the city has a barracks (type 2), the manor's farm is at level 0
		string answers = TestGame.load(TASKS, "short 1\nshort 2\nbool false", "short 8\nbyte 1", "short 8\nbyte 0") + "reply 1007 1\nshort 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			DisItem row = w.GetComponentsInChildren<DisItem>().Single(d => d.button.name == "0_0_0_1");
			// "curStep2" is the row's state text while the building task is not done; a barracks
			// of another type must not count.
			Assert.Equal(Translator.trans("curStep2"), row.CurTaskStateText.text);
		}
	}

	[Fact]
	public void dailyTasksClaimAcceptAndGiveUp()
	{
		// task 2 accepted and finished, task 1 open, after a task whose sid this client does not know
		string answers = TestGame.load(gold(500)) + "reply 1007 1\n" + dailies(99, true, false, 3, 1, false, false, 0, 2, true, true, 1)
			+ "reply 1007 5\nshort 1\nint 1\nint 1000\n" + dailies(1, false, false, 0, 2, false, false, 0)
			+ "reply 1007 3\nbool true\nreply 1007 4\nbool true\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openDaily(game);
			int before = money();
			// Code 64 on a finished daily task's button claims it; on an open one it accepts it.
			press(w, daily(w, 2), 64);
			game.runUntil(() => tip() != null);
			// Sub 5 then the sid as a short. The claim takes no gold, which stays at 500, and adds
			// one to the daily count.
			Assert.Equal(new byte[] { 5, 0, 2 }, request(game, 1007, 5).Body);
			Assert.Equal(before + 1000, money());
			Assert.Equal(500, Player.self.getGold());
			Assert.Equal(1, Player.self.getDailyTaskCount());

			press(w, daily(w, 1), 64);
			// The discard button shows only while a daily task is accepted, so its appearance
			// marks the accept reply as handled.
			game.runUntil(() => w.tab2Content.discardButton.activeSelf);
			Assert.Equal(new byte[] { 3, 0, 1 }, request(game, 1007, 3).Body);
			Assert.True(Player.self.getManorBases().getDailyTaskContainer().getDailyTask(1).getIsAccept());

			// Code 67 serves both the discard and the refresh buttons; which action runs depends
			// on the source button.
			press(w, w.tab2Content.discardButton, 67);
			game.runUntil(() => !w.tab2Content.discardButton.activeSelf);
			Assert.Equal(new byte[] { 4, 0, 1 }, request(game, 1007, 4).Body);
			Assert.False(Player.self.getManorBases().getDailyTaskContainer().getDailyTask(1).getIsAccept());
		}
	}

	[Fact]
	public void dailyTasksPaidRefreshFinishAndReset()
	{
		// task 1 accepted, not finished (star level 1: GOLD_CONSUME6[1] = 20); 4 tasks done today, so
		// finishing it offers the reset
		string list = dailies(1, true, false, 1, 2, false, false, 0);
		// Four tasks done and a daily time of NOW, so the server's same-day clock counts them as
		// today's.
		string answers = TestGame.load(gold(500, 4, NOW)) + "reply 1007 1\n" + list + "reply 1007 2\nbool true\n" + list
			+ "reply 1007 6\nshort 1\nint 1\nint 1000\n" + dailies(1, false, false, 0, 2, false, false, 0) + "reply 1007 7\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openDaily(game);
			press(w, w.tab2Content.refershButton, 67);
			// Refresh costs 10 gold behind a confirm: 500 becomes 490.
			yes();
			game.runUntil(() => Player.self.getGold() == 490);
			// The refresh body is only the sub byte, since it names no task.
			Assert.Equal(new byte[] { 2 }, request(game, 1007, 2).Body);

			// An accepted, unfinished task offers finishing for gold, here 20: 490 becomes 470.
			press(w, daily(w, 1), 64);
			yes();
			game.runUntil(() => Player.self.getGold() == 470);
			Assert.Equal(new byte[] { 6, 0, 1 }, request(game, 1007, 6).Body);
			Assert.Contains("1000", tip());

			// After the finish the done count reaches the reset threshold, so the reset button is
			// shown and costs 10: 470 becomes 460.
			press(w, w.tab2Content.resetButton, 66);
			Assert.Equal("Window Resource List 6: 10", alert().message.text);
			yes();
			game.runUntil(() => Player.self.getGold() == 460);
			Assert.Equal(new byte[] { 7 }, request(game, 1007, 7).Body);
			// A reset adds one to the reset count and clears today's done count.
			Assert.Equal(1, Player.self.getResetDailyTaskNum());
			Assert.Equal(0, Player.self.getDailyTaskCount());
		}
	}

	[Fact]
	public void dailyTaskGoldShortfallsAndResetLimit()
	{
		// Default text of the reset count block; its first value is the number of resets used
		// today.
		const string RESETS = "# resetDailyTaskNum, dailyGiftTime, chouJiangCount, chouJiangTime, moveBasesNum, chouJiangCount10\nshort 0";
		// 4 tasks done today: refresh (10 gold) and the running task's speed-up (20) are offered
		using (TestGame game = new TestGame(TestGame.load(gold(5, 4, NOW)) + "reply 1007 1\n" + dailies(1, true, false, 1))) {
			game.toCity();
			WindowTask w = openDaily(game);
			press(w, w.tab2Content.refershButton, 67);
			yes();
			// Needed minus held: 10 - 5 = 5.
			Assert.Equal("You need 5 more gold.", alert().message.text);
			press(w, daily(w, 1), 64);
			yes();
			// 20 - 5 = 15.
			Assert.Equal("You need 15 more gold.", alert().message.text);
			// Confirming a shortfall alert opens the recharge window instead of sending anything.
			yes();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			settle(game);
			// Only the list request (sub 1) may have been sent; any other 1007 sub would mean gold
			// was spent without enough of it.
			Assert.False(game.server.Requests.Any(r => r.Port == 1007 && r.Sub != 1));
		}
		// 5 done: the reset is offered (10 gold), and refused after 4 resets
		using (TestGame game = new TestGame(TestGame.load(gold(5, 5, NOW)) + "reply 1007 1\n" + dailies(1, false, false, 0))) {
			game.toCity();
			WindowTask w = openDaily(game);
			// With five done, the reset takes the place of the task buttons and costs 10, again 5
			// short.
			press(w, w.tab2Content.resetButton, 66);
			Assert.Equal("You need 5 more gold.", alert().message.text);
		}
		// Two pairs: enough gold, and the reset count raised from 0 to 4, which is the limit.
		string answers = TestGame.load(gold(500, 5, NOW).Concat(new[] { RESETS, RESETS.Replace("short 0", "short 4") }).ToArray()) + "reply 1007 1\n" + dailies(1, false, false, 0);
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openDaily(game);
			press(w, w.tab2Content.resetButton, 66);
			// The reset is refused after the confirm, with a tip rather than an alert.
			yes();
			Assert.Equal("Window Task Msg 3", tip());
			settle(game);
			// The limit is checked on the client, so no 1007/7 request goes out.
			Assert.False(asked(game, 1007, 7));
		}
	}

	// ---- sign-in ----

	const string LOGIN_GIFT = "# bytesReadLoginGift (Player.cs:2271): ushort 0\nshort 0";
	/// <summary>
	/// One award entry: count 1, type 1, value 1000. Matching steps check money rising by 1000.
	/// </summary>
	const string AWARD_1000 = "short 1\nint 1\nint 1000\n";

	[Fact]
	public void signInDailyGiftLoginGiftAndFreeDraw()
	{
		// login gift of day 1 waiting to be claimed
		string answers = TestGame.load(LOGIN_GIFT, "short 1\nbyte 1") + "reply 1028 1\nbool true\n" + AWARD_1000
			+ "reply 1028 2\nbool true\n" + AWARD_1000 + "reply 1028 3\nbool true\n" + AWARD_1000;
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			// Code 5004 on the HUD opens the sign-in window with its three panels: daily gift,
			// login gift and draw.
			ui().change(ui(), 5004);
			WindowSign w = TestGame.window<WindowSign>("WindowSign");
			int before = money();
			// Code 5000 claims today's gift. The body is only the sub byte, since there is one
			// daily gift.
			w.change(w.signA.getDailyGiftButton, 5000);
			game.runUntil(() => money() == before + 1000);
			Assert.Equal(new byte[] { 1 }, request(game, 1028, 1).Body);
			Assert.Contains("1000", tip());
			// Pressed again after the claim, it sends nothing and reads "Sign2". The request
			// counts at the end confirm this.
			w.change(w.signA.getDailyGiftButton, 5000);
			Assert.Equal(Translator.trans("Sign2"), w.signA.getDailyGiftButton.textLabel.text);

			// Code 5005 on a day's row claims that day's login gift; the body is the sub then the
			// day byte.
			w.change(w.signB.awardmessags[0].button, 5005);
			game.runUntil(() => money() == before + 2000);
			Assert.Equal(new byte[] { 2, 1 }, request(game, 1028, 2).Body);
			// The day's gift state moves off 1, so it can no longer be claimed.
			Assert.NotEqual(1, Player.self.canGetLoginGift(1));
			w.change(w.signB.awardmessags[0].button, 5005);

			// Code 5001 is today's free draw, sent as sub 3 with draw kind 1.
			w.change(w.signC.chouButton, 5001);
			game.runUntil(() => money() == before + 3000);
			Assert.Equal(new byte[] { 3, 1 }, request(game, 1028, 3).Body);
			Assert.Equal(1, Player.self.getChouJiangCount());
			settle(game);
			Assert.Equal(1, game.server.Requests.Count(r => r.Port == 1028 && r.Sub == 1));
			Assert.Equal(1, game.server.Requests.Count(r => r.Port == 1028 && r.Sub == 2));
		}
	}

	[Fact]
	public void signInDrawLimitAndGold()
	{
		// today's free draw used; 15 gold (big draw GOLD_CONSUME12[1] = 20)
		string answers = TestGame.load(gold(15).Concat(new[] { DRAWS, DRAWS.Replace("short 0\nint 0\nshort 0\nint 0", "short 0\nint 0\nshort 1\nint " + NOW) }).ToArray());
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			ui().change(ui(), 5004);
			WindowSign w = TestGame.window<WindowSign>("WindowSign");
			// The free draw is refused on the client with the "Sign1" tip, since its day matches
			// the server clock.
			w.change(w.signC.chouButton, 5001);
			Assert.Equal(Translator.trans("Sign1"), tip());
			// Code 5003 is the paid big draw at 20 gold. With 15 gold the alert is "Sign6", the
			// shortfall prompt.
			w.change(w, 5003);
			Assert.Equal(Translator.trans("Sign6", "20"), alert().message.text);
			yes();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			settle(game);
			Assert.False(asked(game, 1028, 3));
		}
		// a draw today and 9 of the 10 single paid draws (VipFunction.maxCountType_chouJiang10) used
		string paid = DRAWS + "\nint 0\nshort 0";
		// The replacement sets the draw time to NOW and the paid single draw count to 9, one short
		// of the limit.
		answers = TestGame.load(gold(500).Concat(new[] { paid, paid.Replace("\nint 0\nint 0\nshort 0", "\nint " + NOW + "\nint 0\nshort 9") }).ToArray())
			+ "reply 1028 3\nbool true\n" + AWARD_1000;
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			ui().change(ui(), 5004);
			WindowSign w = TestGame.window<WindowSign>("WindowSign");
			w.change(w, 5003);
			// "Sign4" is the paid confirm; the big draw costs 20, so 500 becomes 480.
			Assert.Equal(Translator.trans("Sign4", "20"), alert().message.text);
			yes();
			game.runUntil(() => Player.self.getGold() == 480);
			// Draw kind 3 for the big draw.
			Assert.Equal(new byte[] { 3, 3 }, request(game, 1028, 3).Body);
			Assert.Contains("1000", tip());

			Sign_C c = w.signC;
			// Used count over limit, here 9 of 10.
			Assert.Equal("9/10", c.labeNums.text);
			w.change(c.chouButton10, 5002);
			// The single paid draw costs 10: 480 becomes 470, kind 2, and the count reaches 10/10.
			Assert.Equal(Translator.trans("Sign4", "10"), alert().message.text);
			yes();
			game.runUntil(() => Player.self.getGold() == 470);
			Assert.Equal(new byte[] { 3, 2 }, request(game, 1028, 3).Body);
			Assert.Equal("10/10", c.labeNums.text);
			// At the limit the button raises the "Sing0" alert and sends nothing, so only the two
			// paid draws reach the server.
			w.change(c.chouButton10, 5002);
			Assert.Equal(Translator.trans("Sing0"), alert().message.text);
			Assert.Equal(2, game.server.Requests.Count(r => r.Port == 1028 && r.Sub == 3));
		}
	}

	[Fact]
	public void aRefusedPaidDrawTakesNoGold()
	{
		// a draw today, no paid draw yet; the server refuses both paid draws
		string paid = DRAWS + "\nint 0\nshort 0";
		// Same setup as above but with no paid draw used; each 1028/3 gets a false reply.
		string answers = TestGame.load(gold(500).Concat(new[] { paid, paid.Replace("\nint 0\nint 0\nshort 0", "\nint " + NOW + "\nint 0\nshort 0") }).ToArray())
			+ "reply 1028 3\nbool false\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			ui().change(ui(), 5004);
			WindowSign w = TestGame.window<WindowSign>("WindowSign");
			w.change(w, 5003);
			yes();
			game.runUntil(() => asked(game, 1028, 3));
			// Lets the refusal reply be handled before gold is checked, so a late charge would
			// show.
			settle(game);
			Assert.Equal(500, Player.self.getGold());
			w.change(w.signC.chouButton10, 5002);
			yes();
			game.runUntil(() => game.server.Requests.Count(r => r.Port == 1028 && r.Sub == 3) == 2);
			settle(game);
			Assert.Equal(500, Player.self.getGold());
			// A refused single draw leaves the used count at 0.
			Assert.Equal("0/10", w.signC.labeNums.text);
		}
	}

	// An award's random exp, vigor and renown are rolled when it is resolved, as its resources are.
	[Fact]
	public void anAwardRollsItsRandomExpVigorAndRenown()
	{
		// Random fields are set as strings and only turned into values by init. The getters are
		// read after it.
		Award award = new Award();
		award.setRandomExp("30");
		award.setRandomGinger("5");
		award.setRandomRenownExp("7");
		award.init(null);
		Assert.Equal(new[] { 30, 5, 7 }, new[] { award.getExp(), award.getGinger(), award.getRenownExp() });
	}

	/// <summary>
	/// Default draw block: the header names six fields, of which the first four values are given.
	/// </summary>
	const string DRAWS = "# resetDailyTaskNum, dailyGiftTime, chouJiangCount, chouJiangTime, moveBasesNum, chouJiangCount10\nshort 0\nint 0\nshort 0\nint 0";
	/// <summary>
	/// Default text of the cumulative login list.
	/// </summary>
	const string TOTAL_GIFT = "# bytesReadTotalLoginGift (Player.cs:2287): ushort 0\nshort 0";

	[Fact]
	public void loginRewardsStreakAndCumulative()
	{
		// day 1 of the streak and the 7-day cumulative tier waiting to be claimed
		string answers = TestGame.load(LOGIN_GIFT, "short 1\nbyte 1", TOTAL_GIFT, "short 2\nbyte 0\nbyte 1")
			+ "reply 1028 2\nbool true\n" + AWARD_1000 + "reply 1028 4\nbool true\n" + AWARD_1000;
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			// Code 4999 opens the login reward window, a separate window from the sign-in one.
			ui().change(ui(), 4999);
			WindowSign1 w = TestGame.window<WindowSign1>("WindowSign1");
			int before = money();
			// Pressing a day not yet reached only shows its description, with no request; the
			// count of 1028/2 at the end holds this.
			w.change(w.items[1].button, 5005);
			Assert.Equal("Day 2: 2000 money", w.lianxuAwardDesc.text);
			w.change(w.items[0].button, 5005);
			game.runUntil(() => money() == before + 1000);
			Assert.Equal(new byte[] { 2, 1 }, request(game, 1028, 2).Body);
			Assert.Contains("1000", tip());
			w.change(w.items[0].button, 5005);

			// the cumulative rows: only the reached, unclaimed tier shows its claim button
			Windowsign1_box tier = w.content.GetComponentsInChildren<Windowsign1_box>().Single(b => b.button.gameObject.activeSelf);
			Assert.Equal("7 days: 20 gold", tier.awardDesc.text);
			// Code 4998 claims a cumulative tier, sent as sub 4 then a byte.
			w.change(tier.button, 4998);
			game.runUntil(() => money() == before + 2000);
			Assert.Equal(new byte[] { 4, 2 }, request(game, 1028, 4).Body);
			// After the claim, no tier shows a claim button.
			Assert.DoesNotContain(w.content.GetComponentsInChildren<Windowsign1_box>(), b => b.button.gameObject.activeSelf);
			settle(game);
			Assert.Equal(1, game.server.Requests.Count(r => r.Port == 1028 && r.Sub == 2));
		}
	}

	// ---- activities and growth targets ----

	const string CHARGE_HEAD = "short 1\nint 7\nutf Recharge Feast\nutf Recharge and win\nint 0\nint 0\n";

	/// <summary>A game whose activity dates (a static of ActivityDateManager) come from its own 1035/1 reply.</summary>
	static TestGame activityGame(string answers)
	{
		// activityDates is static, so dates from an earlier test would stay set. Clearing it makes
		// the new game fetch its own through 1035/1.
		ActivityDateManager.Instance.activityDates = null;
		return new TestGame(answers);
	}

	/// <summary>The HUD's activities button (79); targets: 1044/1, sevenDays: the 1040/1 list.</summary>
	static WindowActiving openActivities(TestGame game, string targets, string sevenDays = "short 0\n")
	{
		// Queued before the button is pressed, since the window asks for both lists as it opens.
		game.answer("reply 1040 1\n" + sevenDays + "reply 1044 1\n" + targets);
		// The HUD's button only works with activity dates present, so this waits for 1035/1 to be
		// asked and applied first.
		game.runUntil(() => asked(game, 1035, 1) && ActivityDateManager.Instance.getActivityDates() != null);
		// Code 79 must come from the lowperson button's own component, not a throwaway.
		ui().change(ui().lowpersonButton.GetComponent<NGUI_buttonBase>(), 79);
		WindowActiving w = TestGame.window<WindowActiving>("WindowActiving");
		// Opening asks for the activity list, the seven-day list and the growth targets. settle
		// then lets their replies be applied.
		game.runUntil(() => asked(game, 1031, 1) && asked(game, 1040, 1) && asked(game, 1044, 1));
		settle(game);
		return w;
	}

	/// <summary>
	/// A throwaway button carrying data, since these windows read what to act on from the source
	/// button's data.
	/// </summary>
	static NGUI_buttonBase holding(object data)
	{
		NGUI_buttonBase b = button("item");
		b.data = data;
		return b;
	}

	[Fact]
	public void activityListDetailAndPackClaim()
	{
		// ChargeOperatorActivity: packs (Starter Pack x1), conditions, host names, change conditions, pack states
		string detail = "bool true\n" + CHARGE_HEAD + "byte 1\nshort 201\nint 1\nbyte 1\nutf 100\nbyte 0\nbyte 1\nutf 100\nbyte 1\nbyte 0\nbyte 0\n";
		// The 1031/3 reply is empty; the test only checks that the claim is sent and the detail
		// asked for again.
		string answers = "reply 1031 1\nshort 1\n" + CHARGE_HEAD + "reply 1031 2\n" + detail + "reply 1031 3\n";
		using (TestGame game = activityGame(answers)) {
			game.toCity();
			WindowActiving w = openActivities(game, "short 0\n");
			ActiveContent row = w.activeParent.GetComponentsInChildren<ActiveContent>().Single();
			Assert.Equal("Recharge Feast", row.actName.text);
			Assert.Equal(Translator.trans("startactiving"), row.openLabel.text);

			// Code 4081 opens the activity whose data the source holds.
			w.change(holding(row.button.data), 4081);
			game.runUntil(() => w.singleActive.activeParent.GetComponentsInChildren<PacksMessage>().Length == 1);
			// Sub 2, then the activity sid 7 as a big-endian int.
			Assert.Equal(new byte[] { 2, 0, 0, 0, 7 }, request(game, 1031, 2).Body);
			Assert.Equal("Starter Pack", w.singleActive.activeParent.GetComponentInChildren<PacksMessage>().packName.text);
			Assert.Equal("Recharge 100 gold in total to win the packs", w.singleActive.changeLabel.text);

			// Code 4082 claims the pack at the index held as data, here 0.
			w.singleActive.change(holding(0), 4082);
			// The claim is followed by a second detail request, which reloads the packs.
			game.runUntil(() => game.server.Requests.Count(r => r.Port == 1031 && r.Sub == 2) == 2);
			// Sub 3, the activity sid as an int, then the pack index byte.
			Assert.Equal(new byte[] { 3, 0, 0, 0, 7, 0 }, request(game, 1031, 3).Body);
		}
	}

	[Fact]
	public void sevenDayEventOpensAndItsAwardIsClaimed()
	{
		// 1040/1: one seven-day event (SevenDayActivity sid 2, bytesViewRead); 1040/3: its detail with one
		// reward row for today (state 1, award index 0: icon, award, four conditions)
		const string EVENT = "short 2\nint 2\nutf Seven Days\nutf Log in for seven days\nint 0\nint 0\n";
		// After the header: one reward row in state 1, award index 0, icon, award text and four
		// condition strings. The 1040/2 reply is empty.
		string answers = "reply 1031 1\nshort 0\nreply 1040 3\n" + EVENT + "byte 1\nbyte 0\nbyte 1\nutf icon_1\nutf 100 gold\nbyte 4\nutf A\nutf B\nutf C\nutf D\nreply 1040 2\n";
		using (TestGame game = activityGame(answers)) {
			game.toCity();
			WindowActiving w = openActivities(game, "short 0\n", "short 1\n" + EVENT);
			// Code 4085 switches the window to the seven-day tab.
			w.change(w, 4085);
			Assert.True(w.sevenDayContent.activeSelf);
			ActiveContent row = w.sevenDayContent.GetComponentsInChildren<ActiveContent>().Single();
			Assert.Equal("Seven Days", row.actName.text);

			// Unlike the charge activity, the row's own button is the source here.
			w.change(row.button, 4081);
			game.runUntil(() => w.singleActive.activeSevenDayParent.GetComponentsInChildren<SevenDayMessage>().Length == 1);
			// Sub 3, then the event sid as a short.
			Assert.Equal(new byte[] { 3, 0, 2 }, request(game, 1040, 3).Body);
			SevenDayMessage award = w.singleActive.activeSevenDayParent.GetComponentInChildren<SevenDayMessage>();
			Assert.Equal("100 gold", award.awardLabel.text);
			// A row in state 1 shows its award button.
			Assert.True(award.awardButton.gameObject.activeSelf);
			// Code 4086 claims the award; the body names the event sid again.
			w.singleActive.change(award.awardButton, 4086);
			game.runUntil(() => asked(game, 1040, 2));
			Assert.Equal(new byte[] { 2, 0, 2 }, request(game, 1040, 2).Body);
		}
	}

	[Fact]
	public void growthTargetClaimOnlyWhenReached()
	{
		// target 3 (WindowActiving.TASKSIDS): state 2 = reached, not claimed
		string answers = "reply 1031 1\nshort 0\nreply 1044 2\n" + AWARD_1000;
		using (TestGame game = activityGame(answers)) {
			game.toCity();
			// Growth targets: one entry, sid 3, state 2, then an int.
			WindowActiving w = openActivities(game, "short 1\nshort 3\nbyte 2\nint 1\n");
			// Code 117 shows the target panel; code 118 with a task as data shows that target's
			// item.
			w.change(button("targetButton"), 117);
			Assert.True(w.target.activeSelf);
			Assert.Single(w.targetContent.GetComponentsInChildren<WindowTargetBox_1>());
			TargetTask task = Player.self.getManorBases().getTargetTask(3);
			w.change(holding(task), 118);
			Assert.True(w.targetItem.gameObject.activeSelf);
			int before = money();
			// Code 120 claims the target held as data; the body is sub 2 then the sid as a short.
			w.change(holding(task), 120);
			game.runUntil(() => tip() != null);
			Assert.Equal(new byte[] { 2, 0, 3 }, request(game, 1044, 2).Body);
			Assert.Equal(before + 1000, money());
			// After the claim, the target's state becomes STATE3.
			Assert.Equal(TargetTask.STATE3, task.getGetState());
			// A second claim on a STATE3 target sends nothing. Single checks that only one 1044/2
			// was sent.
			w.change(holding(task), 120);
			settle(game);
			Assert.Single(game.server.Requests, r => r.Port == 1044 && r.Sub == 2);
		}
	}

	// ---- dragon boss ----

	const string LEVEL = "# sex (1 male), ginger, level, exp, nobilityLevel, commanderLevel, renownExp, renownLevel\nbyte 1\nint 100\nbyte 1";
	/// <summary>
	/// Default fight block; boss() fills its empty activityFight string and the fightTime after it.
	/// </summary>
	const string FIGHT = "# shareGiftState, friendGiftState, shareCode, shareFriendNums, changeTime, activityFight, fightTime, state\nint 0\nint 0\nlong 0\nint 0\nint 0\nutf\nint 0";
	/// <summary>1035/1: one started boss event (ActivityDate sid 1, type BOSSTYPE).</summary>
	const string BOSS_EVENT = "reply 1035 1\nshort 1\nshort 1\nutf Dragon Raid\nutf Fight the dragon\nbool true\nint 0\nint 0\nutf boss_1\nbyte 1\n";

	/// <summary>
	/// Returns two load pairs: the level set to the given value, and the fight string and fight
	/// time. The tests use fight strings of NOW and three counters joined with ':'.
	/// </summary>
	static string[] boss(int level, string fights, int fightTime)
	{
		return new[] { LEVEL, LEVEL.Replace("byte 1\nint 100\nbyte 1", "byte 1\nint 100\nbyte " + level),
			FIGHT, FIGHT.Replace("utf\nint 0", "utf " + fights + "\nint " + fightTime) };
	}

	/// <summary>Opens the boss window the way the activity list does (7008 on the boss event's row).</summary>
	static WindowMagicDragon openBoss(TestGame game)
	{
		// The boss event has no dedicated button; it is the single row in the general tab of the
		// activity list.
		WindowActiving w = openActivities(game, "short 0\n");
		ActiveContent row = w.generalContent.GetComponentsInChildren<ActiveContent>().Single();
		Assert.Equal("Dragon Raid", row.actName.text);
		// Code 7008 with button1's data opens the boss. TestGame.window returns null when the
		// window did not open, as the refusal test relies on.
		w.change(holding(row.button1.data), 7008);
		return TestGame.window<WindowMagicDragon>("WindowMagicDragon");
	}

	[Fact]
	public void dragonBossEncourageAndPaidAttack()
	{
		// level 5 (WindowActiving.LIMITLEVEL), 0 of 3 encouragements today, attack cooling down
		string answers = TestGame.load(gold(500).Concat(boss(5, NOW + ":1:0:3", NOW + 600)).ToArray()) + BOSS_EVENT
			+ "reply 1031 1\nshort 0\nreply 1036 1\nbool true\nlong 1000\nlong 800\nint 0\nint 0\n"
			+ "reply 1036 2\nbool true\nutf " + NOW + ":1:1:3\nreply 1036 4\nbool true\n";
		using (TestGame game = activityGame(answers)) {
			game.toCity();
			WindowMagicDragon w = openBoss(game);
			Assert.NotNull(w);
			game.runUntil(() => asked(game, 1036, 1));
			// The boss window asks for the event's state on opening: sub 1, then the event sid as
			// a short.
			Assert.Equal(new byte[] { 1, 0, 1 }, request(game, 1036, 1).Body);
			settle(game);

			// Code 7001 is the free attack, refused with a tip while the fight time is ahead of
			// the clock.
			w.change(w, 7001);
			Assert.Equal(Translator.trans("windowMagicDragon_timeError0"), tip());

			// Code 7003 encourages for 10 gold, confirmed by alert: 500 becomes 490.
			w.change(w, 7003);
			Assert.Equal(Translator.trans("BuildUpError1_3", "10"), alert().message.text);
			yes();
			game.runUntil(() => Player.self.getGold() == 490);
			Assert.Equal(new byte[] { 2, 0, 1 }, request(game, 1036, 2).Body);
			Assert.Equal(Translator.trans("WindowMagicDragon_ensourage_suc"), tip());
			// The activity fight count for event 1 is read from the returned fight string.
			Assert.Equal(1, Player.self.getActivityFightNum(1));

			// Code 7002 pays to attack during the cooldown. The army window opens straight after
			// the confirm, while the gold charge of 10 (490 to 480) comes with the 1036/4 reply.
			w.change(w, 7002);
			yes();
			Assert.NotNull(WindowManager.getWindow("WindowArmy"));
			game.runUntil(() => Player.self.getGold() == 480);
			Assert.Equal(new byte[] { 4, 0, 1 }, request(game, 1036, 4).Body);
			// The paid attack clears the cooldown.
			Assert.Equal(0, Player.self.getFightTime());
		}
	}

	[Fact]
	public void dragonBossRefusals()
	{
		// level 1: below WindowActiving.LIMITLEVEL (5)
		using (TestGame game = activityGame(BOSS_EVENT + "reply 1031 1\nshort 0\n")) {
			game.toCity();
			Assert.Null(openBoss(game));
			// The tip names the level limit, 5.
			Assert.Equal(Translator.trans("WindowMagicDragon_error", "5"), tip());
		}
		// encouragements used up; then the server says the event is over
		string answers = TestGame.load(gold(5).Concat(boss(5, NOW + ":1:3:3", 0)).ToArray()) + BOSS_EVENT
			+ "reply 1031 1\nshort 0\nreply 1036 1\nbool true\nlong 1000\nlong 800\nint 0\nint 0\nreply 1036 1\nbool false\n";
		using (TestGame game = activityGame(answers)) {
			game.toCity();
			WindowMagicDragon w = openBoss(game);
			game.runUntil(() => asked(game, 1036, 1));
			settle(game);
			w.change(w, 7003);
			// Used-up encouragements are caught on the client, so no 1036/2 is sent.
			Assert.Equal(Translator.trans("WindowMagicDragon_ensourage_num"), tip());
			Assert.False(asked(game, 1036, 2));

			// ApplyData asks for the event state again. The false reply closes the window with the
			// "End" tip.
			w.ApplyData();
			game.runUntil(() => WindowManager.getWindow("WindowMagicDragon") == null);
			Assert.Equal(Translator.trans("WindowMagicDragon_End"), tip());
		}
	}

	// ---- arena ----

	const string ARENA = "# ushort 0 sids, ushort 0 soldier nums, ushort 0 fight infos\nint 0\nint 0\nint 0\nshort 5\nshort 0\nbool false\nint 0\nint 0";

	/// <summary>ArenaInfo: ranking, fights used today, challenge cooldown end, award ranking index.</summary>
	static string[] arena(int ranking, int fightsUsed = 0, int challengeEnd = 0, int awardIndex = 0)
	{
		// Keeps the header, then writes ranking, NOW, 0, fightsUsed, 0, false, challengeEnd and
		// awardIndex. It stops before the lists, which are left as they are.
		return new[] { ARENA, ARENA.Substring(0, ARENA.IndexOf("\nint 0")) + "\nint " + ranking + "\nint " + NOW + "\nint 0\nshort " + fightsUsed
			+ "\nshort 0\nbool false\nint " + challengeEnd + "\nint " + awardIndex };
	}

	/// <summary>Arenaer.bytesRead: pid, name, rank, sex, level, fight count.</summary>
	static string arenaer(long pid, string name, int rank)
	{
		// Sex 1, level 3 and fight count 1200 are fixed for every arenaer.
		return "long " + pid + "\nutf " + name + "\nint " + rank + "\nbyte 1\nbyte 3\nint 1200\n";
	}

	/// <summary>1041/1: the player (rank 5) and one rival (rank 4).</summary>
	static readonly string RIVALS = "reply 1041 1\nbool true\n" + arenaer(10001, "Tester", 5) + "utf 100 gold a day\nshort 1\nbool true\n" + arenaer(20002, "Rival", 4);

	/// <summary>Taps the city's arena building (sid 14); with a ranking, waits for the challenge tab's rival row.</summary>
	static WindowAthletics openArena(TestGame game, bool ranked = true)
	{
		// Taps the arena building with OnClick, the way the city does. Single fails unless exactly
		// one view holds building sid 14.
		WindowManager.getWindow("WindowBuilding").GetComponentsInChildren<BuildView>().Single(v => v.mode != null && v.mode.getSid() == 14).SendMessage("OnClick");
		WindowAthletics w = TestGame.window<WindowAthletics>("WindowAthletics");
		// A ranked player's window opens on the challenge tab and asks for rivals. RIVALS holds
		// one, so one row means the reply is in.
		if (ranked) game.runUntil(() => w.athleticsChallenge.parents.GetComponentsInChildren<ChallengeContent>().Length == 1);
		return w;
	}

	/// <summary>
	/// 1041/4 "appleychallbattlemsg" (AthleticsChallenge.cs:347): the cooldown end, then the battle as
	/// SceneBattle reads it (FightScene.bytesRead: type 1, seed, the two lines, attacker, defender, stars,
	/// winner, no angels; the drop flag when the player won).
	/// </summary>
	static string arenaFight(string winner)
	{
		// The cooldown end is NOW + 600, and the assertions check it afterwards.
		return "reply 1041 4\nint " + (NOW + 600) + "\nbyte 1\nint 1\n" + fighters("Militia", 1000) + fighters("Rival", 100)
			+ "utf Tester\nutf Rival\nbyte 3\nbyte 0\nutf " + winner + "\nbyte 0\nbyte 0\n" + (winner == "Tester" ? "bool false\n" : "");
	}

	/// <summary>FighterContainer.bytesRead: 6 slots, the first holding one squad (Fighter.bytesRead).</summary>
	static string fighters(string name, int life)
	{
		const long hundred = 4636737291354636288; // BitConverter.DoubleToInt64Bits(100.0)
		return "byte 6\nbyte 1\nutf " + name + "\nbyte 1\nutf Soldier\nlong " + life + "\nlong " + hundred
			+ "\nint 10\nint 5\nint 80\nint 5\nint 5\nint 5\nbyte 1\nbyte 1\nlong 0\nlong 0\nbool false\nlong 0\nbyte 0\nshort 1\nbyte 1\nbool false\n"
			+ "byte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0\n";
	}

	[Theory]
	// won: the win window's close; lost: the lost window's back (3000)
	[InlineData("Tester", "WindowBattleEnd_Win", (int)PlayEnum.CLOSE)]
	[InlineData("Rival", "WindowBattleEnd_Lost", 3000)]
	public void arenaChallengeARivalFightsAndReopensTheArena(string winner, string end, int close)
	{
		// Ranking 5 with one of five fights used, and 500 gold.
		string answers = TestGame.load(gold(500).Concat(arena(5, 1)).ToArray()) + RIVALS + arenaFight(winner);
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowAthletics w = openArena(game);
			AthleticsChallenge c = w.athleticsChallenge;
			// Five allowed minus one used: 4 challenges left.
			Assert.Equal(Translator.trans("challenge_num") + "4", c.challengeNumsLabel.text);
			ChallengeContent row = c.parents.GetComponentInChildren<ChallengeContent>();
			Assert.Equal(Translator.trans("WindowRankrank") + ": 4", row.rankLabel.text);
			Assert.Equal("    100 gold a day", c.awardShowLabel.text);

			// Code 10014 on a rival row challenges that rival.
			c.change(row.button, 10014);
			game.runUntil(() => WindowManager.getWindow(end) != null);
			// Sub 4, then the rival's rank 4 as an int, then the rival's pid 20002 as a long, all
			// big-endian.
			Assert.Equal(new byte[] { 4, 0, 0, 0, 4, 0, 0, 0, 0, 0, 0, 0x4E, 0x22 }, request(game, 1041, 4).Body);
			Assert.Equal(NOW + 600, Player.self.getManorBases().getArenaInfo().getChallengeEndTime());
			// The fight count is 3, one below the 4 the label showed before the fight.
			Assert.Equal(3, Player.self.getManorBases().getArenaInfo().getFightCount(0));
			Assert.NotNull(WindowManager.getWindow("WindowBattle"));

			NGUI_windowBase result = WindowManager.getWindow(end);
			// Closing the result leaves the battle scene.
			result.change(result, close);
			// back in the city, the arena reopens on its challenge tab and asks for the rivals again
			game.runUntil(() => SceneManager.instance.compareScene("SceneCity") && WindowManager.getWindow("WindowAthletics") != null);
			w = TestGame.window<WindowAthletics>("WindowAthletics");
			// The first child object is the challenge tab. It must be the one shown when the arena
			// reopens.
			Assert.True(w.childsObjs[0].activeSelf);
			game.runUntil(() => w.athleticsChallenge.parents.GetComponentsInChildren<ChallengeContent>().Length == 1);
		}
	}

	[Fact]
	public void arenaChallengeRefusals()
	{
		// no ranking yet: challenge tab closed
		using (TestGame game = new TestGame()) {
			game.toCity();
			WindowAthletics w = openArena(game, false);
			// Code 10009 asks for the challenge tab, which is refused without a ranking.
			w.change(w, 10009);
			Assert.Equal(Translator.trans("WindowArena_False_changeWindow"), tip());
		}
		// all 5 challenges used
		using (TestGame game = new TestGame(TestGame.load(arena(5, 5)) + RIVALS)) {
			game.toCity();
			AthleticsChallenge c = openArena(game).athleticsChallenge;
			c.change(c.parents.GetComponentInChildren<ChallengeContent>().button, 10014);
			Assert.Equal(Translator.trans("chllenge_error0"), tip());
		}
		// cooling down for 125 s (3 gold to skip) with 2 gold
		using (TestGame game = new TestGame(TestGame.load(gold(2).Concat(arena(5, 0, NOW + 125)).ToArray()) + RIVALS)) {
			game.toCity();
			AthleticsChallenge c = openArena(game).athleticsChallenge;
			c.change(c.parents.GetComponentInChildren<ChallengeContent>().button, 10014);
			// The first alert offers to skip the cooldown for the 3 gold it names.
			Assert.Equal(Translator.trans("chllenge_chear_time", "3"), alert().message.text);
			yes();
			// Confirming with 2 gold raises the shortfall alert for the 1 gold missing; confirming
			// that opens recharge.
			Assert.Equal(Translator.trans("needgoldmovehouse", "1"), alert().message.text);
			yes();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			settle(game);
			// Only the rival list (sub 1) was asked; no skip or challenge was sent.
			Assert.False(game.server.Requests.Any(r => r.Port == 1041 && r.Sub != 1));
		}
	}

	[Fact]
	public void arenaDefenceLineUpSave()
	{
		// no ranking: the window opens on the defence tab; saved line-up 10 Militia (sid 1)
		string answers = TestGame.load(ARENA + "\nshort 0\nshort 0\nshort 0", "int 0\nint 0\nint 0\nshort 5\nshort 0\nbool false\nint 0\nint 0\nshort 1\nshort 1\nshort 1\nshort 10\nshort 0")
			+ "reply 1041 2\nbool true\nreply 1041 2\nbool false\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowAthletics w = openArena(game, false);
			AthleticsManoeuvering m = w.athleticsManoe;
			// With no ranking, the window opens on its third child, the defence tab.
			Assert.True(w.childsObjs[2].activeSelf);
			Assert.Equal("10", m.armyBoxs[0].num.text);
			// Code 4088 saves the line-up shown.
			m.change(button("save"), 4088);
			game.runUntil(() => tip() != null);
			// Sub 2, then shorts: the sid count 1, sid 1, the count list length 1, and 10
			// soldiers.
			Assert.Equal(new byte[] { 2, 0, 1, 0, 1, 0, 1, 0, 10 }, request(game, 1041, 2).Body);
			Assert.Equal(Translator.trans("WindowArena_TrueOK"), tip());
			m.change(button("save"), 4088);
			// The refused save shows its own tip. Waiting on that exact text skips past the
			// earlier success tip.
			game.runUntil(() => tip() == Translator.trans("WindowArena_FalseOK"));
		}
	}

	[Fact]
	public void arenaRankingAndRankReward()
	{
		// Award ranking index 3, so the rank reward can be claimed.
		string answers = TestGame.load(arena(5, 0, 0, 3)) + RIVALS
			+ "reply 1041 9\nutf Tester\nshort 3\nshort 5\nint 1200\nshort 1\nutf Rival\nshort 4\nshort 4\nint 1500\n"
			+ "reply 1041 6\nbool true\n" + AWARD_1000;
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowAthletics w = openArena(game);
			// Code 10010 switches to the ranking tab, which asks for 1041/9.
			w.change(w, 10010);
			game.runUntil(() => w.athleticsRank.parents.GetComponentsInChildren<RankCell>().Length == 2);
			// Cells are compared by name after sorting, so the test does not depend on child
			// order.
			Assert.Equal(new[] { "00000", "00004" }, w.athleticsRank.parents.GetComponentsInChildren<RankCell>().Select(c => c.name).OrderBy(n => n));

			int before = money();
			// Code 10015 on the challenge panel claims the rank reward.
			w.athleticsChallenge.change(button("get"), 10015);
			game.runUntil(() => money() == before + 1000);
			// Sub 6, then the award ranking index 3 as an int.
			Assert.Equal(new byte[] { 6, 0, 0, 0, 3 }, request(game, 1041, 6).Body);
			Assert.True(Player.self.getManorBases().getArenaInfo().getIsGetAward());
			Assert.Contains("1000", tip());
		}
	}

	[Fact]
	public void arenaRecordsReadReplayDeleteAndClear()
	{
		// one unread fight record (log id 77)
		string record = "short 1\nutf Rival\nutf\nbyte 1\nlong 77\nint " + NOW + "\nbyte 0\nutf Arena\nutf Rival attacked you\nshort 0\nint 0\nint 0\nint 0\nint 0\nbyte 0\nbyte 0";
		string[] arenaSwap = arena(5);
		// The record is appended after two empty counted lists, following the three-list layout of
		// ARENA's header.
		string answers = TestGame.load(arenaSwap[0] + "\nshort 0\nshort 0\nshort 0", arenaSwap[1] + "\nshort 0\nshort 0\n" + record)
			+ RIVALS + "reply 1041 5\nreply 1023 1\nbool false\nreply 1041 7\nreply 1041 8\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowAthletics w = openArena(game);
			// Code 10011 opens the records tab.
			w.athleticsChallenge.change(button("records"), 10011);
			AthleticsRecords r = w.athleticsRecord;
			WindowMailBox box = r.parents.GetComponentsInChildren<WindowMailBox>().Single();
			Assert.Equal("Rival attacked you", box.mailTitle.text);
			Assert.Equal("1", r.labelNewLogMailNum.text);

			// Opening a record marks it read, so the unread count drops from 1 to 0 before the
			// server answers.
			box.SendMessage("OnClick");
			WindowAthletics_SeeFight see = WindowManager.getWindow("WindowAthletic_SeeFight") as WindowAthletics_SeeFight;
			Assert.NotNull(see);
			Assert.Equal("0", r.labelNewLogMailNum.text);
			game.runUntil(() => asked(game, 1041, 5));
			// Sub 5, then the record's index 0 as a short.
			Assert.Equal(new byte[] { 5, 0, 0 }, request(game, 1041, 5).Body);

			// Code 36 replays the fight: request 1023/1 carries sub 1 and the log id 77 as a long.
			// The false reply gives the "invaild fight id" tip.
			see.change(see, 36);
			game.runUntil(() => tip() == Translator.trans("invaild fight id"));
			Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 77 }, request(game, 1023, 1).Body);

			// Code 30 deletes the record: 1041/7 with index 0. The record window closes and the
			// arena's fight list empties.
			see.change(see, 30);
			game.runUntil(() => WindowManager.getWindow("WindowAthletic_SeeFight") == null);
			Assert.Equal(new byte[] { 7, 0, 0 }, request(game, 1041, 7).Body);
			Assert.Empty(Player.self.getManorBases().getArenaInfo().getArenaFightInfo());
			Assert.Equal(Translator.trans("Mail_DelOk"), tip());

			// Code 28 clears all records; the tip shows at once and the request follows.
			r.change(button("clear"), 28);
			Assert.Equal(Translator.trans("windowMail_Clear_1"), tip());
			game.runUntil(() => asked(game, 1041, 8));
		}
	}

	[Fact]
	public void arenaPaysToSkipTheCooldownAndFights()
	{
		// cooling down for 125 s: 3 gold to skip
		string answers = TestGame.load(gold(500).Concat(arena(5, 0, NOW + 125)).ToArray()) + RIVALS + "reply 1041 11\nint " + (NOW + 600) + "\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			AthleticsChallenge c = openArena(game).athleticsChallenge;
			c.change(c.parents.GetComponentInChildren<ChallengeContent>().button, 10014);
			Assert.Equal(Translator.trans("chllenge_chear_time", "3"), alert().message.text);
			yes();
			// Skipping costs the 3 gold shown: 500 becomes 497.
			game.runUntil(() => Player.self.getGold() == 497);
			// Same head as a challenge (sub, rank 4, pid 20002), then the gold paid, 3, as a
			// short.
			Assert.Equal(new byte[] { 11, 0, 0, 0, 4, 0, 0, 0, 0, 0, 0, 0x4E, 0x22, 0, 3 }, request(game, 1041, 11).Body);
			Assert.Equal(NOW + 600, Player.self.getManorBases().getArenaInfo().getChallengeEndTime());
		}
	}

	[Fact]
	public void dailyTaskRefusedShowsTheErrorAndReloads()
	{
		// No load pairs, so gold and tasks take their defaults. Accepting task 1 gets an error
		// reply.
		string answers = "reply 1007 1\n" + dailies(1, false, false, 0) + "reply 1007 3\nerror 9 no such task\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openDaily(game);
			press(w, daily(w, 1), 64);
			// The error shows an alert and makes the client ask for the list again. Two 1007/1
			// requests mark that reload.
			game.runUntil(() => alert() != null && game.server.Requests.Count(r => r.Port == 1007 && r.Sub == 1) == 2);
			Assert.Equal("no such task", alert().message.text);
			// The task stays unaccepted, since the refusal changed nothing on the client.
			Assert.False(Player.self.getManorBases().getDailyTaskContainer().getDailyTask(1).getIsAccept());
		}
	}
}
