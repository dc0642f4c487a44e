/*
 * Shows one magic book at an altar as a row in one of three states. A book being produced gets a
 * countdown, cancel and speed-up; one waiting in the queue gets cancel only; an idle one gets the
 * develop button. SetData must run first because Start reads the altar and book it sets. Start
 * picks the state and is rerun by updatePanel. Rows with a develop button also list the book's
 * costs in WindowMagic_needItem slots, and a click on the row asks WindowMagic to open or close
 * the book's detail according to state.
 */
using UnityEngine;
public class WindowMagic_box : MonoBehaviour,TimerListener
{
	public UIEventListener eventLis;
	public IconGrid icon;
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelCurNum;
	public UILabel labelDescribe;
	public UILabel labelBarTime;
	public UISlider timeBar;
	public WindowMagic_needItem[] items;
	public Transform devButton;
	public UIEventListener cancelButton;
	public UIEventListener addSpeedButton;
	public UILabel bookNeedLabel;
	public UISprite sprite;
	[HideInInspector]
	public WindowMagic windowMagic;
	private ManaTask manaTask;
	private MagicBook magicBook;
	private Altar altar;
	private TimerEvent timeEvent;
	private int state = 0;//0 表示用，1，打开详细信息
	void Start()
	{
		UpdateTime();
		// UpdateTime runs before the state is chosen, so the time labels are set even for idle
		// rows.
		manaTask = isUping();
		if(manaTask != null)
		{
			// Start can run again through updatePanel, so an older timer event is removed before a
			// new one is added, leaving one per row.
			if(timeEvent != null)
			{
				TimerCenter.timerCenter.removeEvent(timeEvent);
			}
			timeEvent = new TimerEvent(this, "timer",1000);
			TimerCenter.timerCenter.addEvent(timeEvent);
			labelBarTime.gameObject.SetActive(true);
			labelTime.gameObject.SetActive(false);
			sprite.gameObject.SetActive(false);
			timeBar.gameObject.SetActive(true);
			// Rows without this button set leave the buttons alone; the three buttons are switched
			// together.
			if(cancelButton!=null){
				cancelButton.gameObject.SetActive(true);
				addSpeedButton.gameObject.SetActive(true);
				devButton.gameObject.SetActive(false);
				cancelButton.onClick = cancel;
				addSpeedButton.onClick = addSpeed;
			}

		}
		else
		{
			ManaBookQueue queue = altar.getQueue();
			// With no running task, look for one waiting in the queue for this book.
			manaTask = queue.getManaWaitTaskBySid(magicBook.getSid());
			if(manaTask!=null){
				labelBarTime.gameObject.SetActive(true);
				labelTime.gameObject.SetActive(false);
				sprite.gameObject.SetActive(false);
				timeBar.gameObject.SetActive(true);
				timeBar.sliderValue = 0;
				labelBarTime.text = Translator.trans("QueueWaiting");
				if(cancelButton!=null){
					cancelButton.gameObject.SetActive(true);
					addSpeedButton.gameObject.SetActive(false);
					devButton.gameObject.SetActive(false);
					cancelButton.onClick = cancel;
				}
			}
			else
			{
				labelBarTime.gameObject.SetActive(false);
				labelTime.gameObject.SetActive(true);
				sprite.gameObject.SetActive(true);
				timeBar.gameObject.SetActive(false);
				if(cancelButton!=null){
					cancelButton.gameObject.SetActive(false);
					addSpeedButton.gameObject.SetActive(false);
					devButton.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// 刷新页面
	/// </summary>
	public void updatePanel()
	{
		Start();
		if(devButton!=null){
			state = 1;
			SetDescribeLabel();
			SetCurItem(magicBook.getSid());
		}
	}
	public void cancel(GameObject g)
	{
		Alert.show("@alert",
		           "@WindowTaskcanclesuccess",
		           new Alert.YesFun(YesFunction),
		           "@ok",
		           "@cancle");
	}

	public void YesFunction()
	{
		windowMagic.XButtonClick(manaTask);
	}
	public void addSpeed(GameObject g)
	{
		int goldOwnNum = Player.self.getGold();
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
	public void Yesx()
	{
		windowMagic.VButtonClick(manaTask);
	}
	public void Null(){}
	public void onTimer(TimerEvent timerEvent)
	{
		// Each tick also refreshes the held count, since it can change while the timer runs.
		if("timer" == timerEvent.getAction())
		{
			labelCurNum.text = Translator.trans("WindowMagicT8")+Player.self.getBundle().getPropCount(magicBook.getSid());
			UpdateTime();
		}
	}
	void OnDestroy()
	{
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}

	private void OnButtonClick(GameObject g)
	{
		if(state == 0)
		{
			windowMagic.OnSubItemPop(magicBook);
		}
		if(state == 1)
		{
			windowMagic.OnSubItemPush(magicBook);
		}
	}

	public void closeMagicBox()
	{
		windowMagic.OnSubItemPush(magicBook);
	}

	private void UpdateTime()
	{
		if(isUping()!=null)
		{
			// isUping is called twice per tick, and each call re-reads the altar from the player's
			// manor. Example: end 1000, now 700 and a produce time of 600 give 300 left and a bar
			// at 0.5.
			int leaveTime = isUping().endTime - TimeKit.getSecondTime();
			labelBarTime.text = DateKit.toString(leaveTime);
			timeBar.sliderValue = 1-(leaveTime*1f)/altar.getProduceTime(Player.self.getManorBases());
			if(leaveTime <= 0)
			{
				TimerCenter.timerCenter.removeEvent(timeEvent);
				// When the task ends, the timer stops and the idle label shows the full produce
				// time again.
				labelTime.text = DateKit.toString(altar.getProduceTime(Player.self.getManorBases()));
				if(labelBarTime.gameObject.activeSelf)
				{
					labelBarTime.gameObject.SetActive(false);
				}	
			}
		}
		else
		{
			TimerCenter.timerCenter.removeEvent(timeEvent);
			labelTime.text = DateKit.toString(altar.getProduceTime(Player.self.getManorBases()));
			if(labelBarTime.gameObject.activeSelf)
			{
				labelBarTime.gameObject.SetActive(false);
			}
		}
	}

	public ManaTask isUping()
	{
		// Reloads the altar by its type and index so the queue is the player's latest; when the
		// result is not an Altar, the old reference stays.
		Build b = Player.self.getManorBases().getBuild(altar.getType(),altar.getIndex());
		if(b!=null ){
			if(b is Altar){
				altar = b as Altar;
			}
		}
		ManaBookQueue queue = altar.getQueue();
		ManaTask[] tasks = queue.getManaTask();
		for(int i = 0;i < tasks.Length;i++)
		{
			int mbs = tasks[i].getMagicBookSid();
			// Only the first task for this book counts: if it has no time left, the result is null
			// even when a later one matches.
			if(magicBook.getSid() == mbs)
			{
				if(tasks[i].getLeaveTime()<=0)
				{
					return null;
				}
				else
				{
					return tasks[i];
				}
				
			}
		}
		return null;
	}

	/// <summary>
	/// 设置展示信息
	/// </summary>
	/// <param name="mb">魔法书.</param>
	/// <param name="build">施法祭坛.</param>
	public void SetData(MagicBook mb ,Build build)
	{
		eventLis.onClick = OnButtonClick;
		magicBook = mb;
		altar = build as Altar;
		ManaBookQueue queue = altar.getQueue();
		// Resetting to 0 makes a plain row's click open the detail; rows with a develop button
		// switch to 1, so their click closes it.
		state = 0;
		labelName.text = magicBook.getName();
		icon.spriteName = mb.getStyle();
		labelCurNum.text = Translator.trans("WindowMagicT8")+Player.self.getBundle().getPropCount(mb.getSid());
		if(devButton!=null){
			state = 1;
			SetDescribeLabel();
			SetCurItem(mb.getSid());
		}
	}
	/// <summary>
	///设置说明信息
	/// </summary>
	private void SetDescribeLabel()
	{
		labelDescribe.text = magicBook.getDescribe();
	}
	/// <summary>
	/// 设置消耗信息
	/// </summary>
	/// <param name="mbSid">魔法书Sid.</param>
	private void SetCurItem(int mbSid)
	{
		Player owner = Player.self;
		int i = 0;
		// needInfo is read at indexes 1 to 5 as money, iron, wood, leather and food; index 0 is
		// not read here.
		int[] needInfo = altar.getConsumesNeed(mbSid);
		if(needInfo == null)
		{
			// Scaling to 0.001 hides slots while they stay active.
			foreach (WindowMagic_needItem wi in items) {
				wi.transform.localScale = new Vector3(0.001f,0.001f,1);
			}
			bookNeedLabel.text = string.Empty;
			return;
		}
		Prop p = (Prop)Prop.factory.newSample(Altar.COSTBOOKSID);
		// Slot 0 always shows one blank book against the count owned. Each resource after it takes
		// the next free slot, but only when its need is above zero.
		items[i].SetData(p.getName(),"icon_ui_rank","1",""+owner.getBundle().getBlankBook(Altar.COSTBOOKSID));
		i++;
		int needMoneyNum = needInfo[1];
		if(needMoneyNum>0){
			items[i].transform.localScale = Vector3.one;
			items[i].SetData(Translator.trans("WindowMagicm1"),"icon_ui_money",""+needMoneyNum,""+owner.getManorBases().getMoney());
			i++;
		}
		int needIronNum = needInfo[2];
		if(needIronNum>0){
			items[i].transform.localScale = Vector3.one;
			items[i].SetData(Translator.trans("WindowMagicm2"),"icon_ui_iron",""+needIronNum,""+owner.getManorBases().getIron());
			i++;
		}

		int needWoodNum = needInfo[3];
		if(needWoodNum>0){
			items[i].transform.localScale = Vector3.one;
			items[i].SetData(Translator.trans("WindowMagicm4"),"icon_ui_wood",""+needWoodNum,""+owner.getManorBases().getWood());
			i++;
		}
		int needLeatherNum = needInfo[4];
		if(needLeatherNum>0){
			items[i].transform.localScale = Vector3.one;
			items[i].SetData(Translator.trans("WindowMagicm5"),"icon_ui_leather",""+needLeatherNum,""+owner.getManorBases().getLeather());
			i++;
		}
		int needFoodNum = needInfo[5];
		if(needFoodNum>0){
			items[i].transform.localScale = Vector3.one;
			items[i].SetData(Translator.trans("WindowMagicm3"),"icon_ui_food",""+needFoodNum,""+owner.getManorBases().getFood());
			i++;
		}
		// Example: needs of money 100 and wood 50 fill slots 1 and 2, and every slot from 3 on is
		// hidden. So items must hold at least one slot more than the number of positive needs.
		for (int j = i; j < items.Length; j++)
		{
			items[j].transform.localScale = new Vector3(0.001f,0.001f,1);
		}
	}
}
