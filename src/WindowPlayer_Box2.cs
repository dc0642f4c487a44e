/*
 * Player window row for one building that switches between two modes in SetData. With no task it
 * shows the help and upgrade buttons, which work like the idle row: a local check, then an upgrade
 * request answered in action. With a level-up task it shows cancel and speed-up buttons and a
 * one-second timer that counts down the remaining time and fills the progress bar. Cancel and
 * speed-up each confirm through an alert and send a queue request; on success the reply either
 * removes the task from the build queue or clears its cooldown, and then the window's tab is
 * rebuilt.
 */
using System;
using UnityEngine;

public class WindowPlayer_Box2 : ItemBase,ActionListener,TimerListener
{
	public UIEventListener helpButton;
	public UIEventListener upButton;
	public UIEventListener xButton;
	public UIEventListener vButton;
	
	public GameObject timeLabelObj;
	public GameObject timeProssObj;
	
	public UISprite imageIco;
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelFlagsTime;
	public UISlider timeBar;
	/// <summary>
	/// Timer registered by InitTime; kept so it can be removed when the countdown ends or the row
	/// goes back to idle mode.
	/// </summary>
	private TimerEvent timeEvent;
	
	private Build build;
	private BuildLevelUpTask task;
	private WindowPlayer window;
	public UISprite sprite;
	/// <summary>
	/// Task taken from a successful remove reply; the build queue removes it by its sid.
	/// </summary>
	private BuildLevelUpTask staskclose;
	private bool isUpdate = false;
	
	private void Null ()
	{
		NGUI_windowBase needHelp = WindowManager.openWindow ("player/WindowNeedHelp") as NGUI_windowBase;
		WindowNeedHelp win = needHelp as WindowNeedHelp;
		win.SetData (build);
	}
	
	private void upButtonClick (GameObject g)
	{
		int sid = build.getIndex ();		
		int index = build.getSid ();		
		int buildType = Build.getBuildType (build);
		int errorCode = Player.self.getManorBases ().checkUpLevelBuild (buildType, sid, index,Player.self);
		String indexStr = "@alert";
		string message = string.Empty;
		if (errorCode == 0) {
			WindowLoadingManager.OpenLoading();
			ByteBuffer data = new ByteBuffer ();
			data.writeByte (SceneCityPortDef.LEVELUP_BUILD);
			data.writeShort (index);
			data.writeByte (sid);
			ActionEvent actionEvent = new ActionEvent (this, "levelUp");
			DataAccessHandler.instance.access (TcpManager.connect, 1002, data, actionEvent);
		} else {
			message = "@upLevel build error,error" + errorCode;
		}
	
		if (errorCode != 0) {
			Tips.show (message);
		}
	}
	
	private void InitTime ()
	{
		timeEvent = new TimerEvent (this, "timer", 1000);//每一秒触发一次动作timer
		TimerCenter.timerCenter.addEvent (timeEvent);
	}
	
	private void UpdateTime ()
	{
		// No task means idle mode, so there is nothing to count down.
		if (task == null) {
			return;	
		}	
		int leaveTime = task.getLeaveTime ();	
		labelTime.text = DateKit.toString (leaveTime);
		// The bar shows the fraction elapsed: an upgrade time of 600 with 150 left gives 1 -
		// 150/600 = 0.75.
		timeBar.sliderValue = 1f - leaveTime * 1f / build.getUpLevelTime ();
		// Stops ticking once no time is left.
		if (leaveTime <= 0) {
			TimerCenter.timerCenter.removeEvent (timeEvent);
		}
	}
	
	public void onTimer (TimerEvent timerEvent)
	{
		if (timerEvent.getAction () == "timer") {
			UpdateTime ();	
		}
	}
	
	public void action (ActionEvent actionEvent)
	{
		
		// Level-up success works as in the idle row: deduct the cost, reload the queue, rebuild
		// the tab.
		if (actionEvent.action == "levelUp") {
			if (actionEvent.isOK ()) {	
				WindowLoadingManager.CloseLoading();
				Tips.show ("@LevelUp Build Success");
				
				
				int index = build.getSid ();		
				int sid = build.getIndex ();		
				int buildType = Build.getBuildType (build);
				Player.self.getManorBases ().decrUpLevelBuildCost (buildType, sid, index,Player.self);
				
				ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				Player.self.getManorBases ().getBuildQueue ().bytesRead (buffer);
				
				window.InitBuildTabContent ();
			} else {
				DataAccessException dataException = actionEvent.parameter as DataAccessException;
				Log.error ("LevelUp build error ,message=" + dataException.Message, dataException);
				NetErrorManager.Instance.NetErrorPrograss(dataException);
			}
		} else if (actionEvent.action == "clearBuildLevelUpTaskCD") {
			if (actionEvent.isOK ()) {
				// The task stored with the request, not the current field, gets its cooldown
				// cleared at the queue's current cost.
				BuildLevelUpTask task = actionEvent.getTemp () as BuildLevelUpTask;
				task.clearCD (Player.self, Player.self.getManorBases ().getBuildQueue ().getClearCDCost (task));
				//更新界面	
				window.InitBuildTabContent ();
			} else {
				DataAccessException dataException = actionEvent.parameter as DataAccessException;
				Log.error ("Barracks1 build remove task error,message=" + dataException.Message, dataException);
				Alert.show ("@error", dataException.Message);
			}
			
			
		}else if (actionEvent.action == "removeBuildLevelUpTask") {
			//数据库删除成功,更新界面
			if (actionEvent.isOK ()) {
				//客户端删除成功
				staskclose = actionEvent.getTemp () as BuildLevelUpTask;
				//更新界面	
				Player.self.getManorBases ().getBuildQueue ().removeTask (staskclose.getSid(), Player.self);
				window.InitBuildTabContent ();
			} else {//数据库删除失败,log记录,错误提示
				DataAccessException dataException = actionEvent.parameter as DataAccessException;
				Log.error ("Barracks1 build remove task error,message=" + dataException.Message, dataException);
				Alert.show ("@error", dataException.Message);
			}
		}
		// Runs after every reply, whatever the action or outcome.
		BuildManager.instance.update ();
	}
	
	private void speedUpBuild_Yes ()
	{
		ByteBuffer data = new ByteBuffer ();
		data.writeByte (QueueAccessPortDef.DECR_CD);
		data.writeBoolean (false);//false科技队列-1,true前台队列-2
		data.writeInt (task.getSid ());
		ActionEvent actionEvent = new ActionEvent (this, "clearBuildLevelUpTaskCD");
		// Prefers the running level-up task that window.BuildIsLevelUping picks for this building
		// and falls back to the row's own task; action reads it back from the event.
		BuildLevelUpTask []levelupTask = Player.self.getManorBases().getBuildQueue ().getLevelUpBuild ();
		BuildLevelUpTask slevelupTask = window.BuildIsLevelUping (levelupTask,build);
		if(slevelupTask!=null)
			actionEvent.setTemp(slevelupTask);
		else
			actionEvent.setTemp (task);	
		DataAccessHandler.instance.access (TcpManager.connect, 1009, data, actionEvent);
	}
	
	private void xButtonClick (GameObject g)
	{
		// The cancel only goes ahead once the alert's ok button calls YesFunction.
		Alert.show ("@alert", "@WindowTaskcanclesuccess", YesFunction, "@ok", "@cancle");
		
	}
	
	private void vButtonClick (GameObject g)
	{
		// The cost is checked against gold before asking; with too little gold, GoldLackKit is
		// called instead of showing the alert.
		int cost = Player.self.getManorBases ().getBuildQueue ().getClearCDCost (task);
		if(cost<=Player.self.getGold()){
			Alert.show ("@alert", Translator.trans ("BuildUpGold", cost.ToString ()), speedUpBuild_Yes, "@ok", "@cancle"); 
		
		}else{
			GoldLackKit.noGold("BuildUpNoGold", cost.ToString());
		}
		
		
	}
	void helpButtonClick (GameObject g)
	{
		
		NGUI_windowBase needHelp = WindowManager.openWindow ("player/WindowNeedHelp") as NGUI_windowBase;
		WindowNeedHelp win = needHelp as WindowNeedHelp;
		win.SetData (build);		
	}
	
	private void YesFunction ()
	{
		// Same request shape as speedUpBuild_Yes but with REMOVE_TASK, and the reply comes back
		// under "removeBuildLevelUpTask".
		ByteBuffer data = new ByteBuffer ();
		data.writeByte (QueueAccessPortDef.REMOVE_TASK);
		data.writeBoolean (false);//false科技队列-1,true前台队列-2
		data.writeInt (task.getSid ());
		ActionEvent actionEvent = new ActionEvent (this, "removeBuildLevelUpTask");
		BuildLevelUpTask []levelupTask = Player.self.getManorBases().getBuildQueue ().getLevelUpBuild ();
		BuildLevelUpTask slevelupTask = window.BuildIsLevelUping (levelupTask,build);
		if(slevelupTask!=null)
			actionEvent.setTemp(slevelupTask);
		else
			actionEvent.setTemp (task);				
		DataAccessHandler.instance.access (TcpManager.connect, 1009, data, actionEvent);
	}
	
	void timeisEnd(){
		// Uses the window's newer copy of the building when there is one, then redraws the row in
		// idle mode.
		Build build_new = window.getNewBuild (build);
		Build b = build_new == null?build:build_new;
		SetData(b,window,null);
	}
	
	public void SetData (Build b, WindowPlayer win, BuildLevelUpTask t)
	{
		int level = b.getLevel ();
		if (level >= Player.MAX_LEVEL) {
			helpButton.gameObject.SetActive(false);
		}
		build = b;
		window = win;
		imageIco.spriteName = IconKit.getBuildIconName (b.getType ());
		
		isUpdate = true;
		
		labelName.text = b.getName () + StringKit.toLevel (b.getLevel());
		labelTime.text = DateKit.toString (b.getUpLevelTime ());
		labelFlagsTime.text = DateKit.toString (b.getUpLevelTime ());
		task = t;
		// Task mode hides the idle controls and starts the countdown; calling UpdateTime right
		// away fills the label without waiting a second.
		if(task!=null){
			timeLabelObj.SetActive(false);
			helpButton.gameObject.SetActive(false);
			upButton.gameObject.SetActive(false);
			xButton.gameObject.SetActive(true);
			vButton.gameObject.SetActive(true);
			timeProssObj.SetActive(true);
			xButton.onClick = xButtonClick;
			vButton.onClick = vButtonClick;
			InitTime();
			UpdateTime();
			
		}else{
			xButton.gameObject.SetActive(false);
			vButton.gameObject.SetActive(false);
			timeProssObj.SetActive(false);
			// Idle mode drops any timer left from an earlier task so it stops updating this row.
			if(timeEvent!=null)
			TimerCenter.timerCenter.removeEvent (timeEvent);
			timeLabelObj.SetActive(true);
			helpButton.gameObject.SetActive(true);
			upButton.gameObject.SetActive(true);
			helpButton.onClick = helpButtonClick;
			upButton.onClick = upButtonClick;
		}
	}
}
