/*
 * Runs a battle scene. setData reads a FightScene from the buffer and, when it is the local
 * player's own winning attack, reads and applies a dropped award. Numbered change events then
 * drive the windows. Type 2 stores the hp, style and life arrays and opens the HUD. Each type 1
 * adds one round record. Type 0 hands all records to the soldier window. Type 7 shows the result.
 * Type 0 uses data filled by type 2, so type 2 must come first.
 */
using UnityEngine;
using System.Collections;

public class SceneBattle : SceneBase {
	
	private ByteBuffer data;
	private object[][] battleData;
	private System.Collections.Generic.List<object[]> tempList;
	private System.Collections.Generic.List<int> lenList;
	
	private long[] _hps;
	private string[] _styles;
	private int[] _lifeBase;
	
	public FightScene fightScene;
	
	private Award _award;
	private int[] qualitys;
	
	public override void init () {
		base.init ();
		tempList = new System.Collections.Generic.List<object[]> ();
		lenList = new System.Collections.Generic.List<int> ();
		AudioManager.instance.playBGM(null);
	}
	
	public void setData(ByteBuffer data) {
		this.data = data;
		parseData(this.data);
	}
	
	public void parseData (ByteBuffer data) {
		fightScene = new FightScene();
		fightScene.bytesRead(data);
		
		// The drop flag is read only when this condition holds, because && stops evaluating early.
		// The rest of the buffer layout therefore depends on it. The award is applied to
		// Player.self at once.
		if (!FightScene.isReported && canGetAward () && data.readBoolean()) {		//发生了掉落	
			int awardType = data.readUnsignedShort ();
			_award = Award.factory.newSample (awardType) as Award;
			_award.bytesRead(data);
			_award.award (Player.self, 0);
		}
	}
	
	private bool canGetAward () {
		// True only when the local player both won and attacked, and the fight is not a replayed
		// report.
		if (fightScene.getWinnerName() == Player.self.getName() && 			//世界成功
			fightScene.getAttackName() == Player.self.getName() && 		//自己是攻击方
			!FightScene.isReported) {			
			return true;
		}
		return false;
	}
	
	public override void change(object source, int type) {
		base.change(source, type);
	}
	
	public override void change(object source, int type, object v1, object v2, object v3) {
		if(type == 1){
			object[] arraySource = v1 as object[];
			// v3 must hold a boxed int or the cast throws. The two lists grow together, one entry
			// per type 1 event.
			int _effectPlayTime = (int)v3;
			tempList.Add (arraySource);
			lenList.Add (_effectPlayTime);
			
		}else if (type == 0) {
			
			// battleData[i] and playTime[i] describe the same round.
			battleData = new object[tempList.Count][];
			for(int i = 0; i < tempList.Count; i ++){
				battleData[i] = tempList[i];
			}
			
			int[] playTime = new int[lenList.Count];
			for (int i = 0; i < lenList.Count; i ++) {
				playTime[i] = lenList[i];
			}
			
			WindowBattleSoldier wind = WindowManager.openWindow("WindowBattleSoldier") as WindowBattleSoldier;
			wind.setData(battleData, playTime, _hps, _styles, _lifeBase,qualitys,fightScene.getType());
		}else if (type == 2) {
			_hps = v1 as long[];
			_styles = v2 as string[];
			_lifeBase = v3 as int[];
			
			BattleWindow window = WindowManager.openWindow("WindowBattle") as BattleWindow;
			// Fills qualitys, which type 0 later passes on to the soldier window.
			window.setFightScene(fightScene, out qualitys);
			
			AudioManager.instance.playBGM("sounds/battle_bg");
		}else if (type == 7) {		//show end
			int result = fightScene.getResult();
			StartCoroutine(showResult(result, 0));
		}
	}
	
	/// <summary>
	/// Result 4 opens the win window, 5 the loss window, and 6 an alert whose close returns to the
	/// previous scene.
	/// </summary>
	private IEnumerator showResult(int result,float interval) {
		yield return new WaitForSeconds(interval);
		
		if (result == 4) {
			AudioManager.instance.playBGM(null);
			
			if (WindowManager.getWindow("WindowBattleSoldier")!=null) {
				WindowBattleSoldier wind = WindowManager.getWindow("WindowBattleSoldier") as WindowBattleSoldier;
				wind.teams.gameObject.SetActive(false);
			}

			AudioManager.instance.play("sounds/battle_win");
			WindowBattleEnd_Win windowWin = WindowManager.openWindow("WindowBattleEnd_Win") as WindowBattleEnd_Win;
			// Only NORMAL fights keep the win window's attack button.
			if(fightScene.getType()!=FightScene.NORMAL){
				//boss
				windowWin.attackButton.gameObject.SetActive(false);
			}
			
			// Advances the beginner guide only for a player with no logout time, while the guide
			// is running, and with step a at 15.
			if (Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride) {
				WindowManager.openWindow("WindowBeginnerGuide");
				if(GameObject.FindGameObjectWithTag("windowbeginguide") != null
					&& WindowBeginnerGuide.a == 15)
				{
					NGUIPosition.isnext = true;
				}
			}
			
			windowWin.award = _award;
			windowWin.setStar(fightScene.getStarLevelLeft());
		}else if (result == 5) {
			AudioManager.instance.playBGM(null);
			if (WindowManager.getWindow("WindowBattleSoldier")!=null) {
				WindowBattleSoldier wind = WindowManager.getWindow("WindowBattleSoldier") as WindowBattleSoldier;
				wind.teams.gameObject.SetActive(false);
			}
			AudioManager.instance.play("sounds/battle_lost");
			WindowManager.openWindow("WindowBattleEnd_Lost");
		}else if (result == 6) {
			// The message is chosen in this order: renownMsg if set (then cleared), the default
			// camp text, the dragon hurt message, and finally the city return text.
			if (WindowPowCamp.isPowCampBattle) {
				if(PowRescueOrConquest.renownMsg!=null){
					Alert.show("@alert", PowRescueOrConquest.renownMsg, prevScene);
					PowRescueOrConquest.renownMsg = null;
				}else{
						Alert.show ("@alert", "@enslave_return_powcamp", prevScene);
					}
				if(GameObject.FindGameObjectWithTag("uiCamera") != null){
					RunFunctionGuide runGuide = GameObject.FindGameObjectWithTag("uiCamera").GetComponent<RunFunctionGuide>();
					if(runGuide.IsPowCamp)
					{
						runGuide.CloseBeginGuide();
						runGuide.IsNext = true;
					}
				}
			}else if (WindowMagicDragon.isReOpen) {
				Alert.show("@alert", WindowMagicDragon.hertMsg, prevScene);
			}else{
			Alert.show ("@alert", "@return city", prevScene);
			}
			// Clearing the flag lets the next battle read award data again.
			if (FightScene.isReported) {
				FightScene.isReported = false;
			}
		}
	}
	
	/// <summary>
	/// Returns to the previous scene and, if a gameroot object exists, sets its isOpenPowCamp and
	/// isOpenDragonTrial flags.
	/// </summary>
	private void prevScene () {
		SceneManager.prevScene ();
		if (GameObject.FindGameObjectWithTag("gameroot") != null) {
			GameRoot root = GameObject.FindGameObjectWithTag("gameroot").GetComponent<GameRoot>();
			root.isOpenPowCamp = true;
			root.isOpenDragonTrial = true;
		}
	}
}
