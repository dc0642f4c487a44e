/*
 * Displays one altar queue task for a magic book, either waiting or running. SetData sets the row
 * up: a waiting task shows a waiting label and an empty bar with no timer. A running task starts a
 * one-second timer that fills the bar until the task ends, then calls initResearching on the
 * window. The x button asks to cancel and the v button offers to finish at once for gold; after
 * confirmation, both hand the task to WindowMagic.
 */
using UnityEngine;
using System;

/// <summary>
/// 道具执行对象
/// </summary>
public class WindowMagic_Box3 : MonoBehaviour,TimerListener
{
	public UIEventListener xButton;
	public UIEventListener vButton;
	public IconGrid icon;
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelCurNum;
	public UISlider timeBar;
	public UISprite sprite;
	
	private WindowMagic windowMagic;
	private Altar altar;
	private TimerEvent timeEvent;
	private MagicBook magicBook;
	private ManaTask manaTask;
	private bool state = false;
	void Null()
	{
	}

	void Yesx()
	{
		windowMagic.VButtonClick(manaTask);
	}
	void Start()
	{
	}
	private void UpdateTime()
	{
		int leaveTime = manaTask.getLeaveTime();
		labelTime.text = DateKit.toString(leaveTime);
		// Fill rises as time runs out: a produce time of 600 with 150 left gives 0.75.
		timeBar.sliderValue = 1-(leaveTime*1f)/altar.getProduceTime(Player.self.getManorBases());
		if(leaveTime <= 0)
		{
			TimerCenter.timerCenter.removeEvent(timeEvent);
			windowMagic.initResearching();
		}
	}
	public void onTimer(TimerEvent timerEvent)
	{
		if("timer" == timerEvent.getAction())
		{
			UpdateTime();
		}
	}
	void OnDestroy()
	{
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}
	void YesFunction()
	{
		windowMagic.XButtonClick(manaTask);
	}
	private void xButtonClick(GameObject g)
	{
		Alert.show("@alert",
		           "@WindowTaskcanclesuccess",
		           new Alert.YesFun(YesFunction),
		           "@ok",
		           "@cancle");
	}
	void vButtonClick(GameObject g)
	{
		int goldOwnNum = Player.self.getGold();
		// Compares the altar's clear-cooldown cost with the player's gold. With too little gold it
		// goes to the shortfall helper; otherwise a confirm runs Yesx on yes and Null, which does
		// nothing, on no.
		int costNum = altar.getClearCDCost(manaTask);
		Log.debug("needGold="+costNum+",gold="+goldOwnNum);
		if(costNum>goldOwnNum)
		{
			GoldLackKit.noGold("WindowMagicT10",costNum.ToString());
		}
		else
		{
			Alert.show(Translator.trans("WindowMagicT9"),
				           Translator.trans(("WindowMagicT13"),costNum.ToString()),
				           new Alert.YesFun(Yesx),
				           Translator.trans("WindowMagicT9"),
				           new Alert.NoFun(Null),
				           Translator.trans("WindowMagicT12"));
		}
	}
	public void SetData(MagicBook mb ,Build build,WindowMagic windowMagic,ManaTask mt,bool isWait)
	{
		// The cancel button is wired in both states; only a running task gets the speed-up handler
		// and a timer.
		xButton.onClick = xButtonClick;
		if(isWait)
		{
			vButton.gameObject.SetActive(false);
			this.windowMagic = windowMagic;
			manaTask = mt;
			altar = build as Altar;
			this.magicBook = mb;
			int typeNum = altar.getQueue().getTypeCount(mb.getSid());
			this.labelName.text = mb.getName()+ " * " + typeNum;
			icon.spriteName = mb.getStyle();
			this.labelCurNum.text = Translator.trans("WindowMagicT8")+Player.self.getBundle().getPropCount(mb.getSid());
			this.timeBar.sliderValue = 0;
			this.labelTime.text = Translator.trans("QueueWaiting");
		}
		else
		{
			vButton.onClick = vButtonClick;
			this.windowMagic = windowMagic;
			manaTask = mt;
			altar = build as Altar;
			this.magicBook = mb;
			ManaBookQueue queue = altar.getQueue();
			int typeNum= queue.getTypeCount(mb.getSid());
			this.labelName.text = mb.getName()+ " * " + typeNum;
			icon.spriteName = mb.getStyle();
			this.labelCurNum.text = Translator.trans("WindowMagicT8")+Player.self.getBundle().getPropCount(mb.getSid());
			timeEvent = new TimerEvent(this,"timer",1000);
			TimerCenter.timerCenter.addEvent(timeEvent);
			UpdateTime();
		}
	}
	public string getFormatDate(int seconds)
	{
		// No zero padding: 3725 gives "1 : 2 : 5", 125 gives "2 : 5" and 45 gives "45".
		// TimeSpan.Hours is the 0 to 23 part, so whole days are not in the text.
		System.TimeSpan temp = new System.TimeSpan(0, 0, seconds);
		string str = string.Empty;
		if (temp.Hours > 0)
		{
			str = temp.Hours + " : " + temp.Minutes + " : " + temp.Seconds;
		}
		else if (temp.Minutes > 0)
		{
			str = temp.Minutes + " : " + temp.Seconds;
		}
		else
		{
			return temp.Seconds.ToString();
		}

		return str;
	}
}
