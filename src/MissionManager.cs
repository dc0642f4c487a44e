/*
 * Static store for the mission tree. sids holds mission ids by chapter, part and position, and
 * getMissions turns it once into Mission objects from Mission.factory and caches them. The class
 * also keeps the chapter display list and the current MissionRecord. startNextMission reopens the
 * part's task window, moves the record on and opens the army window in state 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager 
{
    /// <summary>
    /// Indexed [chapter][part][position]. getMaxScene and getMissions read it without a null check,
    /// so it must be set before either of them is called.
    /// </summary>
    private static int[][][] sids;
    private static Mission[][][] missions;
    public static int GETAWARD = 2;

    public static bool AWARDSWITCH = false;

    private static void addMission(int[][][] s)
    {
        sids = s;
    }

    private static List<ChapterMission> bigMissionInfoList = new List<ChapterMission>();
    private static void addMissionView(ChapterMission chapterMission)
    {
        bigMissionInfoList.Add(chapterMission);
    }

    public static List<ChapterMission> getChapterList()
    {
        return bigMissionInfoList;
    }

    /// <summary>
    /// Returns the number of chapters.
    /// </summary>
    public static int getMaxScene()
    {
        return sids.Length;
    }

    public static Mission[] getMissions(int indexMission, int indexView)
    {
        return getMissions()[indexMission][indexView];
    }

    public static Mission[][] getMissionss(int indexMission)
    {
        return getMissions()[indexMission];
    }

    /// <summary>
    /// Built on the first call only, so a later addMission does not rebuild it. E.g. sids
    /// {{{1,2},{3}}} yields missions[0][0] with two Missions and missions[0][1] with one.
    /// </summary>
    public static Mission[][][] getMissions()
    {
        if (missions == null)
        {
            missions = new Mission[sids.Length][][];
            for (int i = 0; i < sids.Length; i++)
            {
                Mission[][] chapterMissions = new Mission[sids[i].Length][];
                for (int j = 0; j < sids[i].Length; j++)
                {
                    Mission[] partMissions = new Mission[sids[i][j].Length];
                    for (int k = 0; k < sids[i][j].Length; k++)
                    {
                        partMissions[k] = Mission.factory.getSample(sids[i][j][k]) as Mission;
                    }
                    chapterMissions[j] = partMissions;
                }
                missions[i] = chapterMissions;
            }
        }
        return missions;
    }

    public static ChapterMission getChapterMissionByIndex(int index)
    {
        return bigMissionInfoList[index];
    }

	private static MissionRecord record;
	public static void setRecord(MissionRecord missionRecord)
	{
		record = missionRecord;
	}
	public static MissionRecord getRecord()
	{
		return record;
	}

    public static void startNextMission()
    {
        // The task window is parented to the mission window if that is open, else to WindowUI,
        // else to null.
        NGUI_windowBase win = null;
        if (WindowManager.getWindow("WindowMission") != null)
        {
            win = (WindowManager.getWindow("WindowMission") as NGUI_windowBase);
        }
        else if (WindowManager.getWindow("WindowUI") != null)
        {
            win = (WindowManager.getWindow("WindowUI") as NGUI_windowBase);
        }
        WindowSubTask subTask = WindowManager.openWindow("WindowSubTask", win) as WindowSubTask;
        subTask.setMission(record.curChapterMission, record.curMissions);

        // The record only advances when curMission is the same object as an entry of curMissions;
        // nextRecord then matches by sid.
        for (int i = 0; i < record.curMissions.Length; i++)
        {
            if (record.curMissions[i] == record.curMission)
            {
                record.nextRecord();
                break;
            }
        }

        // The army window is opened with the task window as its parent, in state 1 and with
        // IsAttack off.
        windowReadyFight window = WindowManager.openWindow("WindowArmy", (NGUI_windowBase)subTask) as windowReadyFight;
        window.setState(1);
        window.IsAttack = false;
    }

}
