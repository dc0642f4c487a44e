/*
 * Drives the arena challenge panel. It requests the ranking list, fills the rows, and turns button
 * clicks into server requests, all sent with request code 1041 and a leading byte that selects the
 * operation. Clicks arrive in change(source, type), and each reply returns to action() under the
 * action name given to its ActionEvent. Replies update the shared ArenaInfo on Player.self before
 * labels are redrawn, and a one-second timer counts down the challenge cooldown from ArenaInfo's
 * end time. Clearing the cooldown costs needGold, which change() computes and stores in fields
 * that the confirm callback and the reply both read, so those steps must run in that order.
 */
using System;
using UnityEngine;
using LitJson;

/**
* 竞技场挑战排名界面
* */
public class AthleticsChallenge : MonoBehaviour ,ActionListener,ChangeListener,TimerListener
	{
	public WindowAthletics window;
	public Transform parents;
	public UILabel challengeNumsLabel;
	public UILabel challengeFightTimeLabel;	
	public UILabel labelNewLogMailNum;
	public UILabel awardShowLabel;	
	
	private Player player;
	private Arenaer arenaer;
	/// <summary>
	/// Opponent picked while the cooldown was running; ClearFightTimeToFight sends its rank and pid
	/// after the player confirms the gold cost.
	/// </summary>
	private Arenaer challengeArenaer;
	
	private int challengeNums;
	
	public GameObject getButton;
    public UILabel getButtonLabel;
    public UISprite getButtonSprite;
	public NGUI_buttonBase buyButton;
	public NGUI_buttonBase heroButton;
	
	/// <summary>
	/// Ranking list from the last reply; index 0 holds the player's own record and the rest follow
	/// in the order the server sent them.
	/// </summary>
	private Arenaer[]  arenaers;
	public ChallengeContent challengeContent;
	
	
	private string[] _names  = new string[19];
	/// <summary>
	/// Battle reply buffer, kept until the scene switch finishes and then handed to the battle
	/// scene by goSceneBattleHandler.
	/// </summary>
	private ByteBuffer _data;
	
	private string[] _styles  = new string[19];
    private int[] _goodsWeight = new int[19];
	private TimerEvent timeEvent;
	/// <summary>
	/// Seconds left on the challenge cooldown, as challenge end time minus current seconds; zero or
	/// below means no cooldown.
	/// </summary>
	private int lastTime;
	/// <summary>
	/// Gold cost of clearing the cooldown, one per started minute. It is set in change() and read
	/// both when sending and when the reply deducts gold locally.
	/// </summary>
	private int needGold;
	/// <summary>
	/// Challenges left, clamped so a negative count from ArenaInfo shows as 0.
	/// </summary>
	private int changeNum;
		
	/// <summary>
	/// Refreshes ArenaInfo and shows the remaining challenges and cooldown. It starts the countdown
	/// timer only while cooldown remains, then asks the server for the ranking and updates the
	/// record badge and award button. It is also called again after an award reply to redraw the
	/// panel.
	/// </summary>
	public void init()
	{
		player = Player.self;
		ArenaInfo arenaInfo = player.getManorBases().getArenaInfo();
		arenaInfo.updateData();
		// Negative counts are shown as 0; for example, -2 becomes 0 and 3 stays 3.
		changeNum = (arenaInfo.getFightCount(player.getVipLevel())<0?0:arenaInfo.getFightCount(player.getVipLevel()));
		challengeNumsLabel.text = Translator.trans("challenge_num")+changeNum; 
		lastTime = arenaInfo.getChallengeEndTime()-TimeKit.getSecondTime();
		challengeFightTimeLabel.text = Translator.trans("fight_time")+DateKit.toMinuteString(lastTime); 
		if(lastTime>0){
			timeEvent = new TimerEvent(this,"timer",1000);
			TimerCenter.timerCenter.addEvent(timeEvent);
		}
		ApplyChallengeMsg();
		UpdateNumLabel();
	}
	/// <summary>
	/// Called once a second by TimerCenter. It recomputes from the stored end time rather than
	/// counting down, so late ticks still show the right value. Once time runs out, the event
	/// removes itself and the label keeps its last value.
	/// </summary>
	public void onTimer(TimerEvent timerEvent)
		{
		if(timerEvent.getAction()=="timer"){
			lastTime = Player.self.getManorBases().getArenaInfo().getChallengeEndTime()-TimeKit.getSecondTime();
			challengeFightTimeLabel.text = Translator.trans("fight_time")+DateKit.toMinuteString(lastTime); 
			if(lastTime<=0){
				TimerCenter.timerCenter.removeEvent(timerEvent);
			}
			
		}
	}
    //竞技场界面自动同步挑战次数
    private void updateChallengeCount()
    {
        // Repeats the count refresh at the start of init, without the timer or the ranking
        // request; used after a successful purchase.
        player = Player.self;
        ArenaInfo arenaInfo = player.getManorBases().getArenaInfo();
        arenaInfo.updateData();
		changeNum = (arenaInfo.getFightCount(player.getVipLevel())<0?0:arenaInfo.getFightCount(player.getVipLevel()));
		challengeNumsLabel.text = Translator.trans("challenge_num")+changeNum; 
    }
    /**
     * 竞技场排名
     * **/
    private void ApplyChallengeMsg()
    {
        // Opens the loading overlay, which the applychallengemsg branch of action() closes on both
        // success and failure.
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Leading byte 1 asks for the ranking list; action() parses the reply under
        // "applychallengemsg".
        data.writeByte(1);
        ActionEvent action = new ActionEvent(this,"applychallengemsg");
		DataAccessHandler.instance.access(TcpManager.connect,1041,data,action);
    }
	public void ClearFightTimeToFight()
	{
		// Checks gold locally before sending. If the player is short, it offers the recharge
		// window with the missing amount; for example, needGold 3 with 1 gold owned asks for 2
		// more.
		if(Player.self.getGold()<needGold){
			int more = needGold-Player.self.getGold();
            Alert.show("@alert", Translator.trans("needgoldmovehouse",more.ToString()), new Alert.YesFun(RechargFunction),"@ok","@cancle");
            return;
		}
		WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Sends the opponent's rank and pid plus the gold amount as a short. challengeArenaer and
        // needGold must already be set by the type 10014 branch of change().
        data.writeByte(11);
        data.writeInt(challengeArenaer.getRank());
		data.writeLong(challengeArenaer.getPid());
		data.writeShort(needGold);
        ActionEvent action = new ActionEvent(this, "clearFightTimeToFight");
         DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
	}
	public void reduceFightTime()
	{
		// Same gold check as ClearFightTimeToFight. On success, the reply handler deducts needGold
		// locally and zeroes the end time.
		if(Player.self.getGold()<needGold){
			int more = needGold-Player.self.getGold();
            Alert.show("@alert", Translator.trans("needgoldmovehouse",more.ToString()), new Alert.YesFun(RechargFunction),"@ok","@cancle");
            return;
		}
		WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Clears the cooldown without starting a fight, sending only the gold amount after the
        // leading byte.
        data.writeByte(3);
		data.writeShort(needGold);
        ActionEvent action = new ActionEvent(this, "reducefightTime");
         DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
	}
	/**
     * 挑战购买
     * **/
    public void BuyChallenge()
    {
        // Compares against the fixed price GoldConsumeKit.GOLD_CHALLENGE_BUY; the local count
        // rises only when the reply's boolean is true.
        if (Player.self.getGold() < GoldConsumeKit.GOLD_CHALLENGE_BUY)
        {
            int more = GoldConsumeKit.GOLD_CHALLENGE_BUY - Player.self.getGold();
            Alert.show("@alert", Translator.trans("needgoldmovehouse",more.ToString()), new Alert.YesFun(RechargFunction),"@ok","@cancle");
            return;
        }
        WindowLoadingManager.OpenLoading();
        Player.self.getManorBases().getArenaInfo().updateData();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(3);
        ActionEvent action = new ActionEvent(this,"buychallengenum");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);

        
    }
    /**
     * 领取竞技奖励
     * **/
    public void GetAward(int rank)
    {
        // Sends the given rank after leading byte 6; change() passes ArenaInfo's award ranking
        // index here.
        WindowLoadingManager.OpenLoading();
        Player.self.getManorBases().getArenaInfo().updateData();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(6);
        data.writeInt(rank);
        ActionEvent action = new ActionEvent(this, "getchallengeaward");
         DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
    }
    /**
    * 战斗排名
    * **/
    private void ApplyChallengeBattleMsg(int rank,long pid)
    {

        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Leading byte 4 asks to fight the opponent at this rank and pid; the reply starts the
        // battle scene.
        data.writeByte(4);
        data.writeInt(rank);
		data.writeLong(pid);
        ActionEvent action = new ActionEvent(this,"appleychallbattlemsg");
         DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
    }
    /***
	 * 查看所有挑战花费战绩的次数
	 * **/
	public void UpdateNumLabel()
	{
        // Redraws the award button, then counts the fight records whose state is 0 and shows that
        // count on the new-record badge.
        ArenaInfo araemInfo=Player.self.getManorBases().getArenaInfo();
        ArenaFightInfo[] fightInfos = araemInfo.getArenaFightInfo();
        setGetButton();
		int numNewLogMail = 0;
		for(int i=0;i<fightInfos.Length;i++)
		{
			if(fightInfos[i].getState()==0)
			{
				numNewLogMail++;
			}
		
		}
		labelNewLogMailNum.text=""+numNewLogMail;
	}
   /**
    * 事件处理
    * **/
    public void change(object source,int type)
    {
        // Type 10012 is the cooldown button. With time left, it prices clearing at one gold per
        // started minute: 125 seconds gives 2 + 1 = 3, and 120 gives 2. With no cooldown, it only
        // shows a tip that depends on whether challenges remain.
        if(type==10012){
			if(lastTime>0){
				needGold = lastTime%60==0?lastTime/60:lastTime/60+1;
				Alert.show("@alert",Translator.trans("chllenge_chear_time",needGold.ToString()),new Alert.YesFun(reduceFightTime),"@ok","@cancle");
			}
			else if(changeNum>0){
				Tips.show("@chllenge_attack_time");
			}else{
				Tips.show("@chllenge_error0");
			}
		}
		
		else if (type == 10013)
        {
            // Opens the ranking window set to its arena ranking.
            WindowBattleRank windowBattleRank = WindowManager.openWindow("WindowBattleRank") as WindowBattleRank;
            windowBattleRank.setAthleticRank();
        }
		else if(type == 10014)
		{
			
			// Row buttons carry their Arenaer in button.data. During a cooldown, the opponent is
			// stored and the player is asked to pay to clear it and fight. Otherwise the fight
			// request goes out only if ArenaInfo says challenges remain.
			NGUI_buttonBase button=(NGUI_buttonBase)source;
			Player.self.getManorBases().getArenaInfo().updateData();
			
			if(lastTime>0){
				challengeArenaer = (Arenaer)button.data;
				needGold = lastTime%60==0?lastTime/60:lastTime/60+1;
				
				Alert.show("@alert",Translator.trans("chllenge_chear_time",needGold.ToString()),new Alert.YesFun(ClearFightTimeToFight),"@ok","@cancle");
			}
			else if(Player.self.getManorBases().getArenaInfo().checkChallengeCount(Player.self.getVipLevel())){
				Arenaer arenaer=(Arenaer)button.data;
            	ApplyChallengeBattleMsg(arenaer.getRank(),arenaer.getPid());
			}else{
				Tips.show("@chllenge_error0");
			}
			
            
        
		}
        else if (type == 10015)
        {
            // Claims the award for the rank that ArenaInfo reports as the award ranking index.
            GetAward(Player.self.getManorBases().getArenaInfo().getAwardRankingIndex());
        }
        //战斗记录
		else if (type == 10011)
		{
		    // Switches to the record panel, initializing it before hiding this one.
		    window.athleticsRecord.gameObject.SetActive(true);
            window.athleticsRecord.init();
			gameObject.SetActive(false);
		}
        
	}
    /// <summary>
    /// Yes-callback of the not-enough-gold alerts.
    /// </summary>
    private void RechargFunction()
    {
        WindowManager.openWindow("WindowRecharge");
    }
	/**
	 * 消息返回处理
	 * **/
    public void action(ActionEvent actionEvent)
    {
        // Dispatches replies by the action name given to the ActionEvent. Each branch closes the
        // loading overlay first and passes failures to NetErrorManager.
        string action = actionEvent.action as string;
        if (action.Equals("buychallengenum"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
                // The reply starts with a success boolean; the local buy count rises only on true,
                // and a false reply changes nothing on screen.
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                bool result = data.readBoolean();
                if (result)
                {
                    //更新挑战次数
                    Tips.show("@challenge_buychallenge");

                    Player.self.getManorBases().getArenaInfo().incrBuyFightCount();
                    updateChallengeCount();
                }
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
        //竞技场排名
        else if (action.Equals("applychallengemsg"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Reply layout is a boolean, then (if true) the player's own record and award
                // text, then an unsigned short count. Each entry after that starts with a boolean
                // telling whether a record follows. Slot 0 always holds the player's Arenaer, left
                // unread when the first boolean is false, so a count of 4 gives an array of 5.
                bool result = data.readBoolean();
				Arenaer arenaer = new Arenaer ();
				if (result) {
					arenaer.bytesRead (data);
					arenaer.setAwardString(data.readUTF());
					awardShowLabel.text="    "+arenaer.getAwardString();
				}
				int length = data.readUnsignedShort ();
                arenaers = new Arenaer [length+1];
				arenaers [0] = arenaer;
				for (int i = 0; i < length; i++) {
					arenaers [i + 1] = new Arenaer ();
					// Entries flagged false stay as fresh Arenaer objects rather than null, so
					// LoadContentMsg's null check does not skip them.
					if (data.readBoolean ()) {
						arenaers[i+1].bytesRead (data);
					} 
                }
                LoadContentMsg(parents,arenaers);
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
        //战斗开始
        else if (action.Equals("appleychallbattlemsg"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
                //更新左上次数显示
				Player.self.getManorBases().getArenaInfo().setArenaFightTime(TimeKit.getSecondTime());	
				
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                Player.self.getManorBases().getArenaInfo().incrFightCount();
				Player.self.getManorBases().getArenaInfo().setChallengeEndTime(data.readInt());
				timeEvent = new TimerEvent(this,"timer",1000);
				TimerCenter.timerCenter.addEvent(timeEvent);
				FightScene  fightScene=new FightScene();
				_data=data;
                EffectDestory.setState(1);
                // The battle data is read only after the scene switch completes, in
                // goSceneBattleHandler.
                SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
        //领取竞技排名奖励
        else if (action.Equals("getchallengeaward"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Marks the award as taken before parsing. A true boolean is followed by an award
                // sample id and its data, which is applied to the player and shown as a tip.
                Player.self.getManorBases().getArenaInfo().setGetAward();

                if (data.readBoolean())
                {
                    //记录这次已经领取奖励
                    int samId = data.readUnsignedShort();
                    Award award = Award.factory.newSample(samId) as Award;
                    award.bytesRead(data);
                    award.award(Player.self, 0);
                    Tips.show(award.toString());
                }
                //更新界面信息
                init();
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
		else if (action.Equals("clearFightTimeToFight"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
				// Gold is deducted locally using the needGold value current when the reply
				// arrives; the rest matches the battle-start branch.
				Player.self.decrGold(needGold);
                //更新左上次数显示
				Player.self.getManorBases().getArenaInfo().setArenaFightTime(TimeKit.getSecondTime());	
				
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                Player.self.getManorBases().getArenaInfo().incrFightCount();
				Player.self.getManorBases().getArenaInfo().setChallengeEndTime(data.readInt());
				timeEvent = new TimerEvent(this,"timer",1000);
				TimerCenter.timerCenter.addEvent(timeEvent);
				FightScene  fightScene=new FightScene();
				_data=data;
                EffectDestory.setState(1);
                SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
		else if (action.Equals("reducefightTime"))
        {
            WindowLoadingManager.CloseLoading();
            if (actionEvent.isOK())
            {
				// Gold is deducted on any successful reply. On a true result, the end time is
				// zeroed and a timer is added, whose first tick sees no time left, refreshes the
				// label and removes itself.
				Player.self.decrGold(needGold);
				
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
				bool result = data.readBoolean();
				if(result){
					Player.self.getManorBases().getArenaInfo().setChallengeEndTime(0);
					timeEvent = new TimerEvent(this,"timer",1000);
					TimerCenter.timerCenter.addEvent(timeEvent);
				}
			}
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
    }
    
	public void setGetButton()
	{
        player = Player.self;
		ArenaInfo arenaInfo = player.getManorBases().getArenaInfo();
		
		string ss = Translator.trans("windowplay_get");
		// The button is clickable only while the award is unclaimed and the award ranking index is
		// above 0. Otherwise it is greyed out and its collider disabled, so clicks are ignored.
		if (!arenaInfo.getIsGetAward() && arenaInfo.getAwardRankingIndex() > 0)
		{
			getButtonLabel.color = new Color32((byte)241, (byte)202, (byte)168,(byte)255);
            getButton.GetComponent<BoxCollider>().enabled=true;
            getButtonSprite.spriteName = "icon_button_46";
		}
		else
		{
			getButtonLabel.color = new Color32((byte)125, (byte)125, (byte)125,(byte)255);
			getButton.GetComponent<BoxCollider>().enabled = false;
            getButtonSprite.spriteName = "icon_button_46";

			
		}
	}
	
    

    /// <summary>
    /// Wraps str in colorA or colorB, followed by NGUI's "[-]" tag, which ends that colour.
    /// </summary>
    private string setLabelColor(string str, bool isShow, string colorA, string colorB)
    {
        string strOut = null;
        if (isShow)
        {
            strOut = colorA + str + "[-]";
        }
        else
        {
            strOut = colorB + str + "[-]";
        }
        return strOut;
    }
	/**
	 * 初始化排名填充
	 * **/
	public void LoadContentMsg(Transform helpContent,Arenaer[] arenaers)
	{
		// Clears old rows before building new ones, so repeated replies do not stack rows.
		if (!NGUITools.GetActive(helpContent.gameObject))
			helpContent.gameObject.SetActive(true);
		if (helpContent.GetChildCount() > 0)
		{
			TransformKit.destroyImmediateChilds(helpContent);//删除之前的所有记录
		}
		for (int i=0;i<arenaers.Length;i++) {
			if(arenaers[i]==null){
				continue;
			}
			// The player's own entry, matched by name, fills the fixed challengeContent view
			// instead of a new row.
			if(arenaers[i].getName().Equals(Player.self.getName())){
				challengeContent.SetData(arenaers[i],true,i);
				continue;
			}else{
			  	GameObject content = ResourceManager.instance.creatGameObject("scenes/windows/athletics/ChallengeContent");
				content.transform.parent=helpContent;
		   	 	content.transform.localPosition=new Vector3(0f,0f,0f);
		   	 	content.transform.localScale=new Vector3(1f,1f,1f);
				// Rows are named by rank zero-padded to five digits, so rank 42 becomes "00042"
				// and names compare as text in rank order.
				content.name = arenaers[i].getRank().ToString("D5");
				content.GetComponent<ChallengeContent>().SetData(arenaers[i],false,i);
			}
		}
		// Asks the UIGrid to lay out the new rows again.
		helpContent.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// 跳转战斗界面入口
	/// </summary>
    private void goSceneBattleHandler()
    {
		// Runs after the scene switch: it sets the arena and report flags, hands the stored reply
		// to the battle scene and starts the fight.
		SceneBattle sceneBattle=SceneManager.instance.getScene() as SceneBattle;
		WindowAthletics.isOpenBattleAthletics=true;
		FightScene.isReported=false;
		FightScene.isAthletics=false;
        sceneBattle.setData(_data);
        sceneBattle.fightScene.startFight();
    }
	/// <summary>
	/// The remaining change overloads are empty; only change(source, type) reacts to events.
	/// </summary>
	public void change(object source,int type,int value)
	{
	}
    public void change(object source, int type, int v1, int v2)
    {
    }
    public void change(object source, int type, int v1, int v2, int v3)
    {
    }
    public void change(object source, int type, int v1, long v2, int v3)
    {
    }
    public void change(object source, int type, object value)
    {
    }
    public void change(object source, int type, object v1, object v2)
    {}
    public void change(object source, int type, object v1, object v2, object v3)
    {}
}
