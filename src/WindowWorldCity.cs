/*
 * Lists the world map strongholds in fixed boxes and opens a detail window for the one clicked.
 * init asks the server for the list and wires every button to one handler. The reply fills bases
 * and then the boxes. A city button opens details only once its matching entry exists.
 */
using UnityEngine;

public class WindowWorldCity : NGUI_windowBase, ActionListener
{
    //点击帮助
    public UIEventListener helpButton;
    //点击军团功勋
    public UIEventListener honorButton;
    //屯田的按钮
    public UIEventListener[] cityButtons;
    //屯田的盒子
    public WindowWorldCityBox[] boxs;
    //据点的信息
    private CastleBases[] bases;
    //默认据点的限制等级
    public static int LIMITLEVEL = 3;

    public override void init()
    {
        base.init();
        getCastleBasesInfo();
        initButtonEvent();
    }

    /// <summary>
    /// 获取据点信息
    /// </summary>
    private void getCastleBasesInfo()
    {
        // Sub-command 1 on channel 1022 requests the list. The loading overlay closes in action
        // when the reply succeeds.
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(1);
        ActionEvent action = new ActionEvent(this, "castleBasesInfo");
        DataAccessHandler.instance.access(TcpManager.connect, 1022, data, action);
    }

    /// <summary>
    /// 初始化按钮的监听
    /// </summary>
    private void initButtonEvent()
    {
        helpButton.onClick = this.buttonEventHandle;
        honorButton.onClick = this.buttonEventHandle;
        for (int i = 0; i < cityButtons.Length; i++)
        {
            cityButtons[i].onClick = this.buttonEventHandle;
        }
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="obj"></param>
    private void buttonEventHandle(GameObject obj)
    {
        // Buttons are told apart by their GameObject, and city button i is paired with bases[i].
        if (obj == helpButton.gameObject)
        {
            WindowRoleHelpTips window = WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
            window.addLabel("@WindowWorldCity_describe");
        }
        else if (obj == honorButton.gameObject)
        {
            WindowManager.openWindow("WindowMeritorious", this);
        }
        else
        {

            // Before the reply arrives bases is null, and missing or empty entries are skipped, so
            // early clicks do nothing.
            for (int i = 0; i < cityButtons.Length; i++)
            {
                if (obj == cityButtons[i].gameObject)
                {
                    //暂时处理，报空
                    if (bases == null || i >= bases.Length||bases[i]==null)
                    {
                        return;
                    }
                    WindowWorldCityOne win = WindowManager.openWindow("WindowWorldCityOne", this) as WindowWorldCityOne;
                    win.setData(bases[i]);
                    break;
                }
            }
        }
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "castleBasesInfo")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                // The reply starts with an unsigned byte count, followed by a presence flag for
                // each slot. A present slot then carries an unsigned short type, the show data
                // read by the instance, and an unsigned byte state.
                int length = data.readUnsignedByte();
                bases = new CastleBases[length];
                CastleBases newBases = null;
                for (int i = 0; i < length; i++)
                {
                    bool isnotnull = data.readBoolean();
                    if (isnotnull)
                    {
                        //读类型
                        int type = data.readUnsignedShort();
                        // The factory builds an instance for the type, and that instance reads its
                        // own fields. Absent slots stay null in bases.
                        newBases = Bases.factory.newSample(type) as CastleBases;
                        newBases.bytesShowRead(data);
                        newBases.setState(data.readUnsignedByte());
                        bases[i] = newBases;
                    }
                }
                initBoxs();
            }
            else
            {
                // On failure the exception is logged and passed to the shared network error
                // handler.
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                Log.error("getBattleCityInfo is error,message=" + ex.Message, ex);
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }
        }
    }

    /// <summary>
    /// 初始化据点盒子信息
    /// </summary>
    private void initBoxs()
    {
        // Boxes beyond the reply's count get null: with 5 boxes and 3 entries, boxes 3 and 4 are
        // cleared.
        for (int i = 0; i < boxs.Length; i++)
        {
            if (i < bases.Length)
            {
                boxs[i].setData(bases[i]);
            }
            else
            {
                boxs[i].setData(null);
            }
        }
    }
}
