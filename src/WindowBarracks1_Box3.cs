/*
 * Shows one queued recruit or training task in a barracks or training-camp window, with a
 * countdown, a progress bar and the unit count. SetData must run first. It stores the soldier,
 * building, owning window and task, then either shows the task as waiting or registers a
 * one-second timer whose onTimer calls UpdateTime. Once the end time passes, UpdateTime removes
 * the timer and asks the window to rebuild its list; OnDestroy also removes it. The cancel and
 * speed-up buttons raise a confirmation alert and, on confirm, hand the task to the window's
 * XButtonClick or VButtonClick.
 */
using UnityEngine;

public class WindowBarracks1_Box3 : MonoBehaviour ,TimerListener
{
	public UISprite sprite;
	
	public UIEventListener xButton;
	public UIEventListener vButton;
	public IconGrid icon;
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelCurNum;
	
	public UISlider timeBar;
	
	private NGUI_windowBase window;
	
	private Build build;
	private TimerEvent timeEvent;
	private Soldier soldier;
	private QueueTask task;
	private WaitQueue waitQueue;
	
	private bool state;
	/// <summary>
	/// Chooses the barracks or training-camp branch in every method, so the window, build and task
	/// passed to SetData must be of the matching types or the casts fail.
	/// </summary>
	private bool isBarrack;
	
	/// <summary>
	/// Does nothing; it is passed as the cancel callback of the speed-up alert.
	/// </summary>
	private void Null()
	{
	}
	
	/// <summary>
	/// Confirm callback of the speed-up alert, which passes this box's task to the owning window.
	/// </summary>
	private void Yesx()
	{
		if(isBarrack)
		{
			((WindowBarracks1)window).VButtonClick(task);
		}
		else
		{
			((WindowTrainingCamp)window).VButtonClick(task);
		}
	}
	
	private void Start() 
	{
	}
	
	/// <summary>
	/// Remaining seconds are the task's end time minus the current second time, and the bar fills
	/// as that shrinks against the full duration for the task's unit count.
	/// </summary>
	private void UpdateTime() 
	{
		int now = TimeKit.getSecondTime();
		
		int time = 0;
		
		if(isBarrack)
		{
			time = ((SoldierTask)(task)).endTime - now;
		}
		else
		{
			time = ((SoldierTrainTask)(task)).endTime - now;
		}
		
		labelTime.text = DateKit.toString(time);
		
		if(isBarrack)
		{
			// For example, a full time of 100 with 25 left gives 1 - 25/100 = 0.75.
			timeBar.sliderValue = 1.0f - (float)(time) / (float)((Barracks)build).getRecruitTime(Player.self.getManorBases(), soldier.getSid(), ((SoldierTask)(task)).getRecruitNums());
		}
		else
		{
			timeBar.sliderValue = 1.0f - (float)(time) / (float)((TrainingCamp)build).getTrainTime(Player.self.getManorBases(), soldier.getSid(), ((SoldierTrainTask)(task)).getTrainNums());
		}
		
		// Once the task is due, the timer is dropped so it stops ticking and the window redraws
		// its list.
		if(time <= 0)
		{
			TimerCenter.timerCenter.removeEvent(timeEvent);
			
			if(isBarrack)
			{
				((WindowBarracks1)window).initResearching();
			}
			else
			{
				((WindowTrainingCamp)window).initRightGroup();
			}
		}
		
		int num = 0;
		
		if(isBarrack)
		{
			num = ((SoldierTask)(task)).getRecruitNums();
		}
		else
		{
			num = ((SoldierTrainTask)(task)).getTrainNums();
		}
		
		labelCurNum.text = Translator.trans("WindowBarracks_2") + num;
		
	}
	
	   // 定时,可以由定时器调用.
    public void onTimer(TimerEvent timerEvent)
    {
        // 当到时的时候,更换文字.
        if (timerEvent.getAction() == "timer")
        {
           UpdateTime(); 
        }
    }
	
    void OnDestroy()
    {
         // 将对时间的监听移除.
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }
	
	/// <summary>
	/// Asks for confirmation before YesFunction hands the task to the window's cancel handler.
	/// </summary>
	void xButtonClick(GameObject g)
	{
		Alert.show("@alert", "@WindowTaskcanclesuccess", YesFunction, "@ok", "@cancle");
	}
	
	void YesFunction()
	{
		if(isBarrack)
		{
			((WindowBarracks1)window).XButtonClick(task);
		}
		else
		{
			((WindowTrainingCamp)window).XButtonClick(task);
		}
	}
	
	
	void vButtonClick(GameObject g)
	{
		int curGold = Player.self.getGold();
		
		int clearCost = 0;
		
		if(isBarrack)
		{
			clearCost = ((Barracks)build).getClearCDCost(task);
		}
		else
		{
			clearCost = ((TrainingCamp)build).getClearCDCost(task);
		}
		
		// If the player lacks the gold, the lack-of-gold prompt is shown instead of the
		// confirmation, and nothing is spent here.
		if(clearCost > curGold)
		{
			GoldLackKit.noGold("WindowMagicT10", clearCost.ToString());
			return;
		}
		
		
		Alert.show(Translator.trans("WindowMagicT9"), Translator.trans("WindowMagicT13", clearCost.ToString()), Yesx, Translator.trans("WindowMagicT9"), Null, Translator.trans("WindowMagicT12"));
		
		
	}
	
	/// <summary>
	/// A waiting task gets no timer and no speed-up handler; an active task is ticked every second
	/// and drawn at once so the labels are filled before the first tick.
	/// </summary>
	public void SetData(Soldier soldier,Build build,NGUI_windowBase win,QueueTask task,bool isWait,bool isBarrack)
	{
		this.isBarrack = isBarrack;
		this.window = win;
		
		this.task = task;
		
		this.build = build;
		this.soldier = soldier ;
		
		
		if(isBarrack)
		{
			waitQueue = ((Barracks)build).getQueue();
		}
		else
		{
			waitQueue = ((TrainingCamp)build).getQueue();
		}
		
		
			labelName.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality()-1);

			icon.spriteName = soldier.getHeadStyle();
		
			xButton.onClick = xButtonClick;
		
		
			if(isWait)
			{
				vButton.gameObject.SetActive(false);
				
				labelName.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality()-1);
				
				icon.spriteName = soldier.getHeadStyle();
				timeBar.sliderValue = 0f;
				labelTime.text =  Translator.trans("QueueWaiting");
				
				
				
				
				if(isBarrack)
				{
					labelCurNum.text = Translator.trans("WindowBarracks_2") + ((SoldierTask)(task)).getRecruitNums();
				}
				else
				{
					labelCurNum.text = Translator.trans("WindowBarracks_2") + ((SoldierTrainTask)(task)).getTrainNums();
				}
				
			}
			else
			{
				vButton.onClick = vButtonClick;
				
				// The timer event is kept in a field so UpdateTime and OnDestroy can remove the
				// same instance.
				timeEvent = new TimerEvent(this, "timer", 1000); // 1秒后执行事件.
				
				TimerCenter.timerCenter.addEvent(timeEvent);
				
				UpdateTime();
				
			}
		
		
	}
	
}
