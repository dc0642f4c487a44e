/*
 * Drives the window for one technology building: its level, upgrade cost and upgrade countdown,
 * the list of researchable effects, and the queue of running and waiting research tasks. setMode
 * stores the building, getNewBuildMSG caches the manor and looks up any building level-up task,
 * and showUI fills the labels, builds the cost rows through initXBOX and picks the button layout
 * through changeUpType. Button presses arrive through change as numeric type codes, and server
 * requests go out through DataAccessHandler with their replies handled in action, which refreshes
 * the lists. A repeating timer calls isUpgradeing to move the countdown and is removed once no
 * level-up task remains. The need and have arrays filled by initXBOX are what checkIsUp later
 * compares, so showUI must have run before an upgrade or build request is checked.
 */
using UnityEngine;

public class WindowScience : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
    /// <summary>
    /// Tab control; ClickCenterButton switches it to the entry at index 1 of its button list.
    /// </summary>
    public NGUI_TapContentBase taps;

    /// <summary>
    /// The building shown. update and the upgrade branch of change fetch it again from the player's
    /// manor by type and index, so the window picks up a changed level instead of keeping a stale
    /// object.
    /// </summary>
    public TechnologyBuild mode;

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

    public GameObject leftGroup;

    public GameObject centerGroup;

    public GameObject rightGroup;

    public GameObject centerTap;

    public GameObject rightTap;

    public GameObject boxGroup;

    public UIGrid contentResearch;

    public UITable contentResearching;

    public UITable contentXBOX;

    public ShowScienceDes scienceDes;

    public GameObject guideCloseTarget;

    [HideInInspector]
    public int fixedIndex;

    /// <summary>
    /// Cached by getNewBuildMSG; initXBOX reads resources and the function building from it, so
    /// getNewBuildMSG has to run first.
    /// </summary>
    private ManorBases manorBases;

    /// <summary>
    /// The single repeating timer event named "timer". It is removed and added back as level-up
    /// tasks end and start, never recreated.
    /// </summary>
    private TimerEvent timeEvent;

    /// <summary>
    /// The building's pending level-up task, or null when none is queued. Only getNewBuildMSG sets
    /// it.
    /// </summary>
    private BuildLevelUpTask levelUpTask;

    /// <summary>
    /// Holds the research task from the last successful removeTask reply.
    /// </summary>
    private TechnologyTask ttaskclose;

    [HideInInspector]
    public int[] need = new int[6];

    [HideInInspector]
    public int[] have = new int[6];

    /// <summary>
    /// Registers this window with the scene, the description panel and the queue manager, then
    /// starts the timer. The timer can fire before setMode; isUpgradeing then finds no level-up
    /// task and removes it again.
    /// </summary>
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        this.addListener(this.scienceDes);
        this.scienceDes.window = this;
        QueueTaskManager.addChangeListener(this);
        this.timeEvent = new TimerEvent(this, "timer", 1000L);
        TimerCenter.timerCenter.addEvent(this.timeEvent);
        SceneManagerLayer.Instance.setWindowUIOpen(base.name);
    }

    /// <summary>
    /// getNewBuildMSG has to run before showUI, because showUI reaches initXBOX, which reads
    /// manorBases, and isUpgradeing, which reads levelUpTask. The BuildStateMotion component is
    /// optional and only told about the queue when present.
    /// </summary>
    public void setMode(TechnologyBuild build)
    {
        mode = build;
        fixedIndex = mode.getIndex();
        getNewBuildMSG();
        showUI();
        BuildStateMotion component = base.GetComponent<BuildStateMotion>();
        if (component != null)
        {
            component.SetWaitQueue(mode.getQueue());
        }
    }

    public void onTimer(TimerEvent timerEvent)
    {
        // Only the event created in init carries this action name; other timer events are ignored.
        if (timerEvent.getAction() == "timer")
        {
            isUpgradeing();
        }
    }

    /// <summary>
    /// Refreshes everything from fresh player data. The change listener is registered again on each
    /// call. The `as` cast gives null if the build found at that type and index is not a
    /// TechnologyBuild.
    /// </summary>
    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);
        this.mode = Player.self.getManorBases().getBuild(Build.getBuildType(this.mode), this.mode.getIndex()) as TechnologyBuild;
        this.getNewBuildMSG();
        this.showUI();
    }

    /// <summary>
    /// Undoes the registrations made in init, except the scene listener.
    /// </summary>
    public override void destroy()
    {
        base.destroy();
        QueueTaskManager.removeChangeListener(this);
        this.removeListener(this.scienceDes);
        TimerCenter.timerCenter.removeEvent(this.timeEvent);
    }

    public void showUI()
    {
        // Header, effect text and upgrade duration come straight from the building. For example,
        // level 7 puts "7%" into the WindowScience2 text.
        this.labelBuildNameLv.text = Translator.trans("WindowScience1") + ' ' + StringKit.toLevel(this.mode.getLevel());
        this.labelBuildSM.text = Translator.trans("WindowScience2", new object[]
        {
            this.mode.getLevel() + "%"
        });
        this.labelBuildTime.text = DateKit.toString(this.mode.getUpLevelTime());
        // changeUpType(1) first sets the idle button layout, then isUpgradeing switches to layout
        // 2 only while a level-up task still has time left.
        this.initXBOX();
        this.changeUpType(1);
        this.isUpgradeing();
    }

    public void getNewBuildMSG()
    {
        // Looks up the building's level-up task by sid, build type and index. The `as` cast leaves
        // levelUpTask null when no such task exists or it is another task type.
        this.manorBases = Player.self.getManorBases();
        BuildQueue buildQueue = manorBases.getBuildQueue();
        this.levelUpTask = (buildQueue.getTypeTask(this.mode.getSid(), Build.getBuildType(this.mode.getSid()), this.mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask);
    }

    public void isUpgradeing()
    {
        // Runs once on each timer tick and from showUI. Without a level-up task, the timer stops
        // and the buttons keep the layout already set.
        if (levelUpTask != null)
        {
            int leaveTime = levelUpTask.getLeaveTime();
            this.labelUpTime.text = DateKit.toString(leaveTime);
            // The bar fills as time runs out: 300 left of a 1200 upgrade time gives 1 - 300/1200 =
            // 0.75.
            this.timeBar.sliderValue = (1f - (float)leaveTime * 1f / (float)this.mode.getUpLevelTime());
            if (leaveTime <= 0)
            {
                // The countdown reached zero, so ticking stops. The button layout is left for the
                // next update to reset.
                TimerCenter.timerCenter.removeEvent(this.timeEvent);
            }
            else
            {
                this.changeUpType(2);
            }
        }
        else
        {
            TimerCenter.timerCenter.removeEvent(this.timeEvent);
        }
    }

    public override void change(object source, int type)
    {
        // Each branch below acts on a different change code from the window's buttons. The
        // queue-manager check after them runs on every call, whatever the code.
        base.change(source, type);
        if (type == 52)
        {
            // Asks for confirmation; only the Yes callback sends the request that cancels the
            // level-up.
            Alert.show("@alert", "@BuildEscUp", new Alert.YesFun(this.escUpBuild_Yes), "@ok", "@cancle");
        }
        else if (type == 55)
        {
            // Upgrade request: refused at the maximum level, and otherwise allowed only when
            // checkIsUp finds every requirement met.
            if (this.mode.getLevel() >= Player.MAX_LEVEL)
            {
                Tips.show("@BuildUpError7");
            }
            else if (this.checkIsUp() == 999)
            {
                // The timer goes back in before the request so the countdown can run once the new
                // task shows up.
                TimerCenter.timerCenter.addEvent(this.timeEvent);
                TechnologyBuild mode = Player.self.getManorBases().getBuild(Build.getBuildType(this.mode), this.mode.getIndex()) as TechnologyBuild;
                int num = BuildManager.instance.selectView.fixedIndex;
                // The index sent comes from BuildManager's selected view rather than this window's
                // fixedIndex.
                BuildManager.instance.levelUp(mode.getSid(), num, this);
            }
            else
            {
                // The tip key ends with the first short slot. For example, enough money but too
                // little iron gives "@BuildUpError2".
                Tips.show("@BuildUpError" + checkIsUp());
            }
        }
        else if (type == 56)
        {
            // Speeding up costs gold according to the build queue's cooldown price for the current
            // level-up task. The confirmation shows only if the player's total gold covers it.
            int clearCDCost = Player.self.getManorBases().getBuildQueue().getClearCDCost(this.levelUpTask);
            if (clearCDCost <= Player.self.getTolGold())
            {
                Alert.show("@alert", Translator.trans("BuildUpGold", new object[]
                {
                    clearCDCost.ToString()
                }), new Alert.YesFun(this.speedUpBuild_Yes), "@ok", "@cancle");
            }
            else
            {
                GoldLackKit.noGold("BuildUpNoGold", new object[]
                {
                    clearCDCost.ToString()
                });
            }
        }
        else if (type == 54)
        {
            // Same requirement check as the upgrade, but used to place the building, with its own
            // error key prefix.
            if (checkIsUp() == 999)
            {
                BuildManager.instance.addBuild(this.mode.getSid(), this.mode.getIndex(), base.name);
            }
            else
            {
                Tips.show("@BuildCrError" + checkIsUp());
            }
        }
        else if (type == 14)
        {
            // Tab buttons are told apart by the source object's name. Each shows one of the left,
            // center or right groups and hides the effect detail box.
            if (((ButtonBase)source).gameObject.name == "buildButton1")
            {
                leftGroup.SetActive(true);
                centerGroup.SetActive(false);
                rightGroup.SetActive(false);
                boxGroup.SetActive(false);
            }
            else if (((ButtonBase)source).gameObject.name == "buildButton2")
            {
                // Tapping the research tab while it is already visible returns early, so the list
                // is not destroyed and rebuilt.
                if (NGUITools.GetActive(centerGroup))
                {
                    return;
                }
                leftGroup.SetActive(false);
                centerGroup.SetActive(true);
                rightGroup.SetActive(false);
                boxGroup.SetActive(false);
                this.initResearch();
            }
            else if (((ButtonBase)source).gameObject.name == "buildButton3")
            {
                leftGroup.SetActive(false);
                centerGroup.SetActive(false);
                rightGroup.SetActive(true);
                boxGroup.SetActive(false);
                this.initResearching();
            }
        }
        else if (type == 42)
        {
            // An effect card's detail button carries its ChangeAttributeEffect in data. Without
            // one, nothing changes.
            ChangeAttributeEffect changeAttributeEffect = ((NGUI_buttonBase)source).data as ChangeAttributeEffect;
            if (changeAttributeEffect == null)
            {
                return;
            }
            this.scienceDes.SetMode(mode, changeAttributeEffect);
            // Build type, index and effect sid go into static fields on WindowScience_Box2, so
            // they stay shared across instances until the next detail tap.
            WindowScience_Box2.buildType = Build.getBuildType(mode.getSid());
            WindowScience_Box2.typeIndex = mode.getIndex();
            WindowScience_Box2.effectSid = changeAttributeEffect.getSid();
            leftGroup.SetActive(false);
            centerGroup.SetActive(false);
            rightGroup.SetActive(false);
            boxGroup.SetActive(true);
        }
        // Technology changes from the queue manager rebuild only the groups now visible. An open
        // detail box also rebuilds the hidden research list so it is current when the user
        // returns.
        if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.TECHNOLOGY_CHANGED)
        {
            if (centerGroup.activeSelf)
            {
                this.initResearch();
            }
            if (boxGroup.activeSelf)
            {
                this.scienceDes.update();
                this.initResearch();
            }
            if (rightGroup.activeSelf)
            {
                this.initResearching();
            }
        }
        else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
        {
            // The timer is removed before update runs, because update reaches isUpgradeing through
            // showUI. It is added back afterwards while a level-up task exists.
            TimerCenter.timerCenter.removeEvent(this.timeEvent);
            this.update();
            if (this.levelUpTask != null)
            {
                TimerCenter.timerCenter.addEvent(this.timeEvent);
            }
        }
    }

    /// <summary>
    /// Does the same as the research tab button, and also moves the tab control, without the early
    /// return for an already visible group.
    /// </summary>
    public void ClickCenterButton()
    {
        taps.changeTapPage(taps.tapButtonList[1]);
        leftGroup.SetActive(false);
        centerGroup.SetActive(true);
        rightGroup.SetActive(false);
        boxGroup.SetActive(false);
        initResearch();
    }

    /// <summary>
    /// Asks the server to remove a research task. The packet holds the REMOVE_TASK code, true, the
    /// task sid, the build type and fixedIndex. The task rides in the event's temp so action knows
    /// which one to remove locally.
    /// </summary>
    public void XButtonClick(TechnologyTask ttask)
    {
        int buildType = Build.getBuildType(mode);
        WindowLoadingManager.OpenLoading();
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
        byteBuffer.writeBoolean(true);
        byteBuffer.writeInt(ttask.getSid());
        byteBuffer.writeByte(buildType);
        byteBuffer.writeByte(fixedIndex);
        ActionEvent actionEvent = new ActionEvent(this, "removeTask");
        actionEvent.setTemp(ttask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
    }

    /// <summary>
    /// Same packet layout and channel as XButtonClick, but with DECR_CD, to clear a research task's
    /// cooldown. The reply arrives in action as "clearTaskCD".
    /// </summary>
    public void VButtonClick(TechnologyTask ttask)
    {
        int buildType = Build.getBuildType(this.mode);
        WindowLoadingManager.OpenLoading();
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(QueueAccessPortDef.DECR_CD);
        byteBuffer.writeBoolean(true);
        byteBuffer.writeInt(ttask.getSid());
        byteBuffer.writeByte(buildType);
        byteBuffer.writeByte(this.fixedIndex);
        ActionEvent actionEvent = new ActionEvent(this, "clearTaskCD");
        actionEvent.setTemp(ttask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
    }

    /// <summary>
    /// Handles server replies by action name. Success closes the loading overlay opened by the
    /// request and applies the change to local data. Failure logs the DataAccessException and
    /// passes it to NetErrorManager.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string actionName = (string)actionEvent.action;
        if (actionName == "removeTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                this.ttaskclose = (actionEvent.getTemp() as TechnologyTask);
                // Removes the task locally with the sid from the reply's temp, then rebuilds the
                // description, the research list and the queue list so none shows the removed
                // task.
                this.mode.removeTask(this.ttaskclose.getSid(), Player.self);
                this.scienceDes.update();
                this.initResearch();
                this.initResearching();
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Science build remove task error,message=" + dae.Message, dae);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        else if (actionName == "clearTaskCD")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                TechnologyTask technologyTask = actionEvent.getTemp() as TechnologyTask;
                // The cooldown is cleared with the queue's price for that task. Only the queue
                // list is rebuilt.
                technologyTask.clearCD(Player.self, this.mode.getQueue().getClearCDCost(technologyTask));
                this.initResearching();
            }
            else
            {
                DataAccessException dae2 = actionEvent.parameter as DataAccessException;
                Log.error("Science build remove task error,message=" + dae2.Message, dae2);
                NetErrorManager.Instance.NetErrorPrograss(dae2);
            }
        }
        else if (actionName == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
                // With the level-up task gone, stopping the timer and calling update lets
                // getNewBuildMSG find no task, and the buttons return to the idle layout.
                Player.self.getManorBases().getBuildQueue().removeTask(buildLevelUpTask.getSid(), Player.self);
                TimerCenter.timerCenter.removeEvent(this.timeEvent);
                this.update();
                BuildManager.instance.update();
            }
            else
            {
                DataAccessException dae3 = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + dae3.Message, dae3);
                NetErrorManager.Instance.NetErrorPrograss(dae3);
            }
        }
        else if (actionName == "clearBuildLevelUpTaskCD")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask buildLevelUpTask2 = actionEvent.getTemp() as BuildLevelUpTask;
                // After the cooldown is cleared, update runs isUpgradeing again with the refreshed
                // task, and it removes the timer if no time is left.
                buildLevelUpTask2.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask2));
                TimerCenter.timerCenter.removeEvent(this.timeEvent);
                this.update();
            }
            else
            {
                DataAccessException dae4 = actionEvent.parameter as DataAccessException;
                Log.error("Barracks1 build remove task error,message=" + dae4.Message, dae4);
                NetErrorManager.Instance.NetErrorPrograss(dae4);
            }
        }
    }

    /// <summary>
    /// Rebuilds the research grid from TechnologyBuild.EFFECT_SIDS. Each sid is sorted into
    /// running, waiting or idle; a sid found running is never checked for waiting. Cards appear in
    /// that order. Names run "00" to "09", then "10" onward, so they line up with build order up to
    /// 99 cards.
    /// </summary>
    public void initResearch()
    {
        foreach (Transform transform in this.contentResearch.transform)
        {
            // GameObject.Destroy takes effect at the end of the frame, so old cards still exist
            // while the new ones are added.
            GameObject.Destroy(transform.gameObject);
        }
        int[] effectSids = TechnologyBuild.EFFECT_SIDS;
        ArrayListYK upingTasks = new ArrayListYK();
        ArrayListYK idleSids = new ArrayListYK();
        ArrayListYK waitTasks = new ArrayListYK();
        TechnologyTask technologyTask = null;
        for (int i = 0; i < effectSids.Length; i++)
        {
            if ((technologyTask = this.isUping(effectSids[i])) != null)
            {
                upingTasks.add(technologyTask);
            }
            else if ((technologyTask = this.isWait(effectSids[i])) != null)
            {
                waitTasks.add(technologyTask);
            }
            else
            {
                idleSids.add(effectSids[i]);
            }
        }
        // This local hides the manorBases field and is read only by the idle loop below.
        ManorBases manorBases = Player.self.getManorBases();
        int num = 0;
        for (int i = 0; i < upingTasks.size(); i++)
        {
            technologyTask = (TechnologyTask)upingTasks.get(i);
            if (technologyTask.getLeaveTime() <= 0)
            {
                continue;
            }
            int effectSid = technologyTask.getEffectSid();
            // An effect the manor does not hold yet is shown from a factory sample made with its
            // sid.
            ChangeAttributeEffect effect = Player.self.getManorBases().getEffect(effectSid);
            if (effect == null)
            {
                effect = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample(effectSid));
            }
            if (mode.getProduceTime(Player.self.getManorBases(), effect) <= 0)
            {
                continue;
            }
            WindowScience_Box3 windowScience_Box = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_Box3").GetComponent<WindowScience_Box3>();
            windowScience_Box.transform.parent = this.contentResearch.transform;
            windowScience_Box.transform.localPosition = new Vector3(0f, 0f, -10f);
            windowScience_Box.transform.localScale = new Vector3(1f, 1f, 1f);
            // The last argument is false for running tasks and true for waiting ones, here and in
            // initResearching.
            windowScience_Box.SetData(effect, this.mode, this, technologyTask, false);
            windowScience_Box.icon.spriteName = effect.getStyle();
            if (num < 10)
            {
                windowScience_Box.gameObject.name = "0" + num;
            }
            else
            {
                windowScience_Box.gameObject.name = num.ToString();
            }
            num++;
        }
        for (int i = 0; i < waitTasks.size(); i++)
        {
            technologyTask = (TechnologyTask)waitTasks.get(i);
            int effectSid2 = technologyTask.getEffectSid();
            ChangeAttributeEffect effect2 = Player.self.getManorBases().getEffect(effectSid2);
            if (effect2 == null)
            {
                effect2 = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample(effectSid2));
            }
            WindowScience_Box3 windowScience_Box2 = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_Box3").GetComponent<WindowScience_Box3>();
            windowScience_Box2.transform.parent = this.contentResearch.transform;
            windowScience_Box2.transform.localPosition = new Vector3(0f, 0f, -10f);
            windowScience_Box2.transform.localScale = new Vector3(1f, 1f, 1f);
            windowScience_Box2.SetData(effect2, this.mode, this, technologyTask, true);
            windowScience_Box2.icon.spriteName = effect2.getStyle();
            if (num < 10)
            {
                windowScience_Box2.gameObject.name = "0" + num;
            }
            else
            {
                windowScience_Box2.gameObject.name = num.ToString();
            }
            num++;
        }
        for (int i = 0; i < idleSids.size(); i++)
        {
            // Idle effects get the plain card with its fields set directly, so the requirement
            // text is worked out here instead of in SetData.
            WindowScience_Box windowScience_Box3 = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_Box").GetComponent<WindowScience_Box>();
            windowScience_Box3.transform.parent = this.contentResearch.transform;
            windowScience_Box3.transform.localPosition = new Vector3(0f, 0f, -10f);
            windowScience_Box3.transform.localScale = new Vector3(1f, 1f, 1f);
            windowScience_Box3.window = base.gameObject;
            if (num < 10)
            {
                windowScience_Box3.gameObject.name = "0" + num;
            }
            else
            {
                windowScience_Box3.gameObject.name = num.ToString();
            }
            ChangeAttributeEffect changeAttributeEffect = manorBases.getEffect((int)idleSids.get(i));
            if (changeAttributeEffect == null)
            {
                changeAttributeEffect = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample((int)idleSids.get(i)));
            }
            windowScience_Box3.effect = changeAttributeEffect;
            windowScience_Box3.mode = this.mode;
            windowScience_Box3.buttonDes.data = changeAttributeEffect;
            windowScience_Box3.labelName.text = changeAttributeEffect.getName() + "  Lv." + changeAttributeEffect.getLevel();
            windowScience_Box3.icon.spriteName = changeAttributeEffect.getStyle();
            // Below the building level this effect needs, the card names that level.
            if (mode.getLevel() < TechnologyBuild.getEffectBuildLevel(changeAttributeEffect.getSid()))
            {
                windowScience_Box3.labelDescribeNeed.text = Translator.trans("WindowScience6", new object[]
                {
                    StringKit.toLevel(TechnologyBuild.getEffectBuildLevel(changeAttributeEffect.getSid()))
                });
            }
            else if (changeAttributeEffect.getLevel() < TechnologyBuild.BUILD_LEVEL_LIMITS.Length && changeAttributeEffect.getLevel() > TechnologyBuild.BUILD_LEVEL_LIMITS[changeAttributeEffect.getLevel()])
            {
                windowScience_Box3.labelDescribeNeed.text = Translator.trans("WindowScience6", new object[]
                {
                    StringKit.toLevel(mode.getLevel() + 1)
                });
            }
            else if (changeAttributeEffect.getLevel() >= TechnologyBuild.BUILD_LEVEL_LIMITS.Length)
            {
                // Effect levels at or beyond the length of BUILD_LEVEL_LIMITS show a fixed
                // translated message.
                windowScience_Box3.labelDescribeNeed.text = Translator.trans("Science build add task error,error5");
            }
            else
            {
                windowScience_Box3.labelDescribeNeed.text = string.Empty;
            }
            num++;
        }
        this.contentResearch.repositionNow = true;
    }

    /// <summary>
    /// Rebuilds the queue list straight from the building's queue. Running tasks come first and are
    /// kept only while they have time left and a positive produce time; waiting tasks follow
    /// without a filter. Naming follows initResearch.
    /// </summary>
    public void initResearching()
    {
        foreach (Transform transform in this.contentResearching.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }
        TechnologyQueue queue = this.mode.getQueue();
        TechnologyTask[] task = queue.getTechnologyTask();
        int num = 0;
        for (int i = 0; i < task.Length; i++)
        {
            if (task[i].getLeaveTime() <= 0)
            {
                continue;
            }
            int effectSid = task[i].getEffectSid();
            ChangeAttributeEffect effect = Player.self.getManorBases().getEffect(effectSid);
            if (effect == null)
            {
                effect = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample(effectSid));
            }
            if (mode.getProduceTime(Player.self.getManorBases(), effect) <= 0)
            {
                continue;
            }
            WindowScience_Box3 windowScience_Box = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_Box3").GetComponent<WindowScience_Box3>();
            windowScience_Box.transform.parent = this.contentResearching.transform;
            windowScience_Box.transform.localPosition = new Vector3(0f, 0f, -10f);
            windowScience_Box.transform.localScale = new Vector3(1f, 1f, 1f);
            windowScience_Box.SetData(effect, this.mode, this, task[i], false);
            windowScience_Box.icon.spriteName = effect.getStyle();
            if (num < 10)
            {
                windowScience_Box.gameObject.name = "0" + num;
            }
            else
            {
                windowScience_Box.gameObject.name = num.ToString();
            }
            num++;
        }
        task = queue.getTechnologyWaitTask();
        for (int i = 0; i < task.Length; i++)
        {
            int effectSid2 = task[i].getEffectSid();
            ChangeAttributeEffect effect2 = Player.self.getManorBases().getEffect(effectSid2);
            if (effect2 == null)
            {
                effect2 = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample(effectSid2));
            }
            WindowScience_Box3 windowScience_Box2 = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_Box3").GetComponent<WindowScience_Box3>();
            windowScience_Box2.transform.parent = this.contentResearching.transform;
            windowScience_Box2.transform.localPosition = new Vector3(0f, 0f, -10f);
            windowScience_Box2.transform.localScale = new Vector3(1f, 1f, 1f);
            windowScience_Box2.SetData(effect2, this.mode, this, task[i], true);
            windowScience_Box2.icon.spriteName = effect2.getStyle();
            if (num < 10)
            {
                windowScience_Box2.gameObject.name = "0" + num;
            }
            else
            {
                windowScience_Box2.gameObject.name = num.ToString();
            }
            num++;
        }
        this.contentResearching.repositionNow = true;
    }

    /// <summary>
    /// Builds one cost row per nonzero requirement and fills need and have for checkIsUp. The
    /// consume table row is chosen by current level, so at level 3 the row for reaching level 4 is
    /// read and need[0] becomes 4.
    /// </summary>
    public void initXBOX()
    {
        foreach (Transform transform in this.contentXBOX.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }
        int[][] upLevelConsumes = this.mode.getUpLevelConsumes();
        this.need[0] = this.mode.getLevel() + 1;
        this.have[0] = this.manorBases.getFunctionBuild(0).getLevel();
        // Table columns are not in slot order: money is column 1, iron 2, wood 3, leather 4 and
        // food 5. Column 0 is not read here.
        this.need[1] = upLevelConsumes[this.mode.getLevel()][1];
        this.have[1] = this.manorBases.getMoney();
        this.need[2] = upLevelConsumes[this.mode.getLevel()][2];
        this.have[2] = this.manorBases.getIron();
        this.need[3] = upLevelConsumes[this.mode.getLevel()][5];
        this.have[3] = this.manorBases.getFood();
        this.need[4] = upLevelConsumes[this.mode.getLevel()][3];
        this.have[4] = this.manorBases.getWood();
        this.need[5] = upLevelConsumes[this.mode.getLevel()][4];
        this.have[5] = this.manorBases.getLeather();
        for (int i = 0; i < 6; i++)
        {
            // A zero requirement gets no row, and its slot can never fail checkIsUp.
            if (this.need[i] != 0)
            {
                WindowBuildItem windowBuildItem = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                windowBuildItem.transform.parent = contentXBOX.transform;
                windowBuildItem.transform.localPosition = new Vector3(0f, 0f, -10f);
                windowBuildItem.transform.localScale = new Vector3(1f, 1f, 1f);
                // Rows are named by slot index, not by a padded counter like the research cards.
                windowBuildItem.gameObject.name = i.ToString();
                // Enough means need does not exceed have. That shows the tick sprite and colors
                // the amount the player has blue; otherwise the tick is hidden and the amount is
                // red.
                bool enough = this.need[i] <= this.have[i];
                if (!enough)
                {
                    windowBuildItem.okSprite.alpha = 0f;
                }
                else
                {
                    windowBuildItem.okSprite.alpha = 1f;
                }
                if (i == 0)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("office");
                    // Slot 0 is a level, so it gets an "LV." prefix instead of thousands
                    // formatting.
                    windowBuildItem.needLabel.text = "LV." + this.need[i].ToString();
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor("LV." + this.have[i].ToString(), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_rank";
                }
                else if (i == 1)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("money");
                    windowBuildItem.needLabel.text = StringKit.intToThousand(this.need[i]);
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 2)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("iron");
                    windowBuildItem.needLabel.text = StringKit.intToThousand(this.need[i]);
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 3)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("food");
                    windowBuildItem.needLabel.text = StringKit.intToThousand(this.need[i]);
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 4)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("wood");
                    windowBuildItem.needLabel.text = StringKit.intToThousand(this.need[i]);
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    windowBuildItem.kindLabel.text = Translator.trans("leather");
                    windowBuildItem.needLabel.text = StringKit.intToThousand(this.need[i]);
                    windowBuildItem.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(this.have[i]), enough ? UILabelColor.BLUE : UILabelColor.RED);
                    windowBuildItem.iconSprite.spriteName = "icon_ui_leather";
                }
            }
        }
        this.contentXBOX.repositionNow = true;
    }

    /// <summary>
    /// Returns the first short slot in order 0 to 5, or 999 when all are met. For example, short on
    /// both food and wood gives 3. It reads the arrays as initXBOX last filled them, not live
    /// values.
    /// </summary>
    private int checkIsUp()
    {
        if (this.need[0] > this.have[0])
        {
            return 0;
        }
        if (this.need[1] > this.have[1])
        {
            return 1;
        }
        if (this.need[2] > this.have[2])
        {
            return 2;
        }
        if (this.need[3] > this.have[3])
        {
            return 3;
        }
        if (this.need[4] > this.have[4])
        {
            return 4;
        }
        if (this.need[5] > this.have[5])
        {
            return 5;
        }
        return 999;
    }

    /// <summary>
    /// Layout 1 is idle: at level 0 only the add button shows and the research tabs and detail box
    /// are hidden; above level 0 the upgrade button shows and the tabs stay as they are. Layout 2
    /// is an upgrade in progress, with the speed-up and cancel buttons and the progress bar. Any
    /// other value does nothing.
    /// </summary>
    private void changeUpType(int num)
    {
        switch (num)
        {
            case 1:
                if (this.mode.getLevel() == 0)
                {
                    this.buttonAdd.gameObject.SetActive(true);
                    this.buttonUpgrade.gameObject.SetActive(false);
                    this.buttonSpeedUpgrade.gameObject.SetActive(false);
                    this.buttonEsc.gameObject.SetActive(false);
                    this.timeBar.gameObject.SetActive(false);
                    this.icoTime.gameObject.SetActive(true);
                    this.boxGroup.SetActive(false);
                    this.centerTap.SetActive(false);
                    this.rightTap.SetActive(false);
                    this.labelBuildTime.gameObject.SetActive(true);
                }
                else
                {
                    this.buttonAdd.gameObject.SetActive(false);
                    this.buttonUpgrade.gameObject.SetActive(true);
                    this.buttonSpeedUpgrade.gameObject.SetActive(false);
                    this.buttonEsc.gameObject.SetActive(false);
                    this.timeBar.gameObject.SetActive(false);
                    this.icoTime.gameObject.SetActive(true);
                    this.labelBuildTime.gameObject.SetActive(true);
                }
                break;
            case 2:
                this.buttonAdd.gameObject.SetActive(false);
                this.buttonUpgrade.gameObject.SetActive(false);
                this.buttonSpeedUpgrade.gameObject.SetActive(true);
                this.buttonEsc.gameObject.SetActive(true);
                this.timeBar.gameObject.SetActive(true);
                this.icoTime.gameObject.SetActive(false);
                this.labelBuildTime.gameObject.SetActive(false);
                break;
        }
    }

    private void speedUpBuild_Yes()
    {
        // The task is fetched again because it may have finished while the confirmation was open;
        // with none left, nothing is sent.
        getNewBuildMSG();
        if (this.levelUpTask != null)
        {
            ByteBuffer byteBuffer = new ByteBuffer();
            byteBuffer.writeByte(QueueAccessPortDef.DECR_CD);
            // Unlike the research-task requests, this one carries false and only the task sid,
            // with no build type or index bytes.
            byteBuffer.writeBoolean(false);
            byteBuffer.writeInt(levelUpTask.getSid());
            ActionEvent actionEvent = new ActionEvent(this, "clearBuildLevelUpTaskCD");
            actionEvent.setTemp(this.levelUpTask);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
        }
    }

    private void escUpBuild_Yes()
    {
        // Reads the level-up task fresh like speedUpBuild_Yes and sends a REMOVE_TASK with false
        // and the sid only. The reply is handled as "removeBuildLevelUpTask".
        getNewBuildMSG();
        if (this.levelUpTask == null)
        {
            return;
        }
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
        byteBuffer.writeBoolean(false);
        byteBuffer.writeInt(levelUpTask.getSid());
        ActionEvent actionEvent = new ActionEvent(this, "removeBuildLevelUpTask");
        actionEvent.setTemp(this.levelUpTask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
    }

    /// <summary>
    /// Returns the running task for this effect sid. The search stops at the first match, and if
    /// that task has no time left or the effect's produce time is not positive, it returns null, so
    /// initResearch treats the sid as waiting or idle.
    /// </summary>
    public TechnologyTask isUping(int effectSid)
    {
        TechnologyQueue queue = this.mode.getQueue();
        TechnologyTask[] task = queue.getTechnologyTask();
        ChangeAttributeEffect effect = Player.self.getManorBases().getEffect(effectSid);
        if (effect == null)
        {
            effect = (ChangeAttributeEffect)(ChangeAttributeEffect.factory.newSample(effectSid));
        }
        for (int i = 0; i < task.Length; i++)
        {
            int effectSid2 = task[i].getEffectSid();
            if (effectSid2 == effectSid)
            {
                if (task[i].getLeaveTime() <= 0 || this.mode.getProduceTime(Player.self.getManorBases(), effect) <= 0)
                {
                    return null;
                }
                return task[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first waiting task whose effect sid matches, or null when none does.
    /// </summary>
    public TechnologyTask isWait(int effectSid)
    {
        TechnologyQueue queue = this.mode.getQueue();
        TechnologyTask[] technologyWaitTask = queue.getTechnologyWaitTask();
        for (int i = 0; i < technologyWaitTask.Length; i++)
        {
            int effectSid2 = technologyWaitTask[i].getEffectSid();
            if (effectSid2 == effectSid)
            {
                return technologyWaitTask[i];
            }
        }
        return null;
    }
}
