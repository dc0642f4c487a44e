/*
 * Shows the player's own prisoner-camp state and the rows for asking for help. update reads the
 * Stalag from Player.self and getSelfStatus decides free or captive. It fills the status labels
 * and, when captive, lists the mercenaries named by the static mercearySids. The help tabs load
 * from the server once through ApplyHelp, and help or counter-attack requests go through request
 * 1033. action handles each reply, and battle replies are kept in _data until goSceneBattleHandler
 * hands them to the battle scene.
 */
using UnityEngine;

public class PowCampMessage : MonoBehaviour ,IView,ActionListener,ChangeListener {
	public const int CAPTIVE=1;
	public const int FREEDOM=2;
	public UILabel selfStateLabel;
	public UILabel distressLabel;
	public UILabel conquestLabel;
	public UILabel rescueLabel;
	public UILabel enslaveLabel;
	public UILabel curentStatusLabel;
	public Transform helpContentA;
	public Transform helpContentB;
	private const int UNIONHELP=0;
	private const int MERCEARYHELP=1;
	public WindowBase window;
	private int selfStates;
	private int helpStatus;
	public Stalag stalagSelf=new Stalag();
	public GameObject counterButton;
	public GameObject captiveGameObject;
	/// <summary>
	/// Must be filled before a captive status is shown, since showMerceary reads its Length with no
	/// null check.
	/// </summary>
	public static int[] mercearySids;
    public int needMoney;
	public Mercenary mercenary;
	private ByteBuffer _data;
	void Awake()
	{
		this.window.addListener(this);
	}
	public void update()
	{
		stalagSelf=Player.self.getManorBases().getStalag();
		getSelfStatus();
	}
	/// <summary>
	/// The player counts as free when no stalag role exists or its end time is earlier than now. An
	/// end time equal to the current second still counts as captive.
	/// </summary>
	public void getSelfStatus()
	{

		if(stalagSelf.getStalagRole()==null)
		{
			selfStates=FREEDOM;

			
			curentStatusLabel.text=Translator.trans("powcamp_freedom");
			
			counterButton.SetActive(false);
		}
		else
		{

			if(stalagSelf.getStalagRole().getStalagEndTime()<TimeKit.getSecondTime())
			{
				selfStates=FREEDOM;
				counterButton.SetActive(false);
				curentStatusLabel.text=Translator.trans("powcamp_freedom");
			}  
			else
			{
				selfStates=CAPTIVE;
				// A positive enslave sid means the player is held under an enslave event, whose
				// name is coloured by its quality. Otherwise the conquest message is shown.
				if(stalagSelf.getStalagRole().getEnslaveSid()>0)
				{
					EnslaveEvent evenslave=EnslaveEvent.factory.getSample(stalagSelf.getStalagRole().getEnslaveSid()) as EnslaveEvent;

					string NameColor = ColorKit.setLabelColor(evenslave.getName(),evenslave.getQuality());
					curentStatusLabel.text=Translator.trans("powcamp_captive",stalagSelf.getStalagRole().getName(),NameColor );

                
				}
				else
				{
					curentStatusLabel.text=Translator.trans("powcamp_conquestmsg",stalagSelf.getStalagRole().getName());
				}
                counterButton.SetActive(true);
			}
		}
		Log.info("selfStates,stalagSelf.getSeekHelpCount():"+stalagSelf.getSeekHelpCount());
		Log.info("stalagSelf.getConquerCount():"+stalagSelf.getConquerCount());
		Log.info("stalagSelf.getRescueCount()"+stalagSelf.getRescueCount());
		Log.info("stalagSelf.getEnslaveCount()"+stalagSelf.getEnslaveCount());
		SetBaseMsg(selfStates,stalagSelf.getSeekHelpCount(),stalagSelf.getConquerCount(),stalagSelf.getRescueCount(),stalagSelf.getEnslaveCount());
		if(selfStates==FREEDOM)
		{
			captiveGameObject.SetActive(false);
		}else if(selfStates==CAPTIVE){
			captiveGameObject.SetActive(true);
			showMerceary(helpContentB);
		}
	}
	/// <summary>
	/// Clears the container and then adds one PowHelpMessage row per sid in order, using the loop
	/// index for the name and the stripe.
	/// </summary>
	private void showMerceary(Transform helpContent)
	{
		TransformKit.destroyImmediateChilds(helpContent);
		Mercenary[] mproles =new Mercenary[mercearySids.Length];
		for(int i=0;i<mercearySids.Length;i++)
		{
			mproles[i]=Mercenary.factory.getSample(mercearySids[i]) as Mercenary;
		}
		
		for(int i=0;i<mproles.Length;i++)

		{
			GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
			obj.transform.parent=helpContent;
			obj.transform.localPosition=new Vector3(0,0,0);
			obj.transform.localScale=new Vector3(1,1,1);
			obj.name=i.ToString();
			HelpContentMessage hcmsg= obj.GetComponent<HelpContentMessage>();
			hcmsg.setData(HelpContentMessage.HELPCONTENT,mproles[i],i);
		}
		// Makes the UIGrid lay the new children out again on its next update.
		helpContent.GetComponent<UIGrid>().repositionNow=true;
	}
	public void SetCaptive(bool isshow)
	{
		this.counterButton.SetActive(isshow);
		this.captiveGameObject.SetActive(isshow);
	}
	/// <summary>
	/// Sends sub-command byte 9 on request 1033. The reply comes back to action as "selfCounter".
	/// </summary>
	public void CounterButtonDown()//反击击
	{
			WindowLoadingManager.OpenLoading();
			ByteBuffer data = new ByteBuffer();

			data.writeByte(9); 
			ActionEvent ev=new ActionEvent(this,"selfCounter");
        DataAccessHandler.instance.access(TcpManager.connect, 1033, data, ev);

	}
	public void SetBaseMsg(int id,int distress,int conquest,int rescue,int enslave)
	{
		
		this.selfStateLabel.text=id==FREEDOM?Translator.trans("camp_freeflags"):Translator.trans("camp_captive");
		this.distressLabel.text=distress+"";
		this.conquestLabel.text=conquest+"";
		this.rescueLabel.text=rescue+"";
		this.enslaveLabel.text=enslave+"";
	}
	/// <summary>
	/// Only this two-argument overload does anything. 6001 starts a counter-attack, and 6002 comes
	/// from a help row's button, whose data holds the Mercenary.
	/// </summary>
	public void change(object source,int type)
	{

		if(type==6001)
		{
			CounterButtonDown();
		}
		else if(type==6002)
		{
			NGUI_buttonBase button = source as NGUI_buttonBase;
			mercenary=(Mercenary)button.data;
			needMoney=mercenary.getNeedMoney();
            Alert.show("@alert", Translator.trans("WindowResourceList6", needMoney + ""), YesFun, "@ok", "@cancle");
		}
	}
    /// <summary>
    /// Checks the total gold against the cost before asking for help. Otherwise the shortfall is
    /// needMoney minus getGold, for example 50 - 20 = 30, and Recharge is offered.
    /// </summary>
    private void YesFun()
    {
        if (Player.self.getTolGold() >= needMoney)
        {
            pleaseHelp(mercenary.getLevel());
        }
        else
        {
            int goldIns = needMoney - Player.self.getGold();
            Alert.show("@alert", Translator.trans("BuildUpError1_1", goldIns + ""), Recharge, "@ok", "@cancle");
        }
    }

    private void Recharge()
    {
        WindowManager.openWindow("WindowRecharge");
    }
	/// <summary>
	/// Only a change to 0 or to 1 does anything. A repeat or any other value is ignored, and since
	/// helpStatus starts at 0, a first call with 0 has no effect.
	/// </summary>
	public void SetHelpStatus(int hStatus)
	{
		if(helpStatus!=0&&hStatus==0)
		{
			helpStatus=hStatus;
			setActive(helpStatus);
		}else if(helpStatus!=1&&hStatus==1){
			helpStatus=hStatus;
			setActive(helpStatus);
		}
	}

	/// <summary>
	/// Leaves at once if the asked-for tab is already active. Each container asks the server only
	/// while it has no children, so a loaded list is kept until something clears it.
	/// </summary>
	public void setActive(int hstatus)
	{
		switch(hstatus)
		{
		case 0:
			if(NGUITools.GetActive(this.helpContentA.gameObject))
			{
				return;
			}
			helpContentA.gameObject.SetActive(true);
			helpContentB.gameObject.SetActive(false);
			if(helpContentA.GetChildCount()==0)
			{
				ApplyHelp(0);
			}
			break;
		case 1:
			if(NGUITools.GetActive(this.helpContentB.gameObject))
			{
				return;
			}
			helpContentA.gameObject.SetActive(false);
			helpContentB.gameObject.SetActive(true);
			if(helpContentB.GetChildCount()==0)
			{
				ApplyHelp(1);
			}
			break;
		}
	}
	/// <summary>
	/// Status 0 (union tab) sends byte 1 and anything else sends byte 2. The reply is placed by
	/// helpStatus as it stands when the reply arrives.
	/// </summary>
	public void ApplyHelp(int status)
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer data = new ByteBuffer();
		if(status==0)
		{
			data.writeByte(1);
		}else{
			data.writeByte(2);
		}
		ActionEvent ev=new ActionEvent(this,"showhelpMessage");
		DataAccessHandler.instance.access (TcpManager.connect, 1033, data, ev);
	}
	/// <summary>
	/// A free player gets an error tip and no request. Otherwise it sends byte 12 and the level as
	/// a short.
	/// </summary>
	public void pleaseHelp(int level)
	{
		//判断是否解放
		if(selfStates==FREEDOM)
		{
			Tips.show("@message_distress_error");
			return;
		}
		WindowLoadingManager.OpenLoading();
		ByteBuffer data = new ByteBuffer();
		
		data.writeByte(12);
		data.writeShort(level);
		ActionEvent ev=new ActionEvent(this,"pleaseHelpMsg");
		DataAccessHandler.instance.access (TcpManager.connect, 1033, data, ev);
	}
	public void action(ActionEvent actionEvent)
	{
		string act = (string)actionEvent.action;
		if(act=="showhelpMessage")
		{

			if (actionEvent.isOK()) 
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				// The reply holds a short count followed by that many EnemyRole records, read one
				// after another from the same buffer.
				int length=data.readShort();//enemyList长度,已经抓获EnemyRole
				EnemyRole[] enemyroles=new EnemyRole[length];
				for(int i=0;i<length;i++)
				{
					enemyroles[i]=new EnemyRole();
					enemyroles[i].bytesRead(data);
				}
				if(helpStatus==PowCampMessage.UNIONHELP)
				{
		
					LoadContentMsg(helpContentA,enemyroles);
				}else if(helpStatus==PowCampMessage.MERCEARYHELP){
				
					LoadContentMsg(helpContentB,enemyroles);
				}
				return;
			} 
			else 
			{
				
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		else if(act=="pleaseHelpMsg")
		{
			
			if (actionEvent.isOK()) 
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				// Success also lowers the local seek-help count. Either way the rest of the buffer
				// is kept in _data and the battle scene is loaded to play it.
				bool _revengeSuccess=data.readBoolean();
				if(_revengeSuccess)
				{
					Player.self.getManorBases().getStalag().dercSeekHelpCount();
					FightScene scene = new FightScene ();
					this._data = data;
					SceneManager.run ("SceneBattle", this.goSceneBattleHandler);
				} 
				else 
				{
					//跳入战报
					FightScene scene = new FightScene ();
					this._data = data;
					SceneManager.run ("SceneBattle", this.goSceneBattleHandler);
				}
				return;
			} 
			else 
			{
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		else if(act=="selfCounter")
		{
			if (actionEvent.isOK()) 
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				// Both outcomes play the battle from the remaining buffer.
				bool _counterSuccess=data.readBoolean();
				if(_counterSuccess)
				{
					FightScene scene = new FightScene ();
					this._data = data;
					SceneManager.run ("SceneBattle", this.goSceneBattleHandler);
				} 
				else 
				{
                    FightScene scene = new FightScene();
                    this._data = data;
					SceneManager.run ("SceneBattle", this.goSceneBattleHandler);
				}
				return;
			} 
			else 
			{
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
	}
	/// <summary>
	/// Adds rows without clearing what the container holds, and skips null entries. The original
	/// index is kept, so names and stripes follow the array positions.
	/// </summary>
	public void LoadContentMsg( Transform helpContent,EnemyRole[] enemyroles)
	{
		for(int i=0;i<enemyroles.Length;i++)
		{
			if(enemyroles[i]==null)
			{
				continue;
			}


			GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
			obj.transform.parent=helpContent;
			obj.transform.localPosition=new Vector3(0,0,0);
			obj.transform.localScale=new Vector3(1,1,1);
			obj.name=""+i;
			HelpContentMessage hcmsg= obj.GetComponent<HelpContentMessage>();


			
				hcmsg.setData(HelpContentMessage.HELPCONTENT,enemyroles[i],i);

		
			
		}
		helpContent.GetComponent<UIGrid>().repositionNow=true;
	}
	
	/// <summary>
	/// Runs after SceneBattle has loaded. It marks the battle as a camp battle and a replay, and
	/// then starts the fight from the buffer stored before SceneManager.run.
	/// </summary>
	void goSceneBattleHandler()
	{
		SceneBattle ss=SceneManager.instance.getScene() as SceneBattle;
		WindowPowCamp.isPowCampBattle=true;
		FightScene.isReported=true;
		ss.setData (this._data);
        ss.fightScene.startFight ();
	}
    #region ChangeListener implementation
    /// <summary>
    /// The other ChangeListener overloads are empty.
    /// </summary>
    public void change(object source, int type, int value)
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
    {
      

    }

    public void change(object source, int type, object v1, object v2, object v3)
    {
       
    }


    #endregion
}
