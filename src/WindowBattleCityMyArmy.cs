/*
 * Shows the player's own armies as task rows, together with battle statistics for one city castle,
 * and turns row button codes into cancel, speed-up, details and dispatch actions. init registers a
 * repeating timer and the listeners, then requests the army task list. begin and code 3043 rebuild
 * the rows from ArmyTaskManager's queue. setData stores the castle, shows any cached statistics
 * and requests fresh ones, and each timer tick refreshes the rows and asks again once a castle is
 * set. The statistics are held in a static PlayerEntry shared across instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowBattleCityMyArmy : NGUI_windowBase, ActionListener ,TimerListener
{
    private const string ARMY_TASK_ITEM_PATH = "scenes/windows/army/WindowArmyTaskItem";
    public UIDraggablePanel content;
    public UIGrid grid;

    public UILabel[] descLabels;
    /// <summary>
    /// Rows built by buildGrids; update calls update on each of them.
    /// </summary>
    private List<WindowArmyTaskItem> _grids;
    private TimerEvent _timerEvent;
    private Army _currentArmy;
    private CastleBases _castleBases;
    /// <summary>
    /// Static, so the last received statistics survive closing the window and appear at once on the
    /// next setData.
    /// </summary>
    private static PlayerEntry _playerEntry;

    private int needGoold;
    public override void init()
    {
        base.init();

        // Timer with action name updateArmyTask and period value 1000; onTimer matches on that
        // name.
        _timerEvent = new TimerEvent(this, "updateArmyTask", 1000);
        TimerCenter.timerCenter.addEvent(_timerEvent);

        _grids = new List<WindowArmyTaskItem>();
        ArmyTaskManager.instance.addListener(this);
        SceneManager.instance.getScene().addListener(this);
        ArmyTaskManager.instance.requestArmyTask();
    }
    protected override void begin()
    {
        base.begin();
        SceneManagerLayer.Instance.setWindowOpen("WindowBattleCityMyArmy");
        clearGrid();
        buildGrids();
    }
    /// <summary>
    /// Adds one row per non-null slot in the queue's army array and records it in _grids. Rows sit
    /// at z -10 and scroll with content. With an empty queue only the reposition runs. Rows are
    /// added, not replaced, so clearGrid must run first.
    /// </summary>
    public void buildGrids()
    {
        ArmyQueue armyQueue = ArmyTaskManager.instance.getArmyQueue();
        if (armyQueue.getArmyLength() != 0)
        {
            Army[] arrays = armyQueue.getArmies();
            for (int i = 0; i < arrays.Length; i++)
            {
                if (arrays[i] == null)
                    continue;
                GameObject go = ResourceManager.instance.creatGameObject(ARMY_TASK_ITEM_PATH);
                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0,0,-10);
                go.GetComponent<UIDragPanelContents>().draggablePanel = content;
                go.GetComponent<WindowArmyTaskItem>().setData(arrays[i]);
                _grids.Add(go.GetComponent<WindowArmyTaskItem>());
            }
        }
        grid.repositionNow = true;
    }
    public void setData(CastleBases castleBases)
    {
        _castleBases = castleBases;
        showLastView();
        getMyBattleInfo(castleBases);
    }
    /// <summary>
    /// Opens the loading indicator, then sends byte 5 with the castle x and y as shorts as command
    /// 1022. action closes the indicator only on success.
    /// </summary>
    private void getMyBattleInfo(CastleBases castleBases)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(5);
        bb.writeShort(castleBases.getX());
        bb.writeShort(castleBases.getY());
        ActionEvent ae = new ActionEvent(this, "getMyBattleInfo");
        DataAccessHandler.instance.access(TcpManager.connect, 1022, bb, ae);
    }
    /// <summary>
    /// Destroys the current rows immediately and starts a new list, so update no longer reaches
    /// them.
    /// </summary>
    public void clearGrid()
    {
        _grids = new List<WindowArmyTaskItem>();
        TransformKit.destroyImmediateChilds(grid.transform);
    }
    public override void change(object source, int type)
    {
        base.change(source, type);
        // Cancel: a castle-fight army, garrisoned or not, is offered a city-attack cancel. Any
        // other garrison is offered a garrison cancel, and any other army a march cancel with a
        // different prompt. The army comes from the clicked button's data.
        if (type == 3034)
        {
            _currentArmy = (source as NGUI_buttonBase).data as Army;
            if (_currentArmy.isGarrison())
            {
                if (_currentArmy.castleFight())
                {
                    Alert.show("@alert", "@window army task desc9", new Alert.YesFun(attackBattleCityCancel), new Alert.NoFun(noFun));
                }
                else
                {
                    Alert.show("@alert", "@window army task desc9", new Alert.YesFun(garrisonCancel), new Alert.NoFun(noFun));
                }
            }
            else
            {
                if (_currentArmy.castleFight())
                {
                    Alert.show("@alert", "@window army task desc9", new Alert.YesFun(attackBattleCityCancel), new Alert.NoFun(noFun));
                }
                else
                {
                    Alert.show("@alert", "@window army task desc5", new Alert.YesFun(cancleArmy), new Alert.NoFun(noFun));
                }
            }
        }
        else if (type == 3033)
        {
            _currentArmy = (source as NGUI_buttonBase).data as Army;
            // Garrisoned armies cannot be sped up and only get an alert.
            if (_currentArmy.isGarrison())
            {
                Alert.show("@alert", "@window army task desc15");
            }
            else
            {
                // Cost is the seconds left divided by 120 in integers, plus 1. For example, 300
                // seconds gives 300/120 = 2, plus 1 = 3 gold, and 0 seconds gives 1.
                needGoold = (_currentArmy.getArriveTime() - TimeKit.getSecondTime()) / 120 + 1;
                Alert.show("@alert", Translator.trans("window army task desc16", "" + needGoold), new Alert.YesFun(attackSpeedUp), new Alert.NoFun(noFun));
            }
        }
        else if (type == 3049)
        {
            _currentArmy = (source as NGUI_buttonBase).data as Army;
            WindowArmyTips window = WindowManager.openWindow("WindowArmyTips") as WindowArmyTips;
            window.army = _currentArmy;
        }
        else if (type == 3046)
        {
            windowReadyFight wf = WindowManager.openWindow("WindowArmy") as windowReadyFight;
            wf.setState(4);
        }
        else if (type == 3043)
        {
            clearGrid();
            buildGrids();
        }
    }
    private void noFun()
    { 
    }
    private void attackBattleCityCancel()
    {
        ArmyTaskManager.instance.attackBattleCityCancel(this._currentArmy.getId());
    }
    private void garrisonCancel()
    {
        ArmyTaskManager.instance.garrisonCancel(this._currentArmy.getId());
    }
    private void cancleArmy()
    { 
        ArmyTaskManager.instance.attackCancel(this._currentArmy.getId());
    }
    /// <summary>
    /// Requests the speed-up only if checkDecrGold accepts the cost. needGoold is reset to 0 in
    /// both outcomes.
    /// </summary>
    private void attackSpeedUp()
    {
        if (Player.self.checkDecrGold(needGoold))
        {
            needGoold = 0;
            ArmyTaskManager.instance.attackSpeedUp(this._currentArmy.getId());
        }
        else
        {
            needGoold = 0;
            Alert.show("@alert","@windowGoodsMoneyErrorTitle");
        }
    }
    public override void update()
    {
        base.update();
        for (int i = 0; i < _grids.Count; i++)
        {
            (_grids[i] as WindowArmyTaskItem).update();
        }
    }
    /// <summary>
    /// Writes six values from the cached entry into descLabels 0 to 5 in getter order, so
    /// descLabels needs at least six labels. Nothing changes while no entry has been received.
    /// </summary>
    private void showLastView()
    {
        if (_playerEntry != null)
        {
            descLabels[0].text = _playerEntry.getWinNum().ToString();
            descLabels[1].text = _playerEntry.getLostNum().ToString();
            descLabels[2].text = _playerEntry.getArrivedArmyNums().ToString();
            descLabels[3].text = _playerEntry.getTotalArriveArmyNums().ToString();
            descLabels[4].text = _playerEntry.getGotoArmyNums().ToString();
            descLabels[5].text = _playerEntry.getLoseArmyNums().ToString();
        }
    }
    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;

        if (action == "getMyBattleInfo")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                //data: [result|0 or 1][data 1|0 n]=data
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                data = new ByteBuffer(ZIPUtil.Decompress(data.toArray()));
                bool result = data.readBoolean();
                bool isData = data.readBoolean();
                // The cached entry is replaced only when both flags are true; otherwise the
                // earlier static entry is shown again.
                if (result && isData)
                {
                    _playerEntry = new PlayerEntry();
                    _playerEntry.bytesRead(data);
                }
                showLastView();
                
            }
            else
            {
                // On failure the exception is logged and passed to NetErrorManager; CloseLoading
                // is called only on the success path above.
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("getMyBattleInfo is error,message=" + dae.Message, dae);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
    }
    /// <summary>
    /// Each tick refreshes all rows and, once setData has supplied a castle, sends a new statistics
    /// request, which opens the loading indicator again.
    /// </summary>
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "updateArmyTask")
        {
            update();
            if (_castleBases != null)
            {
                getMyBattleInfo(_castleBases);
            }
        }
    }
    /// <summary>
    /// Removes the timer and both listeners that init registered.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        TimerCenter.timerCenter.removeEvent(_timerEvent);
        ArmyTaskManager.instance.removeListener(this);
        SceneManager.instance.getScene().removeListener(this);
    }
}
