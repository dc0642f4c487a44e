/*
 * Shows a dragon boss activity: its blood bar, the player's and the union's damage shares, the
 * encourage count and the attack cooldown. Requests go to server command 1036 with a leading
 * sub-type byte (1 load, 2 encourage, 4 immediate attack) followed by activeSid. Each reply
 * returns to action under the name given to its ActionEvent. Three TimerEvents drive the screen
 * through onTimer: the pop timer shows the change in blood and reloads the data, the show timer
 * hides that change and re-arms the pop step, and the attack timer counts the cooldown down. Gold
 * is deducted locally only after the server confirms.
 */
using System.Collections;
using UnityEngine;

public class WindowMagicDragon : NGUI_windowBase, ActionListener, ChangeListener, TimerListener {

	public UILabel bloodFlags;
	public UILabel timeLabel; 
	public UILabel selfHertLabel;
	public UILabel unionHertLabel;
	public UISlider prograssValue; 
	public UILabel bloodLabel; 

	/// <summary>
	/// isShowBlood and isPopShow alternate, so each pop step has to be followed by a show step
	/// before the next pop can run.
	/// </summary>
	private bool isShowBlood = false; 
	/// <summary>
	/// Holds either the seconds remaining, which can be zero or negative, or an absolute end time
	/// in TimeKit.getSecondTime units; TimeAttackRefresh expects the absolute form.
	/// </summary>
	private int endAttackTime = 0; 
	private int attackTime = 0; 
	private TimerEvent timerpopEvent = null; 
	private TimerEvent timershowEvent = null; 
	private TimerEvent timerattackEvent = null; 

	private long totleBlood;
	private long currentBlood;
	private float selfHert;
	private float unionHert;
	private int totleEncourage;
	private int currentEncourage;
	public MagicdragonAttribute[] magicAtts = new MagicdragonAttribute[2]; 
	private bool isPopShow = true;
	private bool isAttackFlags = true;
	public static bool isReOpen = false;
	public static long MAGIC_BLOOD;
	public static string hertMsg;
	/// <summary>
	/// Static, with -1 meaning "not yet seen", so the first load records the current blood and
	/// shows no change. It keeps the last shown blood across reopenings of the window.
	/// </summary>
	static long oldBlood = -1;
	public static int activeSid = -1;  
	private bool isupdate = false;

	public override void init(){
		base.init ();
		SceneManager.instance.getScene().addListener(this);
	}

	public void setSid(int sid){
		activeSid = sid;
		// isupdate makes the next reply draw the blood bar at once, rather than after the 2.5
		// second delay of the pop step.
		isupdate = true;
		ApplyData ();
	} 

	public void ApplyData(){ 
		WindowLoadingManager.OpenLoading ();
		ByteBuffer bb = new ByteBuffer ();   
		// Sub-type 1 loads the dragon state, and the reply arrives as "initmagicDragon".
		bb.writeByte(1);
		bb.writeShort(activeSid);
		ActionEvent handle = new ActionEvent(this, "initmagicDragon");
		DataAccessHandler.instance.access(TcpManager.connect, 1036, bb, handle);
	}

	public void updateData(){ 
		OnPopEnable ();
		SetHert (this.selfHert, this.unionHert);
		// For example, 3 of 10 gives "30%"; a total of 0 gives NaN or infinity from float division
		// rather than an exception.
		string encourageHert = ((float)currentEncourage / (float)totleEncourage) * 100 + "%";
		string encourageCues = Translator.trans ("windowMagicDragon_encourage", encourageHert);
		magicAtts [0].setData ("icon_worhorn", encourageCues, currentEncourage, totleEncourage);
		// The remaining cooldown is the fight end time minus now.
		endAttackTime = Player.self.getFightTime () - TimeKit.getSecondTime ();
		if (isupdate) {
			StartCoroutine (setBloodPragress (this.currentBlood, this.totleBlood, 0));
			this.isupdate = false;
		}
		if (endAttackTime > 0) {
			// When time remains, the value is replaced by the absolute end time, from which each
			// attack tick subtracts now; with no time left the timer is not started.
			endAttackTime = Player.self.getFightTime ();
			OnAttackEnable ();
		}
		// Re-reads the counts from Player, overwriting the values that were drawn a few lines
		// above.
		updateAttribute ();
	}
	
	public void initData(MagicDragon magic){  
		this.currentBlood = magic.getCurBlood();
		if (oldBlood == -1) {
			oldBlood = currentBlood;
		}
		this.totleBlood = magic.getToBlood(); 
		// The total blood is also kept in a static field so it can be read without this window.
		MAGIC_BLOOD = totleBlood;
		this.selfHert = magic.getSelfHert();
		this.unionHert = magic.getUnionHert();
	} 

	private void updateAttribute(){
		currentEncourage = Player.self.getActivityFightNum (activeSid);
		totleEncourage = Player.self.getActivityFightMaxNum (activeSid);
		string encourageHert = ((float)currentEncourage / (float)totleEncourage) * 100 + "%";
		string encourageCues = Translator.trans ("windowMagicDragon_encourage", encourageHert);
		magicAtts [0].setData ("icon_worhorn", encourageCues, currentEncourage, totleEncourage);
	}
	
	public override void change(object source, int type) {
		// The 7001 and 7002 branches both open the army window with state 3 once the cooldown has
		// ended; while time remains, 7002 offers to pay gold to skip the wait instead of only
		// showing a tip.
		if (type==7000) {
			WindowBattleRank battleRank = (WindowBattleRank)WindowManager.openWindow("WindowBattleRank", this);

			battleRank.setBossRank(activeSid);
		}
		else if(type==7001){

			if(Player.self.getFightTime() - TimeKit.getSecondTime()<=0){
				isAttackFlags = true;
				OnAttackEnable();
				windowReadyFight windowNGUI = (windowReadyFight) WindowManager.openWindow("WindowArmy",this);
				windowNGUI.setState(7,activeSid,3);
			} 
			else{
				Tips.show ("@windowMagicDragon_timeError0");
			}

		}
		else if (type == 7002) {
			if(Player.self.getFightTime() - TimeKit.getSecondTime() <= 0){ 
				isAttackFlags = true;
				OnAttackEnable();
				windowReadyFight windowNGUI = (windowReadyFight) WindowManager.openWindow("WindowArmy",this);
				windowNGUI.setState(7,activeSid,3);
			} 
			else{
				Alert.show("@alert",Translator.trans("BuildUpError1_3",GoldConsumeKit.GOLD_DRAGON_IMMATTACK+""),YFun,"@ok","@cancle");
			}
		}
		else if (type == 7003) {
			//灌输
			if(currentEncourage < totleEncourage){
				// The offer is made only while the count is below the activity maximum.
				Alert.show("@alert",Translator.trans("BuildUpError1_3",GoldConsumeKit.GOLD_DRAGON_ENCOURAGE+""),YesFun,"@ok","@cancle");
			} 
			else{
				Tips.show("@WindowMagicDragon_ensourage_num");
			}
		}
		else if(type == 7004){
			Tips.show("@WindowMagicDragon_godbless_tips");
		}
	}

	private void YesFun(){
		if(Player.self.getGold() >= GoldConsumeKit.GOLD_DRAGON_ENCOURAGE){
			// The local count is raised and capped at the total before the request is sent; on
			// success the server's values replace it through updateAttribute.
			currentEncourage ++;
			currentEncourage = currentEncourage > totleEncourage ? totleEncourage : currentEncourage;
			ApplyEncourage();

		}
		else{
			// This is the shortfall shown in the recharge prompt; for example, a cost of 50 with
			// 30 gold gives 20.
			int lck = GoldConsumeKit.GOLD_DRAGON_ENCOURAGE - Player.self.getGold()  ;
			Alert.show("@alert",Translator.trans("BuildUpError1_1",lck+""),RechargFunction,"@ok","@cancle");
		}
	}

	private void ApplyEncourage(){ 
		WindowLoadingManager.OpenLoading ();
		ByteBuffer bb = new ByteBuffer ();   
		bb.writeByte(2);
		bb.writeShort (activeSid);
		ActionEvent handle = new ActionEvent(this, "applyEncourageNum");
		DataAccessHandler.instance.access(TcpManager.connect, 1036, bb, handle);
	} 

	private void YFun(){
		// The army window opens with state 4 before the immediate-attack request is answered; the
		// cooldown is cleared only when that reply succeeds.
		if(Player.self != null && Player.self.getGold() >= GoldConsumeKit.GOLD_DRAGON_IMMATTACK){
			windowReadyFight windowNGUI = (windowReadyFight) WindowManager.openWindow("WindowArmy",this);
			windowNGUI.setState(7,activeSid,4);
			ImmitAttackTime();
		}
		else{
			int lck = GoldConsumeKit.GOLD_DRAGON_IMMATTACK - Player.self.getGold();
			Alert.show("@alert",Translator.trans("BuildUpError1_1",lck+""),RechargFunction,"@ok","@cancle");
		}

	}
	
	private void ImmitAttackTime(){
        WindowLoadingManager.ImmediatelyOpenLoading();
		ByteBuffer bb = new ByteBuffer ();   
		// Sub-type 4 asks to skip the cooldown, and the reply arrives as "dercbossBattle".
		bb.writeByte(4);
		bb.writeShort (activeSid);
		ActionEvent handle = new ActionEvent(this, "dercbossBattle");
		DataAccessHandler.instance.access(TcpManager.connect, 1036, bb, handle);
	}

	private void RechargFunction(){
		WindowManager.openWindow ("WindowRecharge");
	}



	//Callback method for server 
	public void action(ActionEvent actionEvent) {
		string action = (string) actionEvent.action;
		if (action == "initmagicDragon") {
			if (actionEvent.isOK()) {   
                WindowLoadingManager.CloseLoading();
				ByteBuffer resByte = (ByteBuffer) actionEvent.parameter;
				// false means the activity has no dragon any more, so the window closes with a
				// tip.
				bool magicIsHaveDragon = resByte.readBoolean();
				if(magicIsHaveDragon){
					MagicDragon magicDragon = new MagicDragon(); 
					// bytesRead is called on a fresh instance and returns the parsed object, which
					// is cast back.
					magicDragon = (MagicDragon) magicDragon.bytesRead(resByte);
					initData(magicDragon);  
					updateData ();
				}
				else{
					WindowManager.closeWindow(this.name,true);
					Tips.show("@WindowMagicDragon_End");
				}
				
			} else {
					var exception = actionEvent.parameter as DataAccessException;
					Log.error("Get user info error ,error=" + exception.Message, exception);
              		NetErrorManager.Instance.NetErrorPrograss(exception);
			} 
		}
		//申请灌输
		else if (action == "applyEncourageNum") {
            if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
                ByteBuffer resByte = (ByteBuffer)actionEvent.parameter;
                bool result = resByte.readBoolean();
                if (result)
                {
                    string numStr = resByte.readUTF();
                    // Player's activity counts have to be updated from the server string before
                    // updateAttribute reads them back; only then is the encourage gold deducted.
                    Player.self.setActivityFight(numStr);
					//刷新数据
					updateAttribute();
					//扣除金币
					Player.self.decrGold(GoldConsumeKit.GOLD_DRAGON_ENCOURAGE);
                    Tips.show("@WindowMagicDragon_ensourage_suc");
                }
                else
                {
					Tips.show("@WindowMagicDragon_ensourage_fail");
                }
             
			}else{
					var exception = actionEvent.parameter as DataAccessException;
            		Log.error ("Get user info error ,error=" + exception.Message, exception);
              		NetErrorManager.Instance.NetErrorPrograss(exception);
              	
			} 
		}
		//立即战斗
		else if (action == "dercbossBattle") {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer resByte = (ByteBuffer)actionEvent.parameter;
                bool result = resByte.readBoolean();
                if (result)
                {
					//扣除钱
					Player.self.decrGold(GoldConsumeKit.GOLD_DRAGON_IMMATTACK);
					// Clearing the fight time and setting endAttackTime to now makes the next
					// attack tick compute 0, which stops the countdown and removes its timer.
					Player.self.setFightTime(0);
					endAttackTime =  TimeKit.getSecondTime();
                }
             
			}else{
					var exception = actionEvent.parameter as DataAccessException;
            		Log.error ("Get user info error ,error=" + exception.Message, exception);
              		NetErrorManager.Instance.NetErrorPrograss(exception);
			} 
		}
	}

	//计时器攻击状态
	public void TimePopRefreash() { 
		// The isPopShow guard lets only one pop step run until the show step re-arms it.
		if (isPopShow) {
			this.isShowBlood = true; 
			OnShowEnable ();  
			SetBloodFlags ();
			isPopShow = false; 
		}
	}

	public void TimeShowRefreash() { 
		if (isShowBlood) { 
			CheckBloodFlase ();
			isShowBlood = false;
			isPopShow = true;
			// Only the show timer is removed; the pop timer stays registered, and its next tick
			// finds isPopShow true again.
			TimerCenter.timerCenter.removeEvent (this.timershowEvent);
		}
	}

	public void TimeAttackRefresh() {   
		if (isAttackFlags) {  
			// For example, an end time of 1000 and a current time of 940 leave 60, which is
			// formatted by DateKit.
			attackTime = endAttackTime - TimeKit.getSecondTime(); 
			if (timeLabel != null) {
				timeLabel.text = DateKit.toString (attackTime);
			}

			if (attackTime <= 0) { 
				isAttackFlags = false;
				endAttackTime = 0;
				attackTime = 0;
				TimerCenter.timerCenter.removeEvent (this.timerattackEvent); 
			}
		}
	}

	//Set Timer
	public void NowTimeAttack() { 
		endAttackTime = Player.self.getFightTime () - TimeKit.getSecondTime (); 
			// This uses the same conversion as updateData: when time is positive, switch to the
			// absolute end time and start ticking; otherwise show zero.
			if (endAttackTime > 0) { 
				isAttackFlags = true;
				OnAttackEnable ();
				endAttackTime = Player.self.getFightTime ();
			} else {
				timeLabel.text= DateKit.toString (0);
			}
	}
 
	// 实现计时器
	public void onTimer(TimerEvent timerEvent) {
		// The action strings must match the names given when the TimerEvents are created below.
		string action = timerEvent.getAction ();  

		if (action == "popbloodLabel") { 
			TimePopRefreash (); 
		} 
		if (action == "showbloodLabel") {	 
			TimeShowRefreash (); 
		}
		if (action == "attacktimerstart") { 
			TimeAttackRefresh (); 
		} 
	}


	//set value -------------------------------------------- 
	private void SetHert(float selfhert, float unionhert) { 
		this.selfHertLabel.text = selfhert.ToString("F2") + "%";
		this.unionHertLabel.text = unionhert.ToString("F2") + "%";
	}

	public void SetBloodFlags() { 
		// While the window is hidden, the whole step is skipped, including the reload.
		if (!NGUITools.GetActive (gameObject)) {
			return;
		} 
		// The change since the previous pop: for example, old 1000 and current 850 give -150, and
		// no change leaves the label empty.
		long bloodProgress = currentBlood - oldBlood; 
		// The position and scale are reset before the tweens start, so each pop begins from the
		// same place and size.
		bloodFlags.gameObject.transform.localPosition = new Vector3 (0, -71, -25);
		bloodFlags.gameObject.transform.localScale = new Vector3 (20, 20, 1);
		if (bloodProgress == 0) {
			bloodFlags.text = string.Empty;
		} else {
			bloodFlags.text = bloodProgress.ToString ();
		}
		oldBlood = currentBlood; 
		// The bar update waits the same 2.5 seconds that the floating text takes to tween.
		StartCoroutine (setBloodPragress (currentBlood, totleBlood, 2.5f));
		NGUITools.SetActive (this.bloodFlags.gameObject, true);
		UITweener.Begin<TweenPosition> (this.bloodFlags.gameObject, 2.5f);
		UITweener.Begin<TweenScale> (this.bloodFlags.gameObject, 2.5f);
		// Reloads from the server; the reply runs updateData, which registers the pop timer again
		// and so keeps the cycle going.
		ApplyData ();
	} 

	IEnumerator setBloodPragress(long current,long totle,float time) {  
		yield return new WaitForSeconds (time);
		bloodLabel.text = current + "/" + totle;
		// For example, 850 of 1000 sets the slider to 0.85.
		float bloodPragress = (float) current / (float) totle; 
		prograssValue.sliderValue = bloodPragress;
	}

	//------------------------计时器callback---------------------------
	// Timer—血条
	private void OnPopEnable() {
		if (null == timerpopEvent) {
			// Each timer event is created once and then reused, so the same object can later be
			// removed from TimerCenter.
			timerpopEvent = new TimerEvent (this, "popbloodLabel", 10000);
		}  
		TimerCenter.timerCenter.addEvent (this.timerpopEvent);
	}

	// Timer—血条数字
	private void OnShowEnable() {		
		if (null==timershowEvent) {
			timershowEvent = new TimerEvent (this, "showbloodLabel", 3000);
		} 
		TimerCenter.timerCenter.addEvent (this.timershowEvent);
	}

	//Timer —攻击时间
	private void OnAttackEnable() {		
		if (null==timerattackEvent) {
			timerattackEvent = new TimerEvent (this, "attacktimerstart", 1000);
		} 
		TimerCenter.timerCenter.addEvent (this.timerattackEvent);
	}

	public void CheckBloodFlase() {

		if (bloodFlags!=null) {
			bloodFlags.transform.localPosition = new Vector3 (0, -71, -25);
			bloodFlags.transform.localScale = new Vector3 (20, 20, 1);
			bloodFlags.gameObject.SetActive (false);
		}
	}

	public override void destroy () {
		base.destroy();
		SceneManager.instance.getScene().removeListener(this);
		TimerCenter.timerCenter.removeEvent (this.timerpopEvent);
	}

}
