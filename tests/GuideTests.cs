// The beginner guide and the function guides, driven from the start as a new role and as a
// role that reaches a guide's level.
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideTests
{
	const string TAVERN = "# slot 6: Tavern (sid 7, level 0)\nbool true\nshort 7\nbyte ";
	const string BARRACKS = "# slot 1: Barracks (sid 2, level 1)\nbool true\nshort 2\nbyte ";
	const string STATE = "changeTime, activityFight, fightTime, state\nint 0\nint 0\nlong 0\nint 0\nint 0\nutf\nint 0\nint ";
	const string LEVEL = "# sex (1 male), ginger, level, exp, nobilityLevel, commanderLevel, renownExp, renownLevel\nbyte 1\nint 100\nbyte ";

	static RunFunctionGuide functionGuide()
	{
		return GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
	}

	static WindowBeginnerGuide guideWindow()
	{
		return TestGame.window<WindowBeginnerGuide>("WindowBeginnerGuide");
	}

	static string message()
	{
		return guideWindow().messageLabel.text;
	}

	/// <summary>A building (sid, type, slot) built at once: 1002/2 gives the build queue with its construction
	/// ending now (the book's clock), 1009/6 the flushed queue: no building raised, this one built, no task.</summary>
	static string built(int sid, int type, int index)
	{
		string where = "short " + sid + "\nbyte " + type + "\nbyte " + index + "\n";
		return "reply 1002 2\nbyte 0\nbyte 0\nbyte 1\nbyte 2\nint " + (500 + sid) + "\n" + where + "int 1765000000\nbyte 0\n"
			+ "reply 1009 6\nbyte 0\nbyte 1\n" + where + "byte 0\nbyte 0\nbyte 0\nbyte 0\n";
	}

	static ButtonBase tab(Component window, string name)
	{
		return window.GetComponentsInChildren<ButtonBase>(true).Single(b => b.name == name);
	}

	static void tapBuilding(int sid)
	{
		BuildView view = WindowManager.getWindow("WindowBuilding").GetComponentsInChildren<BuildView>(true).First(v => v.mode != null && v.mode.getSid() == sid);
		BuildView.effectiveClick = true;
		view.SendMessage("OnClick");
	}

	/// <summary>After `seconds` of frames the guide shows the prompt of `step`.</summary>
	static void shows(TestGame game, int step, float seconds = 0.5f)
	{
		game.run(seconds);
		Assert.Equal(Translator.trans("Guide_prompts_" + step, "Tester"), message());
	}

	static void alertOk()
	{
		TestGame.window<Alert>("Alert").change(null, (int)ButtonCommand.CMD_ALERT_OK);
	}

	/// <summary>
	/// A new role whose login holds no barracks (LoginManager.afterSyncTimeHandler starts the guide) walks
	/// the beginner guide through each step's own buttons, from the city's empty barracks slot to the close.
	/// </summary>
	[Fact]
	public void aNewRoleWithoutBarracksWalksTheBeginnerGuide()
	{
		string login = TestGame.load(BARRACKS + "1\nbyte 0\nbyte 0\nbyte 0\nbyte 0", "bool false",
			"# slot 8: Barracks (sid 2, level 0)\nbool true\nshort 2\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0", "bool false",
			"# bytesReadTask (ManorBases.cs:2991): ushort 0\nshort 0", "short 1\nshort 1\nbool false");
		string replies = built(2, 1, 1) + built(8, 2, 1) + built(9, 2, 2) + built(10, 2, 3)
			// 4 militia recruited at once (1009/1), then flushed into the first soldier slot (1009/7)
			+ "reply 1009 1\nbyte 0\nbyte 0\nbyte 0\nbyte 1\nbyte 3\nint 502\nshort 2\nbyte 1\nbyte 1\nint 1765000000\nshort 1\nint 4\nbyte 0\n"
			+ "reply 1009 7\nbyte 16\nbyte 1\nshort 1\nint 4\nbyte 0\n" + string.Concat(Enumerable.Repeat("byte 0\n", 19))
			+ WorldTests.missionFight("Tester", 3) + "reply 1010 2\nbool true\n"
			// the hall's upgrade queued (1002/4), the daily tasks (1007/1), the resource items' prices (1015/3)
			+ "reply 1002 4\nbyte 0\nbyte 0\nbyte 1\nbyte 1\nint 601\nshort 1\nbyte 1\nbyte 0\nint 1765000600\nbyte 0\n"
			+ "reply 1007 1\nshort 0\nreply 1015 3\nint 10\n";
		using (TestGame game = new TestGame(login + replies)) {
			game.toCity();
			shows(game, 0);
			// the empty slot 1 shows a level-0 barracks; building it
			BuildView slot1 = BuildManager.instance.getAllBuildViewVO()[1].view;
			Assert.Equal("Barracks 0", slot1.title.text + " " + slot1.mode.getLevel());
			slot1.SendMessage("OnClick");
			shows(game, 1);
			WindowBarracks1 barracks = TestGame.window<WindowBarracks1>("WindowBarracks1");
			barracks.change(barracks.buttonAdd, (int)ButtonCommand.CMD_BUILD_ADD);
			shows(game, 2);
			Assert.Equal(new byte[] { 2, 0, 2, 1 }, game.server.Requests.First(r => r.Port == 1002 && r.Sub == 2).Body);
			game.runUntil(() => Player.self.getManorBases().getFunctionBuildNums(2) == 1);
			tapBuilding(2);
			shows(game, 3);
			// recruiting: the recruit tab (blank prefab groups start active: the first tab first), a soldier's
			// box (OnSubItemPop, what its row's click calls), 4 soldiers, recruit, the queue tab
			barracks = TestGame.window<WindowBarracks1>("WindowBarracks1");
			barracks.change(tab(barracks, "buildButton1"), 14);
			barracks.change(tab(barracks, "buildButton2"), 14);
			shows(game, 4);
			barracks.OnSubItemPop(Soldier.factory.newSample(1) as Soldier);
			shows(game, 5);
			WindowBarracks1_box box = barracks.dialogHook.GetComponentInChildren<WindowBarracks1_box>();
			for (int i = 0; i < 4; i++) box.addButtonLis.SendMessage("OnClick");
			shows(game, 6);
			barracks.change(box.devButtonBase, (int)ButtonCommand.CMD_BUILD_Science_YANJIU);
			game.runUntil(() => message() == Translator.trans("Guide_prompts_7", "Tester"));
			barracks.change(tab(barracks, "buildButton3"), 14);
			shows(game, 8, 5);
			barracks.guideCloseButton.SendMessage("OnClick");
			shows(game, 9);
			// the first campaign stage, fought with the recruits and won
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(ui.missionGuideTarget.GetComponent<NGUI_buttonBase>(), 71);
			shows(game, 10);
			WindowMission mission = TestGame.window<WindowMission>("WindowMission");
			mission.change(mission.content.transform.GetChild(0).GetComponent<NGUI_buttonBase>(), 101);
			shows(game, 11);
			WindowSubTask sub = TestGame.window<WindowSubTask>("WindowSubTask");
			sub.change(sub.container.transform.GetChild(0).GetComponent<IconSubTask>(), 13);
			shows(game, 12);
			WindowMissionInfo info = TestGame.window<WindowMissionInfo>("WindowMissionInfo");
			info.change(info, 3026);
			shows(game, 13);
			windowReadyFight army = TestGame.window<windowReadyFight>("WindowArmy");
			army.change(army, 3027);
			shows(game, 14);
			army.change(army, 23);
			game.runUntil(() => WindowManager.getWindow("WindowBattleEnd_Win") != null, 60);
			shows(game, 15);
			NGUI_windowBase win = WindowManager.getWindow("WindowBattleEnd_Win");
			win.change(win, (int)PlayEnum.CLOSE);
			game.runUntil(() => guideWindow() != null && message() == Translator.trans("Guide_prompts_16", "Tester"));
			TestGame.window<WindowSubTask>("WindowSubTask").guideCloseTarget.SendMessage("OnClick");
			shows(game, 17);
			TestGame.window<WindowMission>("WindowMission").guideCloseTarget.SendMessage("OnClick");
			shows(game, 18);
			// in the manor: a farm, a sawmill and a leather works on the empty slots 1-3
			ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(null, 68);
			game.runUntil(() => WindowManager.getWindow("WindowManor") != null);
			shows(game, 19);
			int[] kinds = { 48, 49, 51 };
			for (int i = 0; i < 3; i++) {
				BuildManager.instance.getAllBuildViewVO()[13 + i].view.SendMessage("OnClick");
				shows(game, 20 + 3 * i);
				WindowBuildCreate create = TestGame.window<WindowBuildCreate>("WindowBuildCreate");
				create.change(null, kinds[i]);
				shows(game, 21 + 3 * i);
				create.change(null, (int)ButtonCommand.CMD_BUILD_ADD);
				shows(game, 22 + 3 * i);
				game.runUntil(() => Player.self.getManorBases().getResourceVariableBuild(1 + i) != null);
			}
			// the profile: the captain's seal bought with gold, the skill tab, a skill that level 1 cannot learn
			// (the captain's dialog state is a static that an earlier test may have left, as in HeroTests)
			CaptainItem.nowState = CaptainItem.STATE0;
			ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(ui.playGuideTarget.GetComponent<NGUI_buttonBase>(), 3002);
			shows(game, 29);
			WindowPlayer player = TestGame.window<WindowPlayer>("WindowPlayer");
			player.change(player.captainItem.guideTarget.GetComponent<NGUI_buttonBase>(), 3007);
			shows(game, 30);
			alertOk();
			shows(game, 31);
			alertOk();
			game.runUntil(() => Player.self.getCommandLevel() == 1);
			player.change(player.buttons[1], 14);
			shows(game, 32);
			player.change(player.panelSkill.grid.GetComponentsInChildren<SkillItem>(true)[0].button, 3016);
			shows(game, 33);
			player.panelSkill.skillMore.upButton.SendMessage("OnClick");
			shows(game, 34);
			Assert.Equal(Translator.trans("skill up error6"), TestGame.window<Alert>("Alert").message.text);
			alertOk();
			player.guideCloseTarget.SendMessage("OnClick");
			shows(game, 35);
			// back in the city: the hall's upgrade, the tasks, the resources
			ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(null, 70);
			game.runUntil(() => WindowManager.getWindow("WindowBuilding") != null);
			shows(game, 36);
			tapBuilding(1);
			shows(game, 37);
			WindowOffice office = TestGame.window<WindowOffice>("WindowOffice");
			office.change(null, (int)ButtonCommand.CMD_BUILD_UPLEVEL);
			shows(game, 38);
			office.guideCloseTarge.SendMessage("OnClick");
			shows(game, 39);
			ui.change(ui.taskGuideTarget.GetComponent<NGUI_buttonBase>(), 59);
			shows(game, 40);
			WindowTask task = TestGame.window<WindowTask>("WindowTask");
			task.change(task.GetComponentsInChildren<DisItem>().Single().help_button, 10);
			shows(game, 41, 3);
			task.guideCloseObject.SendMessage("OnClick");
			shows(game, 42);
			ui.change(ui.resourceGuideTarget.GetComponent<NGUI_buttonBase>(), 3017);
			shows(game, 43);
			WindowResourceList list = TestGame.window<WindowResourceList>("WindowResourceList");
			list.change(list.panel.grid.GetComponentsInChildren<GridResource>(true)[0].buttonBase, 3016);
			shows(game, 44);
			shows(game, 45, 4);
			WindowBeginnerGuide guide = guideWindow();
			Assert.True(guide.closeButton.activeSelf);
			Assert.False(WindowBeginnerGuide.isStartGride);
			guide.change(guide.closeButton, 43);
			game.run(0.5f);
			Assert.Null(guideWindow());
		}
	}

	/// <summary>The tavern guide at level 15: the tavern, its dice page by its tab, the roll, the take, the close;
	/// the army from the HUD then ends it and the angel guide follows.</summary>
	[Fact]
	public void theTavernGuideLeadsThroughTheDiceToTheAngelGuide()
	{
		using (TestGame game = new TestGame(TestGame.load(LEVEL + "1\n", LEVEL + "15\n", TAVERN + "0", TAVERN + "1") + "reply 1019 1\nbyte 3\nbyte 1\nbyte 3\nbyte 5\nbyte 1\nshort 2\nreply 1019 2\n")) {
			game.toCity();
			game.runUntil(() => guideWindow() != null && message() == Translator.trans("Tavern_guide_0"));
			Assert.True(functionGuide().IsTavernGuide);
			tapBuilding(7);
			WindowTavern tavern = TestGame.window<WindowTavern>("WindowTavern");
			game.run(0.5f);
			Assert.Equal(Translator.trans("Tavern_guide_1"), message());
			tavern.centerTap.SendMessage("OnClick");
			game.run(0.1f);
			Assert.True(tavern.centerGroup.gameObject.activeSelf);
			Assert.Equal(Translator.trans("Tavern_guide_2"), message());
			tavern.change(tavern, 2003);
			alertOk();
			game.runUntil(() => TestGame.window<Windowtavern_win>("Windowtavern_win") != null);
			Assert.Equal(Translator.trans("Tavern_guide_3"), message());
			Windowtavern_win win = TestGame.window<Windowtavern_win>("Windowtavern_win");
			win.change(win, 2000);
			game.runUntil(() => TestGame.window<Windowtavern_win>("Windowtavern_win") == null);
			Assert.Equal(Translator.trans("Tavern_guide_4"), message());
			tavern.change(tavern, 12);
			game.run(0.1f);
			Assert.Equal(Translator.trans("Tavern_guide_5"), message());
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			ui.change(ui, 3021);
			game.run(0.1f);
			Assert.False(functionGuide().IsTavernGuide);
			Assert.True(functionGuide().IsAngleGuide);
			Assert.Equal(Translator.trans("Angle_guide_0"), message());
		}
	}

	[Fact]
	public void aRoleWithTheAngelBitSetSeesNoTavernGuide()
	{
		using (TestGame game = new TestGame(TestGame.load(LEVEL + "1\n", LEVEL + "15\n", STATE + "0", STATE + "1"))) {
			game.toCity();
			game.run(1);
			Assert.False(functionGuide().IsTavernGuide);
			Assert.Null(guideWindow());
		}
	}
}
