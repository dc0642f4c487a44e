/*
 * Shows one entry of the research queue with cancel and speed-up buttons. SetData must be called
 * first. A waiting entry gets only the cancel handler, a zero bar and the waiting text, with no
 * timer. A running entry also gets the speed-up handler and a one-second tick that updates the
 * countdown until it ends, when the parent window rebuilds its research list.
 */
using System;
using UnityEngine;

/// <summary>
/// 始终box右下研究boxUI
/// </summary>
public class WindowScience_Box3 : MonoBehaviour, TimerListener {

	public UIEventListener xButton;
	public UIEventListener vButton;
	public IconGrid icon;
	public UILabel labelName;
	public UILabel labelTime;
    public UILabel labelCurNum;
    public UISlider timeBar;
    public UISprite sprite;
    private WindowScience window;
    private TechnologyBuild tbuild;
    private TimerEvent timeEvent;
    private ChangeAttributeEffect effect;
    private TechnologyTask ttask;
    

    private bool state;
    
	
	private void Null() { }

    private void Yesx() {
        window.VButtonClick(ttask);
    }

	void Start () {
	
	}
    private void UpdateTime() {

        int leaveTime = ttask.getLeaveTime();
        labelTime.text = DateKit.toString(leaveTime);
        // The elapsed fraction of the research time is computed in double: 60 seconds left of 240
        // gives 1 - 0.25 = 0.75.
        timeBar.sliderValue = 1 - (float)(leaveTime * 1.0 / tbuild.getProduceTime(Player.self.getManorBases(), effect));
        if (leaveTime <= 0)
        {
            // Once time runs out, the tick is removed and the parent window rebuilds the list.
            TimerCenter.timerCenter.removeEvent(timeEvent);
            window.initResearch();
        }
	}

    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "timer")
        {
            UpdateTime();
        }
    }

    void OnDestroy()
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
	}

    private void xButtonClick(GameObject g)
    {

        Alert.show("@alert", "@WindowTaskcanclesuccess", YesFunction, "@ok", "@cancle");
    }
    /// <summary>
    /// Runs only after the cancel confirmation and passes the stored task to the parent window.
    /// </summary>
    void YesFunction()
    {

        window.XButtonClick(ttask);
    }
    private void vButtonClick(GameObject g)
    {
        // The clear cost is compared with the player's gold. A shortage opens the gold-lack
        // dialog; otherwise confirming the dialog runs Yesx.
        int gold = Player.self.getGold();
        int needgold = tbuild.getClearCDCost((QueueTask)ttask);


        if (needgold > gold)
        {
            GoldLackKit.noGold("WindowMagicT10",needgold.ToString());
        }
        else
            Alert.show(Translator.trans("WindowMagicT9"), Translator.trans("WindowMagicT13", needgold.ToString())
           , Yesx, Translator.trans("WindowMagicT9"), Null, Translator.trans("WindowMagicT12"));
    }

    public void SetData(ChangeAttributeEffect ef, Build build, WindowScience win, TechnologyTask tt,bool isWait) {
        if (isWait)
        {
            xButton.onClick = xButtonClick;
            // Waiting entries hide the speed-up button and return before any timer is created.
            vButton.gameObject.SetActive(false);

            window = win;
            ttask = tt;
            tbuild = build as TechnologyBuild;
            effect = ef;
            labelName.text = ef.getName() + "  Lv." + ef.getLevel();
            timeBar.sliderValue = 0;
            
               labelTime.text = Translator.trans ("QueueWaiting");
            return;
        }
        xButton.onClick = xButtonClick;
        vButton.onClick = vButtonClick;
        
        window = win;
        ttask = tt;
        tbuild = build as TechnologyBuild;
        effect = ef;
        labelName.text = ef.getName() + "  Lv." + ef.getLevel();
        timeEvent = new TimerEvent(this, "timer", 1000L);
        TimerCenter.timerCenter.addEvent(timeEvent);
        UpdateTime();

    }



    /// <summary>
    /// Formats seconds as hours, minutes and seconds, dropping leading zero units: 3725 gives "1 :
    /// 2 : 5", 125 gives "2 : 5" and 45 gives "45". Whole days are not shown, since only span.Hours
    /// is read.
    /// </summary>
    public string getFormatDate(int seconds)
    {
        TimeSpan span = new TimeSpan(0, 0, seconds);
        string re = string.Empty;
        if (span.Hours > 0)
        {
            re = span.Hours + " : " + span.Minutes + " : " + span.Seconds;
        }
        else if (span.Minutes > 0)
        {
            re = span.Minutes + " : " + span.Seconds;
        }
        else
        {
            return span.Seconds + "";

        }
        return re;

    }
 

}
