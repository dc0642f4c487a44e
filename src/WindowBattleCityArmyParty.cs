/*
 * Lists the unions in a battle for a city castle, attackers first and defenders after, and lets
 * the player join through the assist button. setData stores the castle and sends a request with
 * its coordinates. action decodes the reply into two static lists, and showLastView rebuilds the
 * grid from them. Because the lists are static, every instance shares them, and a reply whose
 * result flag is false redraws the previous lists. Code 3047 opens the army window in state 4
 * aimed at this castle.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowBattleCityArmyParty : NGUI_windowBase, ActionListener
{
    /// <summary>
    /// Prefab path for each union row.
    /// </summary>
    public const string assistPath = "scenes/windows/army/WindowBattleCityAssistItem";

    /// <summary>
    /// Static, so the entries outlive the window and are shared by every instance. action replaces
    /// both lists with new ones rather than clearing them.
    /// </summary>
    private static List<UnionEntry> _attackList = new List<UnionEntry>();
    private static List<UnionEntry> _defendList = new List<UnionEntry>();
    public UIGrid grids;
    public UIDraggablePanel content;
    public GameObject assistButton;
    private CastleBases _castleBases;
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
    }
    protected override void begin()
    {
        base.begin();
    }
    public void setData(CastleBases castleBases)
    {
        _castleBases = castleBases;

        getBattleCityParty(_castleBases);
    }
    private void clearGrids()
    { 
        TransformKit.destroyChilds(grids.transform); 
    }
    /// <summary>
    /// Creates one row per entry, with state 1 for attackers and state 0 for defenders, each tied
    /// to the draggable panel. The assist button shows only when the player's union appears in
    /// either list. Rows are added, so clearGrids must run first or old rows remain.
    /// </summary>
    private void buildGrids()
    {
        for (int i = 0; i < _attackList.Count; i++)
        {
            GameObject go = ResourceManager.instance.creatGameObject(assistPath);
            WindowBattleCityAssistItem item = go.GetComponent<WindowBattleCityAssistItem>();
            item.unionEntry = _attackList[i];
            item.transform.parent = grids.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.content.draggablePanel = content;
            item.state = 1;
            item.update();
        }
        for (int i = 0; i < _defendList.Count; i++)
        {
            GameObject go = ResourceManager.instance.creatGameObject(assistPath);
            WindowBattleCityAssistItem item = go.GetComponent<WindowBattleCityAssistItem>();
            item.unionEntry = _defendList[i];
            item.transform.parent = grids.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.content.draggablePanel = content;
            item.state = 0;
            item.update();
        }

        if (isUnionJoin())
        {
            assistButton.SetActive(true);
        }
        else
        {
            assistButton.SetActive(false);
        }

        grids.repositionNow = true;
    }
    public override void update()
    {
        base.update();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.instance.getScene().removeListener(this);
    }

    /// <summary>
    /// Request layout: byte 4, then x and y as shorts, sent as command 1022. The reply comes back
    /// to action under the name getBattleCityParty.
    /// </summary>
    private void getBattleCityParty(CastleBases castleBases)
    {
        Log.debug("getBattleCityParty x=" + castleBases.getX()+",y="+castleBases.getY());
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(4);
        bb.writeShort(castleBases.getX());
        bb.writeShort(castleBases.getY());
        ActionEvent ae = new ActionEvent(this, "getBattleCityParty");
        DataAccessHandler.instance.access(TcpManager.connect, 1022, bb, ae);
    }

    /// <summary>
    /// Returns true as soon as any attacker or defender entry has the same union name as the
    /// player's manor, compared by string equality. Otherwise it returns false.
    /// </summary>
    public bool isUnionJoin()
    {
        for (int i = 0; i < _attackList.Count; i++)
        {
            UnionEntry ue = _attackList[i];
            if (ue.getUnionName() == Player.self.getManorBases().getUnionName())
            {
                return true;
            }
        }
        for (int i = 0; i < _defendList.Count; i++)
        {
            UnionEntry ue = _defendList[i];
            if (ue.getUnionName() == Player.self.getManorBases().getUnionName())
            {
                return true;
            }
        }
        return false;
    }
   
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 3047)
        {
            windowReadyFight wf = WindowManager.openWindow("WindowArmy") as windowReadyFight;
            wf.setState(4);

            // Sets the target base to this castle after opening the army window, then closes this
            // one.
            ArmyTaskManager.instance.setTargetBase(_castleBases);
            WindowManager.closeWindow(this.name, true);
        }
    }
    public void showLastView()
    {
        clearGrids();
        buildGrids();
    }
    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        ByteBuffer data = actionEvent.parameter as ByteBuffer;
        if (action == "getBattleCityParty")
        {
            if (actionEvent.isOK())
            {
                // Reply layout after decompression: a boolean result, a short count of attacker
                // entries, those entries, then a short count of defender entries and their
                // entries. Each entry reads its own fields through bytesUnionRead.
                data = new ByteBuffer(ZIPUtil.Decompress(data.toArray()));
                bool result = data.readBoolean();
                if (result)
                {
                    _attackList = new List<UnionEntry>();
                    _defendList = new List<UnionEntry>();
                    int len = data.readShort();
                    Log.info("Attack Party  len = " + len);
                    for (int i = 0; i < len; i++)
                    {
                        UnionEntry ue = new UnionEntry();
                        ue.bytesUnionRead(data);
                        _attackList.Add(ue);
                    }
                    len = data.readShort();
                    Log.info("Defend Party  len = " + len);
                    for (int i = 0; i < len; i++)
                    {
                        UnionEntry ue = new UnionEntry();
                        ue.bytesUnionRead(data);
                        _defendList.Add(ue);
                    }
                }
                // Runs whether or not result is true, so a false result redraws whatever the
                // static lists held before.
                showLastView();
            }
            else
            {
                // On failure the parameter is the exception, whose message is logged and shown in
                // an alert.
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("getBattleCityParty is error,message=" + dae.Message, dae);
                Alert.show("@error", dae.Message);
            }
        }
    }
}
