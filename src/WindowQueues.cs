/*
 * Shows a fold-out column of queue buttons for the build queue, each altar, each science centre
 * and each barracks, plus a button for buying another build-queue slot. A TimerEvent created with
 * the value 100 calls onTimer, and that refreshes the buttons only while the column is open. Each
 * button shows used and maximum slots, or the earliest task end time when the queue is full.
 * change opens the window that matches a clicked button, and type 22 folds or unfolds the column
 * with springs whose last finish calls SetState. Buying a slot goes through a confirmation alert,
 * a server request and the action callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowQueues : WindowBase, ActionListener, TimerListener
{
    /// <summary>
    /// Filled in display order by UpdateData; buts, back_fore, add_text and disText share the same
    /// index, so they need matching lengths, enough for all shown queues.
    /// </summary>
    public NGUI_buttonFather[] buts;
    public UILabel resourceListLabe;
    public UISprite resourceSprite;
    public UIImageButton nvImageButton;
    public UISprite[] back_fore;
    public UISprite[] add_text;
    public UILabel[] disText;
    public UIAtlas iconImage;
    /// <summary>
    /// 0 means folded and 2 means unfolded; only SetState changes it, when the last button's spring
    /// finishes.
    /// </summary>
    int btstate = 0;
    /// <summary>
    /// Set true when unfolding starts and false when folding ends; onTimer refreshes only while it
    /// is true.
    /// </summary>
    bool isOpen = false;
    TimerEvent timerEvent;
    public string[] spriteName = { "icon_magic_food", "icon_magic_leather", "icon_magic_wood", "icon_magic_iron", "icon_magic_money", "icon_warhorn", "icon_soldier_toughness", "icon_accelerated_march" };
    public List<string> spriteList = new List<string>();
    /// <summary>
    /// Unfolded target of each button, built in Start.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();

    public static WindowQueues instance = null;
    public void Start()
    {
        // The shared parent is scaled almost to zero, so the column is hidden until setOpen
        // unfolds it.
        instance = this;
        buts[0].transform.parent.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        for (int i = 0; i < buts.Length; i++)
        {
            // Each button keeps its x and z, and y becomes -(i+1)*83, so button 2 goes to y =
            // -249.
            pos.Add(new Vector3(buts[i].transform.localPosition.x, -((i + 1) * 83), buts[i].transform.localPosition.z));
        }
        updateResourlistMsg();
        // The timer is added before setOpen, so refreshes begin as soon as unfolding sets isOpen;
        // OnDestroy removes this same event.
        timerEvent = new TimerEvent(this, "refreashQueue", 100);
        TimerCenter.timerCenter.addEvent(timerEvent);
        setOpen();
    }

    public void updateResourlistMsg()
    {
        // Counts the INCRTYPES that have a service on the manor; 3 of 8 gives "3/8".
        int[] incrs = PanelMagicEffect.INCRTYPES;
        int num = 0;
        spriteList.Clear();
        for (int i = 0; i < incrs.Length; i++)
        {
            Service service = Player.self.getManorBases().getTypeService(incrs[i]);
            if (service != null)
            {
                num++;
            }
        }
        resourceListLabe.text = num + "/" + incrs.Length;
        resourceSprite.spriteName = "icon_build_hall";
    }

    public void onTimer(TimerEvent timerEvent)
    {
        if (isOpen)
        {
            UpdateData();
        }
    }

    public void UpdateData()
    {
        // index walks the buttons: the build queue first, then altars, science centres, barracks
        // and the buy button, and each block fills slot index and then advances it.
        int index = 0;
        ManorBases manorBases = Player.self.getManorBases();
        BuildQueue buildQueue = manorBases.getBuildQueue();
        string str = Translator.trans("WindowQueuesLine");
        int maxSize = buildQueue.getRunMaxSize(Player.self);
        int runSize = buildQueue.getRunSize();
        // Below capacity, the label shows run and max joined by the translated separator; at
        // capacity it shows the earliest end time among the queue's tasks.
        if (runSize != maxSize)
        {
            disText[index].text = runSize + str + maxSize;
        }
        else
        {
            disText[index].text = StringKit.toShowTimeFormat(getMinEndTime(buildQueue.getLevelUpBuild()));
        }
        back_fore[index].atlas = iconImage;
        back_fore[index].spriteName = "icon_build_mine";
        // The add marker is shown only while a slot is free.
        bool b = runSize >= maxSize;
        if (b)
        {
            add_text[index].gameObject.SetActive(false);
        }
        else
        {
            add_text[index].gameObject.SetActive(true);
        }
        buts[index].transform.localScale = Vector3.one;
        buts[index].cmd = "CMD_WindowQueues_BUILS_CLICKED";
        buts[index].data = buildQueue;

        index++;
        //这是魔法
        object[] builds = manorBases.getBuilds(Build.ALTAR).getArray();
        for (int i = 0; i < builds.Length; i++)
        {
            Altar altar = builds[i] as Altar;
            ManaBookQueue manedQueue = altar.getQueue();
            maxSize = manedQueue.getRunMaxSize(Player.self);
            runSize = manedQueue.getRunSize();
            if (maxSize != runSize)
            {
                disText[index].text = runSize + str + maxSize;
            }
            else
            {
                disText[index].text = StringKit.toShowTimeFormat(getMinEndTime(manedQueue.getManaTask()));
            }
            // Altar buttons never show the add marker, whatever their slot count.
            add_text[index].gameObject.SetActive(false);
            back_fore[index].atlas = iconImage;
            back_fore[index].spriteName = "icon_build_altar";
            buts[index].transform.localScale = Vector3.one;
            buts[index].cmd = "CMD_WindowQueues_Altar_CLICKED";
            buts[index].data = altar;
            index++;
        }
        //这是科研
        builds = manorBases.getBuilds(Build.STCENTER).getArray();
        for (int i = 0; i < builds.Length; i++)
        {
            TechnologyBuild technoBuild = builds[i] as TechnologyBuild;
            TechnologyQueue technoQueue = technoBuild.getQueue();
            maxSize = technoQueue.getRunMaxSize(Player.self);
            runSize = technoQueue.getRunSize();
            if (maxSize != runSize)
            {
                disText[index].text = runSize + str + maxSize;
            }
            else
            {
                disText[index].text = StringKit.toShowTimeFormat(getMinEndTime(technoQueue.getTechnologyTask()));
            }
            b = runSize >= maxSize;
            if (b)
            {
                add_text[index].gameObject.SetActive(false);
            }
            else
            {
                add_text[index].gameObject.SetActive(true);
            }
            back_fore[index].spriteName = "icon_build_stcenter";
            // Only science buttons switch on their Background child.
            buts[index].transform.Find("Background").gameObject.SetActive(true);
            buts[index].transform.localScale = Vector3.one;
            buts[index].cmd = "CMD_WindowQueues_Sicence_CLICKED";
            buts[index].data = technoBuild;
            index++;
        }
        //这是军令
        builds = manorBases.getBuilds(Build.BARRACKS).getArray();
        // Barracks are walked from the last to the first, and each command ends with the array
        // index i, so with two barracks the first button shown gets suffix 1.
        for (int i = builds.Length - 1; i >= 0; i--)
        {
            Barracks barracks = builds[i] as Barracks;
            SoldierQueue queue = barracks.getQueue();
            maxSize = queue.getRunMaxSize(Player.self);
            runSize = queue.getRunSize();
            if (maxSize != runSize)
            {
                disText[index].text = runSize + str + maxSize;
            }
            else
            {
                disText[index].text = StringKit.toShowTimeFormat(getMinEndTime(queue.getSoldierTask()));
            }

            add_text[index].gameObject.SetActive(false);
            back_fore[index].atlas = iconImage;
            back_fore[index].spriteName = "icon_build_brarrack";
            buts[index].transform.localScale = Vector3.one;
            buts[index].cmd = "CMD_WindowQueues_Barracks_CLICKED" + i;
            buts[index].data = barracks;
            index++;
        }

        //这是加号
        int maxSize1 = VipFunction.getMaxBuyQueueSize(1, Player.self.getVipLevel());
        int buySize = Player.self.getManorBases().getBuildQueue().getBuySize();
        if (maxSize1 > buySize)
        {
            disText[index].text = buySize + str + maxSize1;
            add_text[index].gameObject.SetActive(true);
            back_fore[index].atlas = iconImage;
            back_fore[index].spriteName = "icon_queue_buildcreate";
            buts[index].transform.localScale = Vector3.one;
            buts[index].cmd = "CMD_WINDOWQUEUE_BUYQUEUE";
            index++;
        }

        // Unused buttons are scaled almost to zero instead of being deactivated; a later refresh
        // sets their scale back to one when they are needed again.
        if (index < disText.Length)
        {
            for (int i = index; i < disText.Length; i++)
            {
                buts[i].transform.localScale = new Vector3(0.001f, 0.001f, 1);
            }
        }
    }

    private void setOpen()
    {
        // From state 0, shows the parent and springs each button to pos[i]; from state 2, springs
        // the buttons back to the origin.
        if (btstate == 0)
        {
            buts[0].transform.parent.localScale = Vector3.one;
            for (int i = 0; i < buts.Length; i++)
            {
                SpringPosition sp = SpringPosition.Begin(buts[i].gameObject, pos[i], 20);
                if (i == buts.Length - 1)
                {
                    // Only the last button's spring gets the callback, so btstate flips once per
                    // toggle.
                    sp.onFinished = SetState;
                }
            }
            isOpen = true;
        }
        if (btstate == 2)
        {
            for (int i = 0; i < buts.Length; i++)
            {
                SpringPosition sp = SpringPosition.Begin(buts[i].gameObject, Vector3.zero, 20);
                if (i == buts.Length - 1)
                {
                    sp.onFinished = SetState;
                }
            }
        }
    }
    public override void change(object source, int type)
    {
        // The as-cast leaves buttonFather null for sources that are not buttons; the branches that
        // read data need a button source.
        NGUI_buttonFather buttonFather = source as NGUI_buttonFather;
        //建造队列
        if (type == 2005)
        {

            // Opens WindowPlayer on its third tab by setting its groups and tap page directly,
            // then rebuilds the building list.
            WindowPlayer windowPlayer = WindowManager.openWindow("WindowPlayer", WindowManager.getWindow("WindowUI")) as WindowPlayer;
            windowPlayer.groups[0].SetActive(false);
            windowPlayer.groups[1].SetActive(false);
            windowPlayer.groups[2].SetActive(true);
            windowPlayer.taps.changeTapPage(windowPlayer.taps.tapButtonList[2]);
            windowPlayer.InitBuildTabContent();

        }
        //魔法队列
        else if (type == 2006)
        {
            Altar altar = buttonFather.data as Altar;
            WindowMagic window = WindowManager.openWindow("WindowMagic", WindowManager.getWindow("WindowUI")) as WindowMagic;
            window.setMode(altar);
            window.clickButton2();
        }
        else if (type == 2007)
        {
            TechnologyBuild build = buttonFather.data as TechnologyBuild;
            // Changes the build object itself, so the view lookup that follows uses index 4 with
            // the build's sid.
            build.setIndex(4);//建筑跳转定为科研界面
            BuildManager.instance.selectView = BuildManager.instance.getBuildView(build.getSid(), build.getIndex());
            WindowScience window = WindowManager.openWindow("WindowScience", WindowManager.getWindow("WindowUI")) as WindowScience;
            window.setMode(build);
            window.ClickCenterButton();
        }
        //部队队列
        else if (type == 1999)
        {
            Barracks barracks = buttonFather.data as Barracks;
            BuildManager.instance.selectView = BuildManager.instance.getBuildView(barracks.getSid(), barracks.getIndex());
            WindowBarracks1 window = WindowManager.openWindow("WindowBarracks1", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
            window.setMode(barracks);
            window.ClickRecruitButton();
        }

        else if (type == 1998)
        {
            Barracks barracks = buttonFather.data as Barracks;
            BuildManager.instance.selectView = BuildManager.instance.getBuildView(barracks.getSid(), barracks.getIndex());
            WindowBarracks1 window = WindowManager.openWindow("WindowBarracks1", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
            window.setMode(barracks);
            window.ClickRecruitButton();
        }
        else if (type == 2008)
        {
            Barracks barracks = buttonFather.data as Barracks;
            BuildManager.instance.selectView = BuildManager.instance.getBuildView(barracks.getSid(), barracks.getIndex());
            WindowBarracks1 window = WindowManager.openWindow("WindowBarracks1", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
            window.setMode(barracks);
            window.ClickRecruitButton();
        }
        else if (type == 2998)
        {
            WindowResourceList window = WindowManager.openWindow("WindowResourceList", WindowManager.getWindow("WindowUI")) as WindowResourceList;
            window.RightButtonClick();
        }
        else if (type == 22)
        {
            if (WindowBeginnerGuide.isStartGride && WindowBeginnerGuide.a == 35)
            {
                return;
            }
            // Otherwise the same toggle as setOpen; the guide check above is the only difference.
            if (btstate == 0)
            {
                buts[0].transform.parent.localScale = Vector3.one;
                for (int i = 0; i < buts.Length; i++)
                {
                    SpringPosition sp = SpringPosition.Begin(buts[i].gameObject, pos[i], 20);
                    if (i == buts.Length - 1)
                    {
                        sp.onFinished = SetState;
                    }
                }
                isOpen = true;
            }
            if (btstate == 2)
            {
                for (int i = 0; i < buts.Length; i++)
                {
                    SpringPosition sp = SpringPosition.Begin(buts[i].gameObject, Vector3.zero, 20);
                    if (i == buts.Length - 1)
                    {
                        sp.onFinished = SetState;
                    }
                }
            }
        }
        else if (type == 25)
        {
            // The price is the entry after the count already bought, so with 1 bought it reads
            // GOLD_CONSUME18[2]; the array needs an entry at that index.
            int cost = GoldConsumeKit.GOLD_CONSUME18[Player.self.getManorBases().getBuildQueue().getBuySize() + 1];
            Alert.show("@alert", Translator.trans("WindowQueue_buyBuildQueue", cost.ToString()), yesBuyQueue, "@ok", "@cancle");
        }
    }

    public void SetState(SpringPosition spring)
    {
        // After unfolding, swaps the handle sprites and moves to state 2; after folding, restores
        // them, hides the parent and stops the timer refreshes.
        if (btstate == 0)
        {
            nvImageButton.normalSprite = "icon_button_head2_2";
            nvImageButton.hoverSprite = "icon_button_head2_2";
            nvImageButton.pressedSprite = "icon_button_head2_2";
            btstate = 2;
        }
        else if (btstate == 2)
        {
            nvImageButton.normalSprite = "icon_button_head2_1";
            nvImageButton.hoverSprite = "icon_button_head2_1";
            nvImageButton.pressedSprite = "icon_button_head2_1";
            btstate = 0;
            buts[0].transform.parent.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            isOpen = false;
        }
        // Makes the button pick up the new sprite names, with no error if nothing receives
        // UpdateImage.
        nvImageButton.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        TimerCenter.timerCenter.removeEvent(timerEvent);
    }

    void yesBuyQueue()
    {
        // The cost is recomputed from the buy count when the player confirms, not reused from the
        // alert.
        int cost = GoldConsumeKit.GOLD_CONSUME18[Player.self.getManorBases().getBuildQueue().getBuySize() + 1];
        if (!Player.self.checkDecrGold(cost))
        {
            // The shortfall passed is cost minus total gold, so cost 200 with 150 gold gives 50,
            // and no request is sent.
            GoldLackKit.noGold("WindowMagicT10", (cost - Player.self.getTolGold()).ToString());
            return;
        }
        WindowLoadingManager.OpenLoading();

        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(19);
        bb.writeInt(cost);
        ActionEvent ae = new ActionEvent(this, "buyBuildQueue");
        // The cost travels on the event so action deducts the exact amount that was sent.
        ae.setTemp(cost);
        DataAccessHandler.instance.access(TcpManager.connect, 1002, bb, ae);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "buyBuildQueue")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                int cost = (int)actionEvent.getTemp();
                // Gold and the buy count change only after the server confirms.
                Player.self.decrGold(cost);
                Player.self.getManorBases().getBuildQueue().incrBuySize();
                Tips.show("@WindowPopBuySuccessTitle");

            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
    }
    int getMinEndTime(QueueTask[] tasks)
    {
        // Reads tasks[0] first, so the array must be non-empty; a negative minimum is raised to 0.
        int min = tasks[0].endTime;
        for (int i = 1; i < tasks.Length; i++)
        {
            if (min > tasks[i].endTime)
            {
                min = tasks[i].endTime;
            }
        }
        if (min < 0)
        {
            min = 0;
        }
        return min;
    }
}
