/*
 * Drives a building's upgrade window. It shows the building's level, output and cap, lists what
 * the next level costs against what the manor holds, and swaps an idle layout for an in-progress
 * layout with a countdown bar. setMode or update reloads the Build, getNewBuildMSG caches the
 * manor and any queued level-up task, and showUI then redraws everything; the need and have arrays
 * filled by initXBOX are what checkIsUp later tests. Button and guide events arrive through
 * change, confirmed dialogs send queue requests to the server, and the replies come back through
 * action, which applies them locally and refreshes. A timer event keeps calling isUpgradeing to
 * move the countdown and is removed once no task has time left.
 */
using UnityEngine;

public class WindowMoney : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
    /// <summary>
    /// The building shown; update replaces it with the manor's current copy, looked up by type and
    /// index, so a stale reference is not kept across refreshes.
    /// </summary>
    public Build mode;

    public UILabel labelBuildNameLv;
    public UILabel labelBuildSM;
    public UILabel labelBuildTime;
    public UILabel labelUpTime;

    public NGUI_buttonBase buttonUpgrade;
    public NGUI_buttonBase buttonSpeedUpgrade;
    public NGUI_buttonBase buttonAdd;
    public NGUI_buttonBase buttonEsc;

    public UISlider timeBar;
    public UISprite icoTime;

    /// <summary>
    /// Cached by getNewBuildMSG; showUI and initXBOX read it, so getNewBuildMSG must run before
    /// them.
    /// </summary>
    private ManorBases manorBases;
    /// <summary>
    /// Tick event for the countdown; it is recreated when an upgrade starts or the queue changes,
    /// and destroy removes whichever instance is current.
    /// </summary>
    private TimerEvent timeEvent;

    /// <summary>
    /// The queued level-up task for this building, or null when none is queued or the lookup
    /// returns another task type (the as cast then yields null).
    /// </summary>
    private BuildLevelUpTask levelUpTask;

    public UITable contentXBOX;
    /// <summary>
    /// Six requirement slots filled by initXBOX and tested by checkIsUp: slot 0 compares the target
    /// level with function build 0's level, and slots 1 to 5 compare resource costs with stock.
    /// </summary>
    [HideInInspector]
    public int[] need = new int[6];
    [HideInInspector]
    public int[] have = new int[6];

    #region BaseMothed

    /// <summary>
    /// Registers with the scene and the task queue, starts the tick and marks the window open;
    /// destroy drops the queue listener and the tick again.
    /// </summary>
    public override void init()
    {

        base.init();

        SceneManager.instance.getScene().addListener(this);
        QueueTaskManager.addChangeListener(this);
        timeEvent = new TimerEvent(this, "timer", 1000L);
        TimerCenter.timerCenter.addEvent(timeEvent);
        SceneManagerLayer.Instance.setWindowUIOpen(this.name);//当前窗口设为打开
    }

    /// <summary>
    /// Entry point after init: the task lookup must come before showUI, because showUI reads
    /// manorBases and levelUpTask.
    /// </summary>
    public void setMode(Build build)
    {
        mode = build;
        getNewBuildMSG();
        showUI();
    }

    public override void destroy()
    {
        base.destroy();
        QueueTaskManager.removeChangeListener(this);
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }
    #endregion
    #region TimerListener

    /// <summary>
    /// Only the "timer" action is handled; each tick recomputes the remaining time from the task
    /// instead of counting down locally.
    /// </summary>
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "timer")
        {
            isUpgradeing();
        }
    }

    #endregion

    /// <summary>
    /// Full refresh used after queue changes and server replies: it re-adds the queue listener,
    /// reloads the building by type and index so level and costs are current, then re-reads the
    /// task and redraws.
    /// </summary>
    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);
        mode = Player.self.getManorBases().getBuild(Build.getBuildType(mode), mode.getIndex());
        getNewBuildMSG();
        showUI();
    }

    public void showUI()
    {
        labelBuildNameLv.text = Translator.trans("WindowMoney") + " " + StringKit.toLevel(mode.getLevel());
        // The output for kind 1 at the manor level is multiplied by 60 before formatting; the
        // second value is the cap for the same kind.
        labelBuildSM.text = Translator.trans("WindowMoney1", StringKit.intToThousand(mode.getOutput(1, manorBases.getLevel()) * 60),
            StringKit.intToThousand(mode.getResourceMax(1, manorBases.getLevel())));
        labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
        initXBOX();
        // Order matters: changeUpType(1) sets the idle layout, and isUpgradeing then switches to
        // the in-progress layout only if a task still has time left.
        changeUpType(1);
        isUpgradeing();
    }

    public void getNewBuildMSG()
    {
        manorBases = Player.self.getManorBases();
        BuildQueue bq = manorBases.getBuildQueue();
        // Looks up the level-up task by this building's sid, type and index in the manor's build
        // queue.
        levelUpTask = bq.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
    }

    /// <summary>
    /// Shows the remaining time and fills the bar with the elapsed fraction: with 30 left of a 120
    /// upgrade time, the bar is 1 - 30/120 = 0.75. At zero remaining, or with no task, the tick is
    /// removed and the layout is left as it is; only an upgrade start or a queue change adds a tick
    /// again.
    /// </summary>
    public void isUpgradeing()
    {
        if (levelUpTask != null)
        {
            int time = levelUpTask.getLeaveTime();
            labelUpTime.text = DateKit.toString(time);
            timeBar.sliderValue = 1 - time * 1f / mode.getUpLevelTime();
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

    #region ChangeListener

    /// <summary>
    /// Routes guide and button events by type code after the base handler runs; the queue-change
    /// case is tested last and also requires the source to be the QueueTaskManager instance.
    /// </summary>
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == (int)GuideDef.NEXT_STEP_DEF)
        {
            // Cancel-upgrade confirmation; escUpBuild_Yes runs only if the player confirms.
            Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");
        }
        else if (type == (int)GuideDef.NGUI_BUILD_UPLEVEL_DEF)
        {
            // At max level initXBOX adds no rows and leaves need and have as they were, so this
            // check runs before checkIsUp.
            if (mode.getLevel() >= Player.MAX_LEVEL)
            {
                Tips.show("@BuildUpError7");
            }
            else
            {
                //新手引导：点击升级
                int uplevelNum = checkIsUp();
                // 999 means every slot is met; for example, slot 0 met but money short returns 1
                // and shows "@BuildUpError1".
                if (uplevelNum == 999)
                {
                    // The tick is started before the upgrade is requested, so the countdown can
                    // run once the task appears.
                    timeEvent = new TimerEvent(this, "timer", 1000L);
                    TimerCenter.timerCenter.addEvent(timeEvent);
                    // The building and index sent come from BuildManager's selected view, not from
                    // mode.
                    Build build = BuildManager.instance.selectView.mode;
                    int fi = BuildManager.instance.selectView.fixedIndex; ;
                    BuildManager.instance.levelUp(build.getSid(), fi, this);
                }
                else
                {
                    Tips.show("@BuildUpError" + uplevelNum);
                }
            }
        }
        else if (type == (int)GuideDef.NGUI_BUILD_CLEARCOOL_DEF)
        {
            // The cost is compared with total gold before asking: a confirmation leads to
            // speedUpBuild_Yes, a shortfall to the no-gold prompt.
            int cost = Player.self.getManorBases().getBuildQueue().getClearCDCost(levelUpTask);
            if (cost <= Player.self.getTolGold())
            {
                Alert.show("@alert", Translator.trans("BuildUpGold", cost.ToString()), speedUpBuild_Yes, "@ok", "@cancle");
            }
            else
            {
                GoldLackKit.noGold("BuildUpNoGold", cost.ToString());
            }
        }
        else if (type == (int)GuideDef.NGUI_BUILD_DEF)
        {
            // Construct path, gated by the same requirement check; a failing slot n shows
            // "@BuildCrError" + n.
            if (checkIsUp() == 999)
            {
                BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), this.name);
            }
            else
            {
                Tips.show("@BuildCrError" + checkIsUp());
            }
        }
        else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
        {
            // The tick is replaced before update; a fresh update removes it again if no task is
            // running.
            TimerCenter.timerCenter.removeEvent(timeEvent);
            timeEvent = new TimerEvent(this, "timer", 1000L);
            TimerCenter.timerCenter.addEvent(timeEvent);
            update();
        }
    }

    #endregion

    #region ActionListener

    /// <summary>
    /// Receives the server replies to the requests sent by speedUpBuild_Yes and escUpBuild_Yes,
    /// keyed by action name, with the task carried in the event's temp slot. On failure the
    /// parameter is treated as a DataAccessException, logged and passed to NetErrorManager.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string actionType = (string)actionEvent.action;
        if (actionType == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                BuildLevelUpTask removeTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The task is removed locally only after the server accepts; the tick is then
                // stopped before the refresh, so no countdown runs for a task that is gone, and
                // BuildManager is refreshed as well.
                Player.self.getManorBases().getBuildQueue().removeTask(removeTask.getSid(), Player.self);

                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
                BuildManager.instance.update();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (actionType == "clearBuildLevelUpTaskCD")
        {
            if (actionEvent.isOK())
            {
                BuildLevelUpTask removeTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The cost is recomputed from the queue for the same task and applied locally
                // through clearCD.
                removeTask.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(removeTask));

                TimerCenter.timerCenter.removeEvent(timeEvent);
                update();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the requirement rows from scratch: existing children are destroyed first, then one
    /// row is instantiated for each nonzero need, named by slot index and tinted, and the table is
    /// repositioned.
    /// </summary>
    public void initXBOX()
    {
        //遍历得到需要的数量和当前拥有
        foreach (Transform child in contentXBOX.transform)
        {
            Destroy(child.gameObject);
        }
        if (mode.getLevel() >= Player.MAX_LEVEL)
        {
            return;
        }
        // The cost row is indexed by the current level; resource slots 1 to 5 read columns 1, 2,
        // 5, 3 and 4 in that order.
        int[][] consumes = mode.getUpLevelConsumes();
        //0为官府等級 1为铜钱 2为铁矿 3为粮食 4为木石 5为皮甲
        need[0] = mode.getLevel() + 1;
        have[0] = manorBases.getFunctionBuild(0).getLevel();
        need[1] = consumes[mode.getLevel()][1];
        have[1] = manorBases.getMoney();
        need[2] = consumes[mode.getLevel()][2];
        have[2] = manorBases.getIron();
        need[3] = consumes[mode.getLevel()][5];
        have[3] = manorBases.getFood();
        need[4] = consumes[mode.getLevel()][3];
        have[4] = manorBases.getWood();
        need[5] = consumes[mode.getLevel()][4];
        have[5] = manorBases.getLeather();
        for (int i = 0; i < 6; i++)
        {
            // A zero-cost slot gets no row; checkIsUp still compares it, and a need of 0 passes
            // for any non-negative stock.
            if (need[i] != 0)
            {
                WindowBuildItem xbl = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                xbl.transform.parent = contentXBOX.transform;
                xbl.transform.localPosition = new Vector3(0, 0, -10);
                xbl.transform.localScale = new Vector3(1, 1, 1);
                xbl.gameObject.name = i.ToString();
                // A met requirement shows the ok mark and a white stock label; an unmet one hides
                // the mark and colours the stock red.
                bool up = need[i] <= have[i];
                if (!up)
                {
                    xbl.okSprite.alpha = 0;
                }
                else
                    xbl.okSprite.alpha = 1;
                if (i == 0)
                {
                    xbl.kindLabel.text = Translator.trans("office");
                    xbl.needLabel.text = "LV." + need[i].ToString();
                    xbl.haveLabel.text = ColorKit.setLabelColor("LV." + have[i].ToString(), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_rank";
                }
                else if (i == 1)
                {
                    xbl.kindLabel.text = Translator.trans("money");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 2)
                {
                    xbl.kindLabel.text = Translator.trans("iron");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 3)
                {
                    xbl.kindLabel.text = Translator.trans("food");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 4)
                {
                    xbl.kindLabel.text = Translator.trans("wood");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    xbl.kindLabel.text = Translator.trans("leather");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_leather";
                }
            }
        }
        // Tells the UITable to lay out the newly added rows.
        contentXBOX.repositionNow = true;
    }

    //return 0.官府等级不足 1.铜钱不足 2.铁矿不足 3.粮食不足 4.木石不足 5.皮甲不足 999.没有不足
    private int checkIsUp()
    {
        // Slots are tested in order and the first shortfall is reported, so a level shortfall
        // masks any resource shortfall; values come from the last initXBOX run.
        if (need[0] > have[0]) return 0;
        if (need[1] > have[1]) return 1;
        if (need[2] > have[2]) return 2;
        if (need[3] > have[3]) return 3;
        if (need[4] > have[4]) return 4;
        if (need[5] > have[5]) return 5;
        return 999;
    }

    /// <summary>
    /// Mode 1 is the idle layout and mode 2 the in-progress layout; any other value changes
    /// nothing. In mode 1 a level-0 building gets the add button instead of upgrade, and both
    /// variants show the duration icon and label.
    /// </summary>
    private void changeUpType(int num)
    {
        switch (num)
        {
            case 1:
                if (mode.getLevel() == 0)
                {
                    buttonAdd.gameObject.SetActive(true);
                    buttonUpgrade.gameObject.SetActive(false);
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
                    buttonSpeedUpgrade.gameObject.SetActive(false);
                    buttonEsc.gameObject.SetActive(false);
                    timeBar.gameObject.SetActive(false);
                    icoTime.gameObject.SetActive(true);
                    labelBuildTime.gameObject.SetActive(true);
                }
                break;
            // In progress, the speed-up and cancel buttons and the bar replace the duration icon
            // and label.
            case 2:
                buttonAdd.gameObject.SetActive(false);
                buttonUpgrade.gameObject.SetActive(false);
                buttonSpeedUpgrade.gameObject.SetActive(true);
                buttonEsc.gameObject.SetActive(true);
                timeBar.gameObject.SetActive(true);
                icoTime.gameObject.SetActive(false);
                labelBuildTime.gameObject.SetActive(false);
                break;
        }
    }

    //拆除建筑是
    private void removeBuild_Yes()
    {
        // Requests removal of this building by sid and index through BuildManager, passing this
        // window's name.
        BuildManager.instance.removeBuild(mode.getSid(), mode.getIndex(), this.name);
    }

    /// <summary>
    /// Runs after the player confirms. The task is read again so no request goes out if it ended in
    /// the meantime, and the packet carries the DECR_CD code, a false flag and the task sid; the
    /// reply returns to action as "clearBuildLevelUpTaskCD".
    /// </summary>
    private void speedUpBuild_Yes()
    {
        getNewBuildMSG();//防止建造完毕
        if (levelUpTask != null)
        {
            ByteBuffer poolBuffer = new ByteBuffer();
            poolBuffer.writeByte(QueueAccessPortDef.DECR_CD);
            poolBuffer.writeBoolean(false);
            poolBuffer.writeInt(levelUpTask.getSid());
            ActionEvent actionEvent = new ActionEvent(this, "clearBuildLevelUpTaskCD");
            actionEvent.setTemp(levelUpTask);
            DataAccessHandler.instance.access(TcpManager.connect, 1009,
                poolBuffer, actionEvent);
        }
    }

    /// <summary>
    /// Same request shape as speedUpBuild_Yes but with REMOVE_TASK, so the reply is handled under
    /// "removeBuildLevelUpTask".
    /// </summary>
    private void escUpBuild_Yes()
    {
        getNewBuildMSG();//防止建造完毕
        if (levelUpTask != null)
        {
            ByteBuffer poolBuffer = new ByteBuffer();
            poolBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
            poolBuffer.writeBoolean(false);
            poolBuffer.writeInt(levelUpTask.getSid());
            ActionEvent actionEvent = new ActionEvent(this, "removeBuildLevelUpTask");
            actionEvent.setTemp(levelUpTask);
            DataAccessHandler.instance.access(TcpManager.connect, 1009,
                poolBuffer, actionEvent);
        }
    }
}
