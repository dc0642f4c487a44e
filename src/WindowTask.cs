/*
 * Task window with two tabs: area tasks read locally from the player's manor bases, split into two
 * pages, and daily tasks fetched from the server. Each request sends a ByteBuffer through
 * DataAccessHandler, with a first byte that selects the operation on channel 1007 (daily) or 1005
 * (area). It also passes an ActionEvent whose name action() matches, to update player state and
 * redraw. Fields such as fastSid, giveUpSid, acceptSid, goldConsume, globalDi, ID and ri carry
 * context from a request to its reply, so a second request of the same kind sent before the reply
 * arrives overwrites them. change routes UI events by their type code.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//任务窗口
public class WindowTask : NGUI_windowBase,ActionListener 
{
	public Transform body;
	public TabItem[] tabs;
	public NormalItems tab2Content;	
	
	public NGUI_buttonBase tab1;
	public NGUI_buttonBase tab2;
	/// <summary>
	/// 0 for the area-task tab and 1 for the daily tab; set by RefreshTabs.
	/// </summary>
	private int curTabsIndex;
	/// <summary>
	/// Gold taken off in the type_fast reply, then reset to 0. It is 0 when claiming a reward and
	/// the star-level price when speeding up.
	/// </summary>
	private int goldConsume;					//金币消耗
	
	public GameObject gcon;
	/*新手指引UI*/
	public GameObject guideGameObject;
	/*新手指引关闭按钮*/
	public GameObject guideCloseObject;
	
	/// <summary>
	/// Tasks kept in the same order as their page entries, so the index parsed from a button name
	/// picks the right task.
	/// </summary>
	private List<Task> tab0Page0;				
	private List<Task> tab0Page1;				
	public Sample curOverTask;
	private DailyTask dailyTask;
	private List<DailyTask> tab1Page0;
	private int fastSid;								//记录加速时任务的Sid
	private int giveUpSid;								//记录放弃时任务的Sid
	/// <summary>
	/// Saved in InitData; Update restores the scroll child to this position and clip range.
	/// </summary>
	private Vector3 localposition = Vector3.zero;		//记录初始坐标
	private Vector4 panelRange = Vector4.zero;
	private Transform globalDi;							//记录当前点击的完成按钮
	/// <summary>
	/// Page (0 or 1) of the last complete request, with ri holding its index in that page; the
	/// mainTask reply uses both.
	/// </summary>
	private int ID = -1;
	private int ri;
	
	private int acceptSid;//记录接受任务的sid;
	
	/// <summary>
	/// Builds the area pages, requests the daily list, registers for scene events and, when there
	/// are at least two tabs, shows the first tab.
	/// </summary>
	public override void init ()
	{
		base.init ();
		
		InitData(true);
		GetDailyDate();
				
		SceneManager.instance.getScene().addListener(this);
		
		if(tabs != null && tabs.Length> 1) 
			RefreshTabs(tabs[0].tabButton);	
	}
	
	private void NullFun(){}
	
	/// <summary>
	/// Runs every frame. It restores the tab content if its scale has grown past 2. If the first
	/// child has scrolled left of -330, it stops the spring (only when a SpringPanel is present)
	/// and puts back the saved position and range.
	/// </summary>
	void Update()
	{
		if(tabs[0].tabContent != null)
			if(tabs[0].tabContent.transform.localScale.x > 2)
			{
				tabs[0].tabContent.transform.localScale = Vector3.one;
				tabs[0].tabContent.transform.localPosition = Vector3.zero;
			}
		if(tabs[0].tabContent.child1.localPosition.x < -330)
		{
			if(tabs[0].tabContent.GetComponent<SpringPanel>() != null)
				tabs[0].tabContent.GetComponent<UIDraggablePanel>().DisableSpring();
			tabs[0].tabContent.setChild1Transform(localposition,panelRange);
		}
		
	}	
	
	public override void destroy ()	
	{
		base.destroy ();
		// Hands the finished-task count to WindowUI as the window closes.
		WindowUI.self.ChangNewTaskType(Player.self.getFinishTaskNum());
	}
	
	#region Event
	
	/// <summary>
	/// 初始化列表项
	/// </summary>
	private void InitData(bool isStart)
	{
		TabContent tabContent = gcon.GetComponent<TabContent>();
		tabs[0].tabContent = tabContent;
		
		// Captured before rebuilding, for Update to restore.
		localposition = tabContent.getChild1LocalPosition();
		panelRange = tabContent.getChild1PanelRange();
		
		Player player = Player.self;
		PageData data = new PageData();
		data.title = Translator.trans("WindowPageTitle0");
		data.PageDatas = new List<DisData>();
		
		int[] taskTypes = new int[]{Task.TYPE_MISSION,Task.TYPE_RENOWN,Task.TYPE_TALENT,Task.TYPE_NOBILITY,
									Task.TYPE_PILLAGE_RESOURCE,Task.TYPE_PILLAGE_PLAYER,Task.TYPE_OWNSOLDIER,Task.TYPE_SOURCE};
		tab0Page0 = new List<Task>();
		for(int i=0;i<taskTypes.Length;i++)
		{
			IntKeyHashMap tasks = player.getManorBases().getTaskByType(taskTypes[i]);
			object[] taskArray = tasks.valueArray();
			for(int j =0;j<taskArray.Length;j++)
			{
				Task ta = taskArray[j] as Task;
				if(ta != null)
				{
					tab0Page0.Add(ta);
					DisData dd = new DisData();
					dd.taskName = ta.getName();
					dd.taskSprite = ta.getTaskSprite();
					dd.state = ta.isFinish(player)?CurTaskState.Over:CurTaskState.HasBegin;
					data.PageDatas.Add(dd);
				}
			}
		}
		
		PageData data2 = new PageData();
		data2.title  = Translator.trans("WindowPageTitle1");
		data2.PageDatas = new List<DisData>();
		int[] taskTypes2 = new int[]{Task.TYPE_BULIDE_RESOURCE,Task.TYPE_BULIDE_FUNCTION};
		tab0Page1 = new List<Task>();
		for(int i=0;i<taskTypes2.Length;i++)
		{
			IntKeyHashMap tasks = player.getManorBases().getTaskByType(taskTypes2[i]);
			object[] taskArray = tasks.valueArray();
			for(int j =0;j<taskArray.Length;j++)
			{
				Task ta = taskArray[j] as Task;
				if(ta != null)
				{
					tab0Page1.Add(ta);
					DisData dd = new DisData();
					dd.taskName = ta.getName();
					dd.taskSprite = ta.getTaskSprite();
					dd.state = ta.isFinish(player)?CurTaskState.Over:CurTaskState.HasBegin;
					data2.PageDatas.Add(dd);
				}
			}
		}
		
		List<PageData> pageDatas = new List<PageData>();
		pageDatas.Add(data);
		pageDatas.Add(data2);
		
		tabContent.UpdateData(pageDatas, 0);
	}
	
	/// <summary>
	/// Operation 1 on channel 1007; the type_getTask reply closes the loading screen and fills the
	/// daily tab.
	/// </summary>
	private void GetDailyDate()			//获取每日任务
	{
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(1);
		ActionEvent actionEvent = new ActionEvent(this,"type_getTask");
		DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
	}
	
	/// <summary>
	/// Operation 2 on channel 1005; also used to reload the area tasks after a failed completion.
	/// </summary>
	private void getMainTask()			//获取主线任务
	{
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(2);
		ActionEvent actionEvent = new ActionEvent(this,"getMainTask");
		DataAccessHandler.instance.access(TcpManager.connect, 1005, buffer, actionEvent);
	}
	#endregion

	#region Button
	/// <summary>
	/// Goes ahead only when gold is strictly above the price. Otherwise it shows the shortfall: a
	/// price of 20 with 5 gold shows 15, and equal amounts show 0.
	/// </summary>
	private void YesFreah()		//刷新每日任务
	{
		if(Player.self.getGold() > GoldConsumeKit.GOLD_CONSUME1)
		{
			WindowLoadingManager.OpenLoading();
			
			ByteBuffer buffer = new ByteBuffer();
			buffer.writeByte(2);
			ActionEvent actionEvent = new ActionEvent(this,"type_refreshGold");
			DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
		}
		else
		{
			string str = (GoldConsumeKit.GOLD_CONSUME1-Player.self.getGold()).ToString();
			Alert.show("@alert",Translator.trans("BuildUpError1_1",str),new Alert.YesFun(RechargeGold),"@windowGoRecharge","@cancle");
		}
	}
	
	/// <summary>
	/// The price is indexed by the star level of dailyTask, which the type 64 branch sets. The gold
	/// itself is taken off in the type_fast reply through goldConsume.
	/// </summary>
	private void FastOverTask()	//加速每日任务
	{
		int temp = GoldConsumeKit.GOLD_CONSUME6[dailyTask.getStarLevel()];
		if(Player.self.getGold() < temp)
		{
			string str = (temp-Player.self.getGold()).ToString();
			Alert.show("@alert",Translator.trans("BuildUpError1_1",str),new Alert.YesFun(RechargeGold),"@windowGoRecharge","@cancle");
		}
		else
		{
			ByteBuffer buffer = new ByteBuffer();
			buffer.writeByte(6);
			buffer.writeShort(fastSid);
			ActionEvent actionEvent = new ActionEvent(this,"type_fast");
			DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
		}
	}
	
	private void RechargeGold()
	{
		WindowManager.openWindow("WindowRecharge");
	}
	
	/// <summary>
	/// bb is null when the source is not a button, so the branches that read bb.name need a button
	/// source.
	/// </summary>
	public override void change (object source, int type)
	{
		base.change (source, type);
		
		NGUI_buttonBase bb = source as NGUI_buttonBase;
		
		if(type == 67)		//弹出选项框通用类型
		{
			// Discards only while a daily item is selected. giveUpSid is set here so the reply
			// knows which task to reset.
			if(bb.name == "Discard Button" &&  tab2Content.dis != -1)			//放弃任务
			{
				ByteBuffer buffer = new ByteBuffer();
				buffer.writeByte(4);					
				buffer.writeShort(giveUpSid = (tab2Content.dts[tab2Content.dis] as DailyTask).getSid());
				ActionEvent actionEvent = new ActionEvent(this,"type_giveUp");
				DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
			}
			if(bb.name == "Refreah Button")										// 刷新任务
			{
				// YesFreah makes the gold check only after the player confirms.
				Alert.show(Translator.trans("WindowTaskTitle"),Translator.trans("WindowTaskMsg",GoldConsumeKit.GOLD_CONSUME1.ToString())
					,new Alert.YesFun(YesFreah),Translator.trans("WindowTask3"),new Alert.NoFun(NullFun),Translator.trans("WinodwTask4"));
			}
		}
		
		if(type == 66)		//一键完成每日任务
		{
			// The price is indexed by how many resets were already made and compared with total
			// gold. ResetTask then checks the VIP limit.
			int temp = GoldConsumeKit.GOLD_CONSUME11[Player.self.getResetDailyTaskNum()];
			if(temp > Player.self.getTolGold())
				Alert.show("@alert",Translator.trans("BuildUpError1_1",(temp-Player.self.getTolGold()).ToString()),new Alert.YesFun(RechargeGold),"@windowGoRecharge","@cancle");
			else
				Alert.show("@WindowTaskResetTitle",Translator.trans("WindowResourceList6",temp.ToString()),new Alert.YesFun(ResetTask),"@ok","@cancle");
		}
		
		if(type == 64) 		//每日任务按钮(加速半价，领奖)
		{
			// The button's name is its index into tab2Content.dts.
			DailyTask dt = tab2Content.dts[int.Parse(bb.name)] as DailyTask;
			
			// Not accepted sends accept (operation 3). Accepted and finished sends claim
			// (operation 5) with goldConsume 0, answered as type_fast. Accepted but unfinished
			// asks to speed up at the star-level price.
			if(!dt.getIsAccept())				//未领取，接下任务
			{
				ByteBuffer buffer = new ByteBuffer();
				buffer.writeByte(3);
				buffer.writeShort(dt.getSid());
				acceptSid = dt.getSid();
				ActionEvent actionEvent = new ActionEvent(this,"type_accept");
				DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
			}
			else
			{
				if(dt.getIsFinish())			//以完成，领取奖励
				{
					goldConsume = 0;
					ByteBuffer buffer = new ByteBuffer();
					buffer.writeByte(5);
					buffer.writeShort(dt.getSid());
					ActionEvent actionEvent = new ActionEvent(this,"type_fast");
					DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);					
				}
				else
				{
					curOverTask = dt;		//加速全价，加次数
					dailyTask = dt;
					fastSid = dt.getSid();
					string num =dt.getNum()+"/"+dt.getMaxNum();
					goldConsume =  GoldConsumeKit.GOLD_CONSUME6[dt.getStarLevel()];
					Alert.show(Translator.trans("WindowTaskTitle1"),Translator.trans("WinodwTaskMsg2",num,goldConsume.ToString()),
						new Alert.YesFun(FastOverTask),Translator.trans("WindowTask2"),new Alert.NoFun(NullFun),Translator.trans("WindowTask1"));
				}
			}
		}
		
		if(type == 65)						//打开详情窗口
		{
			int i = int.Parse(bb.name);
			DailyTask dt = tab2Content.dts[i] as DailyTask;
			OpenNormalAwardWindow(dt);
		}
		
		if(type == 14)			//切换
		{
			RefreshTabs((NGUI_buttonBase)source);
		}
		
		if(type == 10)			// 区域点击打开详情窗口
		{
			StartCoroutine(BeginnGuide(2.5f));
			
			// Names follow "0_page_index_action". For example, "0_1_3_1" means page 1, task 3,
			// action 1 (complete); action 0 opens the reward window. Names without four parts or
			// not starting with "0" are ignored, but the guide coroutine above starts for every
			// type 10 event.
			string[] aa = bb.name.Split(new char[]{'_'});
			if(aa.Length == 4 && aa[0] == "0")
			{
				if(aa[1] == "0")							//区域主线任务
				{
					int aai = int.Parse(aa[2]);
					Task t = tab0Page0[aai];
					if(aa[3] == "0")
					{
						OpenAwardWindow(t);		//打开详情窗口
					}
					else if(aa[3] == "1")	//可完成
					{
						Transform[] trans = base.GetComponentsInChildren<Transform>() ;
						foreach(Transform tra in trans)
						{
							// Finds the matching complete button and sends operation 1 on channel
							// 1005. It records the button, page and index for the mainTask reply.
							if(tra.name == "0_0_"+aai.ToString()+"_1")
							{
								WindowLoadingManager.OpenLoading();
								
								ByteBuffer buffer = new ByteBuffer();
								buffer.writeByte(1);
								buffer.writeShort(t.getSid());
								ActionEvent actionEvent = new ActionEvent(this,"mainTask");
								DataAccessHandler.instance.access(TcpManager.connect, 1005, buffer, actionEvent);
								globalDi = tra ;
								ID = 0;
								ri = aai;
								break;
							}
						}
					}
					
				}
				if(aa[1] == "1")							//区域任务
				{
					int aai = int.Parse(aa[2]);
					Task t = tab0Page1[aai];
					if(aa[3] == "0")
					{
						OpenAwardWindow(t);			//打开详情窗口
					}
					else if(aa[3] == "1")		//可升级
					{
						Transform[] trans = base.GetComponentsInChildren<Transform>() ;
						foreach(Transform tra in trans)
						{
							if(tra.name == "0_1_"+aai.ToString()+"_1")
							{
								ByteBuffer buffer = new ByteBuffer();
								buffer.writeByte(1);
								buffer.writeShort(t.getSid());
								ActionEvent actionEvent = new ActionEvent(this,"mainTask");
								DataAccessHandler.instance.access(TcpManager.connect, 1005, buffer, actionEvent);
								globalDi = tra ;
								ID = 1;
								ri = aai;
								break;
							}
						}
					}
						
				}
			}
		}
	}
	
	/// <summary>
	/// Resets only while the reset count is below the VIP level's limit; otherwise a tip is shown.
	/// Gold is taken off in the reply.
	/// </summary>
	private void ResetTask()				//重置每日任务
	{
		if(Player.self.getResetDailyTaskNum() < VipFunction.getMaxCount(VipFunction.maxCountType_dailyTask, Player.self.getVipLevel()))
		{
			WindowLoadingManager.OpenLoading();
			
			ByteBuffer buffer = new ByteBuffer();
			buffer.writeByte(7);
			ActionEvent actionEvent = new ActionEvent(this,"type_resetTask");
			DataAccessHandler.instance.access(TcpManager.connect, 1007, buffer, actionEvent);
		}else
			Tips.show("@WindowTaskMsg3");
	}
	#endregion

	#region Methods
	
	/// <summary>
	/// 新手指引
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	private IEnumerator BeginnGuide(float time)
	{
		// Moves the guide's selection area under its main parent if the guide window is open, then
		// continues the guide after the delay.
		if(WindowManager.getWindow ("WindowBeginnerGuide") != null)//保证是不是点击任务触发的
		{
			WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
			NGUIPosition.ChangeMyPartent(windowBeginGuide.selectAreaGameObject,windowBeginGuide.mainParents.gameObject);
		}
		yield return new WaitForSeconds(time);
		NGUIPosition.ContinueGuide(41);
	}
	
	
	private void OpenWardTips(Award award)
	{
		Tips.show(award.toString());
	}
    #endregion
	
	/// <summary>
	/// Each reply is matched by its action name. The branches are independent ifs, and each one
	/// handles a single name.
	/// </summary>
	public void action(ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action ;

		if(action=="getMainTask")
		{
			WindowLoadingManager.CloseLoading();
			
			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				Player.self.getManorBases().bytesReadTask(data);
				InitData(true);
			}
			else
			{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error("getMainTask is error,message="+e.Message,e);
				Alert.show("@error",e.Message);
			}
		}
		
		if(action == "mainTask")
		{
			WindowLoadingManager.CloseLoading();
			
			if(actionEvent.isOK())		//区域任务主任务
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// The reply holds an award sid as an unsigned short, then the award's data, then
				// the task data, and must be read in that order.
				int sid = data.readUnsignedShort();
				Award award = (Award)Award.factory.newSample(sid);
				award.bytesRead(data);
				award.award(Player.self,1);
				Player.self.getManorBases().bytesReadTask(data);
				Transform parent = globalDi.parent;
				DisItem di = parent.GetComponent<DisItem>();
				if(globalDi != null)
				{
					Task task = null ;
					if(ID == 0)
					{
						task = tab0Page0[ri];
					}
					else if(ID == 1)
					{
						task = tab0Page1[ri];
					}
					//重新添加主任务
					curOverTask = task;
					// Removes the completed task by sid and rebuilds both pages from the remaining
					// tasks.
					Player.self.getManorBases().removeTask(task.getSid());
					InitData(false);				
				}
				OpenWardTips(award);
			}
			else
			{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error("mainTask is error,message="+e.Message,e);
				Alert.show("@error",e.Message);
				// After a failure the area tasks are fetched again to resynchronise.
				getMainTask();
			}
		} 
		
		if(action == "type_getTask")					//获取每日任务
		{
			WindowLoadingManager.CloseLoading();

			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				Player player = Player.self;
				player.getManorBases().bytesReadDailyTaskContainer(data);
				
				DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
				IntKeyHashMap hashmap= container.getDailyTasks();
				
				object[] values = hashmap.valueArray() ;
				tab2Content.showItems(values);				//填装
			}
			else
			{
				// A failed fetch is reported and not sent again from here.
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_getTask is error,message="+ex.Message,ex);
				Alert.show("@error",ex.Message);
			}
		}

		if(action == "type_resetTask")					//重置每日任务次数
		{
			WindowLoadingManager.CloseLoading();
			
			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				Player player = Player.self;
				// Clears the daily count. The price is charged at the current reset count before
				// incrementing it, which matches what type 66 showed: count 0 charges entry 0,
				// then the count becomes 1.
				player.setDailyTaskCount(0);
				
				DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
				IntKeyHashMap hashmap= container.getDailyTasks();
				object[] values = hashmap.valueArray() ;
				
				Player.self.decrGold(GoldConsumeKit.GOLD_CONSUME11[Player.self.getResetDailyTaskNum()]);
				player.incrResetDailyTaskNum();
				tab2Content.showItems(values);				//填装
			}
			else
			{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_resetTask is error,message="+ex.Message,ex);
				Alert.show("@error",ex.Message);
			}
			
		}
		
		if(action == "type_giveUp")						//放弃每日任务
		{
			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				Player player = Player.self;
				// Every data reply from channel 1007 except get, reset and fast starts with a
				// success flag; when it is false, nothing changes.
				bool isSuccess = data.readBoolean();
				if(isSuccess)
				{
					DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
					// A discarded task goes back to not accepted and not finished.
					player.getManorBases().getDailyTaskContainer().getDailyTask(giveUpSid).setIsAccept(false);
					player.getManorBases().getDailyTaskContainer().getDailyTask(giveUpSid).setIsFinish(false);
					IntKeyHashMap hashmap= container.getDailyTasks();
					object[] values = hashmap.valueArray() ;
					tab2Content.showItems(values);				//填装
				}				
			}
			else
			{
				// Failed daily actions fetch the whole daily list again.
				GetDailyDate();
				
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_giveUp is error,message="+ex.Message,ex);
				Alert.show("@error",ex.Message);
			}
		}
		
		if(action == "type_refreshGold")				//付费刷新
		{
			WindowLoadingManager.CloseLoading();
			
			if(actionEvent.isOK())
			{
				Player player = Player.self;
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				bool isSuccess = data.readBoolean();
				if(isSuccess)							//刷新任务
				{
					// The new task container follows the success flag, and gold is taken off only
					// after a successful refresh.
					player.getManorBases().bytesReadDailyTaskContainer(data);
					
					DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
					IntKeyHashMap hashmap= container.getDailyTasks();
					
					object[] values = hashmap.valueArray() ;
					for(int i=0;i<values.Length;i++)
					{
						
					}
					
					tab2Content.showItems(values);				//填装
					player.decrGold(GoldConsumeKit.GOLD_CONSUME1);
				}
				
			}
			else
			{
				GetDailyDate();
				
				DataAccessException se = actionEvent.parameter as DataAccessException;
				Log.error("load is error,message="+se.Message,se);
				Alert.show("@WindowRefershError",se.Message);
			}
			
		}
		
		// Handles both claiming and speeding up. It grants the award, takes off goldConsume (0 for
		// a claim), adds one to the daily count, then rereads the container that follows the award
		// data.
		if(action == "type_fast")						//加速每日任务
		{
			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				int sid = data.readUnsignedShort();
				Award award = (Award)Award.factory.newSample(sid);
				award.bytesRead(data);
				
				Player player = Player.self;
				player.decrGold(goldConsume);
				goldConsume = 0;
				award.award(player,1);
				OpenWardTips(award);
				
				player.setDailyTaskCount(player.getDailyTaskCount()+1);
				player.getManorBases().bytesReadDailyTaskContainer(data);
				
				DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
				IntKeyHashMap hashmap= container.getDailyTasks();
				
				object[] values = hashmap.valueArray() ;
				tab2Content.showItems(values);				//填装
			}
			else
			{
				GetDailyDate();
				
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_fast is error,message="+ex.Message,ex);
				Alert.show("@error",ex.Message);
			}
			
		}
		
		if(action == "type_accept")						//接下每日任务
		{
			if(actionEvent.isOK())
			{
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				bool isSuccess = data.readBoolean();
				if(isSuccess)
				{
					Player player = Player.self;
					DailyTaskContainer container= player.getManorBases().getDailyTaskContainer();
					player.getManorBases().getDailyTaskContainer().getDailyTask(acceptSid).setIsAccept(true);
					IntKeyHashMap hashmap= container.getDailyTasks();
					object[] values = hashmap.valueArray() ;
					
					tab2Content.showItems(values);
				}
			}
			else
			{
				GetDailyDate();
				
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_accept is error,message="+ex.Message,ex);
				Alert.show("@error",ex.Message);
			}
		}
	
		
	}
	
	
	/// <summary>
	/// 每日任务详情窗口
	/// </summary>
	/// <param name="dt"></param>
	private void OpenNormalAwardWindow(DailyTask dt)
	{
		// Not accepted maps to HasNotBegin, accepted and finished to HasBegin, and accepted but
		// unfinished to Over. The award depends on the player's level.
		WindowReward window = WindowManager.openWindow("task/WindowReward") as WindowReward;
		
		CurTaskState curType = CurTaskState.HasNotBegin;
		if(!dt.getIsAccept())
		{
			curType = CurTaskState.HasNotBegin;
			//任务未领取
		}
		else if(dt.getIsFinish())
		{
			//完成任务，领取奖励
			curType = CurTaskState.HasBegin;
		}
		else
		{
			curType = CurTaskState.Over;
		}
		int sid = dt.getAwardSid(Player.self.getLevel()) ;
		Award award = (Award)Award.factory.newSample(sid);
		window.award = award;
		window.SetData(dt.getName(),curType,dt.getStarLevel(),dt,dt.getNum(),dt.getMaxNum());
	}
	
	private void OpenAwardWindow(Task t)
	{
		WindowReward window = WindowManager.openWindow("task/WindowReward") as WindowReward;
		int sid = t.getAwardSid() ;
		Award award = (Award)Award.factory.newSample(sid);
		window.award = award;
		// Area tasks have no star level, so -1 is passed.
		window.SetData(t.getName(),t.isFinish(Player.self)?CurTaskState.Over:CurTaskState.HasBegin,-1,t);
	}
	
	//切换TAB选项
	void RefreshTabs(NGUI_buttonBase bb)
	{
		// A button that is neither tab1 nor tab2 leaves the current tab unchanged.
		if(bb == tab1)	curTabsIndex = 0;
		if(bb == tab2)	curTabsIndex = 1;
		
		//根据状态显示Tab选项
		if(curTabsIndex == 0)
		{
			tabs[0].tabContent.gameObject.SetActive(true);
			tab2Content.gameObject.SetActive(false);
		}else if(curTabsIndex == 1)
		{
			tabs[0].tabContent.gameObject.SetActive(false);
			tab2Content.gameObject.SetActive(true);
		}else
			Debug.LogError("err");
	}
	
	public override void OnDestroy ()
	{
	}

}


/// <summary>
/// Serializable so the tabs array can be set in the Unity inspector.
/// </summary>
[Serializable]
public class TabItem 
{
	public NGUI_buttonBase tabButton;					//切换的控件按钮
	public TabContent tabContent;						//要显示出来的内容元素
}

public class TabData
{
	public List<PageData> pds;
}
