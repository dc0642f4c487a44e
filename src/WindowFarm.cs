/*
 * Runs the detail window of one farm: it shows level, output and upgrade time, plus a requirement
 * table, and switches between idle and upgrading button sets. setMode and update reload the manor
 * data and the pending level-up task before showUI. A one-second TimerEvent then drives
 * isUpgradeing until the task ends. change turns button events into confirmations or BuildManager
 * calls, and the confirm handlers send remove or clear-CD requests whose replies arrive in action.
 */
using UnityEngine;

public class WindowFarm : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
    public Build mode;

    public UILabel labelBuildNameLv;
    public UILabel labelBuildSM;
    public UILabel labelBuildTime;

    public UILabel labelUpTime;

    //升级状态栏
    public NGUI_buttonBase buttonUpgrade;
    public NGUI_buttonBase buttonSpeedUpgrade;
    public NGUI_buttonBase buttonAdd;
    public NGUI_buttonBase buttonRemove;
    public NGUI_buttonBase buttonEsc;

    public UISlider timeBar;
    public UISprite icoTime;

    //要求表
    public UITable contentXBOX;

    private ManorBases manorBases;
    /// <summary>
    /// The one-second "timer" event; removed when the countdown ends or no task exists, and created
    /// again on upgrade start and on queue changes.
    /// </summary>
    private TimerEvent timeEvent;
    /// <summary>
    /// Pending level-up task for this build, or null; refreshed by getNewBuildMSG.
    /// </summary>
    private BuildLevelUpTask levelUpTask;

    /// <summary>
    /// Same row order as the create window: 0 office level, 1 money, 2 iron, 3 food, 4 wood, 5
    /// leather; filled by initXBOX, read by checkIsUp.
    /// </summary>
    [HideInInspector]
    public int[] need = new int[6];
    [HideInInspector]
    public int[] have = new int[6];

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        QueueTaskManager.addChangeListener(this);
        // Started on open; isUpgradeing removes it again when no task is running.
        timeEvent = new TimerEvent(this, "timer", 1000);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    public void setMode(Build build)
    {
        mode = build;
        // getNewBuildMSG has to run before showUI, which reads manorBases and levelUpTask.
        getNewBuildMSG();
        showUI();
    }
    //消毁清除监听
    public override void destroy()
    {
        // Undoes both registrations made in init.
        base.destroy();
        QueueTaskManager.removeChangeListener(this);
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }
    //计时器更新升级时间
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "timer")
        {
            isUpgradeing();
        }
    }
    //打开时更新数据
    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);
        // Replaces mode with the manor's current build of the same type and index, so level
        // changes made elsewhere are picked up.
        mode = Player.self.getManorBases().getBuild(Build.getBuildType(mode), mode.getIndex());
        getNewBuildMSG();
        showUI();
    }
    //更新界面
    public void showUI()
    {
        labelBuildNameLv.text = Translator.trans("WindowFarm") + " " + StringKit.toLevel(mode.getLevel());
        // Output is shown times 60 with thousands separators, at the manor level that
        // getNewBuildMSG loaded.
        labelBuildSM.text = Translator.trans("WindowFarm1", StringKit.intToThousand(mode.getOutput(5, manorBases.getLevel()) * 60), StringKit.intToThousand(mode.getResourceMax(5, manorBases.getLevel())));
        labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
        initXBOX();
        // The idle layout is set first; isUpgradeing then switches to the upgrading layout if a
        // task still has time left.
        changeUpType(1);
        isUpgradeing();
    }
    //获得最新数据
    public void getNewBuildMSG()
    {
        manorBases = Player.self.getManorBases();
        BuildQueue bq = manorBases.getBuildQueue();
        // Looks up a BUILD_LEVELUP_TYPE task by this build's sid, type and index; null means no
        // upgrade is running.
        levelUpTask = bq.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
    }
    //更新升级时间
    public void isUpgradeing()
    {
        if (levelUpTask != null)
        {
            int time = levelUpTask.getLeaveTime();
            labelUpTime.text = DateKit.toString(time);
            // Progress is the elapsed share of the full upgrade time, e.g. 30 s left of 120 s
            // gives 0.75.
            timeBar.sliderValue = 1 - (time * 1.0f / mode.getUpLevelTime());
            // At zero only the timer is stopped; the button layout is left as it was.
            if (time <= 0)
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

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 53)
        {
            // Removal asks for confirmation first; removeBuild_Yes runs on OK.
            Alert.show("@WindowDTitle4", "@WindowDTitle5", removeBuild_Yes, "@ok", "@cancle");
        }
        else if (type == 52)
        {
            Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");
        }
        else if (type == 55)
        {
            // The level cap is checked first, because at max level initXBOX returns before
            // refilling need/have.
            if (mode.getLevel() >= Player.MAX_LEVEL)
            {
                Tips.show("@BuildUpError7");
                return;
            }
            // checkIsUp returns 999 when every requirement is met; otherwise its index picks the
            // tip, e.g. too little iron shows "@BuildUpError2".
            if (checkIsUp() == 999)
            {
                // A new timer event is registered because isUpgradeing may have removed the old
                // one.
                timeEvent = new TimerEvent(this, "timer", 1000);
                TimerCenter.timerCenter.addEvent(timeEvent);
                //升级基本属性
                Build build = BuildManager.instance.selectView.mode;
                // The upgrade targets the building selected in BuildManager rather than this.mode,
                // and this window is passed to levelUp.
                int fixedIndex = BuildManager.instance.selectView.fixedIndex;
                BuildManager.instance.levelUp(build.getSid(), fixedIndex, this);
            }
            else
            {
                Tips.show("@BuildUpError" + checkIsUp());
            }
        }
        else if (type == 56)
        {
            // The build queue prices clearing the current task, and that price is compared with
            // the player's total gold before asking.
            int needGold = Player.self.getManorBases().getBuildQueue().getClearCDCost(levelUpTask);
            if (needGold <= Player.self.getTolGold())
            {
                Alert.show("@alert", Translator.trans("BuildUpGold", needGold + ""), speedUpBuild_Yes, "@ok", "@cancle");
            }
            else
            {
                GoldLackKit.noGold("BuildUpNoGold", needGold + "");
            }

        }
        else if (type == 54)
        {
            // Creation uses the same requirement check, with tip keys prefixed "@BuildCrError".
            if (checkIsUp() == 999)
            {
                BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), name);
            }
            else
            {
                Tips.show("@BuildCrError" + checkIsUp());
            }
        }
        else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
        {
            TimerCenter.timerCenter.removeEvent(timeEvent);
            timeEvent = new TimerEvent(this, "timer", 1000);
            TimerCenter.timerCenter.addEvent(timeEvent);
            update();
        }
    }
    //消息回调
    public void action(ActionEvent actionEvent)
    {
        // The loading window is closed for every reply, success or failure.
        WindowManager.closeWindow("WindowLoading");
        string action = (string)actionEvent.action;
        if (action == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // On success the task is dropped from the local queue, the countdown stopped, and
                // both this window and BuildManager refreshed.
                Player.self.getManorBases().getBuildQueue().removeTask(buildLevelUpTask.getSid(), Player.self);
                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
                BuildManager.instance.update();
                return;
            }
            else
            {
                // Failure replies carry a DataAccessException in parameter; it is logged and
                // handed to NetErrorManager.
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + dae.Message, dae);

                NetErrorManager.Instance.NetErrorPrograss(dae);
                return;
            }
        }
        else if (action == "clearBuildLevelUpTaskCD")
        {
            if (actionEvent.isOK())
            {
                BuildLevelUpTask levelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The clear-CD cost is recomputed from the queue when the reply arrives and passed
                // to clearCD.
                levelUpTask.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(levelUpTask));
                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
                return;
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + dae.Message, dae);

                NetErrorManager.Instance.NetErrorPrograss(dae);
                return;
            }
        }
    }

    //要求表
    public void initXBOX()
    {
        // Old rows are cleared before the max-level check, so a farm at the cap shows an empty
        // table.
        foreach (Transform trans in contentXBOX.transform)
        {
            GameObject.Destroy(trans.gameObject);
        }
        if (mode.getLevel() >= Player.MAX_LEVEL)
        {
            return;
        }

        // Costs come from row mode.getLevel(); columns are read as 1 money, 2 iron, 3 wood, 4
        // leather, 5 food.
        int[][] c = mode.getUpLevelConsumes();
        // The office row asks for one level above this farm, e.g. a level 3 farm needs function
        // build 0 at level 4.
        need[0] = mode.getLevel() + 1;
        have[0] = manorBases.getFunctionBuild(0).getLevel();

        need[1] = c[mode.getLevel()][1];
        have[1] = manorBases.getMoney();

        need[2] = c[mode.getLevel()][2];
        have[2] = manorBases.getIron();

        need[3] = c[mode.getLevel()][5];
        have[3] = manorBases.getFood();

        need[4] = c[mode.getLevel()][3];
        have[4] = manorBases.getWood();

        need[5] = c[mode.getLevel()][4];
        have[5] = manorBases.getLeather();


        //star生成清单
        for (int i = 0; i < 6; i++)
        {
            // Only nonzero needs get a row; the tick and a white have label mean need <= have.
            if (need[i] != 0)
            {
                WindowBuildItem r = (ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX")).GetComponent<WindowBuildItem>();
                r.transform.parent = contentXBOX.transform;
                r.transform.localPosition = new Vector3(0, 0, -10);
                r.transform.localScale = new Vector3(1, 1, 1);
                r.gameObject.name = i + "";
                bool isResourceEnough = need[i] <= have[i];

                if (!isResourceEnough)
                {
                    r.okSprite.alpha = 0;
                }
                else
                {
                    r.okSprite.alpha = 1;
                }
                if (i == 0)
                {
                    r.kindLabel.text = Translator.trans("office");
                    r.needLabel.text = "LV." + need[i];
                    r.haveLabel.text = ColorKit.setLabelColor("LV." + have[i], isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_rank";
                }
                else if (i == 1)
                {
                    r.kindLabel.text = Translator.trans("money");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 2)
                {
                    r.kindLabel.text = Translator.trans("iron");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 3)
                {
                    r.kindLabel.text = Translator.trans("food");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 4)
                {
                    r.kindLabel.text = Translator.trans("wood");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    r.kindLabel.text = Translator.trans("leather");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_leather";
                }
            }
            //end

        }

        // Makes the UITable lay out the new rows.
        contentXBOX.repositionNow = true;

    }
    //条件判断
    private int checkIsUp()
    {
        // Checks requirements in index order and returns the first unmet index (0 office, 1 money,
        // 2 iron, 3 food, 4 wood, 5 leather), or 999 when all are met; it reads need/have as the
        // last initXBOX left them.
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
    //修改菜单项
    private void changeUpType(int num)
    {
        // 1 is the idle layout: an unbuilt farm (level 0) shows only the add button, a built one
        // upgrade and remove, and both keep the static time label. 2 is the upgrading layout with
        // speed-up, cancel and the progress bar.
        switch (num)
        {
            case 1:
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
                    return;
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

    //移除确认
    private void removeBuild_Yes()
    {
        // Asks BuildManager to remove this build, passing this window's name.
        BuildManager.instance.removeBuild(mode.getSid(), mode.getIndex(), name);
    }
    //加速确认
    private void speedUpBuild_Yes()
    {
        // Fetches the task again, then sends a DECR_CD request (command byte, false flag, task
        // sid) over the TCP connection. The task rides in the event's temp and the reply reaches
        // action as "clearBuildLevelUpTaskCD"; nothing is sent when no task remains.
        getNewBuildMSG();
        if (levelUpTask != null)
        {
            ByteBuffer bytes = new ByteBuffer();
            bytes.writeByte(QueueAccessPortDef.DECR_CD);
            bytes.writeBoolean(false);
            bytes.writeInt(levelUpTask.getSid());
            ActionEvent actionEvent = new ActionEvent(this, "clearBuildLevelUpTaskCD");
            actionEvent.setTemp(levelUpTask);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, bytes, actionEvent);
        }
    }
    //升级取消
    private void escUpBuild_Yes()
    {
        // Sends the same request layout with REMOVE_TASK; the reply reaches action as
        // "removeBuildLevelUpTask".
        getNewBuildMSG();
        // levelUpTask is checked for null as in speed up.
        if (levelUpTask == null)
        {
            return;
        }
        ByteBuffer bytes = new ByteBuffer();
        bytes.writeByte(QueueAccessPortDef.REMOVE_TASK);
        bytes.writeBoolean(false);
        bytes.writeInt(levelUpTask.getSid());
        ActionEvent actionEvent = new ActionEvent(this, "removeBuildLevelUpTask");
        actionEvent.setTemp(levelUpTask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, bytes, actionEvent);
    }
}
