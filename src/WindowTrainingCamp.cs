/*
 * Runs the window for one training-camp building, which has three tabs: upgrade requirements on
 * the left, trainable soldiers in the centre and the training queue on the right. setData caches
 * the camp and looks up its pending level-up task in the manor's build queue. It then picks which
 * action buttons show and starts a one-second tick that repaints the countdown. Button handlers
 * and change() send requests through DataAccessHandler, each with an ActionEvent whose name
 * action() later uses to route the reply, apply the result locally and rebuild the affected tab.
 * The need and have arrays are filled only by initLeftGroup and read by checkIsCanUp, so the left
 * tab must have been built before a build or upgrade check.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowTrainingCamp : NGUI_windowBase, ActionListener, TimerListener
{
    /// <summary>
    /// The three tab panels; setGroupShow turns on the requested one and turns off the other two.
    /// </summary>
    public GameObject leftGroup, rightGroup, centerGroup;
    /// <summary>
    /// Containers that the init*Group methods empty and refill; dialoghook holds the single
    /// training dialog opened by OnSubItemPop.
    /// </summary>
    public Transform leftContent, centerContent, rightContent, dialoghook;
    /// <summary>
    /// Action buttons, all routed to buttonClick; changeBuildState decides which are visible from
    /// the upgrade state and camp level.
    /// </summary>
    public UIEventListener addButton, escButton, speedButton, upButton;
    /// <summary>
    /// Tab buttons; button2 and button3 are hidden while the camp is still at level 0.
    /// </summary>
    public GameObject button1, button2, button3;

    public UILabel labelBuildNameLv, labelBuildSM, labelBuildTime, labelUpTime;
    public UISlider timeBar;
    public UISprite icoTime;
    /// <summary>
    /// The building shown; initCenterGroup, initRightGroup and update replace it with the manor's
    /// current instance for the same type and index.
    /// </summary>
    TrainingCamp camp;
    /// <summary>
    /// The camp's pending level-up task, or null when the camp is not upgrading.
    /// </summary>
    BuildLevelUpTask bluTask;
    /// <summary>
    /// The one-second countdown tick; it is removed when the countdown ends, after a level-up
    /// cancel or clear-CD reply, on a BUILD_CHANGE notice and in destroy.
    /// </summary>
    TimerEvent timerEvent;
    /// <summary>
    /// Sid of the soldier whose dialog OnSubItemPop opened; it goes into the training request and
    /// is used again to charge the cost when the reply arrives.
    /// </summary>
    int openSoSid;
    /// <summary>
    /// Count sent with the latest training request, kept so the trainTask reply can deduct the
    /// matching cost.
    /// </summary>
    public int numNeed = 0;
    /// <summary>
    /// The open training dialog; onSubItemPush destroys it.
    /// </summary>
    GameObject curOpen;
    /// <summary>
    /// Slot 0 is the office level, 1 money, 2 iron, 3 food, 4 wood and 5 leather; need holds what
    /// the next level costs and have holds what the manor owns.
    /// </summary>
    int[] need = new int[6];
    int[] have = new int[6];

    /// <summary>
    /// Registers with the scene and with QueueTaskManager so change() receives queue notifications,
    /// then wires the action buttons.
    /// </summary>
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        QueueTaskManager.addChangeListener(this);
        addButtonEventListener();
    }
    /// <summary>
    /// All four buttons share one handler, which tells them apart by comparing the sender with each
    /// button's GameObject.
    /// </summary>
    void addButtonEventListener()
    {
        addButton.onClick = buttonClick;
        escButton.onClick = buttonClick;
        speedButton.onClick = buttonClick;
        upButton.onClick = buttonClick;
    }

    /// <summary>
    /// The cast throws if the build is not a TrainingCamp. The task is looked up by sid, build type
    /// and index, so only this camp's level-up task is found.
    /// </summary>
    public void setData(Build build)
    {
        camp = (TrainingCamp)build;
        BuildQueue bq = Player.self.getManorBases().getBuildQueue();
        bluTask = bq.getTypeTask(camp.getSid(), Build.getBuildType(camp.getSid()), camp.getIndex(),
            QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
        if (bluTask != null)
        {
            int time = bluTask.getLeaveTime();
            labelUpTime.text = DateKit.toString(time);
            // Progress is the elapsed fraction; for example, 30 of 120 seconds left gives 1 -
            // 30/120 = 0.75.
            timeBar.sliderValue = 1 - time * 1f / camp.getUpLevelTime();
            changeBuildState(true);
            // The action name "timer" is what onTimer filters on.
            timerEvent = new TimerEvent(this, "timer", 1000);
            TimerCenter.timerCenter.addEvent(timerEvent);
        } else
        {
            changeBuildState(false);
        }
        // Rebuilding the left tab here also refreshes need and have, which the next upgrade check
        // reads.
        initLeftGroup();
        setGroupShow(true, false, false);
    }
    void buttonClick(GameObject obj)
    {
        if (obj == addButton.gameObject)
        {
            // Reads the need and have arrays from the last initLeftGroup. 999 means every
            // requirement is met, and any other value is the index of the first unmet one; for
            // example, short on iron gives the tip key "@BuildCrError2".
            int can = checkIsCanUp();
            if (can == 999)
            {
                BuildManager.instance.addBuild(camp.getSid(), camp.getIndex(), name);
            } else
            {
                Tips.show("@BuildCrError" + can);
            }

        } else if (obj == escButton.gameObject)
        {
            // Asks for confirmation; escUpBuild_Yes runs only if the player agrees.
            Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");

        } else if (obj == speedButton.gameObject)
        {
            // Gold price of finishing the remaining time, checked against the player's total
            // before the confirm dialog is shown.
            int gold = Player.self.getManorBases().getBuildQueue().getClearCDCost(bluTask);
            if (gold <= Player.self.getTolGold())
            {
                Alert.show("@alert", Translator.trans("BuildUpGold", gold.ToString()),
                    speedUpBuild_Yes, "@ok", "@cancle");
            } else
            {
                GoldLackKit.noGold("BuildUpNoGold", gold.ToString());
            }
        } else if (obj == upButton.gameObject)
        {
            // The level cap is checked before resources, so a maxed camp always gets tip 7.
            if (camp.getLevel() >= Player.MAX_LEVEL)
            {
                Tips.show("@BuildUpError7");
                return;
            }
            // Resource failures show tip keys "@BuildUpError0" through "@BuildUpError5", using the
            // index returned by checkIsCanUp.
            int can = checkIsCanUp();
            if (can == 999)
            {
                // Starts the tick now; if bluTask is still null when it fires, onTimer removes it
                // again.
                timerEvent = new TimerEvent(this, "timer", 1000);
                TimerCenter.timerCenter.addEvent(timerEvent);
                // The upgrade target comes from BuildManager's current selection, not from camp.
                Build mode = BuildManager.instance.selectView.mode;
                int fixedIndex = BuildManager.instance.selectView.fixedIndex;
                BuildManager.instance.levelUp(mode.getSid(), fixedIndex, (NGUI_windowBase)this);
            } else
            {
                Tips.show("@BuildUpError" + can);
            }
        }
    }

    /// <summary>
    /// Looks the task up again instead of trusting the cached one, and does nothing if the upgrade
    /// has already gone.
    /// </summary>
    void escUpBuild_Yes()
    {
        BuildQueue bq = Player.self.getManorBases().getBuildQueue();
        bluTask = bq.getTypeTask(camp.getSid(), Build.getBuildType(camp.getSid()), camp.getIndex(),
            QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
        if (bluTask == null)
        {
            return;
        }

        ByteBuffer odds = new ByteBuffer();
        // Payload: operation byte, boolean flag, task sid. The flag is false for level-up requests
        // and true for training-task requests, which also append the building type and index.
        odds.writeByte(QueueAccessPortDef.REMOVE_TASK);
        odds.writeBoolean(false);
        odds.writeInt(bluTask.getSid());

        ActionEvent action = new ActionEvent(this, "removeBuildLevelUpTask");
        // The task travels in the event so the reply handler removes exactly the one that was
        // asked about.
        action.setTemp(bluTask);

        DataAccessHandler.instance.access(TcpManager.connect, 1009, odds, action);
    }

    /// <summary>
    /// Same lookup and payload layout as the cancel path, but with DECR_CD; the reply is routed as
    /// "clearBuildLevelUpTaskCD".
    /// </summary>
    void speedUpBuild_Yes()
    {
        BuildQueue bq = Player.self.getManorBases().getBuildQueue();
        bluTask = bq.getTypeTask(camp.getSid(), Build.getBuildType(camp.getSid()), camp.getIndex(),
            QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
        if (bluTask == null)
        {
            return;
        }
        ByteBuffer odds = new ByteBuffer();
        odds.writeByte(QueueAccessPortDef.DECR_CD);
        odds.writeBoolean(false);
        odds.writeInt(bluTask.getSid());

        ActionEvent action = new ActionEvent(this, "clearBuildLevelUpTaskCD");
        action.setTemp(bluTask);

        DataAccessHandler.instance.access(TcpManager.connect, 1009, odds, action);
    }

    /// <summary>
    /// Reached through change() with type 14; any sender other than button1 or button2 opens the
    /// right tab.
    /// </summary>
    void tabButtonClick(GameObject obj)
    {
        if (obj == button1)
        {
            initLeftGroup();
            setGroupShow(true, false, false);
        } else if (obj == button2)
        {
            initCenterGroup();
            setGroupShow(false, true, false);
        } else
        {
            initRightGroup();
            setGroupShow(false, false, true);
        }
    }
    void setGroupShow(bool a, bool b, bool c)
    {
        leftGroup.SetActive(a);
        centerGroup.SetActive(b);
        rightGroup.SetActive(c);
    }
    void setButtonShow(bool a, bool b, bool c, bool d)
    {
        addButton.gameObject.SetActive(a);
        escButton.gameObject.SetActive(b);
        speedButton.gameObject.SetActive(c);
        upButton.gameObject.SetActive(d);
    }
    /// <summary>
    /// Fills the header labels, then rebuilds one row per nonzero requirement from the consumption
    /// table row at the current level; for example, at level 2 it reads infos[2] and asks for
    /// office level 3.
    /// </summary>
    void initLeftGroup()
    {
        labelBuildNameLv.text = camp.getName() + " " + StringKit.toLevel(camp.getLevel());
        labelBuildSM.text = Translator.trans("WindowTrainingCamp");
        labelBuildTime.text = DateKit.toString(camp.getUpLevelTime());

        // 清除显示
        foreach (Transform child in leftContent)
        {
            Destroy(child.gameObject);
        }
        // Column order in each row is 1 money, 2 iron, 3 wood, 4 leather, 5 food, which is why
        // food (slot 3) reads column 5 and wood and leather read columns 3 and 4.
        int[][] infos = camp.getUpLevelConsumes();

        ManorBases manor = Player.self.getManorBases();
        need[0] = camp.getLevel() + 1;
        // The owned office level is the level of manor function build 0.
        have[0] = manor.getFunctionBuild(0).getLevel();
        need[1] = infos[camp.getLevel()][1];
        have[1] = manor.getMoney();
        need[2] = infos[camp.getLevel()][2];
        have[2] = manor.getIron();
        need[3] = infos[camp.getLevel()][5];
        have[3] = manor.getFood();
        need[4] = infos[camp.getLevel()][3];
        have[4] = manor.getWood();
        need[5] = infos[camp.getLevel()][4];
        have[5] = manor.getLeather();

        for (int i = 0; i < 6; i++)
        {
            // Zero needs get no row, but they still pass checkIsCanUp because 0 > have is false
            // for any non-negative have.
            if (need[i] != 0)
            {
                WindowBuildItem item = ResourceManager.instance.creatGameObject(
                    "scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                item.transform.parent = leftContent;
                item.transform.localPosition = new Vector3(0, 0, -10f);
                item.transform.localScale = new Vector3(1, 1, 1);
                // Each row is named after its slot index.
                item.gameObject.name = i + "";
                // Equal counts as met, matching the strict greater-than used in checkIsCanUp.
                bool isOk = need[i] <= have[i];
                if (!isOk)
                {
                    item.okSprite.alpha = 0;
                } else
                {
                    item.okSprite.alpha = 1;
                }
                // Slot 0 shows levels with an "LV." prefix; the resource slots use thousands
                // formatting, and each has its own icon.
                if (i == 0)
                {
                    item.kindLabel.text = Translator.trans("office");
                    item.needLabel.text = "LV." + need[i];
                    item.haveLabel.text = ColorKit.setLabelColor("LV." + have[i],
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_rank";
                } else if (i == 1)
                {
                    item.kindLabel.text = Translator.trans("money");
                    item.needLabel.text = StringKit.intToThousand(need[i]);
                    item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_money";
                } else if (i == 2)
                {
                    item.kindLabel.text = Translator.trans("iron");
                    item.needLabel.text = StringKit.intToThousand(need[i]);
                    item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_iron";
                } else if (i == 3)
                {
                    item.kindLabel.text = Translator.trans("food");
                    item.needLabel.text = StringKit.intToThousand(need[i]);
                    item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_food";
                } else if (i == 4)
                {
                    item.kindLabel.text = Translator.trans("wood");
                    item.needLabel.text = StringKit.intToThousand(need[i]);
                    item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_wood";
                } else if (i == 5)
                {
                    item.kindLabel.text = Translator.trans("leather");
                    item.needLabel.text = StringKit.intToThousand(need[i]);
                    item.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]),
                        isOk ? UILabelColor.GREEN : UILabelColor.RED);
                    item.iconSprite.spriteName = "icon_ui_leather";
                }
            }
        }
        // 重新定位
        leftContent.GetComponent<UITable>().repositionNow = true;
    }
    /// <summary>
    /// Refreshes camp first so the soldier list matches the current level, then creates one row per
    /// soldier sid available at that level.
    /// </summary>
    void initCenterGroup()
    {
        foreach (Transform child in centerContent)
        {
            Destroy(child.gameObject);
        }
        if (Player.self != null && Player.self.getManorBases() != null)
        {
            // Uses as, so a build of another type leaves camp null.
            camp = Player.self.getManorBases().getBuild(Build.getBuildType(camp), camp.getIndex()) as TrainingCamp;
        }
        int[] shows = camp.getSIDS(camp.getLevel());
        List<Soldier> list = new List<Soldier>();
        for (int i = 0; i < shows.Length; i++)
        {
            Soldier obj = Soldier.factory.newSample(shows[i]) as Soldier;
            list.Add(obj);
        }
        int showCount = 0;
        int showNum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            Soldier info = list[i];
            // Sids with no sample are skipped without using a row name or stripe slot.
            if (info == null) { continue; }
            WindowBarracks1_box obj = ResourceManager.instance.creatGameObject(
                "scenes/windows/barracks1/WindowBarracks1_box")
                .GetComponent<WindowBarracks1_box>();
            obj.transform.parent = centerContent;
            obj.transform.localPosition = new Vector3(0, 0, -10f);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.SetTrainData(info, camp, this);
            // Zero-padded names ("00" to "09", then "10" and up) keep string order the same as
            // numeric order up to 99.
            if (showCount < 10)
            {
                obj.gameObject.name = "0" + showCount;
            } else
            {
                obj.gameObject.name = showCount + "";
            }
            showCount++;
            // Every second row gets the alternate background.
            if (showNum % 2 == 1)
            {
                obj.sprite.spriteName = "icon_bg_box_2";
            }
            showNum++;
        }
        centerContent.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Builds the queue list in two passes: first the started tasks that still have time left, then
    /// the waiting tasks. The stripe counter runs across both passes.
    /// </summary>
    public void initRightGroup() //等待列表
    {
        foreach (Transform child in rightContent)
        {
            Destroy(child.gameObject);
        }
        if (Player.self != null && Player.self.getManorBases() != null)
        {
            camp = Player.self.getManorBases().getBuild(Build.getBuildType(camp), camp.getIndex()) as TrainingCamp;
        }
        SoldierTrainQueue queue = camp.getQueue();
        SoldierTrainTask[] tasks = queue.getSoldierTrainTask();
        int showNum = 0;
        for (int i = 0; i < tasks.Length; i++)
        {  // [未开始]列表
            // Started tasks with no time left are not listed.
            if (tasks[i].getLeaveTime() <= 0)
            {
                continue;
            }
            int solID = tasks[i].getTrainSid();
            Soldier obj = Soldier.factory.newSample(solID) as Soldier;
            WindowBarracks1_Box3 obj1 = ResourceManager.instance.creatGameObject(
                "scenes/windows/barracks1/WindowBarracks1_Box3")
                .GetComponent<WindowBarracks1_Box3>();
            obj1.transform.parent = rightContent;
            obj1.transform.localPosition = new Vector3(0, 0, -10f);
            obj1.transform.localScale = new Vector3(1, 1, 1);
            // The first boolean is false for started tasks here and true for waiting ones in the
            // second pass.
            obj1.SetData(obj, camp, this, tasks[i], false, false);
            // Rows in this pass are named from the array index; rows in the waiting pass are named
            // from the running showNum count.
            if (i < 10)
            {
                obj1.gameObject.name = "0" + i;

            } else
            {
                obj1.gameObject.name = i + "";
            }
            if (showNum % 2 == 1)
            {
                obj1.sprite.spriteName = "icon_bg_box_2";
            }
            showNum++;
        }
        tasks = queue.getSoldierTrainWaitTasks();
        for (int i = 0; i < tasks.Length; i++)
        {   // [等待]列表
            int solID = tasks[i].getTrainSid();
            Soldier obj = Soldier.factory.newSample(solID) as Soldier;
            WindowBarracks1_Box3 obj1 = ResourceManager.instance.creatGameObject(
                "scenes/windows/barracks1/WindowBarracks1_Box3")
                .GetComponent<WindowBarracks1_Box3>();
            obj1.transform.parent = rightContent;
            obj1.transform.localPosition = new Vector3(0, 0, -10f);
            obj1.transform.localScale = new Vector3(1, 1, 1);
            obj1.SetData(obj, camp, this, tasks[i], true, false);
            if (showNum < 10)
            {
                obj1.gameObject.name = "0" + showNum;
            } else
            {
                obj1.gameObject.name = showNum + "";
            }
            if (showNum % 2 == 1)
            {
                obj1.sprite.spriteName = "icon_bg_box_2";
            }
            showNum++;
        }
        rightContent.GetComponent<UITable>().repositionNow = true;
    }
    /// <summary>
    /// Repaints the countdown each tick. When it reaches zero, or when there is no task, the
    /// buttons return to idle and the tick stops.
    /// </summary>
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "timer")
        {
            if (bluTask != null)
            {
                int time = bluTask.getLeaveTime();
                labelUpTime.text = DateKit.toString(time);
                timeBar.sliderValue = 1 - time * 1f / camp.getUpLevelTime();
                if (time <= 0)
                {
                    // 修改按钮状态
                    changeBuildState(false);
                    // 移除监听
                    TimerCenter.timerCenter.removeEvent(timerEvent);
                }
            } else
            {
                TimerCenter.timerCenter.removeEvent(timerEvent);
            }
        }
    }
    /// <summary>
    /// true selects the upgrading layout: speed and cancel buttons plus the progress bar, with the
    /// static time hidden. false selects the idle layout, which depends on whether the camp is
    /// still unbuilt (level 0).
    /// </summary>
    void changeBuildState(bool isUping)
    {
        if (isUping)
        {
            if (addButton != null)
            {
                addButton.gameObject.SetActive(false);
            }
            speedButton.gameObject.SetActive(true);
            escButton.gameObject.SetActive(true);
            upButton.gameObject.SetActive(false);
            timeBar.gameObject.SetActive(true);
            icoTime.gameObject.SetActive(false);
            labelBuildTime.gameObject.SetActive(false);
        } else
        {
            // Level 0 offers the build button only and hides the soldier and queue tabs; a built
            // camp offers upgrade and both tabs.
            if (camp.getLevel() == 0)
            {
                if (addButton != null)
                {
                    addButton.gameObject.SetActive(true);
                }
                upButton.gameObject.SetActive(false);
                button2.SetActive(false);
                button3.SetActive(false);
            } else
            {
                if (addButton != null)
                {
                    addButton.gameObject.SetActive(false);
                }
                if (upButton != null)
                {
                    upButton.gameObject.SetActive(true);
                }
                button2.SetActive(true);
                button3.SetActive(true);
            }
            speedButton.gameObject.SetActive(false);
            escButton.gameObject.SetActive(false);
            timeBar.gameObject.SetActive(false);
            icoTime.gameObject.SetActive(true);
            labelBuildTime.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sends a clear-CD request for a training task. The loading overlay opened here is closed by
    /// the "clearTrainTaskCD" success branch of action().
    /// </summary>
    public void VButtonClick(QueueTask task)
    {
        WindowLoadingManager.OpenLoading();
        int type = Build.getBuildType(camp);
        ByteBuffer odds = new ByteBuffer();

        // Payload: DECR_CD byte, true, task sid, building type byte, building index byte.
        odds.writeByte(QueueAccessPortDef.DECR_CD);
        odds.writeBoolean(true);
        odds.writeInt(task.getSid());
        odds.writeByte(type);
        odds.writeByte(camp.getIndex());
        ActionEvent actionEvent = null;
        actionEvent = new ActionEvent(this, "clearTrainTaskCD");

        QueueTask taskNew = Player.self.getManorBases().getBuild(type, camp.getIndex()).getTask(task.getSid());
        if (taskNew != null)
        {      //增加判断，不然传入的值是取得进入时候的值,如果任务正在执行，可能时间是2秒后结束的，那么就会出错
            actionEvent.setTemp(taskNew);
        } else
        {
            actionEvent.setTemp(task);
        }
        DataAccessHandler.instance.access(TcpManager.connect, 1009, odds, actionEvent);

    }
    /// <summary>
    /// Same layout as VButtonClick but with REMOVE_TASK; the reply is routed as "removeTrainTask".
    /// </summary>
    public void XButtonClick(QueueTask task)
    {
        int type = Build.getBuildType(camp);
        WindowLoadingManager.OpenLoading();
        ByteBuffer odds = new ByteBuffer();
        odds.writeByte(QueueAccessPortDef.REMOVE_TASK);
        odds.writeBoolean(true);
        odds.writeInt(task.getSid());
        odds.writeByte(type);
        odds.writeByte(camp.getIndex());
        ActionEvent actionEvent = new ActionEvent(this, "removeTrainTask");
        QueueTask taskNew = Player.self.getManorBases().getBuild(type, camp.getIndex()).getTask(task.getSid());
        if (taskNew != null)
        {      //增加判断，不然传入的值是取得进入时候的值,如果任务正在执行，可能时间是2秒后结束的，那么就会出错
            actionEvent.setTemp(taskNew);
        } else
        {
            actionEvent.setTemp(task);
        }
        //设置值为了后面取任务，此时如果任务已经不存在了，就可能会出错
        DataAccessHandler.instance.access(TcpManager.connect, 1009, odds, actionEvent);
    }
    /// <summary>
    /// The order of the checks decides which error is reported; for example, being short on both
    /// money and wood returns 1. 999 means all six are met.
    /// </summary>
    int checkIsCanUp()
    {
        if (need[0] > have[0])
        {//衙署等级
            return 0;
        }
        if (need[1] > have[1])
        {//银币
            return 1;
        }
        if (need[2] > have[2])
        {//铁矿
            return 2;
        }
        if (need[3] > have[3])
        {//粮食
            return 3;
        }
        if (need[4] > have[4])
        {//木料
            return 4;
        }
        if (need[5] > have[5])
        {//皮革
            return 5;
        }
        return 999;
    }
    /// <summary>
    /// Routes server replies by the action name given when the request was sent. Each success
    /// branch applies the change locally and refreshes the view, and each failure branch logs the
    /// DataAccessException and passes it to NetErrorManager.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "trainTask")
        {//建新兵把
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer odds = (ByteBuffer)actionEvent.parameter;
                int type = Build.getBuildType(camp);
                // The first byte is a result code, and 0 means success. Only then are costs
                // deducted, using openSoSid and numNeed from the request.
                int errorCode = odds.readUnsignedByte();
                if (errorCode != 0)
                {
                    Tips.show("@Barracks1 build train task error,error" + errorCode);
                } else
                {
                    camp.decrTrainCost(type, camp.getIndex(), Player.self.getManorBases(), openSoSid, numNeed, Player.self);
                }
                // The queue is re-read from the rest of the buffer whatever the result code was.
                camp.getQueue().bytesRead(odds);
                // Closes the training dialog and restores the soldier list before it is rebuilt.
                onSubItemPush(null);
                this.initCenterGroup();
            } else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build train task error,message=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        } else if (action == "removeTrainTask")
        {//移除任务
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                // The event carries the task chosen when the request was sent.
                SoldierTrainTask soldierTrainTask = actionEvent.getTemp() as SoldierTrainTask;
                int type = Build.getBuildType(camp);
                Build build = Player.self.getManorBases().getBuild(type, camp.getIndex());
                build.removeTask(soldierTrainTask.getSid(), Player.self);
                this.initRightGroup();
            } else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        } else if (action == "clearTrainTaskCD")
        {//马上完成cd
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                SoldierTrainTask soldierTrainTask = actionEvent.getTemp() as SoldierTrainTask;
                // The clear cost is read from the queue before clearCD applies it.
                soldierTrainTask.clearCD(Player.self, camp.getQueue().getClearCDCost(soldierTrainTask));
                this.initRightGroup();
            } else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        } else if (action == "removeBuildLevelUpTask")
        {//正在升级的，取消升级
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // After the task is removed and the tick stopped, update() runs setData again,
                // which finds no task and switches to the idle buttons; BuildManager is then
                // refreshed as well.
                Player.self.getManorBases().getBuildQueue().removeTask(buildLevelUpTask.getSid(), Player.self);
                TimerCenter.timerCenter.removeEvent(this.timerEvent);
                this.update();
                BuildManager.instance.update();
            } else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        } else if (action == "clearBuildLevelUpTaskCD")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The clear cost is read before clearCD; update() then rebuilds the window from
                // the build queue.
                buildLevelUpTask.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask));
                TimerCenter.timerCenter.removeEvent(this.timerEvent);
                update();
            } else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
    }

    /// <summary>
    /// Re-registers for queue changes, fetches the current build for this camp's type and index,
    /// and reruns setData, whose cast requires a TrainingCamp.
    /// </summary>
    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);
        Build build = Player.self.getManorBases().getBuild(Build.getBuildType(camp), camp.getIndex());
        setData(build);
    }

    /// <summary>
    /// Closes the training dialog. If the soldier tab is showing, it restores the list and rebuilds
    /// it.
    /// </summary>
    public void onSubItemPush(Soldier s)
    {
        Destroy(curOpen);
        if (NGUITools.GetActive(centerGroup))
        {
            centerContent.gameObject.SetActive(true);
            dialoghook.gameObject.SetActive(false);
            initCenterGroup();
        }
    }

    /// <summary>
    /// Type 14 is a tab click and type 45 a training request from a soldier box; queue manager
    /// notices for the camp or for buildings refresh the window.
    /// </summary>
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 14)
        {
            tabButtonClick(((ButtonBase)source).gameObject);
        } else if (type == 45)
        { //等于等待状态的征兵按钮
            // 征兵
            NGUI_buttonBase baseTemp = source as NGUI_buttonBase;
            WindowBarracks1_box fa = baseTemp.data as WindowBarracks1_box;
            // The requested count comes from the box passed in the button's data; a zero count
            // shows a tip but the check and request still follow.
            int num = fa.getNeedNum();
            numNeed = num;
            int type1 = Build.getBuildType(camp);
            if (num == 0)
            {
                Tips.show("@Barracks1 build train task error,error");
            }
            // checkTrain returns 0 when training is allowed; any other value is appended to the
            // error tip.
            int check = camp.checkTrain(type1, camp.getIndex(), Player.self.getManorBases(), openSoSid, num, Player.self);
            if (check == 0)
            {
                WindowLoadingManager.OpenLoading();
                ByteBuffer odds = new ByteBuffer();
                // Payload: Train_Task byte, building type byte, index byte, soldier sid as a
                // short, count as an int.
                odds.writeByte(QueueAccessPortDef.Train_Task);
                odds.writeByte(type1);
                odds.writeByte(camp.getIndex());
                odds.writeShort(openSoSid);  //这里的openSoSid是选中的兵种类型
                odds.writeInt(num);
                ActionEvent action = new ActionEvent(this, "trainTask");
                DataAccessHandler.instance.access(TcpManager.connect, 1009, odds, action);

            } else
            {
                Tips.show("@Barracks1 build train task error,error" + check);
            }
        } else if ((source == QueueTaskManager.queueTaskManager) && (type == QueueTaskManager.TRAINCAMP_CHANGE))
        {
            // 清除显示
            if (NGUITools.GetActive(centerGroup))
            {
                // Only tabs that are currently showing are rebuilt.
                initCenterGroup();
            }
            if (NGUITools.GetActive(rightGroup))
            {
                initRightGroup();
            }
        } else if ((source == QueueTaskManager.queueTaskManager) && (type == QueueTaskManager.BUILD_CHANGE))
        {
            // Stops the old tick before update() reruns setData, which starts a new one if an
            // upgrade is still pending.
            TimerCenter.timerCenter.removeEvent(timerEvent);
            update();
        }
    }

    /// <summary>
    /// Opens the training dialog for one soldier: it hides the list if the soldier tab is showing,
    /// clears the hook, records the sid and places a fresh Box2 prefab under the hook.
    /// </summary>
    public void OnSubItemPop(Soldier so)
    {
        if (NGUITools.GetActive(centerGroup))
        {
            centerContent.gameObject.SetActive(false); //滚动区域关闭
            dialoghook.gameObject.SetActive(true);
        }

        // Any earlier dialog under the hook is removed, so only one is open at a time.
        TransformKit.destroyChilds(dialoghook);
        openSoSid = so.getSid();

        curOpen = ResourceManager.instance.creatGameObject(
           "scenes/windows/barracks1/WindowBarracks1_Box2");
        WindowBarracks1_box box = curOpen.GetComponent<WindowBarracks1_box>();
        curOpen.transform.parent = dialoghook;
        curOpen.transform.localPosition = new Vector3(0, 34.23f, 0);
        curOpen.transform.localScale = Vector3.one;
        box.SetTrainData(so, camp, this);
    }

    /// <summary>
    /// Unregisters from QueueTaskManager and stops the tick so neither calls back into a destroyed
    /// window.
    /// </summary>
    public override void destroy()
    {
        base.destroy();
        QueueTaskManager.removeChangeListener(this);
        TimerCenter.timerCenter.removeEvent(timerEvent);
    }
}
