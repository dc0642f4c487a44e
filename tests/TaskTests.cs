// Jobs J59-J73: tasks, daily tasks, sign-in, login rewards, activities, growth targets, dragon boss,
// arena and prisoner camp, driven through the game's own windows against the stand-in server.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class TaskTests
{
	// ---- shared steps ----

	/// <summary>The default book's 212 "load" reply with some of its lines swapped (pairs old, new).</summary>
	static string load(params string[] swaps)
	{
		string book = TestGame.DefaultBook.Replace("\r\n", "\n");
		int start = book.IndexOf("reply 212 *");
		string block = book.Substring(start, book.IndexOf("\n# 6 \"timeFix\"") - start);
		for (int i = 0; i < swaps.Length; i += 2) {
			Assert.Contains(swaps[i], block);
			int at = block.IndexOf(swaps[i]);
			block = block.Substring(0, at) + swaps[i + 1] + block.Substring(at + swaps[i].Length);
		}
		return block + "\n";
	}

	const string GOLD = "# dailyTaskCount, dailyTaskTime, gold, systemGold, getNobilityLevelRenownTime, getRenownLevelRenownTime, mailTime\nbyte 0\nint 0\nint 500";
	const string TASKS = "# bytesReadTask (ManorBases.cs:2991): ushort 0\nshort 0";
	const string DAILY = "# bytesReadDailyTaskContainer -> DailyTaskContainer.bytesReadDailyTask (DailyTaskContainer.cs:71): ushort 0\nshort 0";
	/// <summary>The server's clock (default book 6 "timeFix") in seconds: a daily-task time of the same day.</summary>
	const int NOW = 1765000000;

	static string[] gold(int gold, int dailyTaskCount = 0, int dailyTaskTime = 0)
	{
		return new[] { GOLD, "byte " + dailyTaskCount + "\nint " + dailyTaskTime + "\nint " + gold };
	}

	static NGUI_buttonBase button(string name)
	{
		return new GameObject(name).AddComponent<NGUI_buttonBase>();
	}

	static WindowUI ui()
	{
		return TestGame.window<WindowUI>("WindowUI");
	}

	static Alert alert()
	{
		return WindowManager.getWindow("Alert") as Alert;
	}

	static void yes()
	{
		Alert a = alert();
		a.change(a, (int)ButtonCommand.CMD_ALERT_OK);
	}

	static string tip()
	{
		Tips t = WindowManager.getWindow("WindowTips") as Tips;
		return t == null ? null : t.msgLabel.text;
	}

	static bool asked(TestGame game, int port, int sub)
	{
		return game.server.Requests.Any(r => r.Port == port && r.Sub == sub);
	}

	static Request request(TestGame game, int port, int sub)
	{
		return game.server.Requests.Last(r => r.Port == port && r.Sub == sub);
	}

	static int money()
	{
		return Player.self.getManorBases().getMoney();
	}

	// ---- J59-J61 tasks ----

	/// <summary>Daily task rows: sid, accepted, finished, progress.</summary>
	static string dailies(params object[] rows)
	{
		string s = "short " + rows.Length / 4 + "\n";
		for (int i = 0; i < rows.Length; i += 4)
			s += "short " + rows[i] + "\nbool " + rows[i + 1].ToString().ToLower() + "\nbool " + rows[i + 2].ToString().ToLower() + "\nshort " + rows[i + 3] + "\n";
		return s;
	}

	static WindowTask openTask(TestGame game)
	{
		ui().change(ui(), 59);
		WindowTask w = TestGame.window<WindowTask>("WindowTask");
		game.runUntil(() => w.tab2Content.dts != null);
		return w;
	}

	static string dailyButton(WindowTask w, int sid)
	{
		return Array.FindIndex(w.tab2Content.dts, d => ((DailyTask)d).getSid() == sid).ToString();
	}

	[Fact]
	public void mainTaskClaimGivesTheAward()
	{
		string answers = load(TASKS, "short 1\nshort 1\nbool true") + "reply 1007 1\nshort 0\n"
			+ "reply 1005 1\nshort 1\nint 1\nint 1000\nshort 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			int before = money();
			w.change(button("0_0_0_1"), 10);
			game.runUntil(() => tip() != null);
			Assert.Equal(new byte[] { 1, 0, 1 }, request(game, 1005, 1).Body);
			Assert.Contains("1000", tip());
			Assert.Equal(before + 1000, money());
			Assert.Null(Player.self.getManorBases().getTask(1));
		}
	}

	[Fact]
	public void mainTaskClaimRefusedShowsTheErrorAndReloadsTasks()
	{
		string answers = load(TASKS, "short 1\nshort 1\nbool true") + "reply 1007 1\nshort 0\n"
			+ "reply 1005 1\nerror 7 task not finished\nreply 1005 2\nshort 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			w.change(button("0_0_0_1"), 10);
			game.runUntil(() => alert() != null && asked(game, 1005, 2));
			Assert.Equal("task not finished", alert().message.text);
			game.runUntil(() => Player.self.getManorBases().getTask(1) == null);
		}
	}

	[Fact]
	public void dailyTasksClaimAcceptAndGiveUp()
	{
		// task 2 accepted and finished, task 1 open
		string answers = load(gold(500)) + "reply 1007 1\n" + dailies(1, false, false, 0, 2, true, true, 1)
			+ "reply 1007 5\nshort 1\nint 1\nint 1000\n" + dailies(1, false, false, 0, 2, false, false, 0)
			+ "reply 1007 3\nbool true\nreply 1007 4\nbool true\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			int before = money();
			w.change(button(dailyButton(w, 2)), 64);
			game.runUntil(() => tip() != null);
			Assert.Equal(new byte[] { 5, 0, 2 }, request(game, 1007, 5).Body);
			Assert.Equal(before + 1000, money());
			Assert.Equal(500, Player.self.getGold());
			Assert.Equal(1, Player.self.getDailyTaskCount());

			w.change(button(dailyButton(w, 1)), 64);
			game.runUntil(() => w.tab2Content.discardButton.activeSelf);
			Assert.Equal(new byte[] { 3, 0, 1 }, request(game, 1007, 3).Body);
			Assert.True(Player.self.getManorBases().getDailyTaskContainer().getDailyTask(1).getIsAccept());

			w.change(button("Discard Button"), 67);
			game.runUntil(() => !w.tab2Content.discardButton.activeSelf);
			Assert.Equal(new byte[] { 4, 0, 1 }, request(game, 1007, 4).Body);
			Assert.False(Player.self.getManorBases().getDailyTaskContainer().getDailyTask(1).getIsAccept());
			// nothing selected: giving up sends nothing
			w.change(button("Discard Button"), 67);
			game.run(0.5f);
			Assert.Equal(1, game.server.Requests.Count(r => r.Port == 1007 && r.Sub == 4));
		}
	}

	[Fact]
	public void dailyTasksPaidRefreshFinishAndReset()
	{
		// task 1 accepted, not finished (star level 1: GOLD_CONSUME6[1] = 20)
		string list = dailies(1, true, false, 1, 2, false, false, 0);
		string answers = load(gold(500)) + "reply 1007 1\n" + list + "reply 1007 2\nbool true\n" + list
			+ "reply 1007 6\nshort 1\nint 1\nint 1000\n" + dailies(1, false, false, 0, 2, false, false, 0) + "reply 1007 7\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			w.change(button("Refreah Button"), 67);
			yes();
			game.runUntil(() => Player.self.getGold() == 490);
			Assert.Equal(new byte[] { 2 }, request(game, 1007, 2).Body);

			w.change(button(dailyButton(w, 1)), 64);
			yes();
			game.runUntil(() => Player.self.getGold() == 470);
			Assert.Equal(new byte[] { 6, 0, 1 }, request(game, 1007, 6).Body);
			Assert.Contains("1000", tip());

			w.change(w, 66);
			Assert.Equal("Window Resource List 6: 10", alert().message.text);
			yes();
			game.runUntil(() => Player.self.getGold() == 460);
			Assert.Equal(new byte[] { 7 }, request(game, 1007, 7).Body);
			Assert.Equal(1, Player.self.getResetDailyTaskNum());
			Assert.Equal(0, Player.self.getDailyTaskCount());
		}
	}

	[Fact]
	public void dailyTaskGoldShortfallsAndResetLimit()
	{
		const string RESETS = "# resetDailyTaskNum, dailyGiftTime, chouJiangCount, chouJiangTime, moveBasesNum, chouJiangCount10\nshort 0";
		string answers = load(gold(5, 5, NOW)) + "reply 1007 1\n" + dailies(1, true, false, 1);
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			w.change(button("Refreah Button"), 67);
			yes();
			Assert.Equal("You need 5 more gold.", alert().message.text);
			w.change(button(dailyButton(w, 1)), 64);
			yes();
			Assert.Equal("You need 15 more gold.", alert().message.text);
			w.change(w, 66);
			Assert.Equal("You need 5 more gold.", alert().message.text);
			yes();
			Assert.NotNull(WindowManager.getWindow("WindowRecharge"));
			game.run(0.5f);
			Assert.False(game.server.Requests.Any(r => r.Port == 1007 && r.Sub != 1));
		}
		answers = load(gold(500, 5, NOW).Concat(new[] { RESETS, RESETS.Replace("short 0", "short 4") }).ToArray()) + "reply 1007 1\n" + dailies(1, false, false, 0);
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowTask w = openTask(game);
			w.change(w, 66);
			yes();
			Assert.Equal("Window Task Msg 3", tip());
			game.run(0.5f);
			Assert.False(asked(game, 1007, 7));
		}
	}
}
