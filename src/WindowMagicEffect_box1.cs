/*
 * Shows a running effect service as a row with a countdown and a bar that drains as time passes.
 * While the row is enabled, a timer event calls TimeRefreash each second. When the time left goes
 * negative, it stops the timer and asks the panel to rebuild all rows.
 */
using System;
using UnityEngine;

public class WindowMagicEffect_box1 : MonoBehaviour,TimerListener
{
	public IconGrid icon;

	public UILabel nameLabel;
	public UILabel desLabel;
	public UILabel timeLabel;
	public UISlider timeBar;
	private Service mService;
	private PanelMagicEffect mPanel;
	private TimerEvent timerEvent;
	private int totleTime;
	private MagicBook mb;
	public UISprite sprite;
	private string per;
	private int[] magicPrices = new int[8];
	private Altar altar = new Altar();
	public void setData(Service service,PanelMagicEffect panel){
		mService = service;
		mPanel = panel;
		mb = (MagicBook)Prop.factory.newSample(mService.getMagicBookSid());
		nameLabel.text = mb.getName();
		SetDesLabel(mb);
		TimeRefreash();
		icon.spriteName = mb.getStyle();
	}
	public void Start()
	{
		//destory it's refrence it's Perent ui
		UIPanel panel = GetComponent<UIPanel>();
		UnityEngine.Object.Destroy(panel);
	}

	void OnEnable()
	{
		// The event is made once and re-added on each enable; OnDisable removes it.
		if(timerEvent == null)
		{
			timerEvent = new TimerEvent(this, "freash",1000);
		}
		TimerCenter.timerCenter.addEvent(timerEvent);
	}

	public void TimeRefreash()
	{
		if(mService != null)
		{
			int leaveTime = mService.getEndTime() - TimeKit.getSecondTime();
			// Duration in whole hours by integer division. Example: start 0, end 7200 and now 1800
			// give 5400 s left, 2 hours and a bar value of 0.75.
			int time = ((mService.getEndTime()-mService.getStartTime())/3600);
			SetDesLabel(mb,time.ToString());
			if(timeLabel!=null)
			{
				timeLabel.text = DateKit.toString(leaveTime);
			}
			timeBar.timeLabel.text=DateKit.toString(leaveTime);
			timeBar.sliderValue = leaveTime * 1.0f / (time*3600);
			if(leaveTime < 0)
			{
				TimerCenter.timerCenter.removeEvent(timerEvent);
				// magicPrices here is eight zeros, so the panel's stored prices stay as they are
				// while every row is rebuilt.
				mPanel.RefreashContent(magicPrices);
			}
		}
	}


	public void onTimer(TimerEvent timerEvent)
	{
		this.TimeRefreash();
	}

	void OnDisable()
	{
		TimerCenter.timerCenter.removeEvent(timerEvent);
	}

	private void SetDesLabel( MagicBook mMagicBookTemplate,string time )
	{
		desLabel.text = mMagicBookTemplate.getDescribe();
	}
	private void SetDesLabel( MagicBook mMagicBookTemplate )
	{
		desLabel.text = mMagicBookTemplate.getDescribe();
	}
}
