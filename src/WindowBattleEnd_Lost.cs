/*
 * Battle-end window that turns scene events into scene changes. init registers it as a listener of
 * the current scene, so change receives event types 3059, 3060 and 3062, which load the city scene
 * and then open the science, player or barracks window through a done callback. Type 3000 returns
 * to the previous scene and, for athletics or dragon trial battles, sets the matching flag on
 * GameRoot.
 */
using UnityEngine;
public class WindowBattleEnd_Lost : NGUI_windowBase
{
	private Award _award;
	
	public WindowBattleEnd_Lost () {}
	
	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
	}
	 
	public void setAward(Award award)
	{
		_award = award;
		// update reads _award, so setAward must be called before any update.
		update();
	}
	
	public override void update()
	{
		_award.getSource();
	}
	
	override public void change(object source, int type) {
		base.change(source, type);
		switch (type) {
		case 3059:
			SceneManager.run("SceneCity", new SceneMask.DoneFun(openScience));
			break;
		case 3060:
			SceneManager.run("SceneCity", new SceneMask.DoneFun(openCaptain));
			break;
		case 3062:
			SceneManager.run("SceneCity", new SceneMask.DoneFun(openArmy));
			break;
		case 3000:
			// Athletics battles take priority over dragon trial ones; otherwise the previous scene
			// is loaded by name.
			if (WindowAthletics.isOpenBattleAthletics) {
				prevScene();
			} else if (WindowDragonTrial.isOpenBattle) {
				prevScene1();
			}else {
				SceneManager.speedRun(SceneManager.instance.previousSceneName);
			}
			break;
		}
	}
	
	private void prevScene() {
		SceneManager.prevScene();
		// The flag is set only when an object tagged gameroot exists after going back.
		if (GameObject.FindWithTag ("gameroot") != null) {	
			GameRoot gameroot = GameObject.FindWithTag ("gameroot").GetComponent<GameRoot>();	
			gameroot.isOpenAthletics = true;
		}
	}
	private void prevScene1() {
		SceneManager.prevScene();
		if (GameObject.FindWithTag ("gameroot") != null) {	
			GameRoot gameroot = GameObject.FindWithTag ("gameroot").GetComponent<GameRoot>();	
			gameroot.isOpenDragonTrial = true;
		}
	}
	private void openScience() {
		// Without function build 3 nothing opens; with it the science window opens and its second
		// tab is clicked.
		Build build = BuildManager.instance.getFunctionBuild(3);
		if (build != null) {
			WindowScience window = WindowManager.openWindow("WindowScience") as WindowScience;
			window.setMode(build as TechnologyBuild);
			(window.taps.tapButtonList[1] as Component).GetComponent<PVZ_TapbuttonBase>().OnClick();
		}
	}
	
	private void openCaptain() {
		WindowPlayer window = WindowManager.openWindow("WindowPlayer") as WindowPlayer;
		(window.taps.tapButtonList[0] as Component).GetComponent<PVZ_TapbuttonBase>().OnClick();
	}
	
	private void openSkill() {
		WindowPlayer window = WindowManager.openWindow("WindowPlayer") as WindowPlayer;
		(window.taps.tapButtonList[1] as Component).GetComponent<PVZ_TapbuttonBase>().OnClick();
	}
	
	private void openArmy() {
		// Same pattern with function build 2 and the barracks window.
		Build build = BuildManager.instance.getFunctionBuild(2);
		if (build != null) {
			WindowBarracks1 window = WindowManager.openWindow("WindowBarracks1") as WindowBarracks1;
			window.setMode(build);
			(window.taps.tapButtonList[1] as Component).GetComponent<PVZ_TapbuttonBase>().OnClick();
		}
	}
}
