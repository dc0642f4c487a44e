/*
 * Lists the player's union and each of its attribute effects as rows in a grid, and watches for an
 * ongoing upgrade to finish. setUnion reads the union cached on the player's manor, starts a
 * one-second timer and builds the rows. update asks the server for fresh union data instead.
 * action stores the reply on the player and hands it to the parent window; while the center group
 * is shown, it also restarts the timer and rebuilds. Each timer tick polls every row and starts
 * that refetch once any row reports it is over, and change swaps the parent window's groups to
 * open upgrade or effect detail panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowUnionScience : MonoBehaviour,IView,ActionListener,ChangeListener,TimerListener
{

	/// <summary>
	/// Union the rows are built from; set from the player's manor in setUnion, or replaced by a
	/// fresh server copy in action.
	/// </summary>
	private Union union;
	public WindowUnionScience fawin;
	public UIGrid	tableContent;

	/// <summary>
	/// Rows created by the last ContentCreate, header row first; onTimer polls each of them.
	/// </summary>
	[HideInInspector] public List<UnionScience_Box> list;

	/// <summary>
	/// One-second timer; setUnion creates it, onTimer removes it when a row finishes, and action
	/// re-adds the same instance after a successful refresh.
	/// </summary>
	private TimerEvent timeEvent;
	
	#region IView 成员

	public void update()
	{
		GetUnion();
	}

	public void setUnion()
	{
		union = Player.self.getManorBases().getUnion();

		timeEvent=new TimerEvent(this,"Sciencetimer",1000);
		TimerCenter.timerCenter.addEvent(timeEvent);
		
		ShowUI();
	}

	void OnDestroy()
	{
		// Unregisters the timer so the timer center no longer calls back into a destroyed view.
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}
	public void onTimer(TimerEvent e)
	{
		// Ticks from other timers are ignored. The first row whose checkOver returns true stops
		// the timer before the refetch, so ticks during the request do not send more requests;
		// action re-adds it after the rebuild.
		if(timeEvent==e)
		{
			for(int i=0;i<list.Count;i++)
			{
				if(list[i].checkOver()==true)
				{
					TimerCenter.timerCenter.removeEvent(timeEvent);
					update();
					return;
				}		
			}
		}
	}
	
	void ShowUI()
	{
		// Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
		// runs and every old row is removed.
		for (int i = 0; i < tableContent.transform.childCount; i++)
		{
			Destroy (tableContent.transform.GetChild (i).gameObject);
		}		
		ContentCreate ();
	}
	/***
	 * view界面显示
	 * **/
	void ContentCreate()
	{
		// A fresh list ensures rows of the cleared grid are no longer polled by the timer.
		list = new List<UnionScience_Box>();

		UnionQueue queue = union.getQueue ();

		UnionUpLevelTask unionUpLevelTask=queue.getUnionUpLevelTask();

		// Header row for the union itself (taskType 1), carrying the union's level-up task, which
		// may be null when none is queued.
		UnionScience_Box xb = ResourceManager.instance.creatGameObject("scenes/windows/union/UnionScience_Box").GetComponent<UnionScience_Box>();

		list.Add(xb);
		xb.transform.parent = tableContent.transform;
		xb.transform.localPosition = new Vector3 (0, 0, -10);
		xb.transform.localScale = new Vector3 (1, 1, 1);
		xb.window = gameObject;
		xb.fawin = this;
		xb.gameObject.name="0";
		xb.labelName.text = union.getName()+" "+StringKit.toLevel(union.getLevel());
		xb.labelTime.text = DateKit.toString(union.getLevelTime());
		xb.icon.spriteName = "icon_build_union1";
		
		xb.taskType=1;
		xb.buttonDes.cmd = "CMD_UNION_OPEN_UPLEVLEDES";
		xb.lvupTask=unionUpLevelTask;
		xb.union=union;

		//变化值生效
		EffectBox box = union.getEffectBox ();
		ChangeAttributeEffect[] array = box.getAllEffect ();
		
		// One row per non-null effect slot; a null slot gets no row but its index still advances,
		// so row names can skip numbers.
		for (int i = 0; i < array.Length; i++)
		{
			if(array[i]==null) continue;
			UnionScience_Box ib = ResourceManager.instance.creatGameObject("scenes/windows/union/UnionScience_Box").GetComponent<UnionScience_Box>();
			list.Add(ib);
			ib.transform.parent = tableContent.transform;
			ib.transform.localPosition = new Vector3 (0, 0, -10);
			ib.transform.localScale = new Vector3 (1, 1, 1);
			ib.window = gameObject;
			ib.fawin = this;
			ib.taskType=2;
			
			// Pads one-digit indices, so slot 3 becomes "03" and slot 12 stays "12"; names below
			// 100 then compare as strings in index order, after the header's "0".
			if(i<10)
			{
				ib.gameObject.name="0"+i;
			}
			else
			{
				ib.gameObject.name=i.ToString();
			}
			
		
			ChangeAttributeEffect effectnew=array[i];
			if(effectnew==null)
			{
				effectnew=(ChangeAttributeEffect) ChangeAttributeEffect.factory.newSample(array[i].getSid());
			}
			
			ib.effect = effectnew;
			ib.union=union;
			ib.labelName.text=effectnew.getName()+" "+StringKit.toLevel(effectnew.getLevel());
			ib.icon.spriteName = effectnew.getStyle();
			ib.buttonDes.data=effectnew;
			ib.buttonDes.cmd="CMD_UNION_OPEN_SCIENCEDES";
			ib.labelTime.text = DateKit.toString(effectnew.getProduceTime());
			
			//升级情况
			TechnologyTask[] techSki=queue.getTechnologyTasks();
			if(techSki!=null)
			{
				for(int j=0;j<techSki.Length;j++)
				{
					if(techSki[j].getEffectSid()==effectnew.getSid())
					{
						ib.teTask=techSki[j];
					}
				}
			}
		}
	
		tableContent.repositionNow = true;
	}
	
	//获得联盟资料 网络
	void GetUnion()
	{
		ByteBuffer bytes = new ByteBuffer ();
		// Request for the full union record; the reply arrives in action under the "GET_UNION"
		// tag.
		bytes.writeByte(UnionPortDef.GET_UNION);
		ActionEvent dae = new ActionEvent(this,"GET_UNION");		
		DataAccessHandler.instance.access(TcpManager.connect, 1016, bytes, dae);
	}
	
	//没有联盟
	private void NoUnion()
	{
		//关闭弹出框体
		WindowManager.closeWindow (name,true);
		
		long unionId=Player.self.getManorBases().getUnionId();
		if(unionId==0)
		{
			//联盟申请
			WindowManager.openWindow("WindowUnion_Apply");
		}
		
	}
	#endregion
	
	#region ActionListener 成员

	public void action(ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;
		if(action == "GET_UNION")
		{
			if(actionEvent.isOK())
			{
				ByteBuffer bf = actionEvent.parameter as ByteBuffer;
					// The reply starts with a flag: true is followed by the serialized union,
					// false means the player no longer belongs to one.
					bool hasUnion=bf.readBoolean();
					if(hasUnion)
					{
	 					Union u = new Union();
						u.bytesRead(bf);
						Player.self.getManorBases().setUnion(u,Player.self);
						union=u;
						fawin.setUnion(union);
					}
					else
					{
						Player.self.getManorBases().setUnion(null,Player.self);
						//你已经离开了联盟...所在联盟已经被解散..
						string title = "@alert";
						string content = "@The union disbanded";	
				
						// The alert's confirm button calls NoUnion, which closes this window and
						// opens the union application window when the player's union id is 0.
						Alert.show(title,content,new Alert.YesFun(NoUnion));
					}
			}
			else
			{
				//打开错误报告
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Debug.Log (de.Message);	
				NetErrorManager.Instance.NetErrorPrograss(de);
			}

			// This runs only when fresh union data arrived, so the list is never redrawn from the
			// union held before the request.
			if(actionEvent.isOK() && Player.self.getManorBases().getUnion()!=null && fawin.centerGroup.activeSelf)
			{
				TimerCenter.timerCenter.addEvent(timeEvent);
				ShowUI();
			}
		}
	}

	#endregion
	
	
	#region ChangeListener 成员
	
	public void change(object source, int type)
	{
		// 1518 opens the union level-up details: that panel is refreshed and every other group of
		// the parent window is hidden.
		if (type == 1518)//升级
		{						
			//公会升级详情
			fawin.unionUpLevleDes.update ();
			fawin.leftGroup.SetActive (false);
			fawin.centerGroup.SetActive (false);
			fawin.rightGroup.SetActive (false);
			fawin.UnionScienceDesGroup.SetActive (false);
			fawin.UnionUpLevelDesGroup.SetActive (true);
		}
		else if (type == 1519)//打开技能详情
		{	
			// 1519 comes from a row's description button, whose data holds that row's effect; the
			// effect is handed to the detail panel before it refreshes.
			ChangeAttributeEffect effect=((NGUI_buttonBase)source).data as ChangeAttributeEffect;
			fawin.unionScienceDes.effect=effect;
			fawin.unionScienceDes.update ();
			fawin.leftGroup.SetActive (false);
			fawin.centerGroup.SetActive (false);
			fawin.rightGroup.SetActive (false);
			fawin.UnionScienceDesGroup.SetActive (true);
			fawin.UnionUpLevelDesGroup.SetActive (false);
		}
			
	}
	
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
