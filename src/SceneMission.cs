/*
 * Sets up the mission scene and routes its events. init can open the army flow and schedules the
 * mission window after waitTime, unless a task window is already open. It also opens the weather
 * window, runs guide step 10 slightly later and may open the beginner guide. change maps event
 * types from scene widgets to windows and guide steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SceneMission : SceneBase
{
    public override void init()
    {
        base.init();

        // isOpenArmy is a one-shot static flag, cleared before use so that a later init does not
        // repeat it. startNextMission opens an army window itself, and another one is opened here
        // in state 1.
        if (isOpenArmy)
        {
            isOpenArmy = false;
            MissionManager.startNextMission();
            windowReadyFight window = WindowManager.openWindow("WindowArmy") as windowReadyFight;
            window.setState(1);
            window.IsAttack = false;
        }

        StartCoroutine(StartWindowMission(waitTime));

        WindowManager.openWindow("WindowWeather").GetComponent<WindowWeather>().setSeason(ManorBases.SEASON);
        // This coroutine waits 0.15 s longer than the mission window's, so it runs after that
        // window has been opened or skipped.
        StartCoroutine(LoadStartBeginGuide((float)(waitTime + 0.15f)));
        // The beginner guide opens only when the logout time is 0 and its start flag is set.
        if(Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride)
            WindowManager.openWindow("WindowBeginnerGuide");

    }

    private IEnumerator LoadStartBeginGuide(float time)
    {
        yield return new WaitForSeconds(time);
        int[] guideId = { 10 };
        NGUIPosition.ContinueGuide(guideId);
    }

    IEnumerator StartWindowMission(float time)
    {
        yield return new WaitForSeconds(time);
        if (WindowManager.getWindow("WindowSubTask") == null)
        {
        WindowManager.openWindow("WindowMission");
    }
    }

	public static float waitTime = 0;
	public override void change(object source, int type)
    {
        base.change(source, type);
        // Type 21 expects a MissionView source, and type 13 an IconSubTask whose data is a
        // MissionRecord; any other source type throws on the cast.
        if (type == 21)
        {
            WindowSubTask subTask = WindowManager.openWindow("WindowSubTask") as WindowSubTask;
            MissionView missionView = (MissionView)source;
            subTask.setMission(missionView.chapterMission, missionView.getMissions());
            int[] guideId = { 11 };
            NGUIPosition.ContinueGuide(guideId);
        }
        else if (type == 3000)
        {
			// waitTime is reset to 0 before switching to the city scene.
			waitTime = 0;
            SceneManager.run("SceneCity");
        }
        else if (type == 100)
        {
            // Type 100 reopens the mission window only when it is closed, so no second copy is
            // made.
            if (WindowManager.getWindow("WindowMission") == null)
                WindowManager.openWindow("WindowMission");
        }
        else if (type == 13)
        {
            IconSubTask sourceObj = (IconSubTask)source;
            WindowMissionInfo subTask = WindowManager.openWindow("WindowMissionInfo") as WindowMissionInfo;
            subTask.gameObject.SetActive(true);
            subTask.playScale(subTask.gameObject);
            MissionRecord missionRecord = (MissionRecord)sourceObj.data;
            subTask.mission = missionRecord.curMission;
            subTask.update();
            // The clicked record becomes MissionManager's current record, which startNextMission
            // later reads and advances.
            MissionManager.setRecord(missionRecord);
            int[] guideId = { 12 };
            NGUIPosition.ContinueGuide(guideId);
        }
        else if (type == 3026)
        {
            // Type 3026 opens the army window in state 1, with the mission info window as its
            // parent.
            windowReadyFight window = WindowManager.openWindow("WindowArmy", WindowManager.getWindow("WindowMissionInfo")) as windowReadyFight;
            window.setState(1);
            int[] guideId = { 13 };
            NGUIPosition.ContinueGuide(guideId);
        }
        else if (type == 105)
        {
            Debug.Log("this is sweepButton, no use");
        }
    }

	public static bool isOpenArmy = false;
	public void StartAttack()
	{
		windowReadyFight window = WindowManager.openWindow("WindowArmy") as windowReadyFight;
		window.setState(1);
		window.IsAttack = false;
	}
}
