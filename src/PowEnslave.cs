/*
 * Runs the enslave screen: it lists the player's captives in four slots, lists the enslave events
 * a captive can be sent on, and counts down to the next free event refresh. update rebuilds both
 * lists from Player.self's Stalag and restarts the countdown, and it runs on Awake and after each
 * successful dispatch or release. Clicks come in through change, which sends request 1033 with a
 * leading sub-command byte. Each reply comes back through action under its action string and
 * updates the Stalag before the screen is rebuilt. TimerCenter calls onTimer on the timer event,
 * and when the refresh time passes it asks for a free refresh on its own.
 */
using UnityEngine;


public class PowEnslave : MonoBehaviour ,IView,ActionListener,ChangeListener,TimerListener{
	/// <summary>
	/// Gold cost of a paid refresh. The confirm text in change shows the same value as the literal
	/// "10".
	/// </summary>
	public const int GOLDREFERSH=10;
	public NGUI_buttonBase goldrefButton;
	public UILabel goldrefreshLabel;
	public Transform captiveContent;
	public Transform enslaveContent;
    /// <summary>
    /// Records which refresh was asked for last: 14 is paid and 15 is the timed free one. Only a
    /// reply after 14 takes gold off locally.
    /// </summary>
    public int goldType=-1;
	private bool isrefereshTime=false;
	private TimerEvent timerEvent;
	private int endGoldTime;
	private EnemyRole selectEnemyRole;
	private EnslaveEvent selectEnslaveEvent;
	public WindowBase window;
    private bool isidle=true;
	void Awake()
	{
        update();
	}
	public void update()
	{
		ApplyCaptiveList();
		getEnslaveEvent(enslaveContent);
		this.setRefershTime();
	}

	 /// <summary>
	 /// Calls OnEnable first so the timer event exists and is registered. The countdown only runs
	 /// while the stored refresh time is still in the future.
	 /// </summary>
	 void setRefershTime()
	{
        OnEnable();
		if(Player.self!=null)
		{
			int goldtime=Player.self.getManorBases().getStalag().getEnslaveEvenRefreshTime();
			Log.info("goldEndTime:"+goldtime);
			Log.info("Timekit.getSecondTime:"+TimeKit.getSecondTime());
			if(goldtime >TimeKit.getSecondTime())
			{
				this.isrefereshTime=true;
				endGoldTime=goldtime;
			}
			else{
				this.isrefereshTime=false;
			}
		}
	}
  
	/// <summary>
	/// The byte sent is the refresh kind itself, 14 or 15, and the reply arrives as
	/// "goldrefreshdown".
	/// </summary>
	void GoldButtonDown(int goldType)
	{
			WindowLoadingManager.OpenLoading();
			ByteBuffer data = new ByteBuffer();

			data.writeByte(goldType); 
			ActionEvent ev=new ActionEvent(this,"goldrefreshdown");
		DataAccessHandler.instance.access(TcpManager.connect, 1033, data, ev);
		
	}
	/// <summary>
	/// Sends byte 13, then the captive id as a long and the event sid as a short. A missing captive
	/// shows a tip and sends nothing.
	/// </summary>
	void DispatchEventButton(EnemyRole enemyRole,EnslaveEvent enslaveEvent)
	{
		if(enemyRole==null)
		{
			Tips.show("@enslave_dispatcherror");
			return;
		}
			WindowLoadingManager.OpenLoading();
			ByteBuffer data = new ByteBuffer();

			data.writeByte(13); 
			data.writeLong(enemyRole.getId());
			data.writeShort(enslaveEvent.getSid());
			ActionEvent ev=new ActionEvent(this,"dispatchEvent");
		DataAccessHandler.instance.access(TcpManager.connect, 1033, data, ev);

	}
	/// <summary>
	/// Pads the list up to four slots with blank rows. With one captive, blanks take indexes 1, 2
	/// and 3, and with four or more none are added.
	/// </summary>
	void ApplyCaptiveList()
	{
		if(Player.self!=null)

		{
			EnemyRole[] enemyroles=Player.self.getManorBases().getStalag().getEnemyRoles();
			LoadContentMsg(captiveContent,enemyroles);
			for(int i=enemyroles.Length;i<4;i++)
			{
				GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/CaptiveBlack");
				obj.transform.parent=captiveContent;
				obj.transform.localPosition=new Vector3(0,0,0);
				obj.transform.localScale=new Vector3(1,1,1);
				obj.name=""+i;
				CaptiveContent cc=obj.GetComponent<CaptiveContent>();
				cc.setDataBlack(i,i);

			}


		}
	}
	/// <summary>
	/// Rebuilds the event rows from the sids kept in the Stalag. Sids the factory does not know are
	/// skipped, but their index is still used for the next row names.
	/// </summary>
	void getEnslaveEvent(Transform helpContent)
	{
		if(helpContent.GetChildCount()>0)
			TransformKit.destroyImmediateChilds(helpContent);
		if(Player.self!=null)
		{
			int[] enslaveEvent=Player.self.getManorBases().getStalag().getEnslaveEventSids();
			EnslaveEvent[] enslaveEventE=new EnslaveEvent[enslaveEvent.Length];
			for(int i=0;i<enslaveEventE.Length;i++)
			{
				enslaveEventE[i]= EnslaveEvent.factory.getSample(enslaveEvent[i]) as EnslaveEvent;
			}
			for(int i=0;i<enslaveEventE.Length;i++)
			{
				if(enslaveEventE[i]==null)
				{
					continue;
				}
				GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/EnslaveEventContent");
				obj.transform.parent=helpContent;
				obj.transform.localPosition=new Vector3(0,0,0);
				obj.transform.localScale=new Vector3(1,1,1);
				obj.name=""+i;
				EnslaveEventContent ec=obj.GetComponent<EnslaveEventContent>();
				ec.SetData(enslaveEventE[i],i);
			}
		}
		helpContent.GetComponent<UIGrid>().repositionNow=true;
	}
	/// <summary>
	/// Works like getEnslaveEvent, but for sids just received from the server, and first makes sure
	/// the container is active.
	/// </summary>
	void refereshEnslaveEvent(Transform helpContent,int[] sids)
	{
		if(!NGUITools.GetActive(helpContent.gameObject))
			helpContent.gameObject.SetActive(true);
		if(helpContent.GetChildCount()>0)
			TransformKit.destroyImmediateChilds(helpContent);

			EnslaveEvent[] enslaveEventE=new EnslaveEvent[sids.Length];
			for(int i=0;i<enslaveEventE.Length;i++)
			{
                enslaveEventE[i] = EnslaveEvent.factory.getSample(sids[i]) as EnslaveEvent;
			}

			for(int i=0;i<enslaveEventE.Length;i++)
			{
                if (enslaveEventE[i] == null)
                {
					continue;
				}
				GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/EnslaveEventContent");
				obj.transform.parent=helpContent;
				obj.transform.localPosition=new Vector3(0,0,0);
				obj.transform.localScale=new Vector3(1,1,1);
				obj.name=""+i;
				EnslaveEventContent ec=obj.GetComponent<EnslaveEventContent>();
				ec.SetData(enslaveEventE[i],i);
			}
		helpContent.GetComponent<UIGrid>().repositionNow=true;
	}
    #region ChangeListener implementation
	public void change (object source, int type)
	{
		if (type == 6019) 
		{
			// Asks to confirm spending 10 gold on a refresh, and YesFun does the check.
			Alert.show("@alert",Translator.trans("WindowResourceList6","10"),YesFun,"@ok","@cancle");
		} 
		else if (type == 6007) 
		{
			NGUI_buttonBase button=(NGUI_buttonBase) source;
			EnslaveEvent enslaveEvent=(EnslaveEvent)button.data;
			selectEnslaveEvent=enslaveEvent;
			// Picks the captive before the dispatch. If no slot is checked, the first filled slot
			// gets checked.
			getSelectEnemyRole();
			// When the guide is running on the camp, this moves it a step on, before the idle
			// check below runs.
			if(GameObject.FindWithTag("uiCamera")!=null)
			{
				RunFunctionGuide runFunctionGuide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
				if(runFunctionGuide.IsPowCamp)
				{
					runFunctionGuide.IsNext=true;
				}
			}
            // isidle is copied from the selected captive's slot. A busy captive gets a tip and no
            // request.
            if (!isidle)
            {
                Tips.show("@enslave_disaptch_fail1");
                return;
            }
			DispatchEventButton(selectEnemyRole,enslaveEvent);
		}
		else if(type ==6020)
		{
			// Because getSelectEnemyRole selects the first filled slot when none is checked, this
			// tip only shows when no slot has a captive.
			getSelectEnemyRole();
			if(selectEnemyRole==null)
			{
				Tips.show("@enslave_releasecaptive");
				return;
			}
			Alert.show("@alert","@enslave_sure_release",sureReleaseCaptive,"@ok","@cancle");
		}

	}
	/// <summary>
	/// A captive whose enslave time has not ended gets a second warning before release. Otherwise
	/// it is released at once.
	/// </summary>
	public void sureReleaseCaptive()
	{
		if(selectEnemyRole.getEnslaveEndTime()>TimeKit.getSecondTime()){
			Alert.show("@alert","@enslave_sure_release1",releaseCaptive,"@ok","@cancle");
		}else{
			releaseCaptive();
		}
	}
	/// <summary>
	/// Sends byte 17 and the captive id as a long, and the reply arrives as "releasecaptive".
	/// </summary>
	public void releaseCaptive()
	{
		ByteBuffer data = new ByteBuffer();
		data.writeByte(17);
		data.writeLong(selectEnemyRole.getId());
		ActionEvent ev=new ActionEvent(this,"releasecaptive");
		DataAccessHandler.instance.access(TcpManager.connect, 1033, data, ev);

	}
    /// <summary>
    /// Sets goldType to 14 before the request so the reply takes the 10 gold off. If total gold is
    /// short, the shortfall shown is 10 minus getGold.
    /// </summary>
    private void YesFun()
    {
        if (Player.self.getTolGold() >= GOLDREFERSH)
        {
            this.goldType = 14;
            GoldButtonDown(14);
        }
        else
        {
            int goldIns = GOLDREFERSH - Player.self.getGold();
            Alert.show("@alert", Translator.trans("BuildUpError1_1", goldIns + ""), Recharge, "@ok", "@cancle");
        }
    }

    private void Recharge()
    {
        WindowManager.openWindow("WindowRecharge");
    }
	/// <summary>
	/// The first pass does not stop at a match, so when several slots are checked the last one
	/// wins. The fallback pass checks and selects the first slot that holds a captive.
	/// </summary>
	void getSelectEnemyRole(){
		
		selectEnemyRole=null;
		for(int i=0;i< captiveContent.GetChildCount();i++)
		{
			CaptiveContent captiveContent2= captiveContent.GetChild(i).GetComponent<CaptiveContent>();
			if(captiveContent2.checkbox.isChecked&&captiveContent2.getEnemyRole()!=null){
				selectEnemyRole=captiveContent2.getEnemyRole();
                isidle = captiveContent2.isidle;
			}
		}
		

			if(selectEnemyRole==null)
			{
				for(int i=0;i< captiveContent.GetChildCount();i++)
				{
					CaptiveContent captiveContent2= captiveContent.GetChild(i).GetComponent<CaptiveContent>();
					if(captiveContent2.getEnemyRole()!=null)
					{
						captiveContent2.checkbox.isChecked=true;
						selectEnemyRole=captiveContent2.getEnemyRole();
                        isidle = captiveContent2.isidle;
						return;
					}
				}
			}
	}
	public void action(ActionEvent actionEvent)
	{
		string act = (string)actionEvent.action;
		if(act=="goldrefreshdown")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				// Fields must be read in this order: a short count, then that many short sids,
				// then the int end time of the next free refresh.
				int size=data.readShort();
				int[] enslaveEvents=new int[size];
				for(int i=0;i<size;i++)
				{
					enslaveEvents[i]=data.readShort();
				}
				Player.self.getManorBases().getStalag().setEnslaveEventSids(enslaveEvents);
				refereshEnslaveEvent(enslaveContent,enslaveEvents);
				//返回金币刷新时间
				int endRefreshTime=data.readInt();
				Player.self.getManorBases().getStalag().setEnslaveEvenRefreshTime(endRefreshTime);
				// Restarts the countdown from the new end time. The gold cost is only taken off
				// when the request was the paid kind.
				this.setRefershTime();
                if (goldType == 14)
                {
					Player.self.decrGold(GOLDREFERSH);
				}


			}
			else
			{
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		else if(act=="dispatchEvent")

		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				bool result=data.readBoolean();
				//如果派遣成功,就计算dercenslave次数
				if(result)
				{	
					Tips.show("@enslave_dispatch_success");
					Player.self.getManorBases().getStalag().dercEnslaveCount();
                    Player.self.getManorBases().getStalag().setEnemyRoleEndTime(selectEnslaveEvent.getTime(), selectEnemyRole.getId());
                    Player.self.getManorBases().getStalag().setEnslaveEventSidIndex(selectEnslaveEvent.getSid());
                    update();
				}else{
					WindowLoadingManager.CloseLoading();
					Tips.show("@enslave_disaptch_fail");
				}
			}
			else
			{
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		else if(act=="releasecaptive")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer data=(ByteBuffer) actionEvent.parameter;
				bool result=data.readBoolean();
				//修改俘虏状态
				if(result)
				{
					Tips.show("@enslave_release_success");
					Player.self.getManorBases().getStalag().setEnemyRoleNull(selectEnemyRole.getId());
					update();
				}
				
				
			}
			else
			{
				DataAccessException e =actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + e.Message, e);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
	}

	#region TimerListener implementation

 /// <summary>
 /// Remaining seconds are the end time minus now, so an end of 1000 at 990 shows 10. At zero or
 /// below it asks for the free refresh (type 15) once, stops the countdown and removes the timer
 /// event.
 /// </summary>
 public void TimeRefreash()
	{
		if(this.isrefereshTime)
		{
			
			int endTime=endGoldTime-TimeKit.getSecondTime();
			if(goldrefreshLabel!=null)
			{
				goldrefreshLabel.text=DateKit.toString(endTime);
			}
			if(endTime<=0)
			{
				goldType=15;
				GoldButtonDown(15);
				this.isrefereshTime=false;
                TimerCenter.timerCenter.removeEvent(this.timerEvent);
			}
		}

	}

    /// <summary>
    /// The timer event is created only once and then reused, so removeEvent and addEvent always act
    /// on the same object.
    /// </summary>
    void OnEnable()
	{
        if (this.timerEvent == null)
        {
            this.timerEvent = new TimerEvent(this, "enslaveEventreferesh", 1000L);
        }
        TimerCenter.timerCenter.addEvent(this.timerEvent);
	}
    public void onTimer(TimerEvent timerEvent)
    {
        this.TimeRefreash();
    }
	void OnDisable()
	{
        TimerCenter.timerCenter.removeEvent(this.timerEvent);
	}
	#endregion
	/// <summary>
	/// Clears the container and builds one row per entry. Null entries become blank slots set up
	/// with 0 and their index, and filled ones become CaptiveContent rows.
	/// </summary>
	public void LoadContentMsg( Transform helpContent,EnemyRole[] enemyroles)
	{
		if(!NGUITools.GetActive(helpContent.gameObject))
			helpContent.gameObject.SetActive(true);
		
		if(helpContent.GetChildCount()>0)
			TransformKit.destroyImmediateChilds(helpContent);

		
		for(int i=0;i<enemyroles.Length;i++)
		{
			if(enemyroles[i]==null)
			{
				GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/CaptiveBlack");
				obj.transform.parent=helpContent;
				obj.transform.localPosition=new Vector3(0,0,0);
				obj.transform.localScale=new Vector3(1,1,1);
				obj.name=""+i;
				CaptiveContent cc=obj.GetComponent<CaptiveContent>();
				cc.setDataBlack(0,i);
			}else{
			
				
				GameObject obj=ResourceManager.instance.creatGameObject("scenes/windows/powcamp/CaptiveContent");
				obj.transform.parent=helpContent;
				obj.transform.localPosition=new Vector3(0,0,0);
				obj.transform.localScale=new Vector3(1,1,1);
				obj.name=""+i;
				CaptiveContent cc=obj.GetComponent<CaptiveContent>();
				cc.SetData(enemyroles[i],i);
			}
			

		}
		helpContent.GetComponent<UIGrid>().repositionNow=true;
	}

    /// <summary>
    /// These overloads are empty, so only change(source, type) reacts to events.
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
