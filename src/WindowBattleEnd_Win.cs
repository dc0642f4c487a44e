/*
 * Shows the result of a battle: a win or loss label, a star rating and a grid of reward cells,
 * with the background stretched to fit the cells. Setting award rebuilds the grid. The close
 * button goes back to the previous scene and reopens athletics, the dragon trial or the mission
 * subtask window depending on static flags, and the next-mission button starts the following
 * mission after the scene loads. Sharing first fetches a share code through command 1030 when the
 * player has none, then shares through the Android SDK.
 */
using System.Collections;
using UnityEngine;

//大地图战斗胜利窗口

public class WindowBattleEnd_Win :NGUI_windowBase , ActionListener
{
	public const  int CELL_HEIGHT = 100;
	public const  int BACKGROUND1_HEIGHT = 560;
	public const  int BACKGROUND2_HEIGHT = 346;
	public const  int BUTTON_Y = -187;

	public WindowBattleWindStars _stars;
 
	public UILabel renownExp;
	
	private Award _award;
	private int _star;
    public GameObject awardContainer;
	public GameObject backGround1;

	public GameObject backGround2;
	
	public GameObject attackButton;
	public GameObject guideCloseTarget;
	public UILabel endLabel;
	private string messagetype;
	public WindowBattleEnd_Win()
	{
	}
	
	public override void init(){
		base.init();
		SceneManager.instance.getScene().addListener(this);
		// The attack button is hidden outside athletics and dragon trial battles when the current
		// mission already equals the next mission.
		if(!WindowAthletics.isOpenBattleAthletics && !WindowDragonTrial.isOpenBattle
            && (MissionManager.getRecord().curMission==MissionManager.getRecord().NextMission))
        {
			attackButton.gameObject.SetActive(false);
		}
	}
	
	public void setEnd(bool isWin)
	{
		if(isWin)
			endLabel.text = "@challenge_battlewin";
		else
			endLabel.text = "@challenge_battlefail";
	}

	
	/// <summary>
	/// Setting the award redraws the window at once; a null award leaves the grid as it is.
	/// </summary>
	public Award award {
		get {
			return _award;
		}
		set {
			_award = value;
			update();
		}
	}
	
	public override void update(){
		if(_award == null) return;
		// DestroyImmediate removes old cells now rather than at frame end, so they never sit
		// beside the new ones; the loop runs backward because each removal shifts the child
		// indexes.
		for(int i = awardContainer.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(awardContainer.transform.GetChild(i).gameObject);
		}
		
		int count = 0;
		int renownExp = award.getRenownExp();
		int money = award.getMoney();
		int exp = award.getExp();
		int food = award.getFood();
		int iron = award.getIron();
		int ginger = award.getGinger();
		int leather = award.getLeather();
		int wood = award.getWood();
		
		// Cells are added in a fixed order, exp, renown, money, food, iron, vigor, leather, wood,
		// then props and effects, and only for amounts above zero.
		if(exp>0)
		{
			count += 1; addGrid("icon_exp", exp);
		}
		if(renownExp>0)
		{
			count += 1; addGrid("icon_renown",renownExp);
		}
		if(money>0)
		{
			count += 1; addGrid("icon_money",money);
		}
		if(food>0)
		{
			count += 1; addGrid("icon_food",food);
		}
		if(iron>0)
		{
			count += 1; addGrid("icon_iron",iron);
		}
		if(ginger>0)
		{
			count += 1; addGrid("icon_vigor",ginger);
		}
		if(leather>0)
		{
			count += 1; addGrid("icon_leather",leather);
		}
		if(wood>0)
		{
			count += 1; addGrid("icon_wood",wood);
		}
		
		
		Prop[] props = award.getProps();
		if(props != null)
		{
			for(int i=0; i<props.Length; i++)
			{
				// Null slots in the prop array are skipped and not counted.
				if(props[i] != null)
				{
					count += 1;
					
					addGrid(props[i],props[i].getNums());
				}
			}
		}
		ChangeAttributeEffect[] normalEffects= award.getNormalEffects();
		if(normalEffects != null)
		{
			for(int i=0; i<normalEffects.Length; i++)
			{
                
				// Each effect takes one cell with amount 1, its style used as the sprite name.
				count += 1; addGrid(normalEffects[i].getStyle(),1);
			}
		}
		
		
		// Cells sit three to a row and the first row fits the base height; 7 cells give
		// ceil(7/3)-1 = 2 extra rows, so the height becomes 560+200 = 760, while 0 cells give -1,
		// clamped to 0.
		float hight  = Mathf.Ceil(count/3f)-1;
		hight = hight>0?hight:0;
		backGround1.transform.localScale = new Vector3(backGround1.transform.localScale.x,
																 BACKGROUND1_HEIGHT+(int)hight*CELL_HEIGHT,
																 backGround1.transform.localScale.z);

	}
	
	public void setStar(int star)
	{
		_star = star;
		_stars.star = _star;
	}
	
	public override void change(object source, int type)
	{
		if(type == (int)PlayEnum.NEXT_MISSION)
		{
			SceneMission.isOpenArmy = true;
			// The previous scene is loaded first and nextMissionHandler1 starts the following
			// mission once it is running.
			SceneManager.speedRun(SceneManager.instance.previousSceneName,nextMissionHandler1);
		}
		else if (type == (int)PlayEnum.CLOSE)
		{
            if(WindowAthletics.isOpenBattleAthletics)
            {
                prevScene();
            }else if(WindowDragonTrial.isOpenBattle)
            {
                if(Player.self.getManorBases().getUnion()!=null)
                {
                    Player.self.getManorBases().getUnion().getLongTrials().openLongMonster(WindowDragonTrial.SID);
                }
                
                prevScene1();
            }
            else
            {
			    // Other battles go back to the previous scene and open the subtask window through
			    // nextMissionHandler2.
			    SceneMission.waitTime=0.3f;
			    SceneManager.speedRun(SceneManager.instance.previousSceneName,nextMissionHandler2);
            }
		}else if (type == (int)PlayEnum.SHARE_FRIEND){
	
			// Stored in a field so the share can go on with the same type after the share code
			// reply.
			messagetype="weixin";
			// A share code of zero means none is known yet, so one is requested first.
			if(Player.self.getShareCode() !=0){
				shareMessage(messagetype);
			}else{
				ShareInvit();
			}
		}


	}

    private void prevScene1()
    {
        SceneManager.prevScene();
        // The flag is set on the GameRoot found by the gameroot tag after the switch; with no such
        // object nothing is set.
        if (GameObject.FindWithTag("gameroot") != null)
        {
            GameRoot gr = GameObject.FindWithTag("gameroot").GetComponent<GameRoot>();
            gr.isOpenDragonTrial = true;
        }

    }

    private void prevScene()
    {
        SceneManager.prevScene();
        if (GameObject.FindWithTag("gameroot") != null)
        {
            GameRoot gr = GameObject.FindWithTag("gameroot").GetComponent<GameRoot>();
            gr.isOpenAthletics = true;
        }
    }
	
	IEnumerator closeWindow(float time)
	{
		yield return new WaitForSeconds(time);
		
		WindowManager.closeWindow(this.name, true);
		
	}
	
	void shareMessage(string msgtype)
	{
        string message = Translator.trans("sharelanguage",Player.self.getShareCode().ToString(),CacheServerManager.getServerName());
		AndroidSDKManager.current.share(msgtype,message, AndroidSDKManager.SHARE_ADDRESS);
	}
	
	
	void ShareInvit()
	{
		WindowLoadingManager.OpenLoading ();
		ByteBuffer data = new ByteBuffer();
		data.writeByte ((int)1);
		ActionEvent actionEvent = new ActionEvent(this, "getsharenumber");
		DataAccessHandler.instance.access(TcpManager.connect, 1030, data, actionEvent);	
	}
	
	
	/// <summary>
	/// Builds one reward cell from the shared cell prefab, with the amount formatted by
	/// StringKit.intToThousand.
	/// </summary>
	private void addGrid(string spriteName, int amount)
	{ Log.debug("1:"+spriteName+","+amount);
		GameObject child = ResourceManager.instance.creatGameObject("scenes/SceneMission/GridAward");
		child.GetComponent<GridAward>().icon.spriteName = spriteName;
		child.GetComponent<GridAward>().amount.text = StringKit.intToThousand(amount);
		child.transform.parent = awardContainer.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Same as the sprite overload, but the icon shows the prop itself through its IconGrid.
	/// </summary>
	private void addGrid(Prop prop, int amount)
	{ Log.debug("2:"+prop.getName()+","+amount);
		GameObject child = ResourceManager.instance.creatGameObject("scenes/SceneMission/GridAward");
		child.GetComponent<GridAward>().icon.GetComponent<IconGrid>().prop = prop;
		child.GetComponent<GridAward>().amount.text = StringKit.intToThousand(amount);
		child.transform.parent = awardContainer.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
	}
	
	private void nextMissionHandler1()
	{
		MissionManager.startNextMission();
	}
	private void nextMissionHandler2()
	{
		WindowSubTask windowSubTask = WindowManager.openWindow("WindowSubTask", WindowManager.getWindow("WindowUI")) as WindowSubTask;
		windowSubTask.setMission(MissionManager.getRecord().curChapterMission, MissionManager.getRecord().curMissions);
        NGUIPosition.ContinueGuide(new int[]{16});
	}
	
	
	public void action (ActionEvent actionEvent)
	{
		string type = (string)actionEvent.action;
		if(type ==  "getsharenumber")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data =  (ByteBuffer)actionEvent.parameter;		
				// The fetched code is kept on the player so later shares skip the request.
				long sharecode = data.readLong();
				Player.self.setShareCode(sharecode);
				shareMessage(messagetype);
			}
			else {

				WindowLoadingManager.CloseLoading();
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error ("saveSystemSetting error" + e.Message, e);
				Alert.show("@alert",e.Message);
			}
		}
	}

}
