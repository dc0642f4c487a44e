/*
 * Shows a union trial window in which monster sids are grouped into pages of three, and each page
 * is drawn into three reusable boxes. On its first init the window resets the daily challenge
 * count if the server day has changed, shows the count and asks the server for trial data. The
 * reply builds the boxes through setLongTrials. Tab buttons switch pages through setShow. A box
 * button checks the daily cap, stores the page and monster sid in static fields for the battle,
 * and opens the army window.
 */
using UnityEngine;

public class WindowDragonTrial : NGUI_windowBase, ActionListener
{
    //存储窗体上用于向下挑战的按钮
    public GameObject[] buttons;
    //存储窗体上的Item 父物体
    public Transform contents;
    //显示当前玩家的挑战次数
    public UILabel countLabel;

    public NGUI_TapContentBase tab;

    //存储当前游戏内容
    private LongTrials longTrials;
    //分页码
    public static int[][] sids = new int[][]
    {
        new int[] { 1, 2, 3 },
        new int[] { 4, 5, 6 },
        new int[] { 7, 8, 9 },
        new int[] { 10, 11, 12 },
    };

    //分页码索引
    private int curIndex = 0;
    //窗体上的每一列的组件数组。
    WindowDragonTrialBox[] windowDragonBoxs = new WindowDragonTrialBox[3];

    //默认最大可挑战次数20次
    public static int MAX = 20;

    //存储战斗时需要的 列表下标
    public static int INDEX = 0;
    //存储战斗时需要的 怪物ID
    public static int SID = 0;

    //是否第一次打开该窗口
    bool isInit=false;
    public static bool isOpenBattle=false;

    /// <summary>
    /// 初始化当前的窗口
    /// </summary>
    public override void init()
    {
        base.init();
        // The guard stops a repeated init from registering the scene listener again, resetting the
        // count or sending another data request.
        if (isInit) return;

        SceneManager.instance.getScene().addListener(this);
        //判断是否是同一天，获取服务器时间，和上次挑战的时间
        int timeSecond = TimeKit.getSecondTime();
        // When the last fight time falls on a different day from the server's current second, the
        // count restarts at 0 and the stamp moves to now, so the MAX cap applies per day.
        if (!DateKit.isInSameDay(timeSecond, Player.self.getFightLongTime()))
        {
            Player.self.setFightLongCount(0);
            Player.self.setFightLongTime(timeSecond);
        }
        countLabel.text = Translator.trans("WindowDragonTrial_challengecount", Player.self.getFightLongCount().ToString(), MAX.ToString());
        requseLongTrial();
        isInit = true;
    }

    public void setLongTrials(LongTrials longTrials)
    {
        this.longTrials = longTrials;
        // Page 0 is filled first so the boxes exist. setShow then refills them only if the
        // remembered page differs; for example, curIndex 2 loads sids 7, 8 and 9.
        initContent(0);
        setShow(curIndex);
    }

    public void refreshData()
    {
        // Replaces the cached trials with the union's copy without redrawing, so the boxes keep
        // their old data until initContent runs again.
        longTrials = Player.self.getManorBases().getUnion().getLongTrials();
    }

    /// <summary>
    /// 初始化 窗体脚本
    /// </summary>
    /// <param name="index"></param>
    public void initContent(int index)
    {
        //如果当前Content 的子节点数量少于3 则进行创建窗体脚本初始化。大于3则刷新数据
        for (int i = 0; (i < sids[index].Length) && (contents.GetChildCount() < 3); i++)
        {
            int sid = sids[index][i];
            GameObject box = null;
            // Even rows use the first prefab and odd rows the second, so the rows alternate. Each
            // row sits 235 units below the one before, and its name is the row index padded to six
            // digits, for example 000001.
            if ((i & 1) == 0)
            {
                box = ResourceManager.instance.creatGameObject("scenes/windows/unionTrial/WindowDragonTrialBox_1");
            }
            else
            {
                box = ResourceManager.instance.creatGameObject("scenes/windows/unionTrial/WindowDragonTrialBox_2");
            }
            box.transform.parent = contents;
            box.transform.localPosition = new Vector3(0, i * -235, -4);
            box.transform.localScale = Vector3.one;
            box.name = i.ToString("D6");
            box.GetComponent<WindowDragonTrialBox>().setData(longTrials, sid);
            windowDragonBoxs[i] = box.GetComponent<WindowDragonTrialBox>();
        }
        // Runs whenever three or more children exist, including right after the first loop has
        // created them, and binds the existing boxes to the sids of the requested page.
        for (int i = 0; (i < sids[index].Length) && (contents.GetChildCount() >= 3); i++)
        {
            int sid = sids[index][i];
            windowDragonBoxs[i].setData(longTrials, sid);
        }
    }

    /// <summary>
    /// 设置当前的游戏内容，同时确定该界面的内容索引
    /// </summary>
    /// <param name="index"></param>
    public void setShow(int index)
    {
        // initContent runs only when the page changes. The tab is always pointed at the button for
        // curIndex, whether or not the page changed.
        if (curIndex != index)
        {
            initContent(index);
        }
        curIndex = index;
        tab.changeTapPage(buttons[curIndex].GetComponent<PVZ_TapbuttonBase>());
    }

    /// <summary>
    /// 事件
    /// </summary>
    /// <param name="source"></param>
    /// <param name="type"></param>
    public override void change(System.Object source, int type)
    {
        base.change(source, type);

        if (type == 2120)
        {
            // Type 2120 comes from a box button whose data is the LongMonster to fight. A button
            // without data does nothing.
            NGUI_buttonBase but = (NGUI_buttonBase)source;
            if (but.data != null)
            {
                //首先判断当前玩家的挑战次数
                if (Player.self.getFightLongCount() >= MAX)
                {
                    //当前已达到挑战的最大值
                    Tips.show("@WindowDragonTrial_attacklimit");
                    return;
                }
                // INDEX and SID are static so the battle flow can read the chosen page and monster
                // after this window hands off.
                INDEX = curIndex;

                LongMonster lm = (LongMonster)but.data;
                
                SID = lm.getSid();

                windowReadyFight window = WindowManager.openWindow("WindowArmy",this) as windowReadyFight;
                window.setState(8, lm);
            }
        }
        else if (type == 14)
        {
            //按钮点击事件
            NGUI_buttonBase but = (NGUI_buttonBase)source;
            for (int i = 0; i < buttons.Length; i++)
            {
                // Matches the clicked button to a page index, so buttons[i] must correspond to row
                // i of sids.
                if (but.gameObject == buttons[i])
                {
                    setShow(i);
                }
            }

        }
    }

    public void requseLongTrial()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer date = new ByteBuffer();
        // The request holds only the trial sub-command byte and is sent on channel 1016. The reply
        // returns to action tagged GET_LONGTRIAL.
        date.writeByte(UnionPortDef.GET_LONGTRIAL);
        ActionEvent callback = new ActionEvent(this, "GET_LONGTRIAL");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, date, callback);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "GET_LONGTRIAL")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                //获取数据
                LongTrials longTrials = new LongTrials();
                // Parses the whole trial set from the reply buffer and redraws it through
                // setLongTrials.
                longTrials.bytesRead(data);
                setLongTrials(longTrials);
            }
            else
            {
                // On failure the parameter is read as the network exception and passed to the
                // shared error handler.
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }
}
