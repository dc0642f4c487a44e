/*
 * Blacksmith window for one building: shows its level, output, upgrade time and resource
 * requirements, and lets the player build, upgrade, speed up or cancel an upgrade. setMode and
 * update read the building and its pending level-up task. showUI then fills the labels, rebuilds
 * the requirement rows (filling need and have, which checkIsUp reads later) and picks the button
 * layout. A repeating timer calls isUpgradeing to move the countdown and the bar, and removes
 * itself once no upgrade is left. The confirm callbacks send queue requests whose replies arrive
 * in action, which updates the queue and redraws.
 */
using UnityEngine;
/// <summary>
/// 铁匠铺UI视图
/// </summary>
public class WindowIron : NGUI_windowBase ,ActionListener, ChangeListener, TimerListener
{
	public Build mode;

	//等级和名称
	public UILabel labelBuildNameLv;

	//每分钟铁匠铺产出 铁匠铺最大产出
	public UILabel labelBuildSM;
	//升级时间
	public UILabel labelBuildTime;
	//正在升级时间（升级中显示）
	public UILabel labelUpTime;
	//升级button
	public NGUI_buttonBase buttonUpgrade;
	//加速button
	public NGUI_buttonBase buttonSpeedUpgrade;
	//初级铁匠购买button
	public NGUI_buttonBase buttonAdd;
	//取消铁匠结束事件button
	public NGUI_buttonBase buttonEsc;
	// 升级进度
	public UISlider timeBar;
	//时间提示图片精灵
	public UISprite icoTime;
	//升级需求的父窗体
	public UITable contentXBOX;
	//庄园基础设施
	private ManorBases manorBases;
	//计时器
	private TimerEvent timeEvent;
	//建筑升级计划任务
	private BuildLevelUpTask levelUpTask;
    //升级需求要
	[HideInInspector]
	public int[] need = new int[6];
	//升级需求拥有
	[HideInInspector]
	public int[] have = new int[6];

	//窗体加载
	public override void init ()
	{
		// Registers for scene and queue events and starts the timer at once, so the countdown runs
		// as soon as the window loads.
		base.init();

		//加载场景监听
		SceneManager.instance.getScene().addListener(this);

		//队列改变监听
		QueueTaskManager.addChangeListener (this);

		//放置计时器事件
		this.timeEvent = new TimerEvent(this,"timer",1000);
		//添加计时器计时
		TimerCenter.timerCenter.addEvent(timeEvent);
	}

	#region 设置选中建筑
	public void setMode(Build build){
		// The task lookup must run before showUI, because isUpgradeing inside showUI reads
		// levelUpTask.
		this.mode = build;
		getNewBuildMSG();
		showUI();
	}
	#endregion

	#region 窗体销毁释放时间
	public override void destroy ()
	{
		base.destroy ();
		QueueTaskManager.removeChangeListener (this);
		TimerCenter.timerCenter.removeEvent (timeEvent);
	}
	#endregion
	
	#region 计时器，循环调用
	public void onTimer (TimerEvent timerEvent)
	{
		// Only events with the action "timer" refresh; each tick recomputes the remaining time
		// from the task.
		if (timerEvent.getAction () == "timer") {
			//更新窗体UI，和升级时间赋值
			isUpgradeing();
		}
	}
	#endregion
	
	#region 界面更新
	public override void update ()
	{
		base.update ();

		//队列改变监听
		QueueTaskManager.addChangeListener (this);
		//重新获取建筑当前等级和建成信息
		mode = Player.self.getManorBases ().getBuild (Build.getBuildType (this.mode), this.mode.getIndex ());
		// mode has just been replaced by the building the manor bases hold for the same type and
		// index, so the level and times are current before the task is looked up.
		getNewBuildMSG ();
		showUI ();
	}
	#endregion

	#region 升级详细信息UI显示
		/// <summary>
		/// Order matters here: changeUpType(1) sets the idle layout first, and isUpgradeing then
		/// switches to the in-progress layout only while a task has time left.
		/// </summary>
		public void showUI ()
	{
        //升级目标等级
		labelBuildNameLv.text = Translator.trans("WindowIron") + " " + StringKit.toLevel(this.mode.getLevel());
		//升级效果
		labelBuildSM.text = Translator.trans("WindowIron1", StringKit.intToThousand(this.mode.getOutput(2,this.manorBases.getLevel())*60), StringKit.intToThousand(this.mode.getResourceMax(2,this.manorBases.getLevel())));
        //升级时间
		this.labelBuildTime.text = DateKit.toString(this.mode.getUpLevelTime());
		//生成需求升级
		initXBOX ();
        //设置升级是升级按钮类型
		changeUpType (1);
        //计算升级进度条到哪了
		isUpgradeing();
	}

		public void getNewBuildMSG ()
		{
			// The task is matched by this building's sid, type and index. The as-cast leaves
			// levelUpTask null when no level-up task matches, and the rest of the window treats
			// null as not upgrading.
			this.manorBases = Player.self.getManorBases ();
			BuildQueue buildQueue = manorBases.getBuildQueue();
			this.levelUpTask = buildQueue.getTypeTask(this.mode.getSid(),Build.getBuildType(this.mode.getSid()), this.mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
		}

	
	public void isUpgradeing ()
	{
		if (levelUpTask != null) {
			// The bar fills as time runs out: with 30 left of an upgrade time of 120, it shows 1 -
			// 30/120 = 0.75.
			int leaveTime = this.levelUpTask.getLeaveTime ();
            //显示倒数时间
			this.labelUpTime.text = DateKit.toString (leaveTime);
            //设置升级进度条进度
			this.timeBar.sliderValue = 1 - leaveTime * 1f / mode.getUpLevelTime ();

			// When the time left reaches zero, or when there is no task, the timer is removed and
			// the layout is not switched, so the buttons stay as showUI last set them.
			if (leaveTime <= 0) {
				//移除计时器
				TimerCenter.timerCenter.removeEvent (timeEvent);
			} else {
                //在改变升级按钮类型,并显示加速按钮
				changeUpType (2);
			}
		} else {
			//移除计时器
			TimerCenter.timerCenter.removeEvent (timeEvent);
		}
	}

#endregion

	#region 窗体按钮事件响应
	public override void change (object source, int type)
	{

		base.change (source, type);
        //取消铁匠升级事件
		if (type == 52) {
			// Cancelling only asks for confirmation; escUpBuild_Yes sends the request.
			Alert.show("@alert","@BuildEscUp",new Alert.YesFun(escUpBuild_Yes), "@ok", "@cancle");
		}
        //升级事件
		else if (type == 55) {
			//是否达到最大等级
			if (this.mode.getLevel () >= Player.MAX_LEVEL) {
				// Max level is checked before checkIsUp because initXBOX returns at max level
				// without filling need and have.
				Tips.show ("@BuildUpError7");
                return;
			}
			
			// checkIsUp returns 999 when all six requirements are met; otherwise it returns the
			// first failing index, which becomes the tip key, so too little iron gives
			// "@BuildUpError2".
			if (checkIsUp () == 999) {
				
				// A new timer is registered before the level-up request, so the countdown ticks
				// again even after isUpgradeing removed the old one.
				timeEvent = new TimerEvent (this, "timer", 1000);
				
				TimerCenter.timerCenter.addEvent (timeEvent);
				
				// The building and index sent come from BuildManager's selected view, not from
				// mode.
				Build b = BuildManager.instance.selectView.mode;
				
				int i = BuildManager.instance.selectView.fixedIndex;
				BuildManager.instance.levelUp (b.getSid(), i, this);
			} else {
				
				//提示升级条件不满足
				Tips.show ("@BuildUpError" + checkIsUp ());
				
			}
		} 
        //加速建筑升级
		else if (type == 56) {
			// The speed-up cost is compared with the player's total gold; only an affordable cost
			// leads to confirmation, and otherwise the shortage prompt shows the cost.
			int cdCost = Player.self.getManorBases().getBuildQueue().getClearCDCost(this.levelUpTask);
            
			if(cdCost <= Player.self.getTolGold()){
				Alert.show("@alert",Translator.trans("BuildUpGold",cdCost.ToString()),new Alert.YesFun(speedUpBuild_Yes), "@ok", "@cancle");
			}else{
				GoldLackKit.noGold("BuildUpNoGold",cdCost.ToString());
			}
            
		}
        //铁匠铺初级建筑的购买事件
		else if (type == 54) {
			
			// Building from level 0 uses the same requirement check, with tips keyed
			// "@BuildCrError" plus the failing index.
			if (checkIsUp () == 999) {
				//增加建筑信息
				BuildManager.instance.addBuild(this.mode.getSid(), this.mode.getIndex(), this.name);
			}else{
				//提示升级条件不满足
				Tips.show ("@BuildCrError" + checkIsUp ());
				
			}
			
		}
	
		else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE) {
			// On a build queue change the timer is replaced by a fresh one and the window is
			// redrawn, so a newly added task starts counting.
			TimerCenter.timerCenter.removeEvent (timeEvent);
			timeEvent = new TimerEvent (this, "timer", 1000);
			TimerCenter.timerCenter.addEvent (timeEvent);
			this.update();
		}
	}
	#endregion

    #region 处理窗体事件监听
	public void action (ActionEvent actionEvent)
	{
		// The loading window is closed for every reply, whether it succeeded or failed.
		WindowManager.closeWindow ("WindowLoading");
		string action = (string) actionEvent.action;
		
		if (action == "removeBuildLevelUpTask") {
			//确认是否操作成功
			if (actionEvent.isOK ()) {
				// The task is the temp value set by escUpBuild_Yes. It is removed from the queue
				// by sid, the timer is stopped, and both this window and BuildManager are redrawn.
				BuildLevelUpTask task = actionEvent.getTemp () as BuildLevelUpTask;
				//从队列移除该升级任务
				Player.self.getManorBases ().getBuildQueue ().removeTask (task.getSid (), Player.self);
				TimerCenter.timerCenter.removeEvent (timeEvent);
				update ();
				BuildManager.instance.update ();
			} else {
				// On failure the parameter is read as a DataAccessException, logged and passed to
				// the network error handler.
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error ("Barracks1 build remove task error,message=" + ex.Message, ex);
				
				NetErrorManager.Instance.NetErrorPrograss (ex);
			}
		} else if (action == "clearBuildLevelUpTaskCD") {
			//确认是否操作成功
			if (actionEvent.isOK ()) {
				// The reply applies the speed-up locally, charging the cost the queue computes at
				// reply time, then stops the timer and redraws.
				BuildLevelUpTask task = actionEvent.getTemp () as BuildLevelUpTask;
				//加速任务
				task.clearCD (Player.self, Player.self.getManorBases ().getBuildQueue ().getClearCDCost (task));
				TimerCenter.timerCenter.removeEvent (timeEvent);
				update ();

			} else {
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error ("Barracks1 build remove task error,message=" + ex.Message, ex);
				
				NetErrorManager.Instance.NetErrorPrograss (ex);
			}
		}


	#endregion

	}
	#region 铁匠的升级需求显示
		//生成铁匠的升级需求
		public void initXBOX()
	{
		// Old requirement rows are destroyed before new ones are added.
		foreach (Transform child in this.contentXBOX.transform) {

			GameObject.Destroy(child.gameObject);

		}
		//达到最大等级返回
		if(this.mode.getLevel()>=Player.MAX_LEVEL){

			return;
		}
		// The consumption table is indexed by the current level, so level 3 reads row 3. Columns
		// map as 1 money, 2 iron, 3 wood, 4 leather, 5 food, so food and wood land in need[3] and
		// need[4] out of column order.
		int[][] needLevel = this.mode.getUpLevelConsumes();
		// need[0] asks for the next level and is compared with the level of function build 0,
		// shown under the "office" label.
		ManorBases p = Player.self.getManorBases();
		//铁匠铺升级需求--升级等级
		need[0] = this.mode.getLevel()+1;
		//铁匠铺所有等级拥有
		have[0] = p.getFunctionBuild(0).getLevel();
		//铁匠铺升级需求--升级铜钱
		need[1] = needLevel[this.mode.getLevel()][1];
		//铁匠铺拥有铜钱
		have[1] = p.getMoney();
		//铁匠铺升级需求--铁
		need[2] = needLevel[this.mode.getLevel()][2];
		//铁匠铺拥有铁
		have[2] = p.getIron();
		//铁匠铺升级需求--食物
		need[3] = needLevel[this.mode.getLevel()][5];
		//铁匠铺拥有食物
		have[3] = p.getFood();
		//铁匠铺升级需求--木材
		need[4] = needLevel[this.mode.getLevel()][3];
		//铁匠铺拥有木材
		have[4] = p.getWood();
		//铁匠铺升级需求--皮革
		need[5] = needLevel[this.mode.getLevel()][4];
		//铁匠铺拥有皮革
		have[5] = p.getLeather();
		
			for (int i = 0; i < 6; i++) {
				// A requirement of zero gets no row; each row is named by its index, and its check
				// mark is visible only when have meets need.
				if (need[i] != 0) {
					//加载资源item
					WindowBuildItem item = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();

					item.transform.parent = this.contentXBOX.transform;
						item.transform.localPosition = new Vector3(0, 0, -10);
						item.transform.localScale = new Vector3(1, 1, 1);
						item.gameObject.name =  i.ToString();
				
					bool isTrue = need[i] <= have[i];
					if(!isTrue){
					item.okSprite.alpha = 0;
				}else{
					item.okSprite.alpha = 1;
				}
				//升级box显示
					if (i == 0) {
										item.kindLabel.text = Translator.trans("office");
										item.needLabel.text = "LV."+need[i];
										item.haveLabel.text = ColorKit.setLabelColor("LV."+have[i],isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_rank";
					}
				else if (i == 1) {
										item.kindLabel.text = Translator.trans("money");
										item.needLabel.text = StringKit.intToThousand(need[i]);
										item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_money";
					} else if (i == 2) {
										item.kindLabel.text = Translator.trans("iron");
										item.needLabel.text = StringKit.intToThousand(need[i]);
										item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_iron";
					} else if (i == 3) {
										item.kindLabel.text = Translator.trans("food");
										item.needLabel.text = StringKit.intToThousand(need[i]);
										item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_food";
					} else if (i == 4) {
										item.kindLabel.text = Translator.trans("wood");
										item.needLabel.text = StringKit.intToThousand(need[i]);
										item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_wood";
	
					} else if (i == 5) {
										item.kindLabel.text = Translator.trans("leather");
										item.needLabel.text = StringKit.intToThousand(need[i]);
										item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isTrue ? UILabelColor.green : UILabelColor.red);
										item.iconSprite.spriteName = "icon_ui_leather";
					}
			}
		}
		// Flags the table to lay out the new rows.
		this.contentXBOX.repositionNow = true;
	}
	#endregion

	#region 判断铁匠升级需求是否满足
		/// <summary>
		/// Checks run in a fixed order and report only the first unmet requirement, so with both
		/// money and iron short it returns 1. It reads the arrays filled by the last initXBOX.
		/// </summary>
		int  checkIsUp(){
		//等级条件不满足
		if(need[0]>have[0]){
			return 0;
		}
		//铜钱条件不满足
		if(need[1]>have[1]){
			return 1;
		}
		//铁条件不满足
		if(need[2]>have[2]){
			return 2;
		}
	
		//食物条件不满足
		if(need[3]>have[3]){
			return 3;
		}
		//木材条件不满足
		if(need[4]>have[4]){
			return 4;
		}
		//皮革条件不满足
		if(need[5]>have[5]){
			return 5;
		}

		return 999;
		
	}
#endregion

	#region 改变升级界面显示
		/// <summary>
		/// 改变升级界面的显示(加速和升级，建造和初级建造)
		/// </summary>
	/// <param name="num">Number.</param>
	void changeUpType(int num){
		// Layout 1 is idle: level 0 shows the build button and any other level shows the upgrade
		// button, with the upgrade time visible. Layout 2 is an upgrade in progress: speed-up,
		// cancel and the progress bar replace the time. Other values change nothing.
		switch (num) {
			//有升级队列
			case 1:
			if(this.mode.getLevel()==0){
				this.buttonAdd.gameObject.SetActive(true);
				this.buttonUpgrade.gameObject.SetActive(false);
				this.buttonSpeedUpgrade.gameObject.SetActive(false);
					this.buttonEsc.gameObject.SetActive(false);
					this.timeBar.gameObject.SetActive(false);
					this.icoTime.gameObject.SetActive(true);
					this.labelBuildTime.gameObject.SetActive(true);
				}else{
				this.buttonAdd.gameObject.SetActive(false);
				this.buttonUpgrade.gameObject.SetActive(true);
				this.buttonSpeedUpgrade.gameObject.SetActive(false);
					this.buttonEsc.gameObject.SetActive(false);
					this.timeBar.gameObject.SetActive(false);
					this.icoTime.gameObject.SetActive(true);
					this.labelBuildTime.gameObject.SetActive(true);
				}
				break;
			//正在升级 
			case 2:
			this.buttonAdd.gameObject.SetActive(false);
			this.buttonUpgrade.gameObject.SetActive(false);
			this.buttonSpeedUpgrade.gameObject.SetActive(true);
				this.buttonEsc.gameObject.SetActive(true);
				this.timeBar.gameObject.SetActive(true);
				this.icoTime.gameObject.SetActive(false);
				this.labelBuildTime.gameObject.SetActive(false);
				break;
			default:
				break;
		}
	}
#endregion

	#region 加速时间回调
	/// <summary>
	/// 加速时间回调
	/// </summary>
	private void speedUpBuild_Yes ()
	{
		// The task is looked up again so the request names the current task; with no task, nothing
		// is sent.
		getNewBuildMSG ();
		if (this.levelUpTask != null) {
			// The request carries the command byte, false and the task sid, and the event keeps
			// the task so action can apply the result.
			ByteBuffer buff = new ByteBuffer ();
			buff.writeByte (QueueAccessPortDef.DECR_CD);
			buff.writeBoolean (false);
			buff.writeInt (this.levelUpTask.getSid ());

			ActionEvent e = new ActionEvent (this, "clearBuildLevelUpTaskCD");
			e.setTemp (this.levelUpTask);
			DataAccessHandler.instance.access (TcpManager.connect, 1009, buff, e);
		}
	}
	#endregion

	#region 放弃建造回调
	/// <summary>
	/// 放弃建造回调
	/// </summary>
	private void escUpBuild_Yes ()
	{
		// Works like the speed-up callback but with the remove command; the reply is handled as
		// removeBuildLevelUpTask.
		getNewBuildMSG ();
		if (this.levelUpTask == null) {
			return;
		}
		ByteBuffer buff = new ByteBuffer ();
		buff.writeByte (QueueAccessPortDef.REMOVE_TASK);
		buff.writeBoolean (false);
		buff.writeInt (this.levelUpTask.getSid ());

		ActionEvent e = new ActionEvent (this, "removeBuildLevelUpTask");
		e.setTemp (this.levelUpTask);
		DataAccessHandler.instance.access (TcpManager.connect, 1009, buff, e);
	}
	#endregion
}
