/*
 * Drives the main-window icon group. A one-second timer refreshes the own-march and enemy-attack
 * countdown buttons, the sign-in button blinks until the player has signed in today, and two
 * activity icons are shown from a server reply and from ActivityDateManager. Shown icons are
 * tracked in two lists that also position them, showLists as a row and showLists1 as a column,
 * re-laid out only when a list changes. Start registers the timer, which OnDestroy removes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;




public class WindowUIButtonGroup : MonoBehaviour, ActionListener ,TimerListener{
	public GameObject battleButton;	
	public GameObject marchingButton1;
	public GameObject marchingButton2;
	public GameObject manchingButton3;
	public GameObject lowpersonButton;
	//盟战活动图标
	public GameObject aresButton;

	/// <summary>
	/// Registered in Start and removed in OnDestroy; onTimer compares against it to recognise its
	/// own ticks.
	/// </summary>
	TimerEvent _timerEvent;
	public UIGrid grid;
	public GameObject signButton;
	private OperatorActivity[] opers;
	/// <summary>
	/// Static blink flags: marching1 makes both own-march buttons blink while shown, and marching2
	/// does the same for the incoming-attack button.
	/// </summary>
	public static bool marching1 = false;
	public static bool marching2 = false;
	public static bool isSign = false;
	//判断面板上显示图标的List
	public List<GameObject> showLists =new List<GameObject>();
	public List<GameObject> showLists1 =new List<GameObject>();

	/// <summary>
	/// onTimer is called directly so the countdowns are filled before the first tick; the boss icon
	/// check runs 1.5 seconds later through the coroutine.
	/// </summary>
	void Start () {
		_timerEvent = new TimerEvent(this,"update",1000);
		TimerCenter.timerCenter.addEvent(_timerEvent);
		onTimer(_timerEvent);
		syncSignButton();
		getOpenActivityList();
		StartCoroutine(getOpenGeneralActivityList(1.5f));
	}

	void  getAreas(){
		StartCoroutine(getOpenGeneralActivityList(0.1f));
	}

	private void ShowGameObjects(GameObject showObject,bool isShow){
		// Row layout: x starts at -32 and steps 93 per icon, so the second icon sits at x 61.
		ShowGameObjects(showLists,showObject,isShow
			,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-32 + i * 93,-32.13684f,0);   
				}
			});
	}


	/// <summary>
	/// The callback runs only when membership changes: a repeated show, or a hide of an absent
	/// object, returns early, so per-tick calls cost no re-layout. A removal shifts later entries
	/// forward and the callback re-packs them.
	/// </summary>
	private void ShowGameObjects(List<GameObject> showLists,GameObject showObject,bool isShow,CallBackList callBack){
		if(isShow){
			if(showLists.Contains(showObject)){
				return;
			}
			showLists.Add(showObject);
		}else{
			if(showLists.Contains(showObject)){
				showLists.RemoveAt(showLists.IndexOf(showObject));
			}else{
				return;
			}			
		}
		if(callBack != null){
			callBack(showLists);
		}
	}

	/// <summary>
	///  显示/隐藏 自己，开启前三队建功活动
	/// </summary>
	public void showOpenActivityButton(bool isshow){
		// Active state and list membership change together, so a hidden icon leaves no gap in the
		// row.
		lowpersonButton.SetActive(isshow);

		ShowGameObjects(lowpersonButton,isshow);
		if(WindowUI.activityIsShow){
			lowpersonButton.GetComponent<BlinkKit>().pause();
		}
	}

	/// <summary>
	///  显示/隐藏 自己，开启BOSS盟战
	/// </summary>
	public void showOpenGeneralActivityButton(bool isshow){
		aresButton.SetActive(isshow);
		ShowGameObjects(aresButton,isshow);
		aresButton.GetComponent<NGUI_buttonBase>().data=ActivityDateManager.Instance.getBossSid();
		if(WindowUI.activityIsShow){
			aresButton.GetComponent<BlinkKit>().pause();
		}
	}

	/// <summary>
	///   开启前三队建功的活动
	/// </summary>
	void getOpenActivityList(){
		// Sends request 1031 with the single byte 4; the loading overlay opened first is closed in
		// action when the reply is OK.
		WindowLoadingManager.OpenLoading ();

		ByteBuffer data = new ByteBuffer();
		data.writeByte(4);
		ActionEvent actionEvent = new ActionEvent(this,"getOpenActivityList");
		DataAccessHandler.instance.access(TcpManager.connect,1031,data,actionEvent);
	}
	/// <summary>
	/// 开启时检查BOSS盟战活动
	/// </summary>
	   public IEnumerator getOpenGeneralActivityList(float time){
		// Waits the given seconds, then asks ActivityDateManager whether the boss activity is open
		// and toggles the icon.
		yield return new WaitForSeconds(time);
		bool isshow = ActivityDateManager.Instance.checkedBossActivitOpen();
		showOpenGeneralActivityButton(isshow);
	}
	/// <summary>
	///  TcpManager回调调用的方法
	/// </summary>
	public void getOpenGeneralActivityList(){
		bool isshow = ActivityDateManager.Instance.checkedBossActivitOpen();
		showOpenGeneralActivityButton(isshow);
	}
	/// <summary>
	///  开启BOSS盟战活动
	/// </summary>
	void getgeneralActivityList(){
		WindowLoadingManager.OpenLoading ();
		
		ByteBuffer data = new ByteBuffer();
		// Uses the same request code and payload as getOpenActivityList; only the action name
		// differs.
		data.writeByte(4);
		ActionEvent actionEvent = new ActionEvent(this,"getOpenGeneralActitvityList");
		DataAccessHandler.instance.access(TcpManager.connect,1031,data,actionEvent );

	}

	
	void OnDestroy(){
		TimerCenter.timerCenter.removeEvent(_timerEvent);
	}

	public void onTimer(TimerEvent timerEvent){
		// Countdowns refresh only for this window's own timer event, but the grid is flagged for
		// repositioning on every call.
		if(_timerEvent == timerEvent){
			syncMyMarching();
			syncEnemyMarching();
		}
		grid.repositionNow = true;
	}
	/// <summary>
	/// 是否签到领取过礼包
	/// </summary>
	public void syncSignButton(){
		// Blinking pauses when isSign is set or the player's logout time falls on today; otherwise
		// it plays.
		if(isSign || DateKit.isInSameDay(Player.self.getLogoutTime(),TimeKit.getSecondTime())){
			signButton.GetComponent<BlinkKit>().pause();
		}else{
			signButton.GetComponent<BlinkKit>().play();
		}
	}

	
	/// <summary>
	/// 同步自己出世倒计时
	/// </summary>
	public void syncMyMarching(){
		ArmyQueue armyQueue = ArmyTaskManager.instance.getArmyQueue();
		Army[] armies = armyQueue.getArmies();
		// With no army array, only the attack-march button is hidden and dropped from the column;
		// the help button keeps whatever state it had.
		if(armies == null){
			marchingButton1.SetActive(false);
			// Column layout: x is -130 and y runs from -209 down by 108 per entry, e.g. the third
			// entry sits at y -425.
			ShowGameObjects(showLists1,marchingButton1,false,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			return;
		}
		
		bool attackStatus = false;  //进攻按钮是否开启
		bool helpStatus = false;	//援助按钮是否开启
		// Both start at int.MaxValue so the first army's time becomes the minimum; each later army
		// can only lower it, and it is clamped at 0.
		int attackArriveTime = int.MaxValue; //进攻行军时间
		int helpArriveTime = int.MaxValue;	//援助行军时间

		for(int i = 0;i < armies.Length;i ++){
			if(armies[i] == null){
				continue;
			}
			if(armies[i].isGarrison()){
				continue;
			}

			//行军时间小于当前时间则不显示
			if(armies[i].getTargetX()==Player.self.getManorBases().getX()&&armies[i].getTargetY()==Player.self.getManorBases().getY()){  //如果目的地为主城
				int time = armies[i].getArriveTime() - TimeKit.getSecondTime();
				// Once a help arrival is past, the running minimum clamps to 0 and stays there, so
				// later help armies can no longer set helpStatus; e.g. times -5 then 40 leave 0
				// and false.
				helpArriveTime = helpArriveTime < time ? helpArriveTime : time;
				helpArriveTime = helpArriveTime > 0 ? helpArriveTime : 0;
				if(helpArriveTime > 0)
					helpStatus = true;	//此种情况只开启援助行军按钮
			}else{
				// Any attack march sets attackStatus regardless of its time, so the attack button
				// may show a zero countdown.
				attackStatus = true;
				int time = armies[i].getArriveTime() - TimeKit.getSecondTime();
				attackArriveTime = attackArriveTime < time ? attackArriveTime : time;
				attackArriveTime = attackArriveTime > 0 ? attackArriveTime : 0;
			}
		}	

		//援助行军按钮开启
		if(helpStatus){
			manchingButton3.SetActive(true);
			ShowGameObjects(showLists1,manchingButton3,true,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			// The label shows the soonest help arrival through DateKit.toString, and blinking
			// follows marching1.
			manchingButton3.transform.FindChild("Label").GetComponent<UILabel>().text = DateKit.toString(helpArriveTime);
			if(marching1){
				manchingButton3.GetComponent<BlinkKit>().play();
			}else{
				manchingButton3.GetComponent<BlinkKit>().pause();
			}
		}else{
			manchingButton3.SetActive(false);
			ShowGameObjects(showLists1,manchingButton3,false,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			manchingButton3.GetComponent<BlinkKit>().pause();
		}

		//进攻行军按钮开启
		if(attackStatus){
			marchingButton1.SetActive(true);
			ShowGameObjects(showLists1,marchingButton1,true,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			marchingButton1.transform.FindChild("Label").GetComponent<UILabel>().text = DateKit.toString(attackArriveTime);
			if(marching1){
				marchingButton1.GetComponent<BlinkKit>().play();
			}else{
				marchingButton1.GetComponent<BlinkKit>().pause();
			}
		}else{
			marchingButton1.SetActive(false);
			ShowGameObjects(showLists1,marchingButton1,false,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			marchingButton1.GetComponent<BlinkKit>().pause();
		}
	}

	/// <summary>
	/// 同步敌对来袭倒计时
	/// </summary>
	public void syncEnemyMarching() {
		bool atcStatus = false; //进攻
		int attArr = int.MaxValue;  //敌对来袭倒计时
		ArrayListYK enemyArmyInfoList = Player.self.getManorBases().getArmyInfo();
		if (enemyArmyInfoList != null && enemyArmyInfoList.size() > 0) {
			ArmyInfo attackArmyInfo = getAttackArmyInfo(enemyArmyInfoList);
			if(attackArmyInfo != null){
				// The button's data is set before visibility is decided, so it keeps this info
				// even when the countdown has run out.
				marchingButton2.GetComponent<NGUI_buttonBase>().data = attackArmyInfo;
				atcStatus = true;
				int time = attackArmyInfo.getTime() - TimeKit.getSecondTime();
				attArr = attArr < time ? attArr : time;
				attArr = attArr > 0 ? attArr : 0;
			}
		}
		
		
		// A countdown of 0 hides the button even when a fighting army exists.
		if(atcStatus && attArr != 0){
			marchingButton2.SetActive(true);
			ShowGameObjects(showLists1,marchingButton2,true,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			marchingButton2.transform.FindChild("Label").GetComponent<UILabel>().text = DateKit.toString(attArr);
			if(marching2){
				marchingButton2.GetComponent<BlinkKit>().play();
			}
		}else{
			marchingButton2.SetActive(false);
			ShowGameObjects(showLists1,marchingButton2,false,(List<GameObject> objlists) =>{
				for(int i = 0; i< objlists.Count; i++){
					objlists[i].transform.localPosition = new Vector3(-130,-209+i*-108,0);   
				}
			});
			marchingButton2.GetComponent<BlinkKit>().pause();
		}
	}
	
	/// <summary>
	/// 判断是援助还是攻击
	/// </summary>
	public ArmyInfo getAttackArmyInfo(ArrayListYK enemyArmyInfoList){
		// Returns the first TYPE_FIGHT entry in list order, skipping entries that are not
		// ArmyInfo, and null when there is none.
		for (int i = 0; i < enemyArmyInfoList.size (); i++) {
			ArmyInfo info = enemyArmyInfoList.get(i) as ArmyInfo;
			if(info!= null && info.getType() == ArmyInfo.TYPE_FIGHT){
				return info;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only getOpenActivityList replies are handled. On success it closes the loading overlay and
	/// reads one boolean to toggle the lowperson icon; on failure it logs and passes the exception
	/// to NetErrorManager.
	/// </summary>
	public void action(ActionEvent actionEvent){
		string cmd = (string) actionEvent.action;
		if(cmd == "getOpenActivityList")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading ();
				ByteBuffer data=actionEvent.parameter as ByteBuffer;
				bool isshow=data.readBoolean();
				showOpenActivityButton(isshow);
			}
			else
			{
				DataAccessException exception = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + exception.Message,exception);
				NetErrorManager.Instance.NetErrorPrograss(exception);
			}
		}
	}
	
	
	
	
	
	
	
	
}
