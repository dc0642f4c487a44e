/*
 * Shows one seven-entry sign-in reward list and claims rewards from it. setDesc(0) loads the lists
 * from getContiLogins and getContDays, and any other value loads those from getCumuLogins and
 * getCumuDays; it also sets the title. update then pushes every entry with its claim state into
 * awardmessags. A 5005 click sends a claim over message 1028 only when the entry's state is 1;
 * action grants the returned award, marks the entry and redraws. setDesc must run before the first
 * update, since ShowUI indexes descs and days.
 */
using System;
using UnityEngine;


public class Sign_B : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public UILabel titleLabel;
    public UILabel descLabel;

    public UILabel[] labelDays = new UILabel[7];
    public UISprite[] spriteIco = new UISprite[7];
    public AwardMessage[] awardmessags = new AwardMessage[7];
    /// <summary>
    /// Stays -1 until setDesc runs; any value other than 0, -1 included, takes the cumulative
    /// branches below.
    /// </summary>
    private int styleType = -1;

    private Player player;

    /// <summary>
    /// Index of the most recent claim request, read back when its reply arrives to mark that entry.
    /// </summary>
    private int _index;

    private string[] descs;
    private string[] days;

    public void setDesc(int sytle)
    {
        if(sytle == 0)
        {
            descs = Player.self.getContiLogins();
            days = Player.self.getContDays();
            titleLabel.text = Translator.trans("windowsign_contin_day", Player.self.getLianXuLoginCount().ToString());
        }
        else
        {
            descs = Player.self.getCumuLogins();
            days = Player.self.getCumuDays();
            titleLabel.text = Translator.trans("windowsign_cumul_day", Player.self.getTotalLoginCount().ToString());
        }
        styleType = sytle;

        // The first description stays shown until an entry is clicked.
        descLabel.text = descs[0];

    }

    public void update()
    {
        player = Player.self;
        ShowUI();
    }

    private void ShowUI()
    {
        // Runs i from 0 through 6, so descs, days and awardmessags each need seven entries; claim
        // states are looked up one-based, so slot 0 asks for day 1.
        for(int i=0;i<=6; i++)
        {
            if(styleType == 0)
            {
                awardmessags[i].setData(descs[i],days[i], i, player.canGetLoginGift(i + 1));
            }
            else
            {
                awardmessags[i].setData(descs[i], days[i], i, player.canGetTotalLoginGift(i + 1));
            }
        }
    }

    private void GetGetLoginGift(int index, int type)
    {
        _index = index;

        ByteBuffer buffer = new ByteBuffer();
        // The payload is the kind byte (2 or 4, as chosen in change) followed by the entry index.
        buffer.writeByte(type);
        buffer.writeByte(index);

        ActionEvent action = new ActionEvent(this, "GetLoginGift");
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
                // When the server refuses, nothing further is read and the view stays as it is.
                bool isAble = (bool)buffer.readBoolean();
                if (isAble)
                {
                    int awardId = (int)buffer.readUnsignedShort();
                    Award award = (Award)Award.factory.newSample(awardId);
                    award.bytesRead(buffer);
                    award.award(player, ResourceKit.INCR_16);
                    // Which record gets marked follows styleType as it is when the reply arrives,
                    // not when the request was sent.
                    if(styleType == 0)
                    {
                        player.setGetLoginGift(_index);
                    }
                    else
                    {
                        player.setGetToTalLoginGift(_index);
                    }
                    Tips.show(award.toString());
                    update();
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Debug.Log(e.Message);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    #region ChangeListener 成员

    public void change(object source, int type)
    {
        if (type == 5005)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            AwardIndex item = (AwardIndex)button.data;
            descLabel.text = item.awardDesc;
            if(styleType == 0)
            {
                // State 0 or 2 stops after the description is shown; only state 1 sends a request,
                // and any other value falls through doing nothing.
                if (player.canGetLoginGift(item.index) == 0 || player.canGetLoginGift(item.index) == 2)
                {
                    return;
                }

                if (player.canGetLoginGift(item.index) == 1)
                {
                    GetGetLoginGift(item.index, 2);
                }
            }
            else
            {
                if (player.canGetTotalLoginGift(item.index) == 0 || player.canGetTotalLoginGift(item.index) == 2)
                {
                    return;
                }

                if (player.canGetTotalLoginGift(item.index) == 1)
                {
                    GetGetLoginGift(item.index, 4);
                }
            }
        }
        else if(type == 1995)
        {
            // 1995 and 1993 switch the view to the other list and redraw it.
            setDesc(0);
            update();
        }
        else if(type == 1993)
        {
            setDesc(1);
            update();
        }
    }

    /// <summary>
    /// The remaining overloads do nothing.
    /// </summary>
    public void change(object source, int type, int value)
    {

    }

    public void change(object source, int type, int v1, int v2)
    {

    }

    public void change(object source, int type, int v1, int v2, int v3)
    {

    }

    public void change(object source, int type, int v1, long v2, int v3)
    {

    }

    public void change(object source, int type, object value)
    {

    }

    public void change(object source, int type, object v1, object v2)
    {

    }

    public void change(object source, int type, object v1, object v2, object v3)
    {

    }
    #endregion
}
