/*
 * Runs a simpler arena ranking panel with no cooldown, sharing request code 1041 and the
 * Player.self ArenaInfo with the challenge panel. init() caches ArenaInfo, shows the remaining
 * challenges and toggles the buy button. change() turns buy, ranking, fight and award clicks into
 * server requests, and action() applies the replies to ArenaInfo, then either refreshes the panel
 * or starts the battle scene. init() must run before an award click, since that branch reads the
 * cached arenaInfo field.
 */
using System;
using UnityEngine;
using LitJson;

/**
* 竞技场排名界面
* */
public class AthleticsDes : MonoBehaviour ,ActionListener,ChangeListener
	{
	public WindowAthletics window;
	public Transform parents;
	public UILabel challengeNumsLabel;
	

	
	private Player player;
	private Arenaer arenaer;
	
	
	private int challengeNums;
	
    
	
	public NGUI_buttonBase buyButton;
	public NGUI_buttonBase heroButton;
	
	private Arenaer[]  arenaers;
	
	
	private ByteBuffer _data;
	
	
	
	/// <summary>
	/// Cached by init() and updateChallengeCount(); null until init() has run.
	/// </summary>
	private ArenaInfo arenaInfo;
	
		
	public void init()
	{
		player = Player.self;
		arenaInfo = player.getManorBases().getArenaInfo();
		arenaInfo.updateData();
		
		// The count is shown exactly as returned, with no clamping of negatives.
		challengeNumsLabel.text = arenaInfo.getFightCount(Player.self.getVipLevel())+""; 
		
		
		// The buy button is hidden while challenges remain and shown once ArenaInfo says none are
		// left.
		if (arenaInfo.checkChallengeCount(Player.self.getVipLevel()))
		{
			buyButton.gameObject.SetActive(false);
		}
		else
		{
			buyButton.gameObject.SetActive(true);
		}
	}
    //竞技场界面自动同步挑战次数
    private void updateChallengeCount()
    {
        // Repeats init's refresh after a successful purchase, toggling the buy button before
        // redrawing the label.
        player = Player.self;
        arenaInfo = player.getManorBases().getArenaInfo();
        arenaInfo.updateData();
		if (arenaInfo.checkChallengeCount(Player.self.getVipLevel()))
		{
			buyButton.gameObject.SetActive(false);
		}
		else
		{
			buyButton.gameObject.SetActive(true);
		}
		challengeNumsLabel.text = arenaInfo.getFightCount(Player.self.getVipLevel()) + ""; 
    }
	/**
     * 挑战购买
     * **/
    public void BuyChallenge()
    {
        // Sends the purchase with no local gold check; the server's boolean decides whether the
        // count rises.
        WindowLoadingManager.OpenLoading();
        Player.self.getManorBases().getArenaInfo().updateData();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(3);
        ActionEvent action = new ActionEvent(this,"buychallengenum");
		DataAccessHandler.instance.access(TcpManager.connect,1041,data,action);
    }
    /**
     * 领取竞技奖励
     * **/
    public void GetAward(int rank)
    {
        WindowLoadingManager.OpenLoading();
        Player.self.getManorBases().getArenaInfo().updateData();
        ByteBuffer data = new ByteBuffer();
        // Leading byte 6 followed by the rank to claim; change() passes the arena ranking here.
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
        // Leading byte 4 with the opponent's rank and pid; the reply starts the battle.
        data.writeByte(4);
        data.writeInt(rank);
		data.writeLong(pid);
        ActionEvent action = new ActionEvent(this,"appleychallbattlemsg");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
    }
	
   /**
    * 事件处理
    * **/
    public void change(object source,int type)
    {
    
         // Type 10012 buys at once, with no confirmation or cooldown price.
         if (type == 10012)
        {
            BuyChallenge();
        }
		else if (type == 10013)
        {
            WindowBattleRank windowBattleRank = WindowManager.openWindow("WindowBattleRank") as WindowBattleRank;
            windowBattleRank.setAthleticRank();
        }
		else if(type == 10014)
		{
			
			// The clicked row's Arenaer comes from button.data; the fight request goes out only if
			// the freshly updated ArenaInfo says challenges remain.
			NGUI_buttonBase button=(NGUI_buttonBase)source;
			Arenaer arenaer=(Arenaer)button.data;
			Player.self.getManorBases().getArenaInfo().updateData();
			if(Player.self.getManorBases().getArenaInfo().checkChallengeCount(Player.self.getVipLevel()))
			{
				ApplyChallengeBattleMsg(arenaer.getRank(),arenaer.getPid());
			}else{
				Tips.show("@chllenge_error0");
			}
            
        
		}
        else if (type == 10015)
        {
            // Uses the cached arenaInfo's current ranking, not the award ranking index that
            // AthleticsChallenge passes.
            GetAward(arenaInfo.getArenaRanking());
        }
	}

	/**
	 * 消息返回处理
	 * **/
    public void action(ActionEvent actionEvent)
    {
        // Dispatches replies by action name; failures go to NetErrorManager.
        string action = actionEvent.action as string;
		if (action.Equals("buychallengenum"))
        {
            if (actionEvent.isOK())
            {
				WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Only a true result raises the local buy count and refreshes the label and buy
                // button.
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
        //战斗开始
        else if (action.Equals("appleychallbattlemsg"))
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                //更新左上次数显示
				Player.self.getManorBases().getArenaInfo().setArenaFightTime(TimeKit.getSecondTime());
                // No cooldown end time is read here, so the whole reply buffer goes to the battle
                // scene.
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                Player.self.getManorBases().getArenaInfo().incrFightCount();
                FightScene fightScene = new FightScene();
                _data = data;
                EffectDestory.setState(1);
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
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Marks the award as taken, applies any award that follows a true boolean, then
                // init() redraws the count and buy button.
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
    }

	
	
	
	
	
    
	/**
	 * 初始化排名填充
	 * **/
	public void LoadContentMsg(Transform helpContent,Arenaer[] arenaers)
	{
		if (!NGUITools.GetActive(helpContent.gameObject))
			helpContent.gameObject.SetActive(true);
		if (helpContent.GetChildCount() > 0)
		{
			// Rows are rebuilt from scratch on every call.
			TransformKit.destroyImmediateChilds(helpContent);//删除之前的所有记录
		}
		for (int i=0;i<arenaers.Length;i++) {
			if(arenaers[i]==null){
				continue;
			}
			
				
			// Every non-null entry, including the player's own, gets a row from this prefab.
			GameObject content = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/ChallengeContent");
			content.transform.parent=helpContent;
			content.transform.localPosition=new Vector3(0f,0f,0f);
			content.transform.localScale=new Vector3(1f,1f,1f);
			
			if(arenaers[i].getName().Equals(Player.self.getName()))
			{
				// The player's row is named "00000" while ranks use five-digit padding (rank 7
				// gives "00007"), so as text the player's row comes before every rank from 1 up.
				content.name = "00000";
				content.GetComponent<ChallengeContent>().SetData(arenaers[i],true,i);
			}
			else
			{
				content.name = arenaers[i].getRank().ToString("D5");
				content.GetComponent<ChallengeContent>().SetData(arenaers[i],false,i);
			}
		}
		helpContent.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// 跳转战斗界面入口
	/// </summary>
    private void goSceneBattleHandler()
    {
		// Runs after the scene switch; it sets the arena flags and starts the fight with the
		// stored reply.
		SceneBattle sceneBattle=SceneManager.instance.getScene() as SceneBattle;
		WindowAthletics.isOpenBattleAthletics=true;
		FightScene.isReported=false;
		FightScene.isAthletics=false;
        sceneBattle.setData(_data);
        sceneBattle.fightScene.startFight();
    }
	/// <summary>
	/// The other change overloads do nothing; only change(source, type) handles clicks.
	/// </summary>
	public void change(object source,int type,int value)
	{
	}
    public void change(object source, int type, int v1, int v2){}
    public void change(object source, int type, int v1, int v2, int v3){}
    public void change(object source, int type, int v1, long v2, int v3){}
    public void change(object source, int type, object value){}
    public void change(object source, int type, object v1, object v2){}
    public void change(object source, int type, object v1, object v2, object v3){}
}
