/*
 * Shows one resource building's level, output and upgrade cost, and drives building, upgrading,
 * cancelling, removing and paying to finish its upgrade. setMode or update rebuilds the view:
 * getNewBuildMSG caches the manor and looks up this building's level-up task, then showUI fills
 * the labels, the cost list and the button layout. A one-second timer moves the progress bar while
 * a task counts down, and it is removed when no task remains or the time runs out. Button events
 * arrive through change, and server replies for cancel and speed-up come back through action,
 * which refreshes the view.
 */
using System;
using UnityEngine;

public class WindowWood : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
    /// <summary>
    /// The building being shown. update replaces it with the manor's current instance of the same
    /// type and index.
    /// </summary>
    public Build mode;

    public UILabel labelBuildNameLv;
    public UILabel labelBuildSM;
    public UILabel labelBuildTime;
    public UILabel labelUpTime;
    public NGUI_buttonBase buttonUpgrade;
    public NGUI_buttonBase buttonSpeedUpgrade;
    public NGUI_buttonBase buttonAdd;
    public NGUI_buttonBase buttonRemove;
    public NGUI_buttonBase buttonEsc;
    public UISlider timeBar;
    public UISprite icoTime;

    public UITable contentXBOX;
    private ManorBases manorBases;

	private TimerEvent timeEvent;

	/// <summary>
	/// Set by getNewBuildMSG. It is null when the queue holds no level-up task for this building.
	/// </summary>
	private BuildLevelUpTask levelUpTask;

    /// <summary>
    /// The need and have slots are: 0 for the level of function building 0, 1 for money, 2 for
    /// iron, 3 for food, 4 for wood and 5 for leather. initXBOX fills them and checkIsUp compares
    /// them.
    /// </summary>
    [HideInInspector]
    public int[] need = new int[6];
    [HideInInspector]
    public int[] have = new int[6];

	/*------------------UI+function------------------*/
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        QueueTaskManager.addChangeListener(this);
        // The tick starts with the window, and isUpgradeing removes it again when no task is
        // running.
        timeEvent = new TimerEvent(this, "timer", 1000);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    public override void destroy()
    {
        base.destroy();
        // The queue listener and timer added in init are dropped here so they stop calling into
        // the destroyed window.
        QueueTaskManager.removeChangeListener(this);
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }

    public void setMode(Build build)
    {
        mode = build;
        // The task lookup needs mode to be set, and showUI needs the cached manor and task, so
        // these calls must run in this order.
        getNewBuildMSG();
        showUI();
    }


    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "timer")
        {
            isUpgradeing();
        }
    }

    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);

		// Reloads the building by type and index so that its level and data match the latest manor
		// state.
		mode = Player.self.getManorBases().getBuild (Build.getBuildType(this.mode), this.mode.getIndex ());

        getNewBuildMSG();
        showUI();
    }
    
    public void showUI()
    {
		labelBuildNameLv.text = Translator.trans("WindowWood") + " " + StringKit.toLevel(mode.getLevel());
        // The output value is multiplied by 60 before display, so 25 becomes 1500. Both calls use
        // resource type 3 and the manor level.
        labelBuildSM.text = Translator.trans("WindowWood1",
            StringKit.intToThousand(mode.getOutput(3, manorBases.getLevel()) * 60),
            StringKit.intToThousand(mode.getResourceMax(3, manorBases.getLevel()))
		);
        labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
        initXBOX();
        // The idle layout is set first. isUpgradeing then swaps in the upgrading layout if a task
        // still has time left.
        changeUpType(1);
        isUpgradeing();
    }

    public void getNewBuildMSG()
    {
        manorBases = Player.self.getManorBases();
        BuildQueue buildQueue = manorBases.getBuildQueue();
        // Finds the queue's level-up task that matches this building's sid, type and index. The
        // cast yields null when no task matches.
        levelUpTask = buildQueue.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
    }

    public void isUpgradeing()
    {
        if (levelUpTask != null)
        {
			int newTime = levelUpTask.getLeaveTime();
			labelUpTime.text = DateKit.toString(newTime);
			// Progress is the elapsed share of the full upgrade time: with 150 left out of 600,
			// the bar shows 1 - 0.25 = 0.75.
			timeBar.sliderValue = 1 - (float)newTime / (float)mode.getUpLevelTime();
            // At zero or less the tick stops but the layout is left as it is. While time remains,
            // the upgrading layout is applied again on each tick.
            if (newTime<=0)
            {
                TimerCenter.timerCenter.removeEvent(timeEvent);
            }
            else
            {
                changeUpType(2);
            }
        }
        else
        {
            TimerCenter.timerCenter.removeEvent(timeEvent);
        }
    }

	/*------------------onclick+Logic------------------*/
    public override void change(System.Object source, int type)
    {
        base.change(source, type);
        // Types 53 and 52 only ask for confirmation. The removal or cancel request is sent from
        // the Yes callbacks.
        if (type == 53)
        {
            Alert.show("@WindowDTitle4", "@WindowDTitle5", removeBuild_Yes, "@ok", "@cancle");
        }
        else if (type == 52)
        {
            Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");
        }
        else if (type == 55)
        {
			if (mode.getLevel() >= Player.MAX_LEVEL) {
				Tips.show("@BuildUpError7");
			}
			else
			{
				// checkIsUp compares the need and have values filled by the last initXBOX, so they
				// reflect the state at the last refresh.
				int isup = checkIsUp();
				if (isup == 999)
				{
					// The tick restarts so the progress bar runs once the new task appears.
					timeEvent = new TimerEvent(this, "timer", 1000);
					TimerCenter.timerCenter.addEvent(timeEvent);
					
					
					// The level-up target comes from BuildManager's selected view, using its build
					// sid and fixedIndex, rather than from mode.
					Build curBuild = BuildManager.instance.selectView.mode;
					int fixedIndex =  BuildManager.instance.selectView.fixedIndex;
					BuildManager.instance.levelUp(
						curBuild.getSid(),
						fixedIndex,
						this);
				}
				else
				{
					// The failing slot becomes a tip key suffix; for example, a shortage of money
					// (slot 1) shows @BuildUpError1.
					Tips.show("@BuildUpError" + isup);
				}
			}
		}
		else if (type == 56)
		{
			// The gold cost for the current task comes from the queue. The confirm dialog shows
			// that cost, and a player without enough gold gets the shared shortage prompt instead.
			int needGold = Player.self.getManorBases().getBuildQueue().getClearCDCost(levelUpTask);
			if (needGold <= Player.self.getTolGold()) {
				Alert.show("@alert", Translator.trans("BuildUpGold", needGold.ToString()), speedUpBuild_Yes, "@ok", "@cancle");
			} else {
				GoldLackKit.noGold("BuildUpNoGold", needGold.ToString());
			}
		} else if (type == 54) {
			// Type 54 places a level 0 building after the same requirement check. A failing slot
			// shows @BuildCrError plus its index, and the window name is passed to addBuild.
			int isup = checkIsUp();
			if (isup == 999)
			{
				BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), this.name);
			}
			else
			{
				Tips.show("@BuildCrError" + isup);
			}
		}
		else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
		{
			// The tick is replaced before update so the refresh can keep or remove it based on the
			// new state, without a duplicate event.
			TimerCenter.timerCenter.removeEvent (this.timeEvent);
			timeEvent = new TimerEvent(this, "timer", 1000);
			TimerCenter.timerCenter.addEvent(timeEvent);
			update ();
		}
	}
	
	
    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        // Both replies carry in temp the task that was stored when the request was built, so the
        // handler works on the task that was sent rather than on a fresh lookup.
        if (action == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask levelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The local queue drops the task by its sid, the tick stops, and both this window
                // and the building view redraw.
                Player.self.getManorBases().getBuildQueue().removeTask(levelUpTask.getSid(), Player.self);
                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
				BuildManager.instance.update();
            }
            else
            {
                // On failure the exception message is logged and the exception is forwarded to the
                // shared network error handler.
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + ex.Message, ex);
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }
        }
        else if (action == "clearBuildLevelUpTaskCD")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // Finishing locally charges the cost the queue computes at this moment, then the
                // tick stops and the view refreshes.
                buildLevelUpTask.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask));
                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
            }
            else
            {
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + ex.Message, ex);
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }
        }

	}



	/*------------------Sprite+Layout------------------*/
    public void initXBOX()
    {
		// Old rows are destroyed before new ones are added. At max level the method returns early
		// and the list stays empty.
		foreach(Transform t in contentXBOX.transform)
		{
			GameObject.Destroy(t.gameObject);
		}
		if (mode.getLevel () >= Player.MAX_LEVEL) {
			return;
		}
		// The row of consumes is selected by the current level. Its columns map to the slots out
		// of order: 1 money, 2 iron, 5 food, 3 wood, 4 leather.
		int[][] consumes = mode.getUpLevelConsumes();

        // Slot 0 requires function building 0 to be one level above this building, so a level 4
        // building needs it at level 5.
        this.need[0] = mode.getLevel() + 1;
        this.have[0] = manorBases.getFunctionBuild(0).getLevel();
		this.need[1] = consumes[mode.getLevel ()][1];
		this.have[1] = manorBases.getMoney();
		this.need[2] = consumes[mode.getLevel ()][2];
		this.have[2] = manorBases.getIron();
		this.need[3] = consumes[mode.getLevel ()][5];
		this.have[3] = manorBases.getFood();
		this.need[4] = consumes[mode.getLevel ()][3];
		this.have[4] = manorBases.getWood();
		this.need[5] = consumes[mode.getLevel ()][4];
		this.have[5] = manorBases.getLeather();
		for (int i=0;i<6;i++)
		{
			// A zero requirement gets no row, so only the costs that apply are listed.
			if (need[i]!=0)
			{
				WindowBuildItem item = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
				item.transform.parent = contentXBOX.transform;
				item.transform.localPosition = new Vector3(0,0,-10);
				item.transform.localScale = new Vector3(1,1,1);
				item.name = i.ToString();
				// A slot has enough when need is no greater than have. The tick sprite is then
				// shown and the owned amount is green; otherwise the sprite is hidden and the
				// amount is white.
				bool isok = need[i]<=have[i];
				if (!isok){
					item.okSprite.alpha = 0;
				} else {
					item.okSprite.alpha = 1;
				}
				if (i==0)
				{
					item.kindLabel.text = Translator.trans("office");
					item.needLabel.text = "LV." + need[i].ToString();
					item.haveLabel.text = ColorKit.setLabelColor("LV." + have[i].ToString(),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_rank";
				}
				else if (i==1)
				{
					item.kindLabel.text = Translator.trans("money");
					item.needLabel.text = StringKit.intToThousand(need[i]);
					item.haveLabel.text = ColorKit.setLabelColor(
						StringKit.intToThousand(have[i]),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_money";
				}
				else if (i==2)
				{
					item.kindLabel.text = Translator.trans("iron");
					item.needLabel.text = StringKit.intToThousand(need[i]);
					item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_iron";
				}
				else if (i==3)
				{
					item.kindLabel.text = Translator.trans("food");
					item.needLabel.text = StringKit.intToThousand(need[i]);
					item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_food";
				}
				else if (i==4)
				{
					item.kindLabel.text = Translator.trans("wood");
					item.needLabel.text = StringKit.intToThousand(need[i]);
					item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_wood";
				}
				else if (i==5)
				{
					item.kindLabel.text = Translator.trans("leather");
					item.needLabel.text = StringKit.intToThousand(need[i]);
					item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
						isok ? UILabelColor.GREEN : UILabelColor.WHITE);
					item.iconSprite.spriteName = "icon_ui_leather";
				}
			}
		}
		// Setting repositionNow asks the table to lay out the newly added rows.
		contentXBOX.repositionNow = true;
    }
    
    private void changeUpType(int num)
    {
        // Value 1 selects the idle layout and 2 the upgrading layout. Any other value changes
        // nothing.
        switch (num)
        {
            case 1:
                // A level 0 building is not built yet, so only the add button shows. A built one
                // gets the upgrade and remove buttons instead.
                if (mode.getLevel() == 0)
                {
                    buttonAdd.gameObject.SetActive(true);
                    buttonUpgrade.gameObject.SetActive(false);
                    buttonRemove.gameObject.SetActive(false);
                    buttonSpeedUpgrade.gameObject.SetActive(false);
                    buttonEsc.gameObject.SetActive(false);
                    timeBar.gameObject.SetActive(false);
                    icoTime.gameObject.SetActive(true);
                    labelBuildTime.gameObject.SetActive(true);
                }
                else
                {
                    buttonAdd.gameObject.SetActive(false);
                    buttonUpgrade.gameObject.SetActive(true);
                    buttonRemove.gameObject.SetActive(true);
                    buttonSpeedUpgrade.gameObject.SetActive(false);
                    buttonEsc.gameObject.SetActive(false);
                    timeBar.gameObject.SetActive(false);
                    icoTime.gameObject.SetActive(true);
                    labelBuildTime.gameObject.SetActive(true);
                }
                break;
            // While upgrading, only the speed-up and cancel buttons remain, and the progress bar
            // replaces the time icon and label.
            case 2:
                buttonAdd.gameObject.SetActive(false);
                buttonUpgrade.gameObject.SetActive(false);
                buttonRemove.gameObject.SetActive(false);
                buttonSpeedUpgrade.gameObject.SetActive(true);
                buttonEsc.gameObject.SetActive(true);
                timeBar.gameObject.SetActive(true);
                icoTime.gameObject.SetActive(false);
                labelBuildTime.gameObject.SetActive(false);
                break;
        }

    }

    //如果能升级返回999，反之返回不满足条件的索引
    private int checkIsUp()
    {
        // The slots are checked in order from 0 to 5, so when several fall short the earliest one
        // is reported: lacking both money and wood returns 1.
        if (need[0] > have[0])
        {
            return 0;
        }
        if (need[1] > have[1])
        {
            return 1;
        }
        if (need[2] > have[2])
        {
            return 2;
        }
        if (need[3] > have[3])
        {
            return 3;
        }
        if (need[4] > have[4])
        {
            return 4;
        }
        if (need[5] > have[5])
        {
            return 5;
        }
        return 999;
    }
	

    private void removeBuild_Yes()
    {
        // Sends the removal for this building's sid and index, along with the window name.
        BuildManager.instance.removeBuild(mode.getSid(), mode.getIndex(), this.name);
	}

    private void speedUpBuild_Yes()
    {
        // The task is looked up again so the request targets what is queued now. Nothing is sent
        // if the task has already finished.
        getNewBuildMSG();
        if (levelUpTask != null)
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer data = new ByteBuffer();
            // The packet holds a command byte, a false flag and the task sid, and is sent on
            // channel 1009. The task goes in temp so action receives it.
            data.writeByte(QueueAccessPortDef.DECR_CD);
            data.writeBoolean(false);
            data.writeInt(levelUpTask.getSid());

            ActionEvent action = new ActionEvent(this, "clearBuildLevelUpTaskCD");
            action.setTemp(levelUpTask);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, data, action);
        }
    }

    private void escUpBuild_Yes()
    {
        // Uses the same refresh and packet shape as the speed-up, but with the remove command. The
        // reply arrives as removeBuildLevelUpTask.
        getNewBuildMSG();
        if (levelUpTask == null)
        {
            return;
        }
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(QueueAccessPortDef.REMOVE_TASK);
        data.writeBoolean(false);
        data.writeInt(levelUpTask.getSid());

        ActionEvent action = new ActionEvent(this, "removeBuildLevelUpTask");
        action.setTemp(levelUpTask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, data, action);
    }
 
}
