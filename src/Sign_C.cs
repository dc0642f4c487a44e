/*
 * Runs the draw panel: one free draw and two gold-priced draws whose prices are
 * GoldConsumeKit.GOLD_CONSUME12[0] and [1]. When the stored draw time falls on a different day,
 * update zeroes the player's draw counters and stamps the current time. It also disables a button
 * once its count reaches the VIP cap. change handles clicks 5001, 5002 and 5003: the free draw is
 * sent at once, the priced ones only after an Alert confirm calls YesChouJiang10 or
 * YesChouJiang20. Every request goes over message 1028 with a leading byte 3, and action grants
 * the returned award, updates counters and subtracts the cost carried on the event.
 */
using System;
using UnityEngine;


public class Sign_C : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public UILabel labelNum1;
    public UILabel labelNum2;
    public UILabel labeNums;
    public NGUI_buttonBase chouButton;
    public NGUI_buttonBase chouButton10;

    /// <summary>
    /// Set only by the 5001 path just before a free draw. While it is set, the ChouJiang reply
    /// stamps the time and adds to the daily count, then clears it, so a type-3 draw sharing that
    /// reply leaves the count alone.
    /// </summary>
    private bool canChange;

    private Player player;

    public void update()
    {
        player = Player.self;
        ShowUI();
    }

    private void ShowUI()
    {
        labelNum1.text = GoldConsumeKit.GOLD_CONSUME12[0].ToString();
        labelNum2.text = GoldConsumeKit.GOLD_CONSUME12[1].ToString();
        labeNums.text = player.getChouJiangCount10().ToString() + "/10";
        // Both values are in seconds; a different day means the stored counters belong to another
        // day.
        if (DateKit.isInSameDay(player.getChouJiangTime(), TimeKit.getSecondTime()))
        {
            // Reaching the cap sets isTrigger false on the button's collider and relabels it; this
            // method never sets it back.
            if (player.getChouJiangCount() >= VipFunction.getMaxCount(VipFunction.maxCountType_dailyAward, player.getVipLevel()))
            {
                chouButton.collider.isTrigger = false;
                chouButton.textLabel.text = Translator.trans("Sign3");
            }

            if (player.getChouJiangCount10() >= VipFunction.getMaxCount(VipFunction.maxCountType_chouJiang10, player.getVipLevel()))
            {
                chouButton10.collider.isTrigger = false;
                chouButton10.textLabel.text = Translator.trans("Sign3");
            }
            labeNums.text = player.getChouJiangCount10().ToString() + "/10";
        }
        else
        {
            // Zeroes both counters and stamps the current time, so later same-day checks compare
            // against today.
            player.setChouJiangCount(0);
            player.setChouJiangCount10(0);
            player.setChouJiangTime(TimeKit.getSecondTime());
            labeNums.text = player.getChouJiangCount10().ToString() + "/10";
        }
    }

    /// <summary>
    /// Confirm callback of the 5002 alert.
    /// </summary>
    private void YesChouJiang10()
    {
        ChouJiang10();
    }

    /// <summary>
    /// Confirm callback of the 5003 alert; draw type 3 is priced at GOLD_CONSUME12[1].
    /// </summary>
    private void YesChouJiang20()
    {
        ChouJiang(3);
    }

    /// <summary>
    /// Recharge callback of the not-enough-gold alerts; NoBuy is the cancel callback and does
    /// nothing.
    /// </summary>
    private void YesBuy()
    {
        WindowManager.openWindow("WindowRecharge");
    }

    private void NoBuy()
    {

    }

    private void ChouJiang(int type)
    {
        // Type 1 costs 0, type 2 costs GOLD_CONSUME12[0] and type 3 costs GOLD_CONSUME12[1]; any
        // other type stays at 0.
        int Consume = 0;
        if (type == 1)
        {
            Consume = 0;
        }
        else if (type == 2)
        {
            Consume = GoldConsumeKit.GOLD_CONSUME12[0];
        }
        else if (type == 3)
        {
            Consume = GoldConsumeKit.GOLD_CONSUME12[1];
        }

        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(3);
        buffer.writeByte(type);

        ActionEvent action = new ActionEvent(this, "ChouJiang");
        // The cost rides on the event so the reply can subtract it without working it out again.
        action.setTemp(Consume);
        DataAccessHandler.instance.access(TcpManager.connect, 1028, buffer, action);
    }

    /// <summary>
    /// Sends the same payload as ChouJiang(2) but under the name ChouJiang10, so the reply takes
    /// the branch that counts toward the x/10 counter.
    /// </summary>
    private void ChouJiang10()
    {
        int Consume = GoldConsumeKit.GOLD_CONSUME12[0];

        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(3);
        buffer.writeByte(2);

        ActionEvent action = new ActionEvent(this, "ChouJiang10");
        action.setTemp(Consume);
        DataAccessHandler.instance.access(TcpManager.connect, 1028, buffer, action);
    }

    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;
        if (type.Equals("ChouJiang"))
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
                    // Only a free draw started from 5001 has canChange set at this point.
                    if (canChange)
                    {
                        canChange = false;
                        player.setChouJiangTime(TimeKit.getSecondTime());
                        player.incrChouJiangCount();
                    }
                    Tips.show(award.toString());
                    update();
                }

                // Gold is deducted only when the server grants the draw.
                if (isAble)
                {
                    // getTemp returns the value stored by setTemp in ChouJiang, an int.
                    int Consume = (int)actionEvent.getTemp();
                    player.decrGold(Consume);
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Debug.Log(e.Message);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        // This is a separate if rather than an else if; the two names cannot both match.
        if (type.Equals("ChouJiang10"))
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
                    // Each granted draw stamps the time and adds one to the x/10 counter before
                    // the label and the view are redrawn.
                    player.setChouJiangTime(TimeKit.getSecondTime());
                    player.incrChouJiangCount10();
                    labeNums.text = player.getChouJiangCount10().ToString() + "/10";
                    Tips.show(award.toString());
                    update();
                }

                // Gold is deducted only when the server grants the draw.
                if (isAble)
                {
                    int Consume = (int)actionEvent.getTemp();
                    // Subtracts the full cost when total gold covers it, otherwise the whole total
                    // rounded to an int; a cost of 50 with a total of 30 subtracts 30.
                    if (player.getTolGold() >= Consume)
                    {
                        player.decrGold(Consume);
                    }
                    else
                    {
                        int Consume2 = Mathf.RoundToInt((float)player.getTolGold());
                        player.decrGold(Consume2);
                    }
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
        if (type == 5001)
        {
            // The free draw is only sent while today's count is under the VIP cap for dailyAward.
            if (DateKit.isInSameDay(player.getChouJiangTime(), TimeKit.getSecondTime()))
            {
                if (player.getChouJiangCount() < VipFunction.getMaxCount(VipFunction.maxCountType_dailyAward, player.getVipLevel()))
                {
                    canChange = true;
                    ChouJiang(1);
                }
                else
                {
                    chouButton.collider.isTrigger = false;
                    chouButton.textLabel.text = Translator.trans("Sign3");
                    Tips.show("@Sign1");
                }
            }
            else
            {
                // A new day zeroes both counters here; the time stamp is written by the reply
                // through canChange.
                player.setChouJiangCount(0);
                player.setChouJiangCount10(0);
                canChange = true;
                ChouJiang(1);
            }

        }
        else if (type == 5002)
        {
            int Num = GoldConsumeKit.GOLD_CONSUME12[0];
            if (DateKit.isInSameDay(player.getChouJiangTime(), TimeKit.getSecondTime()))
            {
                if (player.getChouJiangCount10() < VipFunction.getMaxCount(VipFunction.maxCountType_chouJiang10, player.getVipLevel()))
                {
                    // Below the price, the alert offers a recharge through YesBuy; otherwise it
                    // asks for confirmation and calls YesChouJiang10.
                    if (Player.self.getGold() < Num)
                    {
                        Alert.show("@alert", Translator.trans("Sign6", Num.ToString()), YesBuy, NoBuy);
                    }
                    else
                    {
                        Alert.show("@alert", Translator.trans("Sign4", Num.ToString()), YesChouJiang10, NoBuy);
                    }
                }
                else
                {
                    chouButton10.collider.isTrigger = false;
                    chouButton10.textLabel.text = Translator.trans("Sign3");
                    Alert.show("@alert", Translator.trans("Sing0"));
                }
            }
            else
            {
                // A new day zeroes both counters and goes straight to the confirm alert, with no
                // gold or cap comparison.
                player.setChouJiangCount(0);
                player.setChouJiangCount10(0);
                Alert.show("@alert", Translator.trans("Sign4", Num.ToString()), YesChouJiang10, NoBuy);
            }
        }
        else if (type == 5003)
        {
            // This price has no daily cap check, only the gold comparison.
            int Num = GoldConsumeKit.GOLD_CONSUME12[1];
            if (Player.self.getGold() < Num)
            {
                Alert.show("@alert", Translator.trans("Sign6", Num.ToString()), YesBuy, NoBuy);
            }
            else
            {
                Alert.show("@alert", Translator.trans("Sign4", Num.ToString()), YesChouJiang20, NoBuy);
            }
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
