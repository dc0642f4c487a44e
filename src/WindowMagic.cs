/*
 * Drives the panel for an Altar building. setMode chooses which panels are visible from the
 * building's level, then showUI shows either the upgrade cost list (level 0) or the grid of magic
 * book entries. change handles build requests, tab switches, adding a task and queue-changed
 * notices. The ADD_TASK branch, XButtonClick and VButtonClick send ByteBuffer requests through
 * DataAccessHandler, and action applies each reply to the building's queue and refreshes the
 * panels. need and have are filled by initXBOX and read by checkIsUp, so the cost list must be
 * built before a build request is checked. curOpen and openbookSid hold the book detail panel from
 * OnSubItemPop until OnSubItemPush destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowMagic : NGUI_windowBase, ActionListener, ChangeListener
{
    /// <summary>
    /// The building this window shows. setMode sets it and update re-fetches it from BuildManager,
    /// and every other method reads it without a null check, so setMode must run first.
    /// </summary>
    private Altar mode;  //神坛
    private ManorBases manorBases;   //领地
    public RuneGroup runeGroup;//符文本本
    public UILabel labelBuildNameLv;
    public UILabel labelBuildSM;   //建造神坛SM编号
    public UILabel labelBuildTime; //建造神坛所需时间

    public NGUI_buttonBase buttonAdd;//建造按钮

    public NGUI_TapContentBase buttonGroup;

    public GameObject lleftTab;
    public GameObject leftGroup;//未建成神坛界面的面板
    public GameObject centerGroup;//已建成神坛界面的面板
    public GameObject rightGroup;//召唤队列界面的面板

    public GameObject leftTap;//未建成神坛界面的中间废弃按钮,太蛋疼了，为了界面调节方便增加
    public GameObject centerTap;//已建成神坛界面的中间废弃按钮，太蛋疼了，为了界面调节方便增加
    public GameObject rightTap;//召唤队列界面的中间废弃按钮，太蛋疼了，为了界面调节方便增加

    public UIGrid contentResearch;//左边的队列

    public UIGrid contentResearching;//右边的队列

    public UITable contentXBOX;//底部建造时需要的物料
    public Transform dialogHook;

    public GameObject[] runeguides = new GameObject[4]; 


    [HideInInspector]
    public int fixedIndex = 0;

    [HideInInspector]
    public int[] need = new int[6];
    [HideInInspector]
    public int[] have = new int[6];

    //mtaskchange:保存删除的队列，然后进行检测时能用到，为了解决队列位置改变后界面显示的问题
    private ManaTask mtaskchange;

    //打开查看神书时的界面
    private GameObject curOpen;
    /// <summary>
    /// Sid of the book last opened through OnSubItemPop. The ADD_TASK branch sends it as a short
    /// and passes it to checkProduce. It keeps its value after the panel closes.
    /// </summary>
    private int openbookSid;




    /// <summary>
    /// Registering with QueueTaskManager lets ALTAR_CHANGED notices reach change, and the scene
    /// registration routes button events to change. destroy drops the queue registration.
    /// </summary>
    public override void init()
    {
        base.init();
        QueueTaskManager.addChangeListener(this);
        SceneManager.instance.getScene().addListener(this);
        SceneManagerLayer.Instance.setWindowUIOpen(this.name);

    }

    /// <summary>
    /// True only when a player exists and its level is at least the int value of
    /// WindowUI.GN.JINGHUAYING. Both rune-tab paths use it as a gate.
    /// </summary>
    private bool isOpen()
    {
        if (Player.self != null && Player.self.getLevel() >= (int)WindowUI.GN.JINGHUAYING)
    {
				return true;}
        return false;

    }

    public override void update()
    {
        base.update();
        QueueTaskManager.addChangeListener(this);
        // Looks the building up again by its current sid and index, so the panel reflects the
        // instance BuildManager holds now rather than the one passed to setMode.
        mode = BuildManager.instance.getBuild(mode.getSid(), mode.getIndex()) as Altar;
        // manorBases must be refreshed before showUI, because initXBOX reads the player's
        // resources from it.
        getNewBuildMSG();
        showUI();



    }
    //更新界面（传来的build）
    public void showUI()
    {

        // Level 0 means the altar is not built yet, so the build time and cost list are shown. Any
        // higher level shows the book grid instead.
        if (mode.getLevel() == 0)
        {
            labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
            initXBOX();
        }
        else
        {
            initResearch();
        }
    }

    //获取新的领地数据
    public void getNewBuildMSG()
    {
        manorBases = Player.self.getManorBases();
    }

    //更新界面（未传来的build）
    public void setMode(Build build)
    {
        // The build must be an Altar: for any other type the cast yields null and the getLevel
        // call below cannot run.
        mode = build as Altar;


        // An unbuilt altar shows the left panel and build button and closes any open book dialog.
        // A built altar hides the build button and left panel, and the center panel's visibility
        // is left as it was.
        if (mode.getLevel() == 0)
        {
            buttonAdd.gameObject.SetActive(true);
            centerTap.SetActive(false);


            leftGroup.SetActive(true);
            lleftTab.SetActive(true);

            leftTap.SetActive(false);

            closeMagicBox();

            centerGroup.SetActive(false);
            rightGroup.SetActive(false);
            {
                runeGroup.gameObject.SetActive(false);
            }
        }
        else
        {
            buttonAdd.gameObject.SetActive(false);
            centerTap.SetActive(true);
            rightTap.SetActive(true);

            leftGroup.SetActive(false);
            //center 和right 需要看具体情况
            rightGroup.SetActive(false);
        }
        fixedIndex = mode.getIndex();
        // Refreshed here for the same reason as in update: showUI may call initXBOX, which reads
        // manorBases.
        getNewBuildMSG();
        showUI();

        // The motion component is optional; when present it is handed the building's wait queue.
        BuildStateMotion buildStateMotion = this.GetComponent<BuildStateMotion>();
        if (buildStateMotion != null)
        {
            buildStateMotion.SetWaitQueue(mode.getQueue());
        }
    }


    //初始化对象需要的银两铁等
    public void initXBOX()
    {
        // Old rows are destroyed first so that repeated calls rebuild the list instead of stacking
        // rows.
        foreach (Transform t in contentXBOX.transform)
        {
            Destroy(t.gameObject);
        }

        // need存放需要的6样（含等级），have中存放当前6样东西的量
        int[][] doubles = mode.getUpLevelConsumes();
        //官职等级
        need[0] = mode.getLevel() + 1;
        // The office requirement is the altar's next level, checked against function build 0.
        // Example: at altar level 0, need[0] is 1, so that build must be at least level 1.
        have[0] = manorBases.getFunctionBuild(0).getLevel();
        //银两 (取上次升级到下次升级需要消耗的东西)
        need[1] = doubles[mode.getLevel()][(int)CoinType.ANY_MONEY];
        // Cost rows are indexed by the current level, so at level 0 row doubles[0] holds the price
        // of reaching level 1. Columns are picked by CoinType.
        have[1] = manorBases.getMoney();
        //铁
        need[2] = doubles[mode.getLevel()][(int)CoinType.IRON];
        have[2] = manorBases.getIron();
        //食物
        need[3] = doubles[mode.getLevel()][(int)CoinType.FOOD];
        have[3] = manorBases.getFood();
        //木材
        need[4] = doubles[mode.getLevel()][(int)CoinType.WOOD];
        have[4] = manorBases.getWood();
        //皮革
        need[5] = doubles[mode.getLevel()][(int)CoinType.LEATHER];
        have[5] = manorBases.getLeather();

        for (int i = 0; i < 6; i++)
        {
            // Slots with a zero requirement get no row, so a level that needs no wood shows no
            // wood line.
            if (need[i] != 0)
            {
                //建造1级建筑所需的东西是
                WindowBuildItem wbi = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                wbi.transform.parent = contentXBOX.transform;
                wbi.transform.localPosition = new Vector3(0, 0, -10);
                wbi.transform.localScale = new Vector3(1, 1, 1);
                // The row is named after its slot index, 0 to 5.
                wbi.name = i.ToString();
                if (i == 0)
                {
                    wbi.kindLabel.text = Translator.trans("office");
                    wbi.needLabel.text = "LV." + need[i];
                    wbi.haveLabel.text = "LV." + have[i];
                    wbi.iconSprite.spriteName = "icon_ui_rank";
                }
                else if (i == 1)
                {
                    wbi.kindLabel.text = Translator.trans("money");
                    wbi.needLabel.text = StringKit.intToThousand(need[i]);
                    wbi.haveLabel.text = StringKit.intToThousand(have[i]);
                    wbi.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 2)
                {
                    wbi.kindLabel.text = Translator.trans("iron");
                    wbi.needLabel.text = StringKit.intToThousand(need[i]);
                    wbi.haveLabel.text = StringKit.intToThousand(have[i]);
                    wbi.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 3)
                {
                    wbi.kindLabel.text = Translator.trans("food");
                    wbi.needLabel.text = StringKit.intToThousand(need[i]);
                    wbi.haveLabel.text = StringKit.intToThousand(have[i]);
                    wbi.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 4)
                {
                    wbi.kindLabel.text = Translator.trans("wood");
                    wbi.needLabel.text = StringKit.intToThousand(need[i]);
                    wbi.haveLabel.text = StringKit.intToThousand(have[i]);
                    wbi.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    wbi.kindLabel.text = Translator.trans("leather");
                    wbi.needLabel.text = StringKit.intToThousand(need[i]);
                    wbi.haveLabel.text = StringKit.intToThousand(have[i]);
                    wbi.iconSprite.spriteName = "icon_ui_leather";
                }
                
			
                // The tick is hidden when the player is short. Example: need 500 money with 300 on
                // hand gives alpha 0; 500 on hand gives alpha 1.
                if (need[i] > have[i])
                {
                    wbi.okSprite.alpha = 0;
                }
                else
                {
                    wbi.okSprite.alpha = 1;
                }
            }
        }

        // Asks the table to lay out the newly added rows.
        this.contentXBOX.repositionNow = true;
    }

    private void closeMagicBox()
    {
        // Acts only when the dialog hook is active and has a child, then closes the first
        // WindowMagic_box found under it.
        if (NGUITools.GetActive(this.dialogHook.gameObject) && dialogHook.GetChildCount() > 0)
        {
            WindowMagic_box wm = this.dialogHook.GetComponentInChildren<WindowMagic_box>();
            wm.closeMagicBox();
        }
    }



    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == (int)SelfEventType.LEFTAREA)//建造按钮   
        {

            int needDes = checkIsUp(); //判断是不是可造
            // 999 is checkIsUp's all-met value. Any other number is the first short slot, appended
            // to the tip key; for example, 2 means iron.
            if (needDes == 999)
            {
                //进行数据包的发送与相应收取
                BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), name);
            }
            else
            {
                Tips.show("@BuildCrError"+needDes);
            }

        }
        else if (type == (int)SelfEventType.BUTTON_CLICK)
        {
            // Tab buttons are told apart by GameObject name. Returning early when the target panel
            // is already active avoids rebuilding its grid.
            if (((ButtonBase)source).gameObject.name == "buildButton2")
            {
                if (NGUITools.GetActive(this.centerGroup))
                {
                    return;
                }

                leftGroup.SetActive(false);
                centerGroup.SetActive(true);
                rightGroup.SetActive(false);
                runeGroup.gameObject.SetActive(false);
				initResearch();
            }
            //右边队列
            else if (((ButtonBase)source).gameObject.name == "buildButton3")
            {
                if (NGUITools.GetActive(this.rightGroup))
                {
                    return;
                }
				leftGroup.SetActive(false);
                // Any open book dialog is closed before the queue view replaces the center panel.
                closeMagicBox();
                centerGroup.SetActive(false);
                rightGroup.SetActive(true);
                runeGroup.gameObject.SetActive(false);
				initResearching();
            }
            else if (((ButtonBase)source).gameObject.name == "buildButton1")
            {
                // The rune tab does nothing below the level gate in isOpen.
                if (!isOpen())
                {
                    return;
                }
                leftGroup.SetActive(false);
                centerGroup.SetActive(false);
                rightGroup.SetActive(false);
                runeGroup.gameObject.SetActive(true);
                runeGroup.setSpriteBack();
                runeGroup.update();
            }

        }
        else if (type == (int)SelfEventType.ADD_TASK)//点击生产按钮时
        {
            int buildType = Build.getBuildType(mode);
            // This local shadows the field with the same value.
            int fixedIndex = this.fixedIndex;
            //添加任务之前需要检测是否可建造
            int checkif = mode.checkProduce(buildType, fixedIndex, Player.self.getManorBases(),this.openbookSid,Player.self);
            // checkProduce returns 0 when the task is allowed. The request is: op byte, build type
            // byte, slot byte, book sid short. The loading overlay stays until action closes it on
            // the reply.
            if (checkif == 0)
            {
                WindowLoadingManager.OpenLoading();
                ByteBuffer bb = new ByteBuffer();
                bb.writeByte(QueueAccessPortDef.ADD_MANABOOK);
                bb.writeByte(buildType);
                bb.writeByte(fixedIndex);
                bb.writeShort(openbookSid);
                ActionEvent ae = new ActionEvent(this, "addTask");
                DataAccessHandler.instance.access(TcpManager.connect, 1009, bb, ae);
                // The grid is rebuilt straight away, before the reply arrives.
                initResearch();
            }
            else
            {
                Tips.show("@Magic build add task error,error" + checkif);
            }
        }
        else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.ALTAR_CHANGED)//钻石操作神殿更新指令
        {
            if (centerGroup.activeSelf)
            {
                initResearch();
            }
            if (rightGroup.activeSelf)
            {
                initResearching();
            }
        }
    }

    //---------------------------------------旧版按钮响应事件-------------------------------

    //按钮组
    public void clickButton2()
    {
        // Unlike the BUTTON_CLICK path in change, this switches the tab page first, even when the
        // center panel is already showing.
        buttonGroup.changeTapPage(buttonGroup.tapButtonList[1]);

        if (NGUITools.GetActive(this.centerGroup))
        {
            return;
        }
        
        leftGroup.SetActive(false);
        centerGroup.SetActive(true);
        rightGroup.SetActive(false);
        runeGroup.gameObject.SetActive(false);
        initResearch();
    }

    public void clickButton1()
    {
        //处理新加的，为了处理一个报错，因为按钮组有几个情况
        //1、buildbutton2->button1
        //2、leftbutton->button1
        //3、rightbutton->button1 第三个情况时，curOpen对象不会被销毁，所以报错了，加上这几句也算是为了代码安全性
        if (!isOpen())
        {
            return;
        }
        // Also returns when the rune group is already visible, so the tab is not switched and the
        // runes are not refreshed twice.
        if (NGUITools.GetActive(this.runeGroup.gameObject))
        {
            return;
        }
        buttonGroup.changeTapPage(buttonGroup.tapButtonList[2]);

        leftGroup.SetActive(false);
        centerGroup.SetActive(false);
        rightGroup.SetActive(false);
        runeGroup.gameObject.SetActive(true);
        runeGroup.setSpriteBack();
        runeGroup.update();
    }
	

    //------------------------------------释放魔法------------------------------------------

    private IEnumerator OpenLoad(float wtime)
    {
        // Opens the loading window after the given delay in seconds.
        yield return new WaitForSeconds(wtime);
        WindowManager.openWindow("WindowLoading");
    }



    //-------------------------------------队列操作--------------------------------

    //取消队列中的任务是数据包的发送与收取
    public void XButtonClick(ManaTask mtask)
    {
        // Removal request: op byte, boolean true, task sid int, build type byte, slot byte. The
        // task rides on the event so the reply handler knows which task to remove locally.
        int buildType = Build.getBuildType(mode);
        WindowLoadingManager.OpenLoading();
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(QueueAccessPortDef.REMOVE_TASK);
        bb.writeBoolean(true);
        bb.writeInt(mtask.getSid());
        bb.writeByte(buildType);
        bb.writeByte(fixedIndex);
        ActionEvent ae = new ActionEvent(this, "removeTask");
        ae.setTemp(mtask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, bb, ae);
    }

    //加速队列中的任务消耗信息包的发送与接收
    public void VButtonClick(ManaTask mtask)
    {
        // Same layout as the removal request, with DECR_CD as the op. No loading overlay is opened
        // here, but the reply handler closes it.
        int fixedIndex = this.fixedIndex;
        int buildType = Build.getBuildType(mode);
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(QueueAccessPortDef.DECR_CD);
        bb.writeBoolean(true);
        bb.writeInt(mtask.getSid());
        bb.writeByte(buildType);
        bb.writeByte(fixedIndex);
        ActionEvent ae = new ActionEvent(this, "clearTaskCD");
        ae.setTemp(mtask);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, bb, ae);
    }

    //信息包收取
    public void action(ActionEvent actionEvent)
    {
        // Replies are matched by the action string set when the request was built: addTask,
        // removeTask or clearTaskCD.
        string action = (string)actionEvent.action;

        if (action == "addTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
                // A nonzero error byte shows a tip, but the queue is still read from the rest of
                // the buffer.
                int error = bb.readUnsignedByte();//readByte会报错
                if (error != 0)
                {
                    Tips.show("@Magic build add task error,error" + error);
                }
                // Replaces the local queue state with what the server sent.
                mode.getQueue().bytesRead(bb);
                //更新面板信息
                WindowMagic_box wm = (curOpen.GetComponent<WindowMagic_box>());
                wm.updatePanel();
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Magic build add task error,message=" + dae.Message, dae);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        else if (action == "removeTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                // The task is removed locally only after the server confirms. The building is
                // found again through manor bases by type and fixedIndex.
                mtaskchange = actionEvent.getTemp() as ManaTask;
                int buildType = Build.getBuildType(mode);
                Build build = Player.self.getManorBases().getBuild(buildType, this.fixedIndex);
                build.removeTask(mtaskchange.getSid(), Player.self);
                initResearching();
                if (curOpen != null)
                {
                    WindowMagic_box wm = (curOpen.GetComponent<WindowMagic_box>());
                    wm.updatePanel();
                }
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Magic build remove task error,message=" + dae.Message, dae);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        else if (action == "clearTaskCD")
        {
            if (actionEvent.isOK())
            {
                //减少冷却的完成跳转界面
                WindowLoadingManager.CloseLoading();
                ManaTask mtask = actionEvent.getTemp() as ManaTask;
                // The clear-CD cost is taken from the queue for this task and passed in when the
                // cooldown is cleared.
                mtask.clearCD(Player.self, mode.getQueue().getClearCDCost(mtask));
                initResearching();

				if (curOpen != null)
                {
                    WindowMagic_box wm = (curOpen.GetComponent<WindowMagic_box>());
                    wm.updatePanel();
                }
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Magic build remove task error,message=" + dae.Message, dae);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
		
    }

    //查看某个神书时的行为（打开（分两种打开，为了符合逻辑）、释放神书）
    public void OnSubItemPop(MagicBook mb)
    {
        // Hides the grid and records the sid. A detail panel is built only if the sid appears in
        // MAGICBOOK_SIDS, and break stops after the first match so one panel is made.
        contentResearch.gameObject.SetActive(false);
        openbookSid = mb.getSid();
        int[] bookSids = Altar.MAGICBOOK_SIDS;
        for (int i = 0; i < bookSids.Length; i++)
        {
            if (openbookSid == bookSids[i])
            {
                curOpen = ResourceManager.instance.creatGameObject("scenes/windows/magic/WindowMagic_Box2");
                WindowMagic_box wb = curOpen.GetComponent<WindowMagic_box>();
                curOpen.transform.parent = this.dialogHook;
                curOpen.transform.localPosition = Vector3.zero;
                curOpen.transform.localScale = Vector3.one;
                wb.windowMagic = this;
                wb.SetData(mb, mode);
                break;
            }
        }

    }

    //接受神书释放时的点击，重新初始化对象只在此时做一次即可
    public void OnSubItemPush(MagicBook mb)
    {
        // Closes the detail panel, shows the grid again and rebuilds it.
        Destroy(curOpen);
        contentResearch.gameObject.SetActive(true);
    	initResearch();
    }
    //---------------------------------------左边面板的更新-------------------------------
    //作用是添加面板之后再initResearch，可以不需要重新遍历一遍
    public void initResearch()
    {
        // Builds one entry per sid in MAGICBOOK_SIDS, whatever the player owns. Names are
        // zero-padded, e.g. i=3 gives "03" and i=12 gives "12", so name order follows index order
        // up to 99.
        foreach (Transform t in contentResearch.transform)
        {
            Destroy(t.gameObject);
        }

        //循环添加中部的建造物
        int[] bookSids = Altar.MAGICBOOK_SIDS;
        int productCount = 0;
        for (int i = 0; i < bookSids.Length; i++)
        {
            WindowMagic_box wpb = ResourceManager.instance.creatGameObject("scenes/windows/magic/WindowMagic_Box").GetComponent<WindowMagic_box>();
            int booksid = bookSids[i];
            MagicBook mb = Prop.factory.newSample(booksid) as MagicBook;
            wpb.windowMagic = this;
            if (mb == null)
            {
                // A sid with no MagicBook sample is only logged; SetData is still called with
                // null.
                Debug.Log("booksid == "+booksid);
            }
            wpb.SetData(mb, mode);
            wpb.transform.parent = contentResearch.transform;
            wpb.transform.localPosition = new Vector3(0, 0, -10);
            wpb.transform.localScale = new Vector3(1, 1, 1);
            if (i < 10)
            {
                wpb.name = "0" + i;
            }
            else
            {
                wpb.name = i.ToString();
            }

            productCount++;
            if (wpb.transform.GetComponent<UIPanel>() != null)
            {
                Destroy(wpb.transform.GetComponent<UIPanel>());
            }

        }
        //重新刷新中部
        contentResearch.repositionNow = true;
    }
	

    //---------------------------------------右边队列的更新-------------------------------
    //类似于更新左边队列 initResearch
    public void initResearching()
    {
        // Running tasks come first and waiting tasks after. The final SetData flag is false for
        // running entries and true for waiting ones.
        foreach (Transform t in contentResearching.transform)
        {
            Destroy(t.gameObject);
        }
        ManaBookQueue q = mode.getQueue();
        ManaTask[] mtasks = q.getManaTask();
        //统计右侧的队列用于更新面板
        int opCount = 0;
        for (int i = 0; i < mtasks.Length; i++)
        {
            // Tasks whose remaining time is zero or less are left out of the list.
            if (mtasks[i].getLeaveTime() <= 0)
            {
                continue;
            }

            
            int booksid = mtasks[i].getMagicBookSid();
            MagicBook mb = Prop.factory.newSample(booksid) as MagicBook;
			WindowMagic_Box3 mbox = ResourceManager.instance.creatGameObject("scenes/windows/magic/WindowMagic_Box3").GetComponent<WindowMagic_Box3>();
			mbox.transform.parent = contentResearching.transform;
			mbox.transform.localPosition = new Vector3(0, 0, -10);
			mbox.transform.localScale = new Vector3(1, 1, 1);
			mbox.SetData(mb, mode,this, (ManaTask)mtasks[i],false);
            if (i < 10)
            {
                mbox.name = "0" + i;
            }
            else
            {
                mbox.name = i.ToString();
            }
            opCount++;

            
        }
     
        // Waiting entries are named from opCount, which continues the count of shown running
        // entries.
        mtasks = q.getManaWaitTasks();    //队列等待中的

        for (int i = 0; i < mtasks.Length; i++)
        {

            int booksid = mtasks[i].getMagicBookSid();
            MagicBook mb = Prop.factory.newSample(booksid) as MagicBook;
			WindowMagic_Box3 mbox = ResourceManager.instance.creatGameObject("scenes/windows/magic/WindowMagic_Box3").GetComponent<WindowMagic_Box3>();
			mbox.transform.parent = contentResearching.transform;
			mbox.transform.localPosition = new Vector3(0, 0, -10);
			mbox.transform.localScale = new Vector3(1, 1, 1);
			mbox.SetData(mb, mode,this, (ManaTask)mtasks[i],true);
            if (opCount < 10)
            {
                mbox.name = "0" + opCount;
            }
            else
            {
                mbox.name = opCount.ToString();
            }
            opCount++;


        }

        contentResearching.repositionNow = true;
    }


    //检查是否符合造的条件
    private int checkIsUp()
    {
        // Returns the first short slot, checked from 0 to 5, or 999 when all are met. It reads
        // need and have as last filled by initXBOX. Example: money and iron both short returns 1.
        if (need[0] > have[0])
        {
            //官职
            return 0;
        }
        else if (need[1] > have[1])
        {
            //银两
            return 1;
        }
        else if (need[2] > have[2])
        {
            //铁
            return 2;
        }
        else if (need[3] > have[3])
        {
            //食物
            return 3;

        }
        else if (need[4] > have[4])
        {
            //木材
            return 4;

        }
        else if (need[5] > have[5])
        {
            //皮革
            return 5;

        }
        //这个是符合造的条件
        return 999;
    }

    public override void destroy()
    {
        // Unregisters from the queue manager so notices stop after the window closes.
        base.destroy();
        SceneManager.instance.getScene().removeListener(runeGroup);
        QueueTaskManager.removeChangeListener(this);

    }
}
