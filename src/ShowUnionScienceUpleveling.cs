/*
 * Lists every upgrade queued for the player's union, one row apiece: the union level-up task
 * first, then each technology task. update always refetches the union from the server, while
 * setUnion rebuilds from the cached union. action stores the reply on the player, makes the parent
 * window's right-hand group the only one shown and rebuilds. When any task has one second or less
 * left, ShowUI asks for fresh data and stops building, so finished tasks are settled by the server
 * before they are drawn.
 */
using UnityEngine;

public class ShowUnionScienceUpleveling : MonoBehaviour,IView,ActionListener,ChangeListener
{
	private Union union;

	public UITable table;
	public WindowUnionScience fawin;
	
	private	TimerEvent timeEvent;

	#region IView 成员
	
	public void update()
	{
		GetUnion();
	}
	
	public void setUnion()
	{
		union=Player.self.getManorBases().getUnion();		
		ShowUI();
	}
	
	//显示界面
	public void ShowUI()
	{
		// Old rows are removed by Destroy at the end of the frame.
		if(table.transform.GetChildCount()!=0)
		{
			foreach(Transform t in table.transform)
			{
				Destroy(t.gameObject);
			}
		}
		
		UnionQueue queue = union.getQueue ();

		UnionUpLevelTask unionUpLevelTask=queue.getUnionUpLevelTask();
		//联盟升级
		if (unionUpLevelTask != null)
		{
			//直接获取最新数据了!
			if(unionUpLevelTask.getLeaveTime()<=1)
			{
				GetUnion();
				return;
			}
			
			WindowUnionScienceUpleveling_Box3 unionScience = ResourceManager.instance.creatGameObject ("scenes/windows/union/WindowUnionScienceUpleveling_Box3").GetComponent<WindowUnionScienceUpleveling_Box3> ();
			unionScience.transform.parent = table.transform;
			unionScience.transform.localPosition = new Vector3 (0, 0, -10);
			unionScience.transform.localScale = new Vector3 (1, 1,  1);
			unionScience.window = gameObject;
			unionScience.gameObject.name="0";
			
			unionScience.fawin=this;
			unionScience.taskType=1;
			unionScience.union=union;
			unionScience.lvupTask=unionUpLevelTask;
			unionScience.taskSid=unionUpLevelTask.getSid();
			
			unionScience.labelName.text=union.getName()+" "+StringKit.toLevel(union.getLevel());
			unionScience.icon.spriteName="icon_build_union1";
			// The level-up row always uses the alternate background.
			unionScience.spriteBg.spriteName="icon_bg_box_2";
		}
		
		//联盟科技
		TechnologyTask[] techs = queue.getTechnologyTasks ();
		// With no technology tasks, only the level-up row, if any, is shown and the table is not
		// asked to reposition.
		if(techs==null)
		{
			return;
		}
		for(int i=0 ;i<techs.Length;i++)
		{
			//直接获取最新数据了!
			if(techs[i].getLeaveTime()<=1)
			{
				GetUnion();
				return;
			}
			
			WindowUnionScienceUpleveling_Box3 effectboss = ResourceManager.instance.creatGameObject ("scenes/windows/union/WindowUnionScienceUpleveling_Box3").GetComponent<WindowUnionScienceUpleveling_Box3> ();
			effectboss.transform.parent = table.transform;
			effectboss.transform.localPosition = new Vector3 (0, 0, -10);
			effectboss.transform.localScale = new Vector3 (1, 1,  1);
			effectboss.window = gameObject;
			effectboss.gameObject.name="0"+i;
			
			effectboss.fawin=this;	
			effectboss.taskType=2;
			effectboss.union=union;
			effectboss.teTask=techs[i];
			effectboss.taskSid=techs[i].getSid();
			
			// Odd indices get the alternate background, striping the technology rows.
			if(i%2==1)
			{
				effectboss.spriteBg.spriteName="icon_bg_box_2";
			}
			
			
			int sid = techs[i].getEffectSid();
			// Uses the union's own effect for the task's effect sid; when the union holds none, a
			// fresh sample from the factory supplies the name, level and icon.
			ChangeAttributeEffect newEffect = union.getEffectBox().getEffect(sid);
			if(newEffect==null)
			{
				newEffect=(ChangeAttributeEffect) ChangeAttributeEffect.factory.newSample(sid);
			}
			
			effectboss.effect = newEffect;
			effectboss.labelName.text = newEffect.getName()+" "+StringKit.toLevel(newEffect.getLevel());
			effectboss.icon.spriteName = newEffect.getStyle();
			
		}

		table.repositionNow=true;


	}
	
	//获得联盟资料 网络
	void GetUnion()
	{
		ByteBuffer bytes = new ByteBuffer ();
		bytes.writeByte(UnionPortDef.GET_UNION);
		ActionEvent dae = new ActionEvent(this,"GET_UNION");		
		DataAccessHandler.instance.access(TcpManager.connect, 1016, bytes, dae);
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
				
				// A true flag is followed by the union data; false means the union is gone, so the
				// cached union is cleared and an alert offers NoUnion.
				bool hasUnion=bf.readBoolean();
				if(hasUnion)
				{
					Union u = new Union();
					u.bytesRead(bf);
					Player.self.getManorBases().setUnion(u,Player.self);
					union=u;
					
					fawin.leftGroup.SetActive(false);
					fawin.centerGroup.SetActive(false);
					fawin.rightGroup.SetActive(true);
					fawin.UnionScienceDesGroup.SetActive(false);
					fawin.UnionUpLevelDesGroup.SetActive(false);
					ShowUI();
				}
				else
				{
					Player.self.getManorBases().setUnion(null,Player.self);
						//你已经离开了联盟...所在联盟已经被解散..
					string title = "@alert";
					string content = "@The union disbanded";	
					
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
		}
	}
	
	
	/// <summary>
	/// Closes this window and opens the union application window when the player's union id is 0.
	/// </summary>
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
	
	#region ChangeListener 成员
	
	public void change(object source, int type)
	{
		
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
