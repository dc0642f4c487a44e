/*
 * Shows the dice result and recruits the won general. getDice reads the server buffer: a die
 * count, that many Dice records, a result byte and, when the result is nonzero, a general sid. It
 * then charges the recruit cost, records a recruit and redraws. change reacts to scene events by
 * code: 2001 checks whether another roll is allowed, 2000 sends the recruit request, and 58 clicks
 * the close button. action handles the recruit reply and then closes this window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;

public class Windowtavern_win : NGUI_windowBase, ActionListener
{
    public GameObject winRoot;
    public GameObject failRoot;
    public WindowCloseButton closeButton;
    public IconGrid head;
    public UISprite dice0;
    public UISprite dice1;
    public UISprite dice2;
    public GameObject tavernGuide;//引导层级

    public UILabel skillLabel;

    public Angle angle;
    private int result;

    /// <summary>
    /// Holds three dice points; getDice relies on the die count being at most 3.
    /// </summary>
    private int[] dices = new int[3];

    public WindowTavern fawin;
    public UILabel nameLabel;
    public UILabel levelLabel;

    public override void init()
    {
        base.init();
        // Registers this window for the scene change events handled in change.
        SceneManager.instance.getScene().addListener(this);
        winRoot.SetActive(false);
        failRoot.SetActive(false);
    }

    public void reset()
    {
        angle = null;
    }
    public override void update()
    {
        base.update();
        // Sprite names are built from the points, so point 4 gives "icon_hotel_dice_4".
        dice0.spriteName = "icon_hotel_dice_" + dices[0];
        dice1.spriteName = "icon_hotel_dice_" + dices[1];
        dice2.spriteName = "icon_hotel_dice_" + dices[2];
        if (angle == null)
        {
            winRoot.SetActive(false);
            failRoot.SetActive(true);
        }
        else
        {
            winRoot.SetActive(true);
            failRoot.SetActive(false);
            nameLabel.text = ColorKit.setLabelColor(angle.getName(), angle.getQuality());
            // Uses the first effect sid, so the general needs at least one effect.
            ChangeAttributeEffect changeskill = ChangeAttributeEffect.factory.newSample(angle.getEffectSids()[0]) as ChangeAttributeEffect;
            skillLabel.text = changeskill.getName();
            head.spriteName = angle.getStyle();
            // The level label shows the quality value, colored by quality.
            levelLabel.text = ColorKit.setLabelColor(angle.getQuality().ToString(), angle.getQuality());
        }

    }

    public void getDice(ByteBuffer data)
    {
        // The read order has to follow the buffer layout: count, dice, result, then the optional
        // sid.
        int diceCount = data.readUnsignedByte();

        for (int i = 0; i < diceCount; i++)
        {
            Dice dice = new Dice();
            dice.bytesRead(data);
            dices[i] = dice.getPoint();
        }
        result = data.readByte();
        if (result != 0)
        {
            int angleSid = (int)data.readShort();
            // The local variable shadows the field, so it is stored through this.angle. A zero
            // result leaves angle unchanged, which reset or a fresh window sets to null.
            Angle angle = Angle.factory.newSample(angleSid) as Angle;


            this.angle = angle;

        }

        // The cost is read before incrRecruitTimes is called for this roll.
        Player.self.decrGold(AngleManager.getCostRecuit(Player.self, TimeKit.getSecondTime()));
        Player.self.incrRecruitTimes(TimeKit.getSecondTime());
        update();
    }


    public void getAngle()
    {
        ActionEvent action = new ActionEvent(this, "getAngle");
        AngleManager.recruitAngle(action);

    }


    #region 延时调用接口
    private System.Collections.IEnumerator OpenLoad(float wtime)
    {
        //打开loading动画
        yield return new WaitForSeconds(wtime);

        WindowManager.openWindow("WindowLoading");
    }
    #endregion


    public void action(ActionEvent actionEvent)
    {

        // Closes the loading window for every action before checking its name.
        WindowManager.closeWindow("WindowLoading");
        string action = actionEvent.action as string;
        if (action == "getAngle")
        {
            if (actionEvent.isOK())
            {
                // Uses the angle set by getDice, which must be non-null here.
                Player.self.addRecruitAngleSid(angle.getSid());
                Alert.show("@alert", Translator.trans("hotel get angle success", angle.getName()));
            }
            else
            {
                DataAccessException da = actionEvent.parameter as DataAccessException;
                Log.error("getDice is error,message=" + da.Message, da);
                Alert.show("@error", da.Message);
            }
            // Closes on both success and failure.
            WindowManager.closeWindow("Windowtavern_win", true);

        }
    }


    public override void change(System.Object source, int type)
    {
        base.change(source, type);
        if (type == 2001)
        {
            // 0 asks the player to confirm the cost. 3 shows the gold shortfall; for example, a
            // cost of 100 with 60 gold shows 40. Any other code closes the window and shows a tip
            // that ends with the code.
            int result = AngleManager.checkRecuit(Player.self, TimeKit.getSecondTime());
            if (result == 0)
            {
                Alert.show("@alert", Translator.trans("hotel get angle desc1", AngleManager.getCostRecuit(Player.self, TimeKit.getSecondTime()).ToString()), openDice, noFun);

            }
            else if (result == 3)
            {
                string dc = (AngleManager.getCostRecuit(Player.self, TimeKit.getSecondTime()) - Player.self.getGold()).ToString();
                Alert.show("@alert", Translator.trans("BuildUpError1_1", dc), RechargeGold, "@windowGoRecharge", "@cancle");

            }
            else
            {
                WindowManager.closeWindow("Windowtavern_win", true);
                Tips.show("@hotel dice error" + result);
            }
        }
        else if (type == 2000)
        {
            getAngle();
            if (GameObject.FindWithTag("uiCamera") != null)
            {
                RunFunctionGuide runguide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                // Moves the tavern guide on to its next step only while that guide is running.
                if (runguide.IsTavernGuide)
                {
                    runguide.IsNext = true;
                }

            }

        }
        else if (type == 58)
        {
            // DontRequireReceiver avoids an error when nothing handles OnClick.
            closeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

    }

    private void RechargeGold()
    {
        WindowManager.openWindow("WindowRecharge");
    }

    public override void OnDestroy()
    {
        
         // Refreshes the parent tavern window before the base cleanup runs.
         fawin.update();
        base.OnDestroy();
    }

    private void openDice()
    {
        // Closes this result and has the parent window start another roll.
        WindowManager.closeWindow(this.name, true);
        fawin.getDice();
    }

    /// <summary>
    /// Empty cancel callback for the confirm dialog.
    /// </summary>
    private void noFun()
    {
    }
}
