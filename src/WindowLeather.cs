/*
 * Runs the window for one building: it shows the name and level, hourly output and storage cap,
 * upgrade time, a table of required resources, and the action buttons that fit the building's
 * state. setMode or update loads the building, the manor object and any matching level-up task,
 * then rebuilds the display. A one-second TimerEvent calls isUpgradeing to refresh the countdown
 * and progress bar while a task exists. Clicks arrive in change as numeric types, most confirmed
 * by an Alert whose callback sends a TCP command, and the server reply returns through action,
 * which updates the queue and redraws. The need and have arrays filled by initXBOX are what
 * checkIsUp tests, so the table must be built before an upgrade or add is checked.
 */
using System;
using UnityEngine;
public class WindowLeather : NGUI_windowBase, ActionListener, ChangeListener, TimerListener{
	public Build mode;
	public UILabel labelBuildNameLv;//刻字室Lv
	public UILabel labelBuildSM;//xx/小时 xxxx/最大
	public UILabel labelBuildTime;//升级需要时间
	public UILabel labelUpTime;//升级完成还需要时间
	public NGUI_buttonBase buttonUpgrade;//升级按钮
	public NGUI_buttonBase buttonSpeedUpgrade;//加速按钮
	public NGUI_buttonBase buttonAdd;//使用按钮
	public NGUI_buttonBase buttonRemove;//拆除按钮
	public NGUI_buttonBase buttonEsc;//取消按钮
	public UISlider timeBar;//升级进度条
	public UISprite icoTime;
	public UITable contentXBOX;//所需物资表
	[HideInInspector]
	public int[] need=new int[6];
	/// <summary>
	/// Amounts held for the same six slots as need; slot 0 is the level of the manor's function
	/// building 0.
	/// </summary>
	[HideInInspector]
	public int[] have=new int[6];
	/// <summary>
	/// Reloaded from Player.self by getNewBuildMSG; showUI and initXBOX read it, so getNewBuildMSG
	/// must run before showUI.
	/// </summary>
	private ManorBases manorBases;//城郊管理对象
	/// <summary>
	/// The one-second refresh timer; it is removed when there is no task or the countdown reaches
	/// zero, and recreated when a level-up starts or a build change arrives.
	/// </summary>
	private TimerEvent timeEvent;
	/// <summary>
	/// Null when the queue holds no level-up task for this building; isUpgradeing and the cancel
	/// and speed-up paths check for that.
	/// </summary>
	private BuildLevelUpTask levelUpTask;//对应的升级任务

	public override void init(){
		base.init ();
		// Registers for scene events and, next, for queue-task changes, which reach change as
		// QueueTaskManager.BUILD_CHANGE.
		SceneManager.instance.getScene().addListener(this);
		QueueTaskManager.addChangeListener(this);//任务管理器监听
		
		//建立定时器
		this.timeEvent=new TimerEvent(this,"timer",1000);
		// The timer starts before any building is set; with no task, the first tick in
		// isUpgradeing just removes it again.
		TimerCenter.timerCenter.addEvent(this.timeEvent);

	}

	//设置当前建筑模式
	public void setMode(Build build){
		// getNewBuildMSG must precede showUI because showUI reads manorBases and levelUpTask.
		this.mode=build;
		
		//获取建筑的升级任务信息
		this.getNewBuildMSG();
		//初始化ui数据
		this.showUI();
	}
	
	//定时器事件
	public void onTimer(TimerEvent timerEvent){
		// Only the event named "timer" drives the countdown refresh.
		if(timerEvent.getAction()=="timer"){
			this.isUpgradeing();
		}
	}

	//销毁时做一点事
	public override void destroy(){
		base.destroy ();
		// Unregisters and stops the timer so no queue or timer callbacks reach the destroyed
		// window.
		QueueTaskManager.removeChangeListener(this);
		//关销定时器
		TimerCenter.timerCenter.removeEvent(this.timeEvent);
	}
	//更新设置
	public override void update(){
		// Refetches the building from the manor by type and index so a level change made elsewhere
		// shows, then reloads the task and redraws.
		base.update ();
		QueueTaskManager.addChangeListener(this);
		
		//装载最新的建筑属性
		this.mode=Player.self.getManorBases().getBuild(Build.getBuildType (this.mode),this.mode.getIndex());
		//从建筑管理对象中重新获取数据
		this.getNewBuildMSG();
		//初始话ui数据
		this.showUI();
	}

	//初始化界面显示
	public void showUI(){
		//刻字室Lv
		this.labelBuildNameLv.text=Translator.trans("WindowLeather")+" "+StringKit.toLevel(this.mode.getLevel ());
		//xx/小时 xxxx/最大
		this.labelBuildSM.text=Translator.trans("WindowLeather1",StringKit.intToThousand(this.mode.getOutput (4,this.manorBases.getLevel ())*60),StringKit.intToThousand(this.mode.getResourceMax (4,this.manorBases.getLevel ())));
		//升级需要时间
		this.labelBuildTime.text=DateKit.toString(this.mode.getUpLevelTime ());
		//初始化需要消耗
		this.initXBOX ();
		
		//设置方法按钮类型:1升级&拆除2加速&取消
		this.changeUpType(1);
		//是否在升级
		this.isUpgradeing();
	}
	//获取刻字室的信息，管理对象，任务
	public void getNewBuildMSG(){
		//装载城郊管理对象
		this.manorBases=Player.self.getManorBases();
		
		//获取建筑队列
		BuildQueue buildQueue=this.manorBases.getBuildQueue();
		//升级任务
		this.levelUpTask=buildQueue.getTypeTask(this.mode.getSid(),Build.getBuildType(this.mode.getSid()),this.mode.getIndex(),QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
	}
	//是否在升级
	public void isUpgradeing(){
		// Example: an upgrade time of 600 with 150 left gives a bar value of 1-150/600 = 0.75.
		if(this.levelUpTask!=null){
			//获取任务的剩余时间
			int leaveTime=this.levelUpTask.getLeaveTime();
			//设置任务剩余时间
			this.labelUpTime.text=DateKit.toString(leaveTime);
			//设置进度条
			this.timeBar.sliderValue=1-leaveTime*1.0f/this.mode.getUpLevelTime();
			
			// At zero the timer stops and the buttons stay as showUI set them; while time remains,
			// the buttons switch to speed-up and cancel, overriding the changeUpType(1) that
			// showUI applied just before.
			if(leaveTime<=0){
				TimerCenter.timerCenter.removeEvent(this.timeEvent);
			}else{
				//更新按钮显示为取消
				this.changeUpType(2);
			}
		}else{
			// No task, so there is nothing to count down.
			TimerCenter.timerCenter.removeEvent(this.timeEvent);
		}
	}
	//界面button点击事件
	public override void change(object source,int type){
		// Types 52 to 56 are the window's buttons; the last branch is the queue manager's
		// build-change notice.
		base.change (source,type);
		//删除建筑
		if(type==53){
			//显示提示框
			Alert.show("@WindowDTitle4","@WindowDTitle5",removeBuild_Yes,"@ok","@cancle");
		//取消升级
		}else if(type==52){
			Alert.show("@alert","@BuildEscUp",escUpBuild_Yes,"@ok","@cancle");
		//升级按钮
		}else if(type==55){
			//判断是否升级最高级
			if(this.mode.getLevel()>=Player.MAX_LEVEL){
				//显示达到最高级了
				Tips.show("@BuildUpError7");
				// At the level cap no check or request is made.
				return;
			}
			//检查是否可以升级
			if(this.checkIsUp()==999){
				//建立定时器
				this.timeEvent=new TimerEvent(this,"timer",1000);
				// A fresh timer is started so the countdown runs once the level-up task appears.
				TimerCenter.timerCenter.addEvent(this.timeEvent);
				//得到当前建筑
				Build build=BuildManager.instance.selectView.mode;
				// The sid and fixed index sent come from BuildManager's selected view, not from
				// this.mode.
				int fixedIndex=BuildManager.instance.selectView.fixedIndex;
				//开始升级
				BuildManager.instance.levelUp(build.getSid(),fixedIndex,this);
			//弹出无法升级的原因
			}else{
				// checkIsUp returns the first failing slot, so enough level but too little money
				// gives the key "@BuildUpError1".
				Tips.show("@BuildUpError"+checkIsUp());
			}
		//弹出金币确认加速
		}else if(type==56){
			//计算所需金币
			int cost=Player.self.getManorBases().getBuildQueue().getClearCDCost(this.levelUpTask);
			//判断是否有足够的金币
			if(cost<=Player.self.getTolGold()){
				//显示提示框
				Alert.show("@alert",Translator.trans("BuildUpGold",cost.ToString()),speedUpBuild_Yes,"@ok","@cancle");
			}else{
				//显示没有足够金币
				GoldLackKit.noGold("BuildUpNoGold",cost.ToString());
			}
				
		//添加
		}else if(type==54){
			//检查是否可以升级
			if(this.checkIsUp()==999){
				//开始升级
				BuildManager.instance.addBuild(this.mode.getSid(),this.mode.getIndex(),this.name);
			}else{
				// Same slot-number scheme as upgrade, with the "@BuildCrError" prefix.
				Tips.show("@BuildCrError"+checkIsUp());
			}
		}else if(source==QueueTaskManager.queueTaskManager&&type==QueueTaskManager.BUILD_CHANGE){ //升级任务成功
			//清除建筑定时器
			//清除定时器
			TimerCenter.timerCenter.removeEvent(this.timeEvent);
			// The timer is removed and recreated so one stopped by isUpgradeing runs again for a
			// task that just started.
			this.timeEvent=new TimerEvent(this,"timer",1000);
			TimerCenter.timerCenter.addEvent(this.timeEvent);
			//更新数据
			update();
		}
	}
	//操作结果
	public void action(ActionEvent actionEvent){
		//关闭菊花图
		WindowManager.closeWindow("WindowLoading");
		// The loading window closes before the result is read, on success and failure alike.
		string action=(string)actionEvent.action;
		//接受取消升级建筑任务成功
		if(action=="removeBuildLevelUpTask"){
			if(actionEvent.isOK()){
				//成功取消建筑任务将建筑任务在队列里移除
				BuildLevelUpTask buildLevelUpTask=actionEvent.getTemp () as BuildLevelUpTask;
				// The task leaves the local queue by its sid only after the server confirms.
				Player.self.getManorBases().getBuildQueue().removeTask(buildLevelUpTask.getSid(),Player.self);
				//清除定时器
				TimerCenter.timerCenter.removeEvent(this.timeEvent);
				//更新数据
				update();
				// BuildManager is refreshed too so the manor view reflects the cancel.
				BuildManager.instance.update();
			}else{
				// On failure the parameter holds a DataAccessException, which is logged and handed
				// to NetErrorManager.
				DataAccessException exception=actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message="+exception.Message,exception);
				//网络错误反馈
				NetErrorManager.Instance.NetErrorPrograss(exception);
			}
		//接受使用金币消除任务冷却成功
		}else if(action=="clearBuildLevelUpTaskCD"){
			if(actionEvent.isOK()){
				BuildLevelUpTask buildLevelUpTask=actionEvent.getTemp () as BuildLevelUpTask;
				// The gold cost is recomputed from the queue for the task carried in the event's
				// temp value, then passed to clearCD.
				buildLevelUpTask.clearCD(Player.self,Player.self.getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask));//准备所需的金币
				//清除定时器
				TimerCenter.timerCenter.removeEvent(this.timeEvent);
				//更新数据
				update();
			}else{
				DataAccessException exception=actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message="+exception.Message,exception);
				//网络错误反馈
				NetErrorManager.Instance.NetErrorPrograss(exception);
			}
		}
	}
	//初始化所需XBOX
	public void initXBOX(){
		//清空table中所有节点
		foreach(Transform child in this.contentXBOX.transform){
			// Old rows are destroyed before refilling so repeated calls don't stack rows.
			UnityEngine.Object.Destroy(child.gameObject);
		}
		//判断最大等级
		if(this.mode.getLevel()>=Player.MAX_LEVEL){
			// At the level cap the table is left empty.
			return;
		}
		//获取建筑等下的数据消耗
		int[][] levelNum=this.mode.getUpLevelConsumes();
		//需要的资源列表
		this.need[0]=this.mode.getLevel()+1;
		// Slot 0 needs function building 0 at the target level: upgrading from 3 to 4 needs it at
		// level 4.
		this.have[0]=this.manorBases.getFunctionBuild(0).getLevel ();
		//需要的金钱
		this.need[1]=levelNum[this.mode.getLevel()][1];
		// Cost rows are indexed by the current level, so a level-3 building reads row 3; column 1
		// is money.
		this.have[1]=this.manorBases.getMoney ();
		//需要的铁
		this.need[2]=levelNum[this.mode.getLevel()][2];
		this.have[2]=this.manorBases.getIron ();
		//需要的食物
		this.need[3]=levelNum[this.mode.getLevel()][5];
		// Columns don't follow slot order: food comes from column 5, wood from column 3 and
		// leather from column 4.
		this.have[3]=this.manorBases.getFood ();
		//需要的木头
		this.need[4]=levelNum[this.mode.getLevel()][3];
		this.have[4]=this.manorBases.getWood ();
		//需要的皮革
		this.need[5]=levelNum[this.mode.getLevel()][4];
		this.have[5]=this.manorBases.getLeather ();
		
		for(int i=0;i<6;i++){
			// Slots needing zero get no row.
			if(this.need[i]!=0){
				//实例化挂有WindowBuildItem的窗体
				WindowBuildItem buildItem=(ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX")).GetComponent<WindowBuildItem>();
				buildItem.transform.parent=this.contentXBOX.transform;
				buildItem.transform.localPosition=new Vector3(0,0,-10);
				buildItem.transform.localScale=new Vector3(1,1,1);
				// Each row is named by its slot index.
				buildItem.name=i.ToString();
				
				//需要和拥有的判断
				bool isNeed=this.need[i]<=this.have[i];
				//是否满足需求显示
				if(!isNeed){
					// The check mark shows only when the held amount covers the need; an equal
					// amount counts as enough.
					buildItem.okSprite.alpha=0;
				}else{
					buildItem.okSprite.alpha=1;
				}
				//info类型是否满足
				if (i == 0){
					// Slot 0 shows levels with an "LV." prefix instead of thousands-formatted
					// amounts; as in every row, the held value is green when enough and red
					// otherwise.
					buildItem.kindLabel.text=Translator.trans("office");
					buildItem.needLabel.text="LV."+this.need[i].ToString();
					
					buildItem.haveLabel.text=ColorKit.setLabelColor("LV."+this.have[i].ToString(),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_rank";
				}else if (i == 1){
					buildItem.kindLabel.text=Translator.trans("money");
					buildItem.needLabel.text=StringKit.intToThousand(this.need[i]);
					
					buildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_money";
				}else if (i == 2){
					buildItem.kindLabel.text=Translator.trans("iron");
					buildItem.needLabel.text=StringKit.intToThousand(this.need[i]);
					
					buildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_iron";
				}else if (i == 3){
					buildItem.kindLabel.text=Translator.trans("food");
					buildItem.needLabel.text=StringKit.intToThousand(this.need[i]);
					
					buildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_food";
				}else if (i == 4){
					buildItem.kindLabel.text=Translator.trans("wood");
					buildItem.needLabel.text=StringKit.intToThousand(this.need[i]);
					
					buildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_wood";
				}else if (i == 5){
					buildItem.kindLabel.text=Translator.trans("leather");
					buildItem.needLabel.text=StringKit.intToThousand(this.need[i]);
					
					buildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]),isNeed?UILabelColor.green:UILabelColor.red);
					buildItem.iconSprite.spriteName="icon_ui_leather";
				}
			}
		}
		// Asks the UITable to lay out the new rows.
		this.contentXBOX.repositionNow=true;
	}
	//是否可以升级
	private int checkIsUp(){
		//判断当前城堡等级是否满足升级条件
		if(this.need[0]>this.have[0]) return 0;
		//判断金钱是否满足升级条件
		if(this.need[1]>this.have[1]) return 1;
		//判断铁是否满足升级条件
		if(this.need[2]>this.have[2]) return 2;
		//判断食物是否满足升级条件
		if(this.need[3]>this.have[3]) return 3;
		//判断木头是否满足升级条件
		if(this.need[4]>this.have[4]) return 4;
		//判断皮革是否满足升级条件
		if(this.need[5]>this.have[5]) return 5;
		
		// 999 means every slot is met; callers compare against it.
		return 999;
	}
	//设置方法按钮显示类型
	private void changeUpType(int num){
		//升级&拆除
		if(num==1){
			// Level 0 means the building isn't built yet, so only the add button shows.
			if(this.mode.getLevel()==0){
				this.buttonAdd.gameObject.SetActive(true);
				this.buttonUpgrade.gameObject.SetActive(false);
				this.buttonRemove.gameObject.SetActive(false);
				this.buttonSpeedUpgrade.gameObject.SetActive(false);
				this.buttonEsc.gameObject.SetActive(false);
				this.timeBar.gameObject.SetActive(false);
				this.icoTime.gameObject.SetActive(true);
				this.labelBuildTime.gameObject.SetActive(true);
			}else{
				this.buttonAdd.gameObject.SetActive(false);
				this.buttonUpgrade.gameObject.SetActive(true);
				this.buttonRemove.gameObject.SetActive(true);
				this.buttonSpeedUpgrade.gameObject.SetActive(false);
				this.buttonEsc.gameObject.SetActive(false);
				this.timeBar.gameObject.SetActive(false);
				this.icoTime.gameObject.SetActive(true);
				this.labelBuildTime.gameObject.SetActive(true);
			}
		//加速&取消
		}else if(num==2){
			// Mode 2, used while a task runs, shows speed-up, cancel and the progress bar and
			// hides the upgrade-time icon and label.
			this.buttonAdd.gameObject.SetActive(false);
			this.buttonUpgrade.gameObject.SetActive(false);
			this.buttonRemove.gameObject.SetActive(false);
			this.buttonSpeedUpgrade.gameObject.SetActive(true);
			this.buttonEsc.gameObject.SetActive(true);
			this.timeBar.gameObject.SetActive(true);
			this.icoTime.gameObject.SetActive(false);
			this.labelBuildTime.gameObject.SetActive(false);
		}
	}
	//执行移除建筑
	private void removeBuild_Yes(){
		// Sends the removal for this building's sid and index along with this GameObject's name.
		BuildManager.instance.removeBuild(this.mode.getSid(),this.mode.getIndex(),this.name);
	}
	//执行-------加速建筑
	private void speedUpBuild_Yes(){
		//获取最新建筑
		this.getNewBuildMSG();
		
		//检验是否还存在建筑任务
		if(this.levelUpTask!=null){
			//发送消除任务CD命令
			ByteBuffer bf=new ByteBuffer();
			// The task is looked up again first because it may have ended while the dialog was
			// open; the request is a command byte, a false flag and the task sid.
			bf.writeByte(QueueAccessPortDef.DECR_CD);
			bf.writeBoolean(false);
			bf.writeInt(this.levelUpTask.getSid());
			
			ActionEvent actionEvent=new ActionEvent(this,"clearBuildLevelUpTaskCD");
			// The task rides in the event's temp value so action can clear its CD when the reply
			// arrives.
			actionEvent.setTemp(this.levelUpTask);
			DataAccessHandler.instance.access(TcpManager.connect,1009,bf,actionEvent);
		}
	}
	/**
	 * 执行------取消升级操作
	 */
	private void escUpBuild_Yes(){
		//获取最新建筑
		this.getNewBuildMSG();
		
		//检验是否还存在建筑任务
		if(this.levelUpTask==null){
			// Nothing is sent if the task ended while the dialog was open.
			return;
		}
		
		//发送取消任务的请求
		ByteBuffer bf=new ByteBuffer();
		// Same request layout as speed-up but with REMOVE_TASK; the reply returns to action as
		// "removeBuildLevelUpTask".
		bf.writeByte(QueueAccessPortDef.REMOVE_TASK);
		bf.writeBoolean(false);
		bf.writeInt(this.levelUpTask.getSid());
		
		ActionEvent actionEvent=new ActionEvent(this,"removeBuildLevelUpTask");
		actionEvent.setTemp(this.levelUpTask);
		DataAccessHandler.instance.access(TcpManager.connect,1009,bf,actionEvent);
	}
}
