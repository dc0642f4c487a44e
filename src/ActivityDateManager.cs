/*
 * Keeps the one shared activity array. bytesReadActivityDates replaces it from a count-prefixed
 * stream, and updateActivityDate swaps in one changed entry by id and refreshes the WindowUI
 * activity list. The lookups scan it in array order for a started boss activity, any started
 * activity, or an id. getActivityDates passes the array to SetKit.sort with ActivityDateComparator
 * before returning it.
 */
using LitJson;
using UnityEngine;

public class ActivityDateManager
{
    private static ActivityDateManager instance;
    public static int JOIN_BOSS_LEVELLIMIT = 15;
    public ActivityDate[] activityDates;
    private ActivityDateComparator comparator = new ActivityDateComparator();

    public ActivityDate[] getActivityDates()
    {
        // Arrays of zero or one entry come back unsorted; the result of SetKit.sort is not taken,
        // so any reordering has to happen inside the array passed in.
        if (activityDates != null && activityDates.Length > 1)
        {
            SetKit.sort((ActivityDate[])activityDates, comparator);
        }
        return activityDates;
    }


    public static ActivityDateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ActivityDateManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns the id of the first entry in array order that is a boss activity with the started
    /// flag set, or 0 when there is none or no data has arrived yet.
    /// </summary>
    public int getBossSid()
    {
        if (activityDates == null) return 0;
        for (int i = 0; i < activityDates.Length; i++)
        {
            if (activityDates[i].getType() == ActivityDate.BOSSTYPE && activityDates[i].getIsStarted())
            {
                return activityDates[i].getSid();
            }
        }
        return 0;
    }

    public ActivityDate getActivetyDate(int sid)
    {
        if (activityDates == null) return null;
        for (int i = 0; i < activityDates.Length; i++)
        {
            if (activityDates[i].getSid() == sid)
            {
                return activityDates[i];
            }
        }
        return null;
    }

    public bool checkedActivitOpen()
    {
        if (activityDates == null) return false;
        for (int i = 0; i < activityDates.Length; i++)
        {
            if (activityDates[i].getIsStarted())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as getBossSid, answering only whether such an entry exists.
    /// </summary>
    public bool checkedBossActivitOpen()
    {
        if (activityDates == null) return false;
        for (int i = 0; i < activityDates.Length; i++)
        {
            if (activityDates[i].getType() == ActivityDate.BOSSTYPE && activityDates[i].getIsStarted())
            {
                return true;
            }
        }
        return false;
    }

    public void bytesReadActivityDates(ByteBuffer data)
    {
        
        // The count comes first as an unsigned short, so at most 65535 entries; each entry then
        // reads its own fields from the same buffer in turn, and the new array drops all earlier
        // entries.
        int length = data.readUnsignedShort();
        activityDates = new ActivityDate[length];
        ActivityDate activityDate = null;
        for (int i = 0; i < length; i++)
        {
            activityDate = new ActivityDate();
            activityDate.bytesRead(data);
            activityDates[i] = activityDate;
        }
    }

    /// <summary>
    /// Does nothing when no array has been read or no entry has the same id, so a new id is never
    /// appended; only the first match is replaced.
    /// </summary>
    public void updateActivityDate(ActivityDate activityDate)
    {
        if (activityDates != null)
        {
            int length = activityDates.Length;
            for (int i = 0; i < length; i++)
            {
                if (activityDates[i] != null && activityDates[i].getSid() == activityDate.getSid())
                {
                    activityDates[i] = activityDate;
                    // The list refresh runs only while a window named WindowUI is registered with
                    // WindowManager.
                    if (WindowManager.getWindow("WindowUI") != null)
                    {
                        WindowUI w = WindowManager.getWindow("WindowUI") as WindowUI;
                        w.windowuiButtionGroup.getOpenGeneralActivityList();
                    }
                    return;
                }
            }
        }
    }
}
