/*
 * Player window row for a building that is already upgrading. SetData wires the cancel and
 * speed-up buttons, stores the building, task and window, and draws the remaining time once;
 * onTimer redraws it on each "timer" event. Cancel and speed-up confirm through an alert and send
 * a queue request with the chosen task attached, and action applies the reply and rebuilds the
 * window's tab.
 */
using UnityEngine;

public class WindowPlayer_Box3 : MonoBehaviour,ActionListener,TimerListener
{	

	public UIEventListener xButton;
	public UIEventListener vButton;
	
	public UISprite imageIco;
	public UILabel labelName;
	public UILabel labelTime;
	public UISlider timeBar;
	/// <summary>
	/// Removed in UpdateTime when the time runs out, and again in OnDisable.
	/// </summary>
	private TimerEvent timeEvent;
	
	private Build build;
	private BuildLevelUpTask task;
	private WindowPlayer window;
	public UISprite sprite;
	/// <summary>
	/// Task taken from a successful remove reply; its sid picks the task that leaves the build
	/// queue.
	/// </summary>
	private BuildLevelUpTask staskclose;
	private bool isUpdate =false;
	
	private void Null ()
	{

	}

	private void Yesx ()
	{
	}
	void OnEnable(){
	}
	private void UpdateTime ()
	{			
		// Needs task and build to be set, so SetData must run before any timer tick.
		int leaveTime = task.getLeaveTime ();	
		labelTime.text = DateKit.toString (leaveTime);
		// This is the elapsed fraction: 600 total with 0 left gives a full bar of 1.
		timeBar.sliderValue = 1f - leaveTime * 1f / build.getUpLevelTime ();
		if (leaveTime <= 0) {
			TimerCenter.timerCenter.removeEvent (timeEvent);
		}
	}
	public void action (ActionEvent actionEvent)
	{
		if (actionEvent.action == "clearBuildLevelUpTaskCD") {
			if (actionEvent.isOK ()) {
				BuildLevelUpTask task = actionEvent.getTemp () as BuildLevelUpTask;
				// Clears the cooldown of the task stored with the request, charging the queue's
				// current cost.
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
		// Called after every reply, whatever the outcome.
		BuildManager.instance.update ();
	}
	private void YesFunction ()
	{
		ByteBuffer data = new ByteBuffer ();
		data.writeByte (QueueAccessPortDef.REMOVE_TASK);
		data.writeBoolean (false);//false科技队列-1,true前台队列-2
		data.writeInt (task.getSid ());
		ActionEvent actionEvent = new ActionEvent (this, "removeBuildLevelUpTask");
		// Prefers the level-up task that window.BuildIsLevelUping returns for this building over
		// the row's own task.
		BuildLevelUpTask []levelupTask = Player.self.getManorBases().getBuildQueue ().getLevelUpBuild ();
		BuildLevelUpTask slevelupTask = window.BuildIsLevelUping (levelupTask,build);
		if(slevelupTask!=null)
			actionEvent.setTemp(slevelupTask);
		else
			actionEvent.setTemp (task);					
		DataAccessHandler.instance.access (TcpManager.connect, 1009, data, actionEvent);
		
	}
	public void onTimer (TimerEvent timerEvent)
	{
		if (timerEvent.getAction () == "timer") {
			UpdateTime ();	
		}
	}
	
	void OnDisable()
	{
		// Leaving the row stops further timer calls into it.
		TimerCenter.timerCenter.removeEvent (timeEvent);
	}
	
	private void xButtonClick (GameObject g)
	{
		
		Alert.show ("@alert", "@WindowTaskcanclesuccess", YesFunction, "@ok", "@cancle");	
	}
	
	
	private void speedUpBuild_Yes ()
	{
		ByteBuffer data = new ByteBuffer ();
		data.writeByte (QueueAccessPortDef.DECR_CD);
		data.writeBoolean (false);//false科技队列-1,true前台队列-2
		data.writeInt (task.getSid ());
		ActionEvent actionEvent = new ActionEvent (this, "clearBuildLevelUpTaskCD");
		BuildLevelUpTask []levelupTask = Player.self.getManorBases().getBuildQueue ().getLevelUpBuild ();
		BuildLevelUpTask slevelupTask = window.BuildIsLevelUping (levelupTask,build);
		if(slevelupTask!=null)
			actionEvent.setTemp(slevelupTask);
		else
			actionEvent.setTemp (task);				
		DataAccessHandler.instance.access (TcpManager.connect, 1009, data, actionEvent);
	}
	
	private void vButtonClick (GameObject g)
	{
		// When gold is below the cost, GoldLackKit is called; otherwise an alert asks before
		// speedUpBuild_Yes runs.
		int cost = Player.self.getManorBases ().getBuildQueue ().getClearCDCost (task);
		if(cost<=Player.self.getGold()){
			Alert.show ("@alert", Translator.trans ("BuildUpGold", cost.ToString ()), speedUpBuild_Yes, "@ok", "@cancle"); 
		
		}else{
			GoldLackKit.noGold("BuildUpNoGold", cost.ToString());
		}
		
	}
	void Update(){
		// Runs once after each SetData: any UIPanel on this object is destroyed immediately.
		if(isUpdate){
			UIPanel p = GetComponent<UIPanel>();
			if(p!=null)
				DestroyImmediate(p);
			isUpdate = false;
		}	
	}
	
	public void SetData (Build b, BuildLevelUpTask t, WindowPlayer win)
	{
		xButton.onClick = xButtonClick;
		vButton.onClick = vButtonClick;
		
		build = b;
		task = t;
		window = win;
		imageIco.spriteName = IconKit.getBuildIconName (b.getType ());
		
		isUpdate = true;
		labelName.text = b.getName () + StringKit.toLevel ( b.getLevel());
		// Draws the countdown at once instead of waiting for the first timer event.
		UpdateTime ();	
	}
}
