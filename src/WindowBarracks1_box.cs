/*
 * Displays one soldier type in the barracks or training-camp window and, in its detail form, lets
 * the player pick how many units to recruit or train. SetData (barracks) or SetTrainData (camp)
 * must run first. They store the soldier, building and window, set isTrain, and look up a running
 * or waiting task to choose between the static time view and a live countdown driven by a
 * one-second timer through onTimer and UpdateTime. When devButton is assigned, state becomes 1.
 * The add and sub buttons, held presses handled in Update, and the slider then keep needNum, the
 * slider position, the total time and the cost rows from SetCurItem in step.
 */
using UnityEngine;

public class WindowBarracks1_box : MonoBehaviour,TimerListener{
	public UISprite sprite;
	
	public UIEventListener eventLis;
	public UIEventListener addButtonLis;
	public UIEventListener subButtonLis;
	
	public GameObject staticTimeRoot;
	public GameObject dynamicRoot;
	
	public IconGrid icon;
	
	public IconGrid icon1;
	
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelDynamicTime;
	
	public UISlider timeBar;
	
	public UILabel labelDescribeNeed;
	
	public UILabel labelCurNum;
	
	public UILabel label1;
	public UILabel label2;
	public UILabel label3;
	public UILabel label4;
	public UILabel label5;
	public UILabel label6;
	public UILabel label7;
	public UILabel label8;
	public UILabel label9;
	public UILabel allNum;
	
	public UILabel allTime;
	
	
	public UISlider slider;
	
	
	private bool isStart = false;
	private bool isTrain = false;
	
	
	/// <summary>
	/// Cost rows filled in order by SetCurItem; unused rows are hidden by shrinking them, so this
	/// needs as many entries as rows shown, up to six.
	/// </summary>
	public WindowBarracks1_needItem[] items;
	
	public Transform devButton;
	public UILabel devLabel;
	public NGUI_buttonBase devButtonBase;
	
	private Soldier soldier;
	private Build build;
	private QueueTask task;
	
	private NGUI_windowBase window;
	
	private TimerEvent timeEvent;
	
	/// <summary>
	/// Millisecond time of the last press, compared in Update to start auto-repeat.
	/// </summary>
	private long pressDownTime;
	private bool isPressDown = false;
	private GameObject nowPressGameObject;
	
	//自定义
	private int needNum;
	
	/// <summary>
	/// 0 makes a click pop the sub item, 1 pushes it; set to 1 only when devButton exists.
	/// </summary>
	private int state= 0;
	
	/// <summary>
	/// Upper bound for needNum; the slider maps 0..1 onto 1..maxReNum.
	/// </summary>
	private int maxReNum;
	
	/// <summary>
	/// Refreshes the owned-soldier count on every call, and the countdown only while the live view
	/// is active.
	/// </summary>
	private void UpdateTime()
	{
		labelCurNum.text = Translator.trans("WindowBarracks_1") + Player.self.getManorBases().getSoldierCount(soldier.getSid());
		
		if(dynamicRoot!=null && dynamicRoot.activeSelf)
		{
			if(!isTrain && !isStart)
			{
				WindowBarracks1 window = WindowManager.getWindow("WindowBarracks1") as WindowBarracks1;
				
				isStart = true;
			}
			
			int now = TimeKit.getSecondTime();
			
			// Remaining seconds; negative once the task has passed its end time.
			int time = task.endTime - now;
			
			labelDynamicTime.text = DateKit.toString(time);
			
			int totalTime ;
			
			if(isTrain)
			{
				totalTime = ((TrainingCamp)build).getTrainTime(Player.self.getManorBases(), soldier.getSid(),((SoldierTrainTask)(task)).getTrainNums());
				
				//打造中训练加成
				totalTime = Mathf.RoundToInt(totalTime * 1.2f);
				
			}
			else
			{
				totalTime = ((Barracks)build).getRecruitTime(Player.self.getManorBases(), soldier.getSid(),((SoldierTask)(task)).getRecruitNums());
			}

			// Guards the division below; a zero or negative total leaves the bar empty.
			if(totalTime <= 0)
			{
				timeBar.sliderValue = 0;
			}
			else{
				// For example, a total of 200 with 50 left gives 0.75.
				timeBar.sliderValue = 1.0f - (float)(time)/(float)totalTime;
			}
			
			// When done, the static time view returns and the timer stops until a set-up method
			// registers it again.
			if(time <= 0)
			{
				dynamicRoot.SetActive(false);
				staticTimeRoot.SetActive(true);
				
				TimerCenter.timerCenter.removeEvent(timeEvent);
				
			}
		}
	}
	
	
	//开始新手引导
	private void StartBeginner()
	{
		// Runs only for a player whose logout time is 0, while the beginner guide is active and
		// its window can be found by tag.
		if(Player.self.getLogoutTime() == 0
		   && WindowBeginnerGuide.isStartGride
		   && GameObject.FindWithTag("windowbeginguide") != null)
		{
			WindowBeginnerGuide windowBeginnerGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
			windowBeginnerGuide.SetBeginnerGuideWindow();
			
			GameObject target = GameObject.Find("WindowBarracks1").GetComponent<WindowBarracks1>().guideCloseButton;
			
			NGUIPosition.ChangeParent1(windowBeginnerGuide.selectAreaGameObject,target,5.8f,0.0f,false);
		}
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
	
    void OnDisable()
    {
         // 将对时间的监听移除.
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }
	
	/// <summary>
	/// Forwards the soldier to the owning window; the isTrain flag chooses which window type it is
	/// cast to.
	/// </summary>
	void OnButtonClick(GameObject g)
	{
		if(state == 0)
		{
			if(isTrain)
			{
				((WindowTrainingCamp)window).OnSubItemPop(soldier);
			}
			else
			{
				((WindowBarracks1)window).OnSubItemPop(soldier);
			}
		}
		if(state == 1)
		{
			if(isTrain)
			{
				((WindowTrainingCamp)window).onSubItemPush(soldier);
			}
			else
			{
				((WindowBarracks1)window).OnSubItemPush(soldier);
			}
		}
	}
	
	// 设置时间显示模式
	private void SetTimeDisplay()
	{

		Barracks barrack = (Barracks)(build);
		
		SoldierQueue queue =  barrack.getQueue();
		
		SoldierTask[] tasks =  queue.getSoldierTask();
		
		task = null;
		
		// Takes the first running task for this soldier's sid, if any.
		for(int i=0;i<tasks.Length;i++)
		{
			if(tasks[i].getRecruitSid() == soldier.getSid())
			{
				task = tasks[i];
				break;
			}
		}
		
		if(task != null)
		{
			staticTimeRoot.SetActive(false);
			dynamicRoot.SetActive(true);
			
			// The timer event is created once and reused, because OnDisable removes the same
			// instance.
			if(timeEvent == null)
			{
				timeEvent = new TimerEvent(this, "timer", 1000); // 1秒后执行事件.
			}
			
			TimerCenter.timerCenter.addEvent(timeEvent);
			
			UpdateTime();
		}
		else
		{
			// With nothing running, a waiting task shows the live view with an empty bar and the
			// waiting text, and no timer.
			task = queue.getSoldierWaitTaskBySid(soldier.getSid());
			if(task!=null)
			{
				staticTimeRoot.SetActive(false);
				dynamicRoot.SetActive(true);
				
				timeBar.sliderValue = 0;
				labelDynamicTime.text = Translator.trans("QueueWaiting");
			}
			else
			{
				staticTimeRoot.SetActive(true);
				dynamicRoot.SetActive(false);
				
				//训练不好减少
				double subTime = Player.self.getManorBases().getValueForAbility(ChangeAttributeEffect.SOLDIER_RECRUIT_DECR, 0,0);
				// Estimated time divides the soldier's recruit times by the barracks rate plus the
				// recruit-reduction ability; for example, 600 / (1.0 + 0.2) = 500, truncated to an
				// int.
				labelTime.text = StringKit.toShowTime((int)(soldier.getRecruitTimes()/(barrack.RecruitTime()+subTime)));
			}
		}
	}
	
	//设置训练时间
	private void SetTrainTimeDisplay()
	{
		TrainingCamp trainingCamp = (TrainingCamp)(build);
		
		SoldierTrainQueue queue = trainingCamp.getQueue();
		
		task = null;
		SoldierTrainTask[] tasks = queue.getSoldierTrainTask();
		
		// Takes the first running training task whose train sid matches this soldier.
		for(int i=0;i<tasks.Length;i++)
		{
			if(tasks[i].getTrainSid() == soldier.getSid())
			{
				task = tasks[i];
				break;
			}
		}
		
		
		
		/*
		 * 训练营正在训练
		 */
		if(task!=null)
		{
			if(timeEvent == null)
			{
				timeEvent = new TimerEvent(this, "timer", 1000); // 1秒后执行事件.
			}
			
			TimerCenter.timerCenter.addEvent(timeEvent);
			
			staticTimeRoot.SetActive(false);
			dynamicRoot.SetActive(true);
		}
		else
		{
			staticTimeRoot.SetActive(true);
			dynamicRoot.SetActive(false);
			
			double subTime = Player.self.getManorBases().getValueForAbility(ChangeAttributeEffect.SOLDIER_RECRUIT_DECR, 0,0);
			labelTime.text = StringKit.toShowTime((int)(soldier.getRecruitTimes()/(trainingCamp.trainTime()+subTime)));
			// Shows the camp's training time for a single unit, rounded to an int.
			labelTime.text = StringKit.toShowTime(
				Mathf.RoundToInt(trainingCamp.getTrainTime(Player.self.getManorBases(),soldier.getSid(),1)));
		}
		// Called in every case, so the owned count is refreshed even when no task is running.
		UpdateTime();
	}
	
	
	/// <summary>
	/// Auto-repeat for held add or sub buttons: after 100 ms it acts only on frames where the
	/// elapsed milliseconds are even.
	/// </summary>
	void Update()
	{
		if(isPressDown)
		{
			if(TimeKit.getMillisTime() - pressDownTime > 100)
			{
				if((TimeKit.getMillisTime() - pressDownTime) % 2 == 0)
				{
					if(nowPressGameObject == addButtonLis.gameObject)
					{
						AddButton(nowPressGameObject);
					}
					else if(nowPressGameObject == subButtonLis.gameObject)
					{
						SubButton(nowPressGameObject);
					}
				}
			}
		}
	}
	
	/**
	 * 训练用
	 */
	public void SetTrainData(Soldier so,Build build,NGUI_windowBase window)
	{
		
		isTrain = true;
		
		eventLis.onClick = OnButtonClick;
		
		// Quality-1 soldiers get no clickable area for pop or push.
		if(so.getQuality() == 1)
		{
			eventLis.gameObject.SetActive(false);
		}
		
		soldier = so;
		this.window = window;
		this.build = build;
		
		TrainingCamp trainingCamp = build as TrainingCamp;
		
		SoldierTrainQueue queue = trainingCamp.getQueue();
		/**
		 * 兵种等级需求
		 */
		int soldierNeedNum = trainingCamp.needLevel(so.getSid());
		
		
		// When the building level is below the soldier's required level, the requirement is shown;
		// otherwise the text is cleared.
		if(build.getLevel()<soldierNeedNum)
		{
			labelDescribeNeed.text = Translator.trans("WindowTrainingCamp_needLevel") + soldierNeedNum;
		}
		else
		{
			labelDescribeNeed.text = string.Empty;
		}
		
		state = 0;
		
		//士兵名字
		labelName.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality()-1);
		//士兵头像
		icon.spriteName = soldier.getHeadStyle();
		
		SetTrainTimeDisplay();
		
		
		if(devButton!=null)
		{
			devLabel.text = "@WindowBarracks20";
			devButtonBase.cmd = "CMD_BUILD_BARRACK_TRAIN";
			
			devButtonBase.data = this;
			
			state = 1;
			
			addButtonLis.onClick = AddButton;
			subButtonLis.onClick = SubButton;
			
			addButtonLis.onPress = onPress;
			subButtonLis.onPress = onPress;
			
			label1.text = Translator.trans("WindowBarracks118") + so.getOriLife();
			label2.text = Translator.trans("WindowBarracks119") + so.getOriAttack();
			label3.text = so.getDescribe();
			label4.text = Translator.trans("WindowBarracks121") + so.getOriHit();
			label5.text = Translator.trans("WindowBarracks122") + so.getOriCriticalStrike();
			label6.text = Translator.trans("WindowBarracks123") + so.getOriDodge();
			label7.text = Translator.trans("WindowBarracks124") + so.getOriToughness();
			label8.text = Translator.trans("WindowBarracks129") + so.getGoodsWeight();
			label9.text = Translator.trans("WindowBarracks130") + so.getAttackRange();
			
			allTime.text = DateKit.toString(Mathf.RoundToInt(
				trainingCamp.getTrainTime(Player.self.getManorBases(), soldier.getSid(), 500)));
			
			//根据低等级兵的数量决定可以打造的最大值.
			int lowLevelSoldierCount = trainingCamp.LowLevelSoldierNums(soldier.getSid(),Player.self.getManorBases());
			
			int maxTrainNum = trainingCamp.getMaxTrainNums(Player.self.getManorBases(), soldier.getSid());

			// The cap is the smaller of the available lower-tier soldiers and the camp's maximum;
			// for example, 30 and 50 give 30.
			maxReNum = Mathf.Min(lowLevelSoldierCount,maxTrainNum);
			
			// The cap is raised to 1 so the count can never start at zero.
			if(maxReNum == 0)
			{
				maxReNum = 1;
			}
			
			WindowTrainingCamp wind = (WindowTrainingCamp)window;
			needNum = 1;
			/**
			 * 默认显示1个
			 */
			wind.numNeed = 1;
			allNum.text = wind.numNeed.ToString();
			if(maxReNum == 0 || maxReNum == 1)
			{
				slider.sliderValue = 0; 
			}
			else
			{
				slider.sliderValue = ((wind.numNeed-1)*1.0f)/((float)(maxReNum-1));
			}
			
			SetCurItem(soldier.getSid());	//设置资源消耗
		}
		
	}

	/// <summary>
	/// Press records the start time and target for Update; release clears isPressDown so the repeat
	/// stops.
	/// </summary>
	public void onPress( GameObject obj, bool isPress )
	{
		if(isPress == true)
		{
			pressDownTime = TimeKit.getMillisTime();
			isPressDown = isPress;
			nowPressGameObject = obj;
		}
		else
		{
			isPressDown = isPress;
		}
	}

	public void SetData(Soldier so,Build build,NGUI_windowBase window)
	{
		isTrain = false;	///训练营、兵营共用，根据由此进行区分
		
		eventLis.onClick = OnButtonClick;
		
		soldier = so;
		this.window = window;
		this.build = build;
		
		Barracks barracks = build as Barracks;
		SoldierQueue queue = barracks.getQueue();
		
		/**
		 * 兵种等级需求
		 */
		int soldierNeedNum = barracks.needLevel(so.getSid());
		
		
		if(build.getLevel()<soldierNeedNum)
		{
			labelDescribeNeed.text = Translator.trans("WindowBarracks128") + soldierNeedNum;
		}
		else
		{
			labelDescribeNeed.text = string.Empty;
		}
		
		state = 0;
		//士兵名字
		labelName.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality()-1);
		//士兵头像
		icon.spriteName = soldier.getHeadStyle();
		
		// The optional second icon mirrors the head sprite just chosen.
		if(icon1!=null)
		{
			icon1.spriteName = icon.spriteName;
		}
		
		SetTimeDisplay();
		
		if(devButton!=null)
		{
			state = 1;
			
			addButtonLis.onClick = AddButton;
			addButtonLis.onPress = onPress;
			subButtonLis.onClick = SubButton;
			subButtonLis.onPress = onPress;
			
			devButtonBase.data = this;
			
			label1.text = Translator.trans("WindowBarracks118") + so.getOriLife();
			label2.text = Translator.trans("WindowBarracks119") + so.getOriAttack();
			label3.text = so.getDescribe();
			label4.text = Translator.trans("WindowBarracks121") + so.getOriHit();
			label5.text = Translator.trans("WindowBarracks122") + so.getOriCriticalStrike();
			label6.text = Translator.trans("WindowBarracks123") + so.getOriDodge();
			label7.text = Translator.trans("WindowBarracks124") + so.getOriToughness();
			label8.text = Translator.trans("WindowBarracks129") + so.getGoodsWeight();
			label9.text = Translator.trans("WindowBarracks130") + so.getAttackRange();
			
			allTime.text = DateKit.toString(barracks.getRecruitTime(Player.self.getManorBases(), soldier.getSid(), 500));
			
			// This cap may be 0; the slider and button branches treat 0 and 1 alike to avoid
			// dividing by zero.
			maxReNum = barracks.getMaxNumsByLevel(Player.self.getManorBases(), soldier.getSid());
			
			WindowBarracks1 wind = (WindowBarracks1)window;
			needNum = 1;
			wind.numNeed = 1;
			allNum.text = wind.numNeed.ToString();
			
			if(maxReNum == 0 || maxReNum == 1)
			{
				slider.sliderValue = 0; 
			}
			else
			{
				slider.sliderValue = ((wind.numNeed-1)*1.0f)/((float)(maxReNum-1));
			}
			
			SetCurItem(soldier.getSid());	//设置资源消耗
		}
		
		labelCurNum.text = Translator.trans("WindowBarracks_1") + Player.self.getManorBases().getSoldierCount(soldier.getSid());
	}
	
	/// <summary>
	/// Maps a slider value to a count in 1..maxReNum; for example, maxReNum 11 and v 0.5 give
	/// round(5) + 1 = 6.
	/// </summary>
	private void OnSliderValueChange(float v)
	{
		if(maxReNum == 0)
		{
			needNum = 1;
		}
		else
		{
			needNum = Mathf.RoundToInt((maxReNum-1)*v)+1;
		}
		
		allNum.text = needNum.ToString();
		
		SetCurItem(soldier.getSid());	//设置资源消耗
		
		if(isTrain)
		{
			allTime.text = DateKit.toString(((TrainingCamp)build).getTrainTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
		else
		{
			allTime.text = DateKit.toString(((Barracks)build).getRecruitTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
				
	}
	
	/// <summary>
	/// True from 4 units upward; it caps the count during the beginner guide and is also passed to
	/// ContinueGuide.
	/// </summary>
	private bool isContinue()
	{
		if(needNum >= 4)
			return true;
		return false;
	}
	
	private void AddButton(GameObject g)
	{
		
		// During the beginner guide the count stops rising at 4.
		if(Player.self!=null && Player.self.getLogoutTime() == 0
		   && WindowBeginnerGuide.isStartGride)
		{
			if(isContinue())
				return;
		}
		
		// In training, the count cannot exceed the lower-tier soldiers on hand; a tip is shown
		// instead.
		if(isTrain && int.Parse(allNum.text) >= ((TrainingCamp)build).LowLevelSoldierNums(soldier.getSid(),Player.self.getManorBases()))
		{
			Tips.show("@Barracks1 build train task error,error7");
			return;
		}
		
		if(maxReNum == 0 || maxReNum == 1)
		{
			needNum = 1;
		}
		else
		{
			// Increments up to the cap and moves the slider to match; for example, maxReNum 11 and
			// needNum 10 give 11 and slider 1.0.
			needNum = Mathf.Min(maxReNum,needNum+1);
			
			slider.sliderValue = ((needNum-1)*1.0f)/((float)(maxReNum-1));
			
		}
		
		NGUIPosition.ContinueGuide(new int[]{6},new CallBackB(isContinue));
		
		allNum.text = needNum.ToString();
		
		SetCurItem(soldier.getSid());	//设置资源消耗
		
		if(isTrain)
		{
			allTime.text = DateKit.toString(((TrainingCamp)build).getTrainTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
		else
		{
			allTime.text = DateKit.toString(((Barracks)build).getRecruitTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
		
	}
	
	private void SubButton(GameObject g)
	{
		// The count never drops below 1.
		needNum = Mathf.Max(1,needNum-1);
		
		if(maxReNum == 0 || maxReNum==1)
		{
			slider.sliderValue = 0;
		}
		else
		{
			slider.sliderValue = ((needNum-1)*1.0f)/((float)(maxReNum-1));
		}
		
		allNum.text = needNum.ToString();
		
		SetCurItem(soldier.getSid());	//设置资源消耗
		
		if(isTrain)
		{
			allTime.text = DateKit.toString(((TrainingCamp)build).getTrainTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
		else
		{
			allTime.text = DateKit.toString(((Barracks)build).getRecruitTime(Player.self.getManorBases(), soldier.getSid(), needNum));
		}
	}
	
	/// <summary>
	/// Builds the cost rows for needNum units: money, iron, wood, leather and food, each shown only
	/// when above zero, then, in training, the lower-tier soldiers consumed.
	/// </summary>
	private void SetCurItem(int soSid)
	{
		//用来controller玩家身上的资源量
		Player p = Player.self;
		
		//当前打造的士兵最底层的兵的信息，在这里就是需要展示的兵的信息
		int leastLevelSid = 1;
		//士兵信息和钱资源相暂定
		int []normalConsumes = null;
		Soldier newSo = null;
		if(isTrain)
		{
			// In training, the consumed lower-tier soldier's sid is found so its name can label
			// the last row.
			leastLevelSid = ((TrainingCamp)build).ConsumeSoldierSid(soSid);
			normalConsumes = ((TrainingCamp)build).getConsumesNeed(leastLevelSid);
			newSo = Soldier.factory.newSample(leastLevelSid) as Soldier;
		}

		int index = 0;
		int moneyNeed = 0;
		int ironNeed = 0;
		int foodNeed = 0;
		int powerNeed = 0;
		int woodNeed = 0;
		int leatherNeed = 0;
		
		int[] normalConsumesNeed = null;
		
		/**
		* 根据传进来的士兵进行计算
		*/
		if(isTrain)
		{
			normalConsumesNeed = ((TrainingCamp)build).getConsumesNeed(soSid);
		}
		else
		{
			normalConsumesNeed = ((Barracks)build).getConsumesNeed(soSid);
		}
		/**
		 * 根据兵种，计算所有资源
		 */
		
		if(normalConsumesNeed == null)
		{
			for(int j=0;j<items.Length;j++)
			{
				items[j].transform.localScale = new Vector3(0.001f,0.001f,1f);
			}
			return;
		}

		// Costs are read from indices 1 to 5 and scaled by the count; for example, a unit cost of
		// 20 with 3 units needs 60.
		moneyNeed = normalConsumesNeed[1]*needNum;
		
		if(moneyNeed>0)
		{
			items[index].transform.localScale = Vector3.one;
			items[index].SetData(Translator.trans("WindowBarracks114"), "icon_ui_money", moneyNeed.ToString(), p.getManorBases().getMoney().ToString());
			
			index++;
		}
		
		ironNeed = normalConsumesNeed[2]*needNum;
		if(ironNeed>0)
		{
			items[index].transform.localScale = Vector3.one;			
			items[index].SetData(Translator.trans("WindowBarracks113"), "icon_ui_iron", ironNeed.ToString(), p.getManorBases().getIron().ToString());
			
			index++;
		}
		
		woodNeed = normalConsumesNeed[3]*needNum;
		if(woodNeed>0)
		{
			items[index].transform.localScale = Vector3.one;
			items[index].SetData(Translator.trans("WindowBarracks112"), "icon_ui_wood", woodNeed.ToString(), p.getManorBases().getWood().ToString());
			
			index++;
		}
		
		leatherNeed = normalConsumesNeed[4]*needNum;
		if(leatherNeed>0)
		{
			items[index].transform.localScale = Vector3.one;			
			items[index].SetData(Translator.trans("WindowBarracks111"), "icon_ui_leather", leatherNeed.ToString(), p.getManorBases().getLeather().ToString());
			
			index++;
		}
		
		foodNeed = normalConsumesNeed[5]*needNum;
		if(foodNeed>0)
		{
			items[index].transform.localScale = Vector3.one;			
			items[index].SetData(Translator.trans("WindowMagicm3"), "icon_ui_food", foodNeed.ToString(), p.getManorBases().getFood().ToString());
			
			index++;
		}

		// Reads the count back from allNum, so allNum must already hold the current number.
		if(isTrain && int.Parse(allNum.text) > 0)
		{
			items[index].transform.localScale = Vector3.one;
			string soNdum = string.Empty;
			soNdum = allNum.text;
			items[index].SetData(newSo.getName(), "icon_ui_army", soNdum, ((TrainingCamp)build).LowLevelSoldierNums(soldier.getSid(),Player.self.getManorBases()).ToString());
			index++;
		}
		
		// Remaining rows are shrunk almost to nothing rather than deactivated.
		for(int k=index;k<items.Length;k++)
		{
			items[k].transform.localScale = new Vector3(0.001f,0.001f,1f);
		}
	}
	
	public int getNeedNum()
	{
		return needNum;
	}
}
