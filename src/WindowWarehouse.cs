/*
 * Drives the warehouse building window: it shows the building's level, the capacity value from
 * getResourceMax and the upgrade time, lists the level-up costs against what the player holds, and
 * swaps its buttons between build, upgrade and in-progress states. A repeating timer event calls
 * isUpgradeing, which redraws the countdown and stops the timer once the level-up task has
 * finished. Button clicks arrive through change(). Cancel and speed-up go to the server through
 * DataAccessHandler, and the replies come back through action(), which updates local state and
 * refreshes the window. Each refresh runs getNewBuildMSG before showUI, so the task and resource
 * figures are current before anything is drawn.
 */
using UnityEngine;
using System.Collections;
using System;

public class WindowWarehouse : NGUI_windowBase,ActionListener,ChangeListener,TimerListener {
	
	public Build mode;
	
	public UILabel labelBuildNameLv;
	public UILabel labelBuildSM;
	public UILabel labelBuildTime;
	public UILabel labelUpTime;
	
	public NGUI_buttonBase buttonUpgrade;
	public NGUI_buttonBase buttonSpeedUpgrade;
	public NGUI_buttonBase buttonAdd;
	public NGUI_buttonBase buttonEsc;
	public UISlider timeBar;
    public UISprite icoTime;

	public UITable contentXBOX;
	
	/// <summary>
	/// Player's manor, reloaded by getNewBuildMSG. initXBOX and showUI read resources and levels
	/// from it.
	/// </summary>
	ManorBases manorBases;
	
	/// <summary>
	/// need and have share a slot order, so checkIsUp and initXBOX can compare them index by index;
	/// a need of 0 means that slot is not shown.
	/// </summary>
	[HideInInspector]public int[] need=new int[6];	//0级别,1Gold,2铁,3粮,4木,5皮
	[HideInInspector]public int[] have=new int[6];	//0级别,1Gold,2铁,3粮,4木,5皮
	
	TimerEvent timeEvent;
	/// <summary>
	/// Current level-up task for this building, or null when none is queued. isUpgradeing and the
	/// speed-up and cancel requests use it.
	/// </summary>
	BuildLevelUpTask levelUpTask;

	public override void init ()
	{
		base.init ();
		SceneManager.instance.getScene().addListener(this);
		QueueTaskManager.addChangeListener(this);
		
		// Registers a repeating "timer" event at 1000 that drives onTimer until isUpgradeing
		// removes it.
		timeEvent = new TimerEvent(this,"timer",1000);
		TimerCenter.timerCenter.addEvent(timeEvent);
		
		SceneManagerLayer.Instance.setWindowUIOpen(name);
	}
	
	public void onTimer(TimerEvent timerEvent)
	{
		if(timerEvent.getAction()=="timer")
		{
			isUpgradeing();
		}
	}
	
	public override void destroy ()
	{
		base.destroy ();
		QueueTaskManager.removeChangeListener(this);
		
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}
	
	public override void update ()
	{
		base.update ();
		QueueTaskManager.addChangeListener(this);
		// Re-reads the build by sid and index so level and times reflect changes from elsewhere
		// before redrawing.
		mode=BuildManager.instance.getBuild(mode.getSid(),mode.getIndex());
		getNewBuildMSG();
		showUI();
	}
	
	/// <summary>
	/// Coroutine that waits the given number of seconds and then does the same reload and redraw as
	/// update, without calling base.update.
	/// </summary>
	private IEnumerator waitForTime(float time)  
	{	  
		yield return new WaitForSeconds(time);  
		mode=BuildManager.instance.getBuild(mode.getSid(),mode.getIndex());
		getNewBuildMSG();
		showUI();
	}
	
	//刷新界面
	public void showUI(){
		labelBuildNameLv.text=Translator.trans("WindowWarehouse")+" "+StringKit.toLevel(mode.getLevel());
		labelBuildSM.text=Translator.trans("WindowWarehouse1",StringKit.intToThousand(mode.getResourceMax(5,manorBases.getLevel())));
		labelBuildTime.text=DateKit.toString(mode.getUpLevelTime());
		
		initXBOX();
		
		// Order matters: changeUpType(1) first sets the idle button layout, then isUpgradeing
		// switches to the in-progress layout only if a task is still running. Reversing the two
		// calls would hide an active upgrade.
		changeUpType(1);
		isUpgradeing();
	}
	
	public void setMode(Build build){
		mode=build;
		getNewBuildMSG();
		showUI();
	}
	
	public void getNewBuildMSG(){
		manorBases=((Player)Player.self).getManorBases();
		
		BuildQueue buildQ=manorBases.getBuildQueue();
		// Looks up the level-up task that matches this build's sid, type and index; the as-cast
		// leaves null if there is none or it is another task type.
		levelUpTask=buildQ.getTypeTask(mode.getSid(),Build.getBuildType(mode.getSid()),mode.getIndex(),QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
	}
	
	public void isUpgradeing(){
		if(levelUpTask!=null){
			int leaveTime=levelUpTask.getLeaveTime();
			labelUpTime.text=DateKit.toString(leaveTime);
			// Bar fills as time runs out, for example 30 left of 120 total gives 1 - 0.25 = 0.75.
			timeBar.sliderValue=1-(leaveTime*1.0f/mode.getUpLevelTime());
			// A finished task stops the timer but leaves the buttons as they are until the next
			// refresh.
			if(leaveTime<=0){
				
				TimerCenter.timerCenter.removeEvent(timeEvent);
			}else{
				changeUpType(2);
			}
		}else{
			TimerCenter.timerCenter.removeEvent(timeEvent);
		}
	}
	
	//监听
	public override void change(object source, int type)
	{
		base.change(source, type);
		
		if(type ==52)	//取消升级
		{
			Alert.show("@alert","@BuildEscUp",new Alert.YesFun(escUpBuild_Yes),"@ok","@cancle");
		}
		else if(type ==55)	//升级
		{
			if(mode.getLevel()>=Player.MAX_LEVEL)
			{
				Tips.show("@BuildUpError7");
			}
			else
			{
				// 999 means every requirement is met.
				if(checkIsUp()==999)
				{
					timeEvent= new TimerEvent(this,"timer",1000);
					TimerCenter.timerCenter.addEvent(timeEvent);
					// The level-up target is taken from BuildManager's selected view and its
					// fixedIndex, not from mode, and this window is passed as the listener.
					Build build=BuildManager.instance.selectView.mode;
					int index=BuildManager.instance.selectView.fixedIndex;
					BuildManager.instance.levelUp(build.getSid(),index,this);
				}else{
					// Appends the index of the first unmet requirement to the tip key, for example
					// 1 when money is short.
					Tips.show("@BuildUpError"+checkIsUp());
				}
			}
		}
		else if(type ==56)	//加速
		{
			// Speed-up cost comes from the build queue for the current task and is checked against
			// total gold before the confirm dialog opens.
			int cost=((Player)Player.self).getManorBases().getBuildQueue().getClearCDCost(levelUpTask);
			if(cost<=((Player)Player.self).getTolGold())
			{
				Alert.show("@alert",Translator.trans("BuildUpGold",cost.ToString()),new Alert.YesFun(speedUpBuild_Yes),"@ok","@cancle");
			}
			else
			{
				GoldLackKit.noGold("BuildUpNoGold",cost.ToString());
			}
		}
		else if(type ==54)	//建立
		{
			if(checkIsUp()==999)
			{
				BuildManager.instance.addBuild(mode.getSid(),mode.getIndex(),name);
			}else{
				Tips.show("@BuildCrError"+checkIsUp());
			}
		}
		else if(source==QueueTaskManager.queueTaskManager && type==QueueTaskManager.BUILD_CHANGE){
			
			// On a queue change from QueueTaskManager, the old timer is replaced with a fresh one
			// and the window reloads, so a newly started or finished task is picked up.
			TimerCenter.timerCenter.removeEvent(timeEvent);
			timeEvent= new TimerEvent(this,"timer",1000);
			TimerCenter.timerCenter.addEvent(timeEvent);
			this.update();
		}
	}
	
	//ActionEvent回调函数
	public void action(ActionEvent actionEvent)
	{
		String actionString=(String)actionEvent.action;
		if(actionString=="removeBuildLevelUpTask"){
			
			if(actionEvent.isOK()){
				
				WindowLoadingManager.CloseLoading();
				
				BuildLevelUpTask buildLevelUpTask=actionEvent.getTemp() as BuildLevelUpTask;
				// The server accepted the cancel, so the task is also removed from the local queue
				// by its sid. The window and BuildManager then redraw.
				Player.self.getManorBases().getBuildQueue().removeTask(buildLevelUpTask.getSid(),Player.self);
				
				TimerCenter.timerCenter.removeEvent(timeEvent);
				this.update();
				BuildManager.instance.update();
				
			}else{
				DataAccessException dae=actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message="+dae.Message,dae);
				NetErrorManager.Instance.NetErrorPrograss(dae);
			}
		}
		//请求加速升级建筑返回
		else if(actionString=="clearBuildLevelUpTaskCD")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				BuildLevelUpTask buildLevelUpTask=actionEvent.getTemp() as BuildLevelUpTask;
				// Applies the speed-up locally, using the cost the queue reports for that task.
				buildLevelUpTask.clearCD(Player.self,((Player)Player.self).getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask));
				
				TimerCenter.timerCenter.removeEvent(timeEvent);
				this.update();
			}
			else
			{
				DataAccessException dae=actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message="+dae.Message,dae);
				NetErrorManager.Instance.NetErrorPrograss(dae);
			}
		}
	}
	
	//初始化消耗
	public void initXBOX(){
		// Clears the rows of the previous draw before building new ones.
		foreach (Transform child in contentXBOX.transform) {
         	Destroy(child.gameObject);
         }
		
		int[][] levelConsumes=mode.getUpLevelConsumes();
		need[0]=mode.getLevel()+1;
		// Level is read from manor function build 0, which is the row shown with the "office"
		// label.
		have[0]=manorBases.getFunctionBuild(0).getLevel();
		
		// Cost row is picked by the current level. Its columns are not in slot order: food reads
		// column 5, wood column 3 and leather column 4.
		need[1]=levelConsumes[mode.getLevel()][1];
		have[1]=manorBases.getMoney();
		
		need[2]=levelConsumes[mode.getLevel()][2];
		have[2]=manorBases.getIron();
		
		need[3]=levelConsumes[mode.getLevel()][5];
		have[3]=manorBases.getFood();
		
		need[4]=levelConsumes[mode.getLevel()][3];
		have[4]=manorBases.getWood();
		
		need[5]=levelConsumes[mode.getLevel()][4];
		have[5]=manorBases.getLeather();
		
		for(int i=0;i<6;i++){
			// Only requirements with a non-zero need get a row, and each row is named after its
			// slot index.
			if(need[i]!=0){
				
				WindowBuildItem windowBuildItem=ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
				windowBuildItem.transform.parent=contentXBOX.transform;
           		windowBuildItem.transform.localPosition=new Vector3(0,0,-10);
            	windowBuildItem.transform.localScale=new Vector3(1,1,1);
				windowBuildItem.name=i.ToString();
				
				// A requirement counts as met when have is at least need. The tick shows and the
				// held value turns green, otherwise it turns red.
				bool isHE=need[i]<=have[i];
				if(!isHE){
					windowBuildItem.okSprite.alpha=0;
				}else{
					windowBuildItem.okSprite.alpha=1;
				}
				
				if(i==0){
					windowBuildItem.kindLabel.text=Translator.trans("office");
					windowBuildItem.needLabel.text="LV."+need[i];
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor("LV."+have[i],isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_rank";
				}
				else if(i==1){
					windowBuildItem.kindLabel.text=Translator.trans("money");
					windowBuildItem.needLabel.text=StringKit.intToThousand(need[i]);
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_money";
				}else if(i==2){
					windowBuildItem.kindLabel.text=Translator.trans("iron");
					windowBuildItem.needLabel.text=StringKit.intToThousand(need[i]);
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_iron";
				}else if(i==3){
					windowBuildItem.kindLabel.text=Translator.trans("food");
					windowBuildItem.needLabel.text=StringKit.intToThousand(need[i]);
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_food";
				}else if(i==4){
					windowBuildItem.kindLabel.text=Translator.trans("wood");
					windowBuildItem.needLabel.text=StringKit.intToThousand(need[i]);
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_wood";
				}else if(i==5){
					windowBuildItem.kindLabel.text=Translator.trans("leather");
					windowBuildItem.needLabel.text=StringKit.intToThousand(need[i]);
					windowBuildItem.haveLabel.text=ColorKit.setLabelColor(StringKit.intToThousand(have[i]),isHE?UILabelColor.LV_GREEN:UILabelColor.LV_RED);
					windowBuildItem.iconSprite.spriteName="icon_ui_leather";
				}
			}
		}
		// Asks the table to lay the new rows out again.
		contentXBOX.repositionNow=true;
	}
	
	//判断升级资源是否符合
	private int checkIsUp(){
		// Checks the slots in order and returns the index of the first shortfall. If level and
		// money are both short, 0 is returned, and 999 means all are met.
		if(need[0]>have[0]){
			return 0;
		}else if(need[1]>have[1]){
			return 1;
		}else if(need[2]>have[2]){
			return 2;
		}else if(need[3]>have[3]){
			return 3;
		}else if(need[4]>have[4]){
			return 4;
		}else if(need[5]>have[5]){
			return 5;
		}
		return 999;
	}
	
    //改变按钮状态
	private void changeUpType(int num){
		// 1 is the idle layout, which shows the build button at level 0 and the upgrade button
		// otherwise. 2 is the in-progress layout, with speed-up, cancel and the time bar, and the
		// build-time icon and label hidden.
		switch(num){
			case 1:
			//还未建造
			if(mode.getLevel()==0){
	   			buttonAdd.gameObject.SetActive(true);
	       		buttonUpgrade.gameObject.SetActive(false);
	       		buttonSpeedUpgrade.gameObject.SetActive(false);
	       		buttonEsc.gameObject.SetActive(false);
	       		timeBar.gameObject.SetActive(false);
                icoTime.gameObject.SetActive(true);
				labelBuildTime.gameObject.SetActive(true);
	       	}else{	//已建造
	       		buttonAdd.gameObject.SetActive(false);
	       		buttonUpgrade.gameObject.SetActive(true);
	       		buttonSpeedUpgrade.gameObject.SetActive(false);
	       		buttonEsc.gameObject.SetActive(false);
	       		timeBar.gameObject.SetActive(false);
                icoTime.gameObject.SetActive(true);
				labelBuildTime.gameObject.SetActive(true);
	       	}
			
			break;
			
       		case 2://升级中
       		
       		buttonAdd.gameObject.SetActive(false);
       		buttonUpgrade.gameObject.SetActive(false);
       		buttonSpeedUpgrade.gameObject.SetActive(true);
       		buttonEsc.gameObject.SetActive(true);
       		timeBar.gameObject.SetActive(true);
            icoTime.gameObject.SetActive(false);
			labelBuildTime.gameObject.SetActive(false);
       		
			break;
		}
	}
	
	//加速升级
	private void speedUpBuild_Yes(){
		
		// Reloads the task first, so the request uses the one still queued; nothing is sent if it
		// has already gone.
		this.getNewBuildMSG();
		
		if(levelUpTask!=null){
			WindowLoadingManager.OpenLoading();
			ByteBuffer byteBuffer=new ByteBuffer();
			byteBuffer.writeByte(QueueAccessPortDef.DECR_CD);
			byteBuffer.writeBoolean(false);
			// The request holds the operation byte, a false flag and the task sid. setTemp carries
			// the task so action() can apply the result to it.
			byteBuffer.writeInt(levelUpTask.getSid());
			
			ActionEvent actionEvent=new ActionEvent(this,"clearBuildLevelUpTaskCD");
			actionEvent.setTemp(levelUpTask);
			
			DataAccessHandler.instance.access(TcpManager.connect,1009,byteBuffer,actionEvent);
		}
	}
	
	//取消升级
	private void escUpBuild_Yes(){
		this.getNewBuildMSG();
		if(levelUpTask==null){
			return;
		}
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer=new ByteBuffer();
		// Same layout as the speed-up request but with the remove operation. The reply comes back
		// under "removeBuildLevelUpTask".
		byteBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
		byteBuffer.writeBoolean(false);
		byteBuffer.writeInt(levelUpTask.getSid());
		
		ActionEvent actionEvent=new ActionEvent(this,"removeBuildLevelUpTask");
		actionEvent.setTemp(levelUpTask);
		
		DataAccessHandler.instance.access(TcpManager.connect,1009,byteBuffer,actionEvent);
	}
}
