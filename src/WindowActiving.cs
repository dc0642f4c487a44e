/*
 * Two NGUI windows build their lists from server replies. WindowActiving sends requests through
 * DataAccessHandler on commands 1031, 1040 and 1044, and tags each request with an ActionEvent
 * name. action() then matches each reply by that name, reads its ByteBuffer and builds
 * ActiveContent rows or target boxes. change() handles scene button events by switching which
 * content panel is visible or by asking for a detail page, and the isSevenDay flag set by the tab
 * events decides which command a detail request uses. WindowAllocation follows the same request
 * and reply pattern on command 1016 to list union props, and both windows add themselves as scene
 * listeners in init and remove themselves in destroy.
 */
using UnityEngine;

public class WindowActiving : NGUI_windowBase, ActionListener, ChangeListener
{
    /// <summary>
    /// Sids of the target tasks that initTarget shows, in this order. A null or empty array leaves
    /// the target list empty. The field is static, so every instance shares it, and it is not
    /// assigned in this class.
    /// </summary>
    public static int[] TASKSIDS;
    public GameObject showActiveMain;
    public GameObject showSingleActiv;
    public Transform activeParent;
    public GameObject aContent;
    public OpenSingleAcitve singleActive;
    public GameObject openContent;
	public GameObject generalContent;
    public NGUI_TapContentBase tap;
	public GameObject sevenDayContent;
	public GameObject sevenContent;
	
	/// <summary>
	/// True while the main list is visible and false while the single-activity detail is visible.
	/// change() and the seven-day failure branch pass it to setMainShow.
	/// </summary>
	public bool isShowMain = true;
	/// <summary>
	/// Set to true by the seven-day tab event 4085 and to false by 4083 or 4084. It sends a 4081
	/// detail request to command 1040 instead of 1031.
	/// </summary>
	public bool isSevenDay = false;
	
	/// <summary>
	/// Minimum player level for opening WindowMagicDragon from event 7008; below it a translated
	/// tip that includes this value is shown instead. Static and not assigned here.
	/// </summary>
	public static int LIMITLEVEL;
	
    
    public Transform targetContent;
    public WindowTargetItem targetItem;
    public GameObject target;

    /// <summary>
    /// Prefab that initTarget instantiates once for each sid in TASKSIDS.
    /// </summary>
    public static string TARGETPERFABPATH = "scenes/windows/target/WindowTargetBox_1";

	#region MyRegion
	/// <summary>
	/// Registers both this window and the singleActive panel on the scene so that their change()
	/// handlers receive button events. It then resets the view to the main list and starts the
	/// three activity loads. The target list is shown and its detail item hidden, but the whole
	/// target section stays off until event 117.
	/// </summary>
	public override void init()
	{
        base.init();		
        SceneManager.instance.getScene().addListener(this);
        SceneManager.instance.getScene().addListener(singleActive);
		if (showSingleActiv.activeSelf)
		{
			showSingleActiv.SetActive(false);
		}
		if (!showActiveMain.activeSelf)
		{
			showActiveMain.SetActive(true);
		}
        // ApplyActivMsg and SevenDayActiv each open the loading overlay, and their reply branches
        // in action() close it on success; ApplyGeneralActivMsg fills its panel at once from local
        // data.
        ApplyActivMsg();
        ApplyGeneralActivMsg();
		SevenDayActiv();

        targetContent.gameObject.SetActive(true);
        targetItem.gameObject.SetActive(false);
        setTargetShow(false);

    }

    /// <summary>
    /// Asks for the target task state before the base begin runs; the "targetInfo" reply rebuilds
    /// the target rows through initTarget.
    /// </summary>
    protected override void begin()
    {
        getTargetInfo();
        base.begin();
    }

	void ApplyGeneralActivMsg()
	{
		// Activity dates come from ActivityDateManager directly, with no server round trip.
		ActivityDate[] activityDates = ActivityDateManager.Instance.getActivityDates();
		ShowActivingGeneralBox(activityDates);
       
	}
	
	void ApplyActivMsg()
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer = new ByteBuffer();
		// Subcommand byte 1 on command 1031 asks for the activity list; the reply is handled under
		// "applyactiveMsg".
		byteBuffer.writeByte(1);
		ActionEvent actionEvent = new ActionEvent(this, "applyactiveMsg");
        DataAccessHandler.instance.access(TcpManager.connect, 1031, byteBuffer, actionEvent);
	}
	
	void SevenDayActiv()
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer = new ByteBuffer();
		// Subcommand 1 on command 1040 asks for the seven-day list; the reply is handled under
		// "sevenDayActiv".
		byteBuffer.writeByte(1);
		ActionEvent actionEvent = new ActionEvent(this, "sevenDayActiv");
		DataAccessHandler.instance.access(TcpManager.connect, 1040, byteBuffer, actionEvent);
	}
	
	public void ApplyActiveSingleMsg(int sid)
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer = new ByteBuffer();
		// Subcommand 2 followed by the sid as an int asks command 1031 for one activity's detail.
		byteBuffer.writeByte(2);
		byteBuffer.writeInt(sid);
		ActionEvent actionEvent = new ActionEvent(this, "applyactivesingleMsg");
        DataAccessHandler.instance.access(TcpManager.connect, 1031, byteBuffer, actionEvent);
	}
	
	public void ApplyActiveSevenDayMsg(int sid)
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer = new ByteBuffer();
		// Subcommand 3 on command 1040 asks for a seven-day detail; here the sid is written as a
		// short, while ApplyActiveSingleMsg writes an int.
		byteBuffer.writeByte(3);
		byteBuffer.writeShort(sid);
		ActionEvent actionEvent = new ActionEvent(this, "applyActiveSevenDayMsg");
		DataAccessHandler.instance.access(TcpManager.connect, 1040, byteBuffer, actionEvent);
	}

	/// <summary>
	/// Shows the open-server panel when isshow is true or the general panel when it is false, never
	/// both. It always hides the seven-day panel and aContent and keeps the main container visible.
	/// </summary>
	public void setOpenServerShow(bool isshow)
	{
		openContent.SetActive(isshow);
		aContent.SetActive(false);
		showActiveMain.SetActive(true);
		generalContent.SetActive(!isshow);
		sevenDayContent.SetActive(false);
	}
	
	/// <summary>
	/// Same panel switch as setOpenServerShow, but with only the seven-day panel visible.
	/// </summary>
	public void setOpenSevenDay()
	{
		openContent.SetActive(false);
		generalContent.SetActive(false);
		sevenDayContent.SetActive(true);
		aContent.SetActive(false);
		showActiveMain.SetActive(true);
	}
	
	public void SetCurGeneralWindow()
	{
		// Selects the button at index 1 of tapButtonList, so that list needs at least two entries,
		// and then shows the general panel.
		tap.changeTapPage(tap.tapButtonList[1]);
		setOpenServerShow(false);
	}


    /// <summary>
    /// Handles scene events by their numeric type, and types not listed here are ignored. Branches
    /// that need a payload cast source to NGUI_buttonBase and read the payload from its data.
    /// </summary>
    public override void change(object source, int type)
    {
        if (type == 4081)
        {
            // 4081 means an activity row was clicked. The main list is hidden first, so the detail
            // panel is visible when the reply fills it.
            var button = source as NGUI_buttonBase;
            OperatorActivity activ = button.data as OperatorActivity;
			isShowMain = false;
            setMainShow(isShowMain);
            // When isSevenDay is true the request goes to command 1040 with subcommand 3;
            // otherwise it goes to command 1031 with subcommand 2.
            if (isSevenDay)
            {
                ApplyActiveSevenDayMsg(activ.getActid());
            }
            else
            {
                ApplyActiveSingleMsg(activ.getActid());
            }
         
        } else if (type == 4083)
        {
			//开服活动
			setTargetShow(false);
            setOpenServerShow(true);
            isSevenDay = false;
        } else if (type == 4084)
        {
			//一般活动
			setTargetShow(false);
            setOpenServerShow(false);
            isSevenDay = false;
        } else if (type == 7008)
        {
            var button = source as NGUI_buttonBase;
            ActivityDate activity = button.data as ActivityDate;
            // Opens WindowMagicDragon for the clicked activity's sid and closes this window by
            // name, but only when the level is at least LIMITLEVEL. For example, with LIMITLEVEL
            // 20 a level-19 player gets only the tip.
            if (Player.self.getLevel() >= LIMITLEVEL)
            {
                WindowMagicDragon window= WindowManager.openWindow("WindowMagicDragon") as WindowMagicDragon;
                window.setSid(activity.getSid());
                WindowManager.closeWindow(name, true);
            }
            else
            {
                string tips = Translator.trans("WindowMagicDragon_error", LIMITLEVEL.ToString());
                Tips.show(tips);
            }
        } else if (type == 4085)
        {
			//七天活动
			setOpenSevenDay();
			setTargetShow(false);
            isSevenDay = true;
        } else if (type == 117)
        {
            // 117 shows the target section and hides every activity panel, while showActiveMain
            // stays active as the container.
            setTargetShow(true);

            openContent.SetActive(false);
            generalContent.SetActive(false);
            sevenDayContent.SetActive(false);
            aContent.SetActive(false);
            showActiveMain.SetActive(true);
        }else if (type == 118)
        {
            var button = source as NGUI_buttonBase;
            TargetTask task = button.data as TargetTask;
            // 118 shows one task in the detail item and hides the list; 119 reverses this.
            targetItem.setData(task, Player.self.getManorBases());

            targetContent.gameObject.SetActive(false);
            targetItem.gameObject.SetActive(true);
        } else if (type == 119)
        {
            targetContent.gameObject.SetActive(true);
            targetItem.gameObject.SetActive(false);
        }
        else if (type == 120)
        {
            var button = source as NGUI_buttonBase;
            TargetTask task = button.data as TargetTask;
            // 120 claims the award only when the task is in STATE2 and does nothing in any other
            // state. The reply then moves the task to STATE3.
            if (task.getGetState() == TargetTask.STATE2)
            {
                getTargetAward(task);
            }
        }
    }

    //返回服务器活动列表信息
    public void action(ActionEvent actionEvent)
	{
		// On success the event parameter is the reply ByteBuffer. On failure it is cast to
		// DataAccessException and passed to NetErrorManager.
		string type = (string)actionEvent.action;
		if (type == "applyactiveMsg")
		{
			if (actionEvent.isOK())
			{
				
				WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				// Reply layout: an unsigned short count, then for each activity an unsigned short
				// sid followed by its view fields. Those fields are read by the sample that the
				// factory builds for that sid. The buffer is read in sequence, so this order must
				// match the server.
				int size = buffer.readUnsignedShort();
				OperatorActivity[] operatoractiveitys = new OperatorActivity[size];
				Log.info("size:" + size);
				if (size > 0)
				{
					for (int i = 0; i < size; i++)
					{
						int sid = buffer.readUnsignedShort();
						Log.info("sid:" + sid);
						operatoractiveitys[i] = (OperatorActivity)OperatorActivity.factory.newSample(sid);
						operatoractiveitys[i].bytesViewRead(buffer);
					}
					ShowActivingBox(operatoractiveitys);
				}
				else
				{
					//关闭主界面入口
					WindowUI windowUI = WindowManager.getWindow("WindowUI") as WindowUI;
					// An empty list clears the static activityIsShow flag and hides the activity
					// button, but only when WindowUI is found. The rows already in activeParent
					// are left as they are.
					if (windowUI != null)
					{
						WindowUI.activityIsShow = false;
						WindowUIButtonGroup windowuiButtionGroup = windowUI.windowuiButtionGroup;
						if (windowuiButtionGroup != null)
						{
							windowuiButtionGroup.showOpenActivityButton(false);
						}
					}
				}
			}
			else
			{
                DataAccessException de = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + de.Message, de);
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
		}
		else if (type == "applyactivesingleMsg")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				// The detail reply starts with a boolean. When it is false no detail follows, and
				// the whole list is requested again through ApplyActivMsg.
				bool isHave = buffer.readBoolean();
				OperatorActivity oa = null;
				if (isHave)
				{
					int sid = buffer.readUnsignedShort();
					oa= (OperatorActivity)OperatorActivity.factory.newSample(sid);
					// The detail is read with bytesRead, while the list reply uses bytesViewRead
					// for each entry.
					oa.bytesRead(buffer);
					singleActive.setData(oa);
				}
				else
				{
					ApplyActivMsg();
				}
				
			}
			else
			{
                DataAccessException de = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + de.Message, de);
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
		}
		else if (type == "sevenDayActiv")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				int size = buffer.readUnsignedShort();
				OperatorActivity[] operatoractiveitys = new OperatorActivity[size];
				// An empty seven-day list leaves sevenDayContent untouched and changes no entry
				// button.
				if (size > 0)
				{
					for (int i = 0; i < size; i++)
					{
						int sid = buffer.readUnsignedShort();
						Log.info("sid:" + sid);
						operatoractiveitys[i] = (OperatorActivity)OperatorActivity.factory.newSample(sid);
						operatoractiveitys[i].bytesViewRead(buffer);
					}
					ShowSevenDayActivGeneralBox(operatoractiveitys);
				}
			}
			else
			{
                DataAccessException de = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
		}
		else if (type == "applyActiveSevenDayMsg")
		{
			// Like the other replies, a failed seven-day detail request is sent to
			// NetErrorManager, and the main list is shown again.
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				OperatorActivity oa = null;
				// The seven-day detail has no presence flag and always starts with the sid.
				int sid = buffer.readUnsignedShort();
				oa= (OperatorActivity)OperatorActivity.factory.newSample(sid);
				oa.bytesRead(buffer);
				singleActive.setSevenDayData(oa);
			}
			else
			{
                DataAccessException de = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + de.Message, de);
                NetErrorManager.Instance.NetErrorPrograss(de);
                isShowMain = true;
                setMainShow(isShowMain);
            }
		}
        else if (type=="targetInfo")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // Task states are stored on the player's manor bases, and initTarget then builds
                // its rows from that store.
                Player.self.getManorBases().bytesReadTargetTask(buffer);
                // Runs as a coroutine so that the rebuild waits for the end of the frame.
                StartCoroutine(initTarget());
            }
            else
            {
                DataAccessException de = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
        }
        else if (type=="targetAward")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // The task attached by getTargetAward through setTemp comes back here, so its
                // state is set to STATE3 without another lookup.
                TargetTask task = actionEvent.getTemp() as TargetTask;
                task.setGetState(TargetTask.STATE3);
                int sid = buffer.readUnsignedShort();
                Award award = (Award)Award.factory.newSample(sid);
                award.bytesRead(buffer);
                // The body is an unsigned short award sid followed by the award fields; the award
                // is applied to the player and then shown as a tip.
                award.award(Player.self, 0);

                Tips.show(award.toString());
            } else
            {
                DataAccessException de = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
        }
	}
	
	/// <summary>
	/// Destroys the current rows immediately and then creates one ActiveContent per activity.
	/// setData also receives each item's index.
	/// </summary>
	public void ShowActivingBox(OperatorActivity[] operatoractiveitys)
	{
		//			移除所有活动
		TransformKit.destroyImmediateChilds(activeParent);
		if (operatoractiveitys.Length > 0)
		{
			for (int i = 0; i < operatoractiveitys.Length; i++)
			{
				ActiveContent contentItem = ResourceManager.instance.creatGameObject("scenes/windows/activing/ActiveContent").GetComponent<ActiveContent>();
				contentItem.transform.parent = activeParent;
				contentItem.transform.localScale = Vector3.one;
				contentItem.transform.localPosition = new Vector3(0, 0, -10);
				// Names count down from the array length and are padded to six digits, so three
				// activities give 000003, 000002 and 000001.
				contentItem.name = (operatoractiveitys.Length - i).ToString("D6");
				contentItem.setData(operatoractiveitys[i], i);
			}
		}
		// repositionNow asks the UIGrid to lay out its children on its next update rather than at
		// once.
		activeParent.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Builds rows the same way as ShowActivingBox, but for ActivityDate entries placed under
	/// generalContent and filled with setGeneralData.
	/// </summary>
	public void ShowActivingGeneralBox(ActivityDate[] operatoractiveitys)
	{
		//			移除所有活动
		TransformKit.destroyImmediateChilds(generalContent.transform);
		if (operatoractiveitys.Length > 0)
		{
			for (int i = 0; i < operatoractiveitys.Length; i++)
			{
				var contentItem = ResourceManager.instance.creatGameObject("scenes/windows/activing/ActiveContent").GetComponent<ActiveContent>();
				contentItem.transform.parent = generalContent.transform;
				contentItem.transform.localScale = Vector3.one;
				contentItem.transform.localPosition = new Vector3(0, 0, -10);
				contentItem.name = (operatoractiveitys.Length - i).ToString("D6");
                contentItem.setGeneralData(operatoractiveitys[i], i);
			}


		}
		activeParent.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Seven-day counterpart of ShowActivingBox, which puts the rows under sevenDayContent and
	/// repositions that grid.
	/// </summary>
	public void ShowSevenDayActivGeneralBox(OperatorActivity[] operatoractiveitys)
	{
		//			移除所有活动
		TransformKit.destroyImmediateChilds(sevenDayContent.transform);
		if (operatoractiveitys.Length > 0)
		{
			for (int i = 0; i < operatoractiveitys.Length; i++)
			{
				ActiveContent contentItem = ResourceManager.instance.creatGameObject("scenes/windows/activing/ActiveContent").GetComponent<ActiveContent>();
				contentItem.transform.parent = sevenDayContent.transform;
				contentItem.transform.localScale = Vector3.one;
				contentItem.transform.localPosition = new Vector3(0, 0, -10);
				contentItem.name = (operatoractiveitys.Length - i).ToString("D6");
                contentItem.setData(operatoractiveitys[i], i);
			}
			
			
		}
		sevenDayContent.transform.GetComponent<UIGrid>().repositionNow = true;
	}

    // 设置活动信息详情页面是否显示
	public void setMainShow(bool isshow)
	{
        // showSingleActiv and showActiveMain always end up in opposite states.
        if (isSevenDay)
        {
            showSingleActiv.SetActive(!isshow);
        }
        else
        {
            showSingleActiv.SetActive(!isshow);
        }
        showActiveMain.SetActive(isshow);
	}
	
	public override void destroy()
	{
        // Removes the two listeners added in init, so the destroyed window no longer receives
        // scene events.
        base.destroy();
        SceneManager.instance.getScene().removeListener(this);
        SceneManager.instance.getScene().removeListener(singleActive);
    }
    #endregion


    //  目标


    public void setTargetShow(bool flag)
    {
        target.SetActive(flag);
    }

    /// <summary>
    /// Rebuilds the target rows at the end of the frame. For each sid in TASKSIDS the task is taken
    /// from the manor bases, or, if it is missing, created by the factory and added there so later
    /// lookups find it. Rows are named by index (000000, 000001, ...), and Reposition lays them out
    /// immediately.
    /// </summary>
    public System.Collections.IEnumerator initTarget()
    {
        yield return new WaitForEndOfFrame();

        TransformKit.destroyChilds(targetContent);
        if (TASKSIDS == null || TASKSIDS.Length <= 0)
        {

            yield break;
        }
        for (int i = 0; i < TASKSIDS.Length; i++)
        {
            TargetTask task = Player.self.getManorBases().getTargetTask(TASKSIDS[i]);
            if (task == null)
            {
                task = (TargetTask)TargetTask.factory.newSample(TASKSIDS[i]);
                Player.self.getManorBases().addTargetTask(task);
            }
            GameObject obj = ResourceManager.instance.creatGameObject(TARGETPERFABPATH);
            obj.transform.parent = targetContent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString("D6");
            obj.GetComponent<WindowTargetBox_1>().setData(task, Player.self.getManorBases());
        }
        targetContent.GetComponent<UIGrid>().Reposition();
    }

    public void getTargetInfo()
    {
        // Subcommand 1 on command 1044 asks for the target task state.
        WindowLoadingManager.OpenLoading();
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(1);
        ActionEvent actionEvent = new ActionEvent(this, "targetInfo");
        DataAccessHandler.instance.access(TcpManager.connect, 1044, byteBuffer, actionEvent);
    }

    public void getTargetAward(TargetTask task)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer byteBuffer = new ByteBuffer();
        // Subcommand 2 with the task sid as a short claims that task's award. The task travels on
        // the event through setTemp so the reply can update it.
        byteBuffer.writeByte(2);
        byteBuffer.writeShort(task.getSid());
        ActionEvent actionEvent = new ActionEvent(this, "targetAward");
        actionEvent.setTemp(task);
        DataAccessHandler.instance.access(TcpManager.connect, 1044, byteBuffer, actionEvent);
    }
}

/// <summary>
/// Lists union props with nonzero counts from the server reply. Event 7009 on a row opens
/// WindowAlloctionMember with that prop's count and sid.
/// </summary>
public class WindowAllocation : NGUI_windowBase, ActionListener, ChangeListener {
    public Transform activeParent;
    public Union union;
    Prop[] props = null;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);

    }

    public void ApplyGiftPacks()
    {
        // The rows are cleared before the request, so the list stays empty until a successful
        // code-0 reply arrives. The request is subcommand 19 on command 1016.
        TransformKit.destroyImmediateChilds(activeParent);

        WindowLoadingManager.OpenLoading();
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(19);
        ActionEvent actionEvent = new ActionEvent(this, "applyallocatePacks");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, byteBuffer, actionEvent);
    }

    public override void change(object source, int type)
    {
        if (type == 7009)
        {
            NGUI_buttonBase button = source as NGUI_buttonBase;
            PropAndNums data = (PropAndNums)button.data;
            WindowAlloctionMember window = WindowManager.openWindow("union/WindowAlloctionMember") as WindowAlloctionMember;
            window.name = "WindowAlloctionMember";
            window.setData(data.nums, data.propsid);
        }
    }

    public void action(ActionEvent actionEvent)
    {

        string type = (string)actionEvent.action;
        if (type == "applyallocatePacks")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // Code 0 carries prop data and code 1 shows an error tip; any other code does
                // nothing.
                int code = buffer.readUnsignedByte();
                if (code == 0)
                {

                    union = Player.self.getManorBases().getUnion();
                    // Props are read into the player's Union, whose propSids and propNums arrays
                    // are indexed in parallel. The union field is pointed at that same object.
                    union.bytesReadProp(buffer);

                    int size = union.propSids.Length;
                    props = new Prop[size];
                    int[] nums = new int[size];

                    for (int i = 0; i < size; i++)
                    {
                        props[i] = (Prop)Prop.factory.newSample(union.propSids[i]);
                        nums[i] = union.propNums[i];
                    }

                    ShowAllocationMsg(props, nums);
                }

                if (code == 1) {
                    Tips.show("@WindowAllocationError");
                }
            }
            else
            {
                DataAccessException de = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + de.Message, de);
                NetErrorManager.Instance.NetErrorPrograss(de);
            }
        }

    }



    /// <summary>
    /// The flag passed to every row is true for both the chairman and the vice-chairman.
    /// </summary>
    public void ShowAllocationMsg(Prop[] operatoractiveitys, int[] num)
    {
        //			移除所有活动
        TransformKit.destroyImmediateChilds(activeParent);
        bool ischairman = false;
        Union union = Player.self.getManorBases().getUnion();
        if (union.isChairman(Player.self) || union.isViceChairman(Player.self)) {
            ischairman = true;
        }
        if (operatoractiveitys.Length > 0)
        {
            for (int i = 0; i < operatoractiveitys.Length; i++)
            {
                // Props with a count of 0 get no row, but names still use the array position. For
                // example, with three props where the middle one has count 0, the rows are 000003
                // and 000001.
                if (num[i] == 0) continue;
                AllocationMessage contentItem = ResourceManager.instance.creatGameObject("scenes/windows/union/AllocationMessage").GetComponent<AllocationMessage>();
                contentItem.transform.parent = activeParent;
                contentItem.transform.localScale = Vector3.one;
                contentItem.transform.localPosition = new Vector3(0, 0, -10);
                contentItem.name = (operatoractiveitys.Length - i).ToString("D6");
                contentItem.SetData(operatoractiveitys[i], num[i], ischairman, i);
            }
        }
        activeParent.GetComponent<UIGrid>().repositionNow = true;
    }
    public override void destroy()
    {
        base.destroy();
        SceneManager.instance.getScene().removeListener(this);
    }
}
