using UnityEngine;

/// <summary>
/// 建筑状态变化监听，有刷新变化的建筑变化
/// </summary>
public class BuildStateMotion : MonoBehaviour, TimerListener {

    /// <summary>
    /// Polls a wait queue and refreshes all building views when it moves between empty and
    /// non-empty.
    /// </summary>
    private TimerEvent te;

    private bool stateChange;
    private bool hasRunSize;

    private WaitQueue mWq;

    /// <summary>
    /// 设置等待队列（状态变化改变后将子刷新，查看更清晰的状态）
    /// </summary>
    public void SetWaitQueue(WaitQueue q)
    {
        if (null == q) {
            return;
        }

        mWq = q;

        // Records the starting state, so the first tick does not count as a change.
        hasRunSize = q.getRunSize() > 0;

        te = new TimerEvent(this, "stateMotion",100);
        // Removes the event before adding it again so the timer is not registered twice. This
        // relies on TimerCenter matching the new event to the earlier one.
        TimerCenter.timerCenter.removeEvent(te);
        TimerCenter.timerCenter.addEvent(te);

        stateChange = false;
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "stateMotion")
        {
            // Only a move between zero and non-zero running tasks triggers a refresh; a count
            // going from 2 to 1 does not.
            if (hasRunSize != mWq.getRunSize() > 0)
            {
                stateChange = true;
                hasRunSize = mWq.getRunSize() > 0;
            }

            if (stateChange)
            {
                Log.debug("build state change");
                BuildManager.instance.update();

                stateChange = false;
            }
        }
    }

    void OnDestroy()
    {
        // te is still null if SetWaitQueue was never called.
        TimerCenter.timerCenter.removeEvent(te);
    }
}
