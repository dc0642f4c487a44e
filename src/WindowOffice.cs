/*
 * Drives an upgrade window titled with the "office" key. It shows level, output and cap text,
 * lists the next level's five resource costs against the manor's stock, and swaps an idle layout
 * for an in-progress one with a countdown bar. setMode or update reloads the Build, caches the
 * manor and any queued level-up task through getNewBuildMSG, and showUI redraws, while a timer
 * event keeps calling isUpgradeing as long as a task has time left. Guide and button events come
 * in through change, confirmed dialogs send queue requests to the server, and action applies the
 * replies locally before refreshing. Two panel groups toggle by button name, and a coroutine can
 * move the beginner guide's highlight onto a target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowOffice : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
    /// <summary>
    /// The building shown; update swaps it for the manor's current copy, found by type and index.
    /// </summary>
    public Build mode;

    public UILabel labelBuildNameLv;
    public UILabel labelBuildSM;
    public UILabel labelBuildTime;
    public UILabel labelUpTime;

    public NGUI_buttonBase buttonUpgrade;
    public NGUI_buttonBase buttonSpeedUpgrade;
    public NGUI_buttonBase buttonEsc;

    public UISlider timeBar;
    public UISprite icoTime;

    /// <summary>
    /// Two panels shown one at a time, switched by the "buildButton1" and "buildButton2" presses in
    /// change.
    /// </summary>
    public GameObject leftGroup;
    public GameObject rightGroup;

    /// <summary>
    /// Target that StartSelectArea re-parents the beginner guide's selection area onto.
    /// </summary>
    public GameObject guideCloseTarge;

    /// <summary>
    /// Set by getNewBuildMSG and read by showUI and initXBOX, so the lookup must run first.
    /// </summary>
    private ManorBases manorBases;
    /// <summary>
    /// Countdown tick; it is replaced on upgrade start and on queue change, and destroy removes the
    /// current instance.
    /// </summary>
    private TimerEvent timeEvent;

    /// <summary>
    /// Null when no level-up task is queued for this building or the lookup returns a different
    /// task type.
    /// </summary>
    private BuildLevelUpTask levelUpTask;

    public UITable contentXBOX;
    /// <summary>
    /// Five resource slots filled by initXBOX; there is no level slot here, and upgrade validation
    /// goes through the manor instead of these arrays.
    /// </summary>
    [HideInInspector]
    public int[] need = new int[5];
    [HideInInspector]
    public int[] have = new int[5];

    #region BaseMothed

    /// <summary>
    /// Registers with the scene and the task queue, starts the tick and marks the window open;
    /// destroy removes the queue listener and the tick.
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
    /// getNewBuildMSG must precede showUI, which reads the cached manor and task.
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
    /// Each "timer" tick re-reads the remaining time from the task.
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
    /// Refresh after queue changes and server replies: it re-adds the queue listener, reloads the
    /// building so level and costs are current, then re-reads the task and redraws.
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
        // Per-kind output values are multiplied by 60 before formatting, next to the matching
        // caps.
        string m = StringKit.intToThousand(mode.getOutput(5, manorBases.getLevel()) * 60);
        string mm = StringKit.intToThousand(mode.getResourceMax(5, manorBases.getLevel()));
        string sm = StringKit.intToThousand(mode.getOutput(2, manorBases.getLevel()) * 60);
        string sms = StringKit.intToThousand(mode.getResourceMax(2, manorBases.getLevel()));
        string sp = StringKit.intToThousand(mode.getOutput(1, manorBases.getLevel()) * 60);
        string sps = StringKit.intToThousand(mode.getResourceMax(1, manorBases.getLevel()));

        labelBuildNameLv.text = Translator.trans("office") + " " + StringKit.toLevel(mode.getLevel());
        // The description takes the kind-5 and kind-1 output strings.
        labelBuildSM.text = Translator.trans("WindowOffice2_1", m, sp);
        labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
        initXBOX();
        // The idle layout is set first; isUpgradeing then switches to the in-progress layout only
        // when a task still has time left.
        changeUpType(1);
        isUpgradeing();
    }

    public void getNewBuildMSG()
    {
        manorBases = Player.self.getManorBases();
        BuildQueue bq = manorBases.getBuildQueue();
        // Finds this building's level-up task in the build queue by sid, type and index.
        levelUpTask = bq.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
    }

    /// <summary>
    /// The bar shows the elapsed fraction: 45 left of a 180 upgrade time gives 1 - 45/180 = 0.75.
    /// With no task or no time left the tick is removed and the layout stays unchanged until an
    /// upgrade start or a queue change adds a tick.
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
    /// Dispatches on the event type after the base handler runs; the queue-change branch also
    /// requires the source to be the QueueTaskManager instance.
    /// </summary>
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == (int)GuideDef.NEXT_STEP_DEF)
        {
            Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");
        }
        else if (type == (int)GuideDef.NGUI_BUILD_UPLEVEL_DEF)
        {
            // The max-level check runs before any validation or request.
            if (mode.getLevel() >= Player.MAX_LEVEL)
            {
                Tips.show("@BuildUpError7");
            }
            else
            {
                //新手引导：点击升级

                Build build = BuildManager.instance.selectView.mode;
                int fi = BuildManager.instance.selectView.fixedIndex;
                // Validation is done by the manor for the selected view's building and fixed
                // index; 0 means the upgrade may proceed, and any other code is appended to the
                // error tip.
                int uplevelNum = Player.self.getManorBases().checkUpLevelBuild(Build.getBuildType(build.getSid()), fi, build.getSid(), Player.self);
                if (uplevelNum == 0)
                {
                    // The tick is started before the request, so the countdown can run once the
                    // task is queued.
                    timeEvent = new TimerEvent(this, "timer", 1000L);
                    TimerCenter.timerCenter.addEvent(timeEvent);
                    BuildManager.instance.levelUp(build.getSid(), fi, this);
                }
                else
                {
                    Tips.show("@upLevel build error,error" + uplevelNum);
                }

            }
            // Runs after either outcome, including at max level, and moves the guide on to the
            // science level-up step.
            NGUIPosition.ContinueGuide(new int[] { (int)GuideDef.NGUI_SCIENCE_LEVELUP_DEF });
        }
        else if (type == (int)GuideDef.NGUI_BUILD_CLEARCOOL_DEF)
        {
            // The clear-cooldown cost is checked against total gold before the confirmation; a
            // shortfall opens the no-gold prompt instead.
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
        else if (type == (int)ButtonDef.BUTTON_CLOSE)
        {
            // The source must be a ButtonBase, or the cast throws; names other than the two
            // buttons change nothing.
            switch (((ButtonBase)source).gameObject.name)
            {
                case "buildButton1":
                    leftGroup.SetActive(true);
                    rightGroup.SetActive(false);
                    break;
                case "buildButton2":
                    leftGroup.SetActive(false);
                    rightGroup.SetActive(true);
                    break;
            }
        }
        else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
        {
            // Tick restarted before refreshing; the refresh removes it again if the task is gone.
            TimerCenter.timerCenter.removeEvent(timeEvent);
            timeEvent = new TimerEvent(this, "timer", 1000L);
            TimerCenter.timerCenter.addEvent(timeEvent);
            update();
        }
    }

    #endregion

    #region ActionListener

    /// <summary>
    /// Handles the server replies to speedUpBuild_Yes and escUpBuild_Yes by action name, with the
    /// task carried in temp. On failure the parameter is treated as a DataAccessException, logged
    /// and passed to NetErrorManager.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string actionType = (string)actionEvent.action;
        if (actionType == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                BuildLevelUpTask removeTask = actionEvent.getTemp() as BuildLevelUpTask;
                // The task is dropped locally only after the server accepts; the tick is stopped
                // before the refresh, and BuildManager is refreshed too.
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
                // The cost is recomputed for the same task and applied locally through clearCD.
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
    /// Finds the object tagged "windowbeginguide" before waiting, then after the given number of
    /// seconds re-parents its selection area onto guideCloseTarge at offset 0, 0.
    /// </summary>
    IEnumerator StartSelectArea(float time)
    {
        WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();

        yield return new WaitForSeconds(time);
        NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, guideCloseTarge, 0, 0);
    }

    /// <summary>
    /// Rebuilds the rows: old children are destroyed, one row is created for each nonzero need,
    /// named by slot index and tinted by whether the stock covers it, and the table is
    /// repositioned.
    /// </summary>
    public void initXBOX()
    {
        //遍历得到需要的数量和当前拥有
        foreach (Transform child in contentXBOX.transform)
        {
            Destroy(child.gameObject);
        }
        // The cost row is indexed by the current level; slots 0 to 4 read columns 1, 2, 5, 3 and 4
        // in that order.
        int[][] consumes = mode.getUpLevelConsumes();
        //0为铜钱 1为铁矿 2为粮食 3为木石 4为皮甲
        need[0] = consumes[mode.getLevel()][1];
        have[0] = manorBases.getMoney();
        need[1] = consumes[mode.getLevel()][2];
        have[1] = manorBases.getIron();
        need[2] = consumes[mode.getLevel()][5];
        have[2] = manorBases.getFood();
        need[3] = consumes[mode.getLevel()][3];
        have[3] = manorBases.getWood();
        need[4] = consumes[mode.getLevel()][4];
        have[4] = manorBases.getLeather();
        for (int i = 0; i < 5; i++)
        {
            // A slot whose cost is zero gets no row.
            if (need[i] != 0)
            {
                WindowBuildItem xbl = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                xbl.transform.parent = contentXBOX.transform;
                xbl.transform.localPosition = new Vector3(0, 0, -10);
                xbl.transform.localScale = new Vector3(1, 1, 1);
                xbl.gameObject.name = i.ToString();
                // A covered cost shows the ok mark and white stock text; an uncovered one hides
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
                    xbl.kindLabel.text = Translator.trans("money");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 1)
                {
                    xbl.kindLabel.text = Translator.trans("iron");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 2)
                {
                    xbl.kindLabel.text = Translator.trans("food");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 3)
                {
                    xbl.kindLabel.text = Translator.trans("wood");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 4)
                {
                    xbl.kindLabel.text = Translator.trans("leather");
                    xbl.needLabel.text = StringKit.intToThousand(need[i]);
                    xbl.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), up ? UILabelColor.WHITE : UILabelColor.RED);
                    xbl.iconSprite.spriteName = "icon_ui_leather";
                }
            }
        }
        // Tells the UITable to lay out the new rows.
        contentXBOX.repositionNow = true;
    }


    /// <summary>
    /// Mode 1 is the idle layout, mode 2 the in-progress layout; other values do nothing. A level-0
    /// building shows no action button at all in mode 1.
    /// </summary>
    private void changeUpType(int num)
    {
        switch (num)
        {
            case 1:
                if (mode.getLevel() == 0)
                {
                    buttonUpgrade.gameObject.SetActive(false);
                    buttonSpeedUpgrade.gameObject.SetActive(false);
                    buttonEsc.gameObject.SetActive(false);
                    timeBar.gameObject.SetActive(false);
                    icoTime.gameObject.SetActive(true);
                    labelBuildTime.gameObject.SetActive(true);
                }
                else
                {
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
                buttonUpgrade.gameObject.SetActive(false);
                buttonSpeedUpgrade.gameObject.SetActive(true);
                buttonEsc.gameObject.SetActive(true);
                timeBar.gameObject.SetActive(true);
                icoTime.gameObject.SetActive(false);
                labelBuildTime.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Runs after confirmation and re-reads the task, so nothing is sent if it has ended. The
    /// packet holds the DECR_CD code, a false flag and the task sid, and the reply arrives in
    /// action as "clearBuildLevelUpTaskCD".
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
    /// Same packet layout with REMOVE_TASK; the reply arrives in action as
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
            DataAccessHandler.instance.access(
                TcpManager.connect,
                1009,
                poolBuffer,
                actionEvent);
        }
    }
}
