/*
 * Runs a two-tab resource window: the left group holds the resource list panel, and the right
 * group holds a magic effect panel fed with item prices. Button events of type 14 switch groups.
 * curTabIndex records which group is shown, so the effect panel is refreshed only when the right
 * tab is entered. Prices are read from the store's goods table when the right tab opens, and also
 * arrive as singlePropPrice action events that each fill one slot of magicSalePrice. init
 * registers the window and the list panel as scene listeners, OnDestroy removes them, and every
 * change event is also passed on to the effect panel.
 */
using UnityEngine;

/// <summary>
/// 资源窗口
/// </summary>
public class WindowResourceList : NGUI_windowBase, ActionListener
{
    public PanelResourceList panel;
    public PanelMagicEffect magicEffectPanel;
    public GameObject leftGroup;
    public GameObject rightGroup;
    public GameObject[] guideObjs;

    public NGUI_TapContentBase tapGroup;
    /// <summary>
    /// 0 while the left group is shown, 1 once the right tab has been entered. RightButtonClick and
    /// the singlePropPrice7 handler refresh the effect panel only when this isn't already 1.
    /// </summary>
    private int curTabIndex;
    /// <summary>
    /// Twelve price slots, indexed like Altar.RESOURCE_SIDS. They are filled by RightButtonClick
    /// and by the singlePropPrice0 to singlePropPrice7 events, then passed whole to the effect
    /// panel.
    /// </summary>
    private int[] magicSalePrice = new int[12];

    public override void init()
    {
        base.init();
        // Both the window and its list panel subscribe to scene events; OnDestroy removes the same
        // two, so the pair must stay in step.
        SceneManager.instance.getScene().addListener(this);
        SceneManager.instance.getScene().addListener(panel);

        // The window opens on the left tab, with the resource list visible.
        leftGroup.gameObject.SetActive(true);
        rightGroup.gameObject.SetActive(false);

        panel.init();
    }

    public override void change(object source, int type)
    {
        base.change(source, type);

        NGUI_buttonBase myButton = source as NGUI_buttonBase;

        //【处理按钮事件】
        if (type == 14)
        {
            // Tabs are told apart by GameObject name, so renaming either button in the scene stops
            // its branch from matching.
            if (myButton.name == "leftTabButton")
            {
                leftGroup.gameObject.SetActive(true);
                rightGroup.gameObject.SetActive(false);

                // Resetting to 0 makes the next visit to the right tab refresh the effect panel
                // again.
                curTabIndex = 0;
            }
            else if (myButton.name == "rightTabButton")
            {
                RightButtonClick();
            }
        }
        else if (type == 87)
        {
            // Event type 87 opens the recharge window, passing this window as the second argument.
            WindowManager.openWindow("WindowRecharge", this);
        }

        // Every event, whatever its type, is also forwarded to the effect panel.
        magicEffectPanel.change(source, type);
    }

    public void RightButtonClick()
    {
        leftGroup.gameObject.SetActive(false);
        rightGroup.gameObject.SetActive(true);
        // Selecting tapButtonList[1] keeps tapGroup's page in step with the shown group; the list
        // must hold at least two buttons.
        tapGroup.changeTapPage(this.tapGroup.tapButtonList[1]);

        // Prices are looked up again on every call, and slot i gets the store price of the i-th
        // id. The id list must have at most twelve entries, the size of magicSalePrice.
        int[] ids = Altar.RESOURCE_SIDS;
        for (int i = 0; i < ids.Length; i++)
        {
            magicSalePrice[i] = getSinglePrice(ids[i]);
        }

        // The panel is refreshed only on entering the tab; a second click while already on it
        // leaves the panel as it is.
        if (curTabIndex != 1)
        {
            magicEffectPanel.RefreashContent(magicSalePrice);
        }
        curTabIndex = 1;
    }

    /// <summary>
    /// Scans the store's goods in order and returns goodsPrice of the first entry whose goodssId
    /// equals sid. When no entry matches it returns 0, so an id missing from the store shows as
    /// price 0.
    /// </summary>
    private int getSinglePrice(int sid)
    {
        StoreGoodsIDMoney[] m = GameDataPort.Instance.StoreAllGoods;
        for (int i = 0; i < m.Length; i++)
        {
            if (sid == m[i].goodssId)
                return m[i].goodsPrice;
        }
        return 0;
    }

    /// <summary>
    /// Handles replies named singlePropPrice0 to singlePropPrice7. On success the parameter is a
    /// ByteBuffer whose first int is the price for that slot. On failure it is a
    /// DataAccessException, which is logged and shown as an alert. Other action names are ignored.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string s = (string)actionEvent.action;

        int price = 0;
        if (s == "singlePropPrice0")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[0] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                // The two DataAccessHandler messages err2 and err3 get the "@error" title; any
                // other failure uses the generic title.
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Alert.show("Get Shop prop Price error", e.Message);
                }
            }
        }
        else if (s == "singlePropPrice1")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[1] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Alert.show("Get Shop prop Price error", e.Message);
                }
            }
        }
        else if (s == "singlePropPrice2")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[2] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Alert.show("Get Shop prop Price error", e.Message);
                }
            }
        }
        else if (s == "singlePropPrice3")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[3] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Alert.show("Get Shop prop Price error", e.Message);
                }
            }
        }
        else if (s == "singlePropPrice4")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[4] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Alert.show("Get Shop prop Price error", e.Message);
                }
            }
        }
        else if (s == "singlePropPrice5")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[5] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                // From slot 5 on, every failure uses the generic title, with no err2/err3 check as
                // in slots 0 to 4.
                Alert.show("Get Shop prop Price error", e.Message);
            }
        }
        else if (s == "singlePropPrice6")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[6] = price;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                Alert.show("Get Shop prop Price error", e.Message);

            }
        }
        else if (s == "singlePropPrice7")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                price = data.readInt();
                this.magicSalePrice[7] = price;
                // Slot 7 is the highest slot handled. Its arrival triggers the same one-time
                // refresh as RightButtonClick and marks the right tab as current.
                if (curTabIndex != 1)
                {
                    magicEffectPanel.RefreashContent(magicSalePrice);
                }
                curTabIndex = 1;
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get Shop prop Price error ,error=" + e.Message, e);
                Alert.show("Get Shop prop Price error", e.Message);
            }
        }
    }

    public override void update()
    {
        base.update();
        // Forwards each window update to the resource list panel.
        panel.update();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unregisters in the reverse order of init.
        SceneManager.instance.getScene().removeListener(panel);
        SceneManager.instance.getScene().removeListener(this);
    }
}
