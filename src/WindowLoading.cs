/*
 * Loading overlay that stays invisible for its first DELAY_TIME seconds, then shows over a dimmed
 * background. begin registers a 2000 timer event with TimerCenter, and when that event fires
 * timeRelink decides whether to call NetErrorManager.reLink; OnDestroy removes the event again.
 */
using UnityEngine;
using System.Collections;

public class WindowLoading:NGUI_windowBase,TimerListener
{
    TimerEvent timeEvent;

    public WindowLoading()
	{
	}
    public static float DELAY_TIME = 0.5f;

    protected override void begin()
    {
        base.begin();
		backGround.GetComponent<UISprite> ().alpha = 0.3f;

        initTimer();
		
    }
    public void onTimer(TimerEvent e)
    {
        if (e == timeEvent)
        {
            timeRelink();
        }
    }

    public void initTimer()
    {
        timeEvent = new TimerEvent(this, "windowloadingrelink", 2000L);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    void timeRelink()
    {
        // Relinks only when a scene is loaded, that scene is not the login scene, and the device
        // reports no network.
        if (SceneManager.instance.getScene() != null && !SceneManager.instance.compareScene("SceneLogin") && Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameRoot.showTips("loading relink");
            NetErrorManager.Instance.reLink();
        }
    }

    protected override void OnDisable()
	{
		base.OnDisable();
	}



    protected override void OnEnable()
    {
        base.OnEnable();
        // Hidden at first so that loads finishing within DELAY_TIME (0.5 s) never flash on screen.
        this.GetComponent<UIPanel>().alpha = 0;//加载窗口开始不显示
        StartCoroutine(showLoading());
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }

    private IEnumerator showLoading()
    {
        yield return new WaitForSeconds(DELAY_TIME);
        this.GetComponent<UIPanel>().alpha = 1;
    }
}
