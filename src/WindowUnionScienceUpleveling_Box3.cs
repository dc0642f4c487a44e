/*
 * Shows a countdown row for a running union task, for union level-up when taskType is 1 or
 * technology research when it is 2. The caller must set union, taskType, taskSid, the matching
 * task object, effect and fawin before Start runs. Start registers a one-second "Box3timer" event;
 * each tick refreshes the time label and slider. When the time runs out, the timer is removed and
 * fawin.update() refreshes the parent. The two buttons open confirm alerts whose yes handlers send
 * a union request on port 1016, and action applies the reply to the player's union.
 */
using UnityEngine;

/*
 * 科技或者联盟升级开始cd
 */
public class WindowUnionScienceUpleveling_Box3 : NGUI_buttonBase, ActionListener, TimerListener
{
	/************组件区域***********/
	public UISprite spriteBg;
	public UIEventListener xButton;
	public UIEventListener vButton;
	public IconGrid icon;
	public UILabel labelName;
	public UILabel labelTime;
	public UILabel labelCurNum;
	public UISlider timeBar;
	/**************
     * 业务数据
     * ***********/
	public Union union;//联盟
	public ShowUnionScienceUpleveling fawin;
	public int taskType;//任务类型1.联盟升级 2.科技研发3.建造联盟建筑4.改造联盟建筑5.联盟建筑升星,
	public int taskSid;
	public TechnologyTask teTask;
	public UnionUpLevelTask lvupTask;
	public ChangeAttributeEffect effect;

	private TimerEvent timeEvent;//计时器事件
	/// <summary>
	///  开始
	/// </summary>
	void Start()
	{ 
		// The timer fires every 1000 ms, and its action name must match the string onTimer checks.
		this.timeEvent = new TimerEvent(this, "Box3timer", 1000L);
		TimerCenter.timerCenter.addEvent(this.timeEvent);
		// Task types other than 1 and 2 get no first display, and later ticks update nothing for
		// them either.
		if(taskType ==1){
			//联盟升级
			UpdateUnionTime();
		}
		else if(taskType ==2){
			//科技研发
			UpdateTechnologyTime();
		}
		xButton.onClick=RemoveTask;
		vButton.onClick=DecrCD;
	}


	/// <summary>
	/// 物体销毁
	/// </summary>
	void OnDestroy()
	{
		// Removing the event here stops TimerCenter from calling onTimer on a destroyed object.
		TimerCenter.timerCenter.removeEvent(this.timeEvent);
	}

	/// <summary>
	///  计过器事件
	/// </summary>
	/// <param name="timerEvent">Timer event.</param>
	public void onTimer(TimerEvent timerEvent)
	{

		if (timerEvent.getAction() == "Box3timer")
		{
			if(taskType ==1){
				//联盟升级
				UpdateUnionTime();
			}
			else if(taskType ==2){
				//科技研发
				UpdateTechnologyTime();
			}
		}
	}

	/// <summary>
	/// 联盟升级,取得剩余时间
	/// </summary>
	private void UpdateUnionTime()
	{
		if(isUpLevelUnion()!=null){
			int leaveTime=isUpLevelUnion().getLeaveTime();
			this.labelTime.text = DateKit.toString(leaveTime);
			// The slider shows the elapsed fraction; with a level time of 600 and 150 left, it
			// shows 1 - 0.25 = 0.75.
			this.timeBar.sliderValue = 1f - (leaveTime * 1f / union.getLevelTime());
			// This branch finishes at 1 second left, while the technology branch waits for 0.
			if (leaveTime <= 1)
			{
				TimerCenter.timerCenter.removeEvent(this.timeEvent);
				fawin.update();
			}
		}

	}

	/// <summary>
	/// 科技研发,取得剩余时间
	/// </summary>
	private void UpdateTechnologyTime()
	{
		if(isUpLevelTechnology()!=null){
			int leaveTime = isUpLevelTechnology().getLeaveTime();
			this.labelTime.text = DateKit.toString(leaveTime);
			// Total duration comes from effect.getProduceTime(), so effect must be set for
			// technology tasks.
			this.timeBar.sliderValue = 1f - (leaveTime * 1f / effect.getProduceTime());
			if (leaveTime <= 0)
			{
				TimerCenter.timerCenter.removeEvent(this.timeEvent);
				fawin.update();
			}
		}else{
			// When no task is available, the timer is stopped and the parent refreshed at once;
			// UpdateUnionTime has no such branch and simply keeps ticking.
			TimerCenter.timerCenter.removeEvent(this.timeEvent);
			fawin.update();
		}
	}

	/// <summary>
	/// Determines whether this instance is up level technology.
	/// </summary>
	/// <returns>The up level technology.</returns>
	public TechnologyTask isUpLevelTechnology()
	{
		// A missing union yields null even when teTask is set, so both countdowns also need union.
		if (union == null) {
			return null;	
		}
		if (teTask == null) {
			return null;
		}
		return teTask;
	}

	/// <summary>
	/// Determines whether this instance is up level union.
	/// </summary>
	/// <returns>The up level union.</returns>
	public UnionUpLevelTask isUpLevelUnion()
	{
		if (union == null) {
			return null;	
		}
		if (lvupTask == null) {
			return null;
		}
		return lvupTask;
	}

	private void  DecrCD(GameObject g){
		Alert.show ("@alert", "@unionDecrCD", this.yesDecrCD, this.noDecrCD);
	}
	
	private void yesDecrCD()
	{	
		// Request body: sub-command byte, then the task sid as an int. Removal uses the same
		// layout and port, and only the sub-command and action name differ.
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.DECR_CD);
		buffer.writeInt(taskSid);
		ActionEvent actionEvent=new ActionEvent(this, "DECR_CD");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, buffer, actionEvent);
	}
	private void noDecrCD()
	{
		
	}

	private void  RemoveTask(GameObject g){
		Alert.show ("@alert", "@unionRemoveTask", this.yesRemoveTask, this.noRemoveTask);
	}
	
	private void yesRemoveTask()
	{	
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.REMOVE_TASK);
		buffer.writeInt(taskSid);
		ActionEvent actionEvent=new ActionEvent(this, "REMOVE_TASK");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, buffer, actionEvent);
	}
	private void noRemoveTask()
	{}
	
	public  void action(ActionEvent actionEvent)
	{
		string res=(string)actionEvent.action;
		if(res=="DECR_CD"){
			if(actionEvent.isOK()){
				ByteBuffer bb=(ByteBuffer)actionEvent.parameter;
				// The reply starts with an unsigned result byte, followed by the union data that
				// bytesRead parses.
				int result=bb.readUnsignedByte();
				Union union=Player.self.getManorBases().getUnion();
				// When the player has no union yet, a new one is parsed and registered on the
				// manor; otherwise the existing object is updated in place. Either way, this box
				// then points at it.
				if(union==null){
					union=new Union();
					union.bytesRead(bb);
					Player.self.getManorBases().setUnion(union,Player.self);
					this.union=union;
				}else{
					union.bytesRead(bb);
					this.union=union;
				}

				
				// A nonzero result shows the tip key with the code appended, so result 3 gives
				// "@unionDecrCD3", and the timer keeps running.
				if(result!=0){
					Tips.show("@unionDecrCD"+result);
				}else{
					TimerCenter.timerCenter.removeEvent(this.timeEvent);
					Tips.show("@unionDecrCD0");
					fawin.update();
				}
			}else{
				// On failure, the parameter holds a DataAccessException, which is logged and
				// passed to NetErrorManager.
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				Debug.Log(ex.Message);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}else if(res=="REMOVE_TASK"){
			if(actionEvent.isOK()){
				ByteBuffer bb=(ByteBuffer)actionEvent.parameter;
				int result=bb.readUnsignedByte();
				Union union=Player.self.getManorBases().getUnion();
				if(union==null){
					union=new Union();
					union.bytesRead(bb);
					Player.self.getManorBases().setUnion(union,Player.self);
					this.union=union;
				}else{
					union.bytesRead(bb);
					this.union=union;
				}
				
				if(result!=0){
					Tips.show("@unionRemoveTask"+result);
				}else{
					TimerCenter.timerCenter.removeEvent(this.timeEvent);
					Tips.show("@unionRemoveTask0");
					fawin.update();
				}
			}else{
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				Debug.Log(ex.Message);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}
	}
}
