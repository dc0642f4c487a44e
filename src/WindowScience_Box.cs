/*
 * One research entry in a list. Start registers a one-second tick and shows either the static
 * research time or a countdown bar, depending on whether this effect is being researched. mode and
 * effect are public and must be assigned before Start, since every method reads them.
 */
using UnityEngine;


public class WindowScience_Box : NGUI_buttonBase , TimerListener
{

    public IconGrid icon;
    public UILabel labelName;
    public UILabel labelTime;
    public UILabel labelBarTime;
    public UILabel labelDescribeNeed;
    public NGUI_buttonBase buttonDes;
    public UISlider timeBar;
    public ChangeAttributeEffect effect;
    public  TechnologyBuild mode;
    public UISprite spriteTime;
    public UISprite spriteBg;
   

 
    TimerEvent timeEvent;


    void Start() {


        
        timeEvent = new TimerEvent(this, "Boxtimer", 1000L);
        TimerCenter.timerCenter.addEvent(timeEvent);
        UpdateTime();
        if (isUping() != null)
        {
            spriteTime.gameObject.SetActive(false);
            labelTime.gameObject.SetActive(false);
            NGUITools.SetActive(timeBar.gameObject, true);
        }
        else {
            spriteTime.gameObject.SetActive(true);
            labelTime.gameObject.SetActive(true);
            NGUITools.SetActive(timeBar.gameObject, false);
        }
	
	}
		void OnDestroy() {
			TimerCenter.timerCenter.removeEvent (timeEvent);
		}

    void UpdateTime()
    {
        if (isUping() != null)
        {
            int leaveTime = isUping().getLeaveTime();
            labelBarTime.text = DateKit.toString(leaveTime);
            // The bar shows the elapsed fraction: 120 seconds left of 480 gives 1 - 120/480 =
            // 0.75.
            timeBar.sliderValue = 1f - leaveTime * 1f / mode.getProduceTime(Player.self.getManorBases(), effect);
            if (leaveTime <= 0)
            {
                // When the countdown ends, the tick is removed and the entry returns to showing
                // the full research time.
                TimerCenter.timerCenter.removeEvent(timeEvent);
                spriteTime.gameObject.SetActive(true);
                labelTime.gameObject.SetActive(true);
                labelTime.text = DateKit.toString(mode.getProduceTime (Player.self.getManorBases(), effect));
                NGUITools.SetActive(timeBar.gameObject, false);
                
            }

        }
        else
        {
            // With no running task the tick is dropped, and nothing in this class adds it again.
            TimerCenter.timerCenter.removeEvent(timeEvent);
            spriteTime.gameObject.SetActive(true);
            labelTime.gameObject.SetActive(true);
            labelTime.text = DateKit.toString(mode.getProduceTime(Player.self.getManorBases(), effect));
            NGUITools.SetActive(timeBar.gameObject, false);

        }
    }

	public void onTimer(TimerEvent timerEvent) {
        if (timerEvent.getAction() == "Boxtimer")
        {
            UpdateTime();
		}
		 
	}

    /// <summary>
    /// Returns the queue task for this effect. It returns null when there is none, or when the
    /// task's remaining time or the research time is zero or less, so a finished task counts as not
    /// running.
    /// </summary>
    public TechnologyTask isUping() {
		TechnologyQueue queue = mode.getQueue ();
		TechnologyTask[] ts = queue.getTechnologyTask ();
		for (int i=0; i<ts.Length; i++) {
			int index = ts[i].getEffectSid();
			if (index == effect.getSid()) {
				if(ts[i].getLeaveTime()<=0||mode.getProduceTime(Player.self.getManorBases(), effect)<=0)
					return null;
				return ts[i];
			}
		}
		return null;
	
	}

 }
