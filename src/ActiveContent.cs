/*
 * Fills one activity row's name, icon, description, status label and button from either an
 * operator activity (setData) or a general activity (setGeneralData). It picks an open,
 * not-started or ended state from the current second. For an open activity with a nonzero end
 * time, it stores the end in time, sets isOpen and registers a one-second TimerEvent with
 * TimerCenter. onTimer then calls TimeRefreash, which shows the remaining seconds and, once they
 * run out, switches the row to ended and removes the event. OnEnable and OnDisable add and remove
 * that same event as the object is shown and hidden.
 */
using UnityEngine;

public class ActiveContent :  MonoBehaviour,TimerListener
{
    public UILabel actName;
    public UILabel openLabel;
    public UILabel actContent;
    public UILabel timeShow;
    public IconGrid actIcon;
    public UISprite bg;
    /// <summary>
    /// Absolute end second of the activity. The remaining time is recomputed from it on each tick
    /// rather than counted down.
    /// </summary>
    private int time;
    /// <summary>
    /// Gates TimeRefreash. It is set true only for an open activity whose end time is not 0, so
    /// "forever" and ended rows ignore ticks.
    /// </summary>
    private bool isOpen;

    private TimerEvent timerEvent;
    private OperatorActivity activeity;
    private ActivityDate generalActive;

    public NGUI_buttonBase button;
    public NGUI_buttonBase button1;
 
    public   void setData(OperatorActivity active,int index)
    {
        activeity = active;
        button.gameObject.SetActive(true);
       
        if(button1 != null)
        {
            button1.gameObject.SetActive(false);
        }
        
        actName.text = active.getActName();
        button.data = active;
        actIcon.spriteName = active.getActtype();
       Log.info("endTime:"+active.getEndActivTime());
       Log.info("currentTIme:"+ TimeKit.getSecondTime());

           // Open when the end time is 0 or less and the begin time has been reached, or when now
           // lies strictly between begin and end. For example, with begin 100 and now 150, end 0
           // is open forever and end 200 starts a countdown.
           if ((active.getEndActivTime() <= 0&&TimeKit.getSecondTime()>=active.getBeginTime())||(active.getEndActivTime() > TimeKit.getSecondTime())&&(TimeKit.getSecondTime() > active.getBeginTime()))
           {
               openLabel.text = "@startactiving";
               time = active.getEndActivTime();
               // An end time of exactly 0 means no end, so a fixed "forever" text replaces the
               // countdown and no timer work is started.
               if (active.getEndActivTime() == 0)
               {
                   timeShow.text = Translator.trans("activeingTime") + Translator.trans("foreveropen");
               }
               else
               {
                   isOpen = true;
                   OnEnable();
               }
           }
           else if (TimeKit.getSecondTime() < active.getBeginActivTime())
           {
               Log.info("inde 888888  ******* 1");
               openLabel.text = "@notBeginActive";
               timeShow.text = Translator.trans("activeingTime") + DateKit.toString(0);
           }
           else if (TimeKit.getSecondTime() > active.getEndActivTime())
           {
               Log.info("inde 888888  ******* 2");
               openLabel.text = "@activingend";
               timeShow.text = Translator.trans("activeingTime") + DateKit.toString(0);
           }


        actContent.text = active.getActcontent();
    }

    public void setGeneralData(ActivityDate active,int index)
    {
        generalActive = active;
        button.gameObject.SetActive(false);
        ///返回image7是打开单个面板，不是只显示主面板
        if(active.getType()==1)
        {
            button1.gameObject.SetActive(true);
        }else
        {
            button1.gameObject.SetActive(false);
        }
       
        actName.text = active.getName();
        button1.data = active;
        actIcon.spriteName = active.getStyle();
        // getState's 1 is treated as open, 2 as ended, and any other value as not started. The
        // detail button therefore stays visible only for a type-1 activity in state 1.
        int state = active.getState(TimeKit.getSecondTime());
        if(state == 1)
        {
            openLabel.text = "@startactiving";
            time = active.getEndActivTime();
            if (active.getEndActivTime() == 0)
            {
                timeShow.text = Translator.trans("activeingTime") + Translator.trans("foreveropen");
            }
            else
            {
                isOpen = true;
                OnEnable();
            }
        }else if(state == 2)
        {
            openLabel.text = "@activingend";
            timeShow.text = Translator.trans("activeingTime") + DateKit.toString(0);
            button1.gameObject.SetActive(false);
        }else 
        {
            openLabel.text = "@notBeginActive";
            timeShow.text = Translator.trans("activeingTime") + DateKit.toString(0);
            button1.gameObject.SetActive(false);
        }


        actContent.text = active.getDescribe();
    }

    public void TimeRefreash()
    {
       
        if (isOpen)
        {           
            // Remaining seconds, derived from the stored end. For example, end 10000 and now 9940
            // gives 60, which DateKit.toString formats.
            int  time1 = time - TimeKit.getSecondTime();
       
            if (timeShow != null)
            {
                timeShow.text = Translator.trans("activeingTime") + DateKit.toString(time1);
            }
            // Once the remaining time reaches zero or below, the row flips to ended and the event
            // is removed. With isOpen false, any later tick does nothing.
            if(time1<=0)
            {
                isOpen = false;
                openLabel.text = "@activingend";
                timeShow.text = Translator.trans("activeingTime") + DateKit.toString(0);
                TimerCenter.timerCenter.removeEvent(timerEvent);
            }
           
        }
      
        
    }
    void OnEnable()
    {
        if (timerEvent == null)
        {
            // Created once and reused, so the removeEvent calls here and in TimeRefreash refer to
            // the instance that was added. 1000 is the interval for the one-second tick.
            timerEvent = new TimerEvent(this, "activingreferesh", 1000);
        }
        TimerCenter.timerCenter.addEvent(timerEvent);
    }

    void OnDisable()
    {
        if (timerEvent != null)
        {
            TimerCenter.timerCenter.removeEvent(timerEvent);
        }
    }

    #region TimerListener 回调函数

    /// <summary>
    /// 计时器处理,1秒钟被调用一次
    /// </summary>
    /// <param name="timerEvent"></param>
    public void onTimer(TimerEvent timerEvent)
    {
        TimeRefreash();
    }
    /// <summary>
    /// Writes the formatted time without the "activeingTime" prefix that the other paths put in
    /// front.
    /// </summary>
    public void setTime(int time)
    {
        timeShow.text = DateKit.toString(time);
    }
    #endregion


    
}
