// The beginner guide and the function guides (J90), driven from the start as a new role and as a
// role that reaches a guide's level.
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideTests
{
	const string TAVERN = "# slot 6: Tavern (sid 7, level 0)\nbool true\nshort 7\nbyte ";
	const string BARRACKS = "# slot 1: Barracks (sid 2, level 1)\nbool true\nshort 2\nbyte ";
	const string MINT = "bool true\nshort 6\nbyte 0";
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

	static void tapBuilding(int sid)
	{
		BuildView view = WindowManager.getWindow("WindowBuilding").GetComponentsInChildren<BuildView>(true).First(v => v.mode != null && v.mode.getSid() == sid);
		BuildView.effectiveClick = true;
		view.SendMessage("OnClick");
	}

	/// <summary>The guide runs for a role without barracks (LoginManager.afterSyncTimeHandler); every city slot holds a building.</summary>
	[Fact]
	public void aNewRoleWithoutBarracksStartsTheBeginnerGuide()
	{
		using (TestGame game = new TestGame(TestGame.load(BARRACKS + "1\nbyte 0\nbyte 0\nbyte 0\nbyte 0", MINT,
			"# slot 8: Barracks (sid 2, level 0)\nbool true\nshort 2\nbyte 0\nbyte 0\nbyte 0\nbyte 0\nbyte 0", MINT))) {
			game.toCity();
			WindowBeginnerGuide guide = guideWindow();
			Assert.True(WindowBeginnerGuide.isStartGride);
			Assert.NotNull(GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>());
			// the city moves the guide to its first step (NGUIPosition finds the guide by its tag)
			game.run(0.5f);
			Assert.Equal(Translator.trans("Guide_prompts_0", "Tester"), guide.messageLabel.text);
			Assert.Equal(1, WindowBeginnerGuide.a);
		}
	}

	static string message()
	{
		return guideWindow().messageLabel.text;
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
			Alert alert = TestGame.window<Alert>("Alert");
			alert.change(alert, (int)ButtonCommand.CMD_ALERT_OK);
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
