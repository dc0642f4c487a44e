/*
 * Shows both sign-in reward lists at once: the one from getContiLogins in the fixed items array,
 * and the one from getCumuLogins as boxes rebuilt under content. init caches both description
 * arrays, fills both count labels and builds both lists. Click 5005 claims an entry of the first
 * list with kind byte 2, and click 4998 claims one of the second with kind byte 4, each over
 * message 1028 and only when the claim state is 1. action grants the returned award, marks the
 * entry through _index and rebuilds the matching list.
 */
using System;
using UnityEngine;


public class WindowSign1 : NGUI_windowBase, ActionListener
{
    public Transform content;
    public UILabel lianxuLabel;
    public UILabel leijiLabel;
    public UILabel lianxuAwardDesc;
    public UILabel titleLabel;

    /// <summary>
    /// One item per entry of the first list; lianxudescs needs at least as many entries.
    /// </summary>
    public WindowSign1_item[] items;
    
    
    private string[] lianxudescs;
    private string[] lianxudays;
    private string[] leijidescs;
    private string[] leijidays;

    private Player player;

    /// <summary>
    /// Shared by both claim kinds, so it holds only the latest request's index.
    /// </summary>
    private int _index;
    /// <summary>
    /// Number of entries in the second list; it also bounds the scan of
    /// Player.TOTALLOGINGIFTGETDAY.
    /// </summary>
    public static int TOTALLOGINCOUNT = 7;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        lianxudescs = Player.self.getContiLogins();
        lianxudays = Player.self.getContDays();
        lianxuLabel.text = Translator.trans("windowsign_contin_day", Player.self.getLianXuLoginCount().ToString());
        leijidescs = Player.self.getCumuLogins();
        leijidays = Player.self.getCumuDays();
        leijiLabel.text = Translator.trans("windowsign_cumul_day", Player.self.getTotalLoginCount().ToString());
        initLianXu();
        initLeiJi();
        // Assigned last: the two builders read Player.self directly, while action and change use
        // this field.
        player = Player.self;
    }

    private void initLianXu()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Claim states are one-based, so item 0 asks for day 1.
            items[i].setData(Player.self.canGetLoginGift(i + 1), i, lianxudescs[i]);
        }
        lianxuAwardDesc.text = lianxudescs[0];
    }

    private void initLeiJi()
    {
        ArrayListYK cans = new ArrayListYK();
        ArrayListYK hases = new ArrayListYK();
        for (int i = 0; i < TOTALLOGINCOUNT; i++) 
        {
            // An entry goes to cans when its required day is below the total login count and its
            // state is 2, and to hases otherwise. With required days 1 and 3 and a total of 2,
            // entry 0 can go to cans and entry 1 always goes to hases.
            if (Player.TOTALLOGINGIFTGETDAY[i] < Player.self.getTotalLoginCount() && Player.self.canGetTotalLoginGift(i+1)==2)
            {
                cans.add(i);
            }
            else
            {
                hases.add(i);
            }
        }
        // Clears the old boxes so a rebuild after a claim does not stack them.
        TransformKit.destroyImmediateChilds(content);
        for (int i = 0; i < hases.size(); i++) 
        {
            int index = (int)hases.get(i);
            GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/sign/WindowSign1_box");
            obj.transform.parent = content;
            // hases rows come first, 90 units apart; cans rows follow at 131 units times their
            // overall position, so with four hases the first cans row sits at 524.
            obj.transform.localPosition = new Vector3(0, 90 * i, 0);
            obj.transform.localScale = Vector3.one;
            Windowsign1_box box = obj.GetComponent<Windowsign1_box>();
            box.setData(Player.TOTALLOGINGIFTGETDAY[index],index,leijidescs[index]);
        }

        for (int i = 0; i < cans.size(); i++)
        {
            int index = (int)cans.get(i);
            GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/sign/WindowSign1_box");
            obj.transform.parent = content;
            obj.transform.localPosition = new Vector3(0, 131 * (i + hases.size()), 0);
            obj.transform.localScale = Vector3.one;
            Windowsign1_box box = obj.GetComponent<Windowsign1_box>();
            box.setData(Player.TOTALLOGINGIFTGETDAY[index], index, leijidescs[index]);
        }
        // Asks the grid to lay the boxes out again.
        content.GetComponent<UIGrid>().repositionNow = true;
    }

    private void GetGetLoginGift(int index, int type)
    {
        _index = index;

        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(type);
        buffer.writeByte(index);

        ActionEvent action = new ActionEvent(this, "GetLoginGift");
        DataAccessHandler.instance.access(TcpManager.connect, 1028, buffer, action);
    }

    private void GetGetLoginTotalGift(int index)
    {
        _index = index;

        ByteBuffer buffer = new ByteBuffer();
        // Kind byte 4 is fixed for this list.
        buffer.writeByte(4);
        buffer.writeByte(index);

        ActionEvent action = new ActionEvent(this, "GetLoginTotalGift");
        DataAccessHandler.instance.access(TcpManager.connect, 1028, buffer, action);
    }

    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;
        if (type.Equals("GetLoginGift"))
        {
            if (actionEvent.isOK())
            {
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                bool isAble = (bool)buffer.readBoolean();
                if(isAble)
                {
                    int awardId = (int)buffer.readUnsignedShort();
                    Award award = (Award)Award.factory.newSample(awardId);
                    award.bytesRead(buffer);
                    award.award(player,ResourceKit.INCR_16);
                    player.setGetLoginGift(_index);
                    Tips.show(award.toString());
                }
                // Rebuilds after any successful reply, whether or not the award was granted.
                initLianXu();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (type.Equals("GetLoginTotalGift"))
        {
            if (actionEvent.isOK())
            {
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                bool isAble = (bool)buffer.readBoolean();
                if (isAble)
                {
                    int awardId = (int)buffer.readUnsignedShort();
                    Award award = (Award)Award.factory.newSample(awardId);
                    award.bytesRead(buffer);
                    award.award(player, ResourceKit.INCR_16);
                    player.setGetToTalLoginGift(_index);
                    Tips.show(award.toString());
                }
                initLeiJi();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    #region ChangeListener 成员

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 5005)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            AwardIndex item = (AwardIndex)button.data;
            // The clicked entry's description is shown before the claim state is checked.
            lianxuAwardDesc.text = item.awardDesc;
            if (player.canGetLoginGift(item.index) == 0 || player.canGetLoginGift(item.index) == 2)
            {
                return;
            }

            if (player.canGetLoginGift(item.index) == 1)
            {
                GetGetLoginGift(item.index, 2);
            }
        }
        else if(type == 4998)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            AwardIndex item = (AwardIndex)button.data;
            // Writes the clicked entry's description into leijiLabel, over the count text set in
            // init.
            leijiLabel.text = item.awardDesc;
            // Only state 1 sends a claim; 0, 2 and any other value stop here.
            if (player.canGetTotalLoginGift(item.index) == 0 || player.canGetTotalLoginGift(item.index) == 2)
            {
                return;
            }

            if (player.canGetTotalLoginGift(item.index) == 1)
            {
                GetGetLoginTotalGift(item.index);
            }
        }
    }
    #endregion
}
