/*
 * Tracks one part's missions and the current one. NextMission and nextRecord both find the current
 * mission by sid and take the entry after it, keeping the current mission when it is last or not
 * found. LastMission is true exactly when NextMission returns the current mission.
 */
using UnityEngine;

public class MissionRecord
{
    public Mission[] curMissions;

    public Mission curMission;
	private Mission nextMission;

	//chapter  title
    public ChapterMission curChapterMission;

	public MissionRecord(Mission[] curMissions , Mission curMission , ChapterMission curChapterMission)
	{
		this.curMissions = curMissions;
		this.curMission = curMission;
		this.curChapterMission = curChapterMission;
	}

	private bool lastMission = false;
	public bool LastMission
	{
		get
		{
			if(curMission == NextMission) lastMission = true;
			else lastMission = false;
			return lastMission;
		}
	}


	/// <summary>
	/// The getter recomputes nextMission on every read, so a value given to the setter is replaced
	/// at the next read. E.g. [a, b, c] with current b gives c; with current c it gives c.
	/// </summary>
	public Mission NextMission
    {
        get
        {
            nextMission = curMission;
			for(int i=0;i<curMissions.Length;i++)
			{
				if(curMissions[i].getSid() == curMission.getSid())
				{
					if(curMissions.Length-1 > i)
                    {
						nextMission = curMissions[i+1];
					}
					break;
				}
			}
            return nextMission;
        }
        set
        {
            nextMission = value;
        }
    }

    public void nextRecord()
    {
        for (int i = 0; i < curMissions.Length; i++)
        {
            if (curMissions[i].getSid() == curMission.getSid())
            {
                if (curMissions.Length-1 > i)
                curMission = curMissions[i + 1];
                break;
            }
        }
    }
}
