/*
 * Keeps the device screen awake by counting push and pop requests. While the count is positive,
 * Screen.sleepTimeout is NeverSleep. When the count falls to zero, a coroutine waits
 * revertSleepTime seconds of real time, then restores the system setting and removes the refresh
 * timer. OnEnable registers a TimerEvent whose callback re-applies the push, or push-and-pop pair,
 * chosen from the value given to SetScreenLock.
 */
using UnityEngine;
using System.Collections;
public class TimeLockManager : MonoBehaviour,TimerListener
{
    //保持屏幕时间
    int revertSleepTime = 2 * 60;
    /// <summary>
    /// Nesting count: the first push disables sleep and cancels a pending revert, and the pop that
    /// brings it back to zero starts the revert.
    /// </summary>
    int screenLockPreventCount;

    bool revertSleepTimeoutToSystemSettingPending;

    private int mulitUte;

    private TimerEvent timerEvent;

    public TimeLockManager()
    {

    }

    //设置屏幕常亮
    public void SetScreenLock(int lockTime)
    {
        // Converts minutes to seconds; for example, 5 gives a 300-second wait before the revert. A
        // value of 40 only pushes, so the count stays raised.
        revertSleepTime = lockTime*60;
        mulitUte = lockTime;
        if (mulitUte == 40)
        {
            PushScreenLockPrevent();
        }
        else
        {
            PushScreenLockPrevent();
            PopScreenLockPrevent();
        }
    }

    public void TimeRefreash()
    {
        if (mulitUte == 40)
        {
            PushScreenLockPrevent();
        }
        else
        {
            PushScreenLockPrevent();
            PopScreenLockPrevent();
        }
    }

    //屏幕常亮刷新回调
    public void onTimer(TimerEvent timerEvent)
    {
        TimeRefreash();
    }

    //检查刷新  并且进行屏幕常亮刷新
    void OnEnable()
    {
        if (timerEvent == null)
        {
            // The delay is 1000 × revertSleepTime + 3000, for example 123000 for the default of
            // 120. It is fixed when the event is first created, so later SetScreenLock calls leave
            // it unchanged.
            timerEvent = new TimerEvent(this, "screenlocktimereferesh",( long )(1000*revertSleepTime + 3000));
        }
        TimerCenter.timerCenter.addEvent(timerEvent);
    }



    public void PushScreenLockPrevent()
    {
        Log.info("push0000");
        if (++screenLockPreventCount == 1)
        {
            Log.info("push1111");
            // stop the timeout process if waiting
            if (revertSleepTimeoutToSystemSettingPending)
            {
                Log.info("push22222");
                // Stopping by name works because the coroutine was started with the same string.
                StopCoroutine("RevertSleepTimeoutToSystemSetting");
                revertSleepTimeoutToSystemSettingPending = false;
            }
            Log.info("push33333");
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    public void PopScreenLockPrevent()
    {
        Log.info("yingcing0");
        if (--screenLockPreventCount == 0)
        {
            // start the timeout process to reset the screensleep setting in a few seconds
            Log.info("yingcing1");
            revertSleepTimeoutToSystemSettingPending = true;
            StartCoroutine("RevertSleepTimeoutToSystemSetting");
        }
    }

    public IEnumerator RevertSleepTimeoutToSystemSetting()
    {
        // revert the sleep behavior back to previous setting after waiting the appropriate amount of time
        float waitUntil = Time.realtimeSinceStartup + revertSleepTime;
        while (Time.realtimeSinceStartup < waitUntil)
        {
            yield return null;
        }
        // when the timeout kicks in revert to whatever the system dictates
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        revertSleepTimeoutToSystemSettingPending = false;

        //屏幕刷新事件的移除
        TimerCenter.timerCenter.removeEvent(timerEvent);
    }
}
