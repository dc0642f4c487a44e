/*
 * Displays the player's command level and drives its upgrade. The upgrade path runs change, then
 * upCaptain, optionally sureUpgradeCaptain, then a TCP request whose reply comes back through
 * action. The static nowState is shared by every instance and persists between calls. Once the
 * first confirmation has been shown, later upgrade events skip it. After a refused purchase, a
 * later gold shortage goes straight to the shortage window. knightMedalPirce is filled by
 * upCaptain and read by sureUpgradeCaptain, so that order matters.
 */
using UnityEngine;
using System;

public class CaptainItem : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public UISprite headIcon;
    public UILabel nameLabel;
    public UILabel captainDesc;

    /// <summary>
    /// Steps of the upgrade flow kept in nowState: STATE0 before any confirmation, STATE1 once the
    /// confirmation alert has been shown, and STATE2 once a purchase was refused for lack of gold.
    /// This class only moves it forward.
    /// </summary>
    public static int STATE0 = 0;
    public static int STATE1 = 1;
    public static int STATE2 = 2;
    public static int nowState = STATE0;

    public GameObject guideTarget;
    /// <summary>
    /// Unit price of the required prop in gold. It stays 1 until upCaptain loads it from
    /// GameDataPort, so sureUpgradeCaptain sees the real price only after upCaptain has run.
    /// </summary>
    private int knightMedalPirce = 1;
    /// <summary>
    /// Both tables are indexed directly, one by command level and one by player level, so each
    /// level must be within its table's bounds.
    /// </summary>
    public void update()
    {
        Player p = Player.self;
        nameLabel.text = Translator.trans("captain") + " LV." + p.getCommandLevel();
        int commandValue = Player.COMMANDER_COMMANDER_VALUE[p.getCommandLevel()];
        int levelValue = Player.LEVEL_COMMANDER_VALUE[p.getLevel()];
        captainDesc.text = Translator.trans("captain desc4", levelValue.ToString(), commandValue.ToString());
    }

    public void change(object source, int type)
    {
        Player p = Player.self;
        //升级需要的数量
        int needNum = CommanderManager.PROP_NUMS[p.getCommandLevel()];
        int needSid = CommanderManager.PROP_SID;
        Prop needProp = Prop.factory.getSample(needSid) as Prop;
        int currentNum = p.getBundle().getPropCount(needSid);
        // Type 3007 starts an upgrade. A checkUp result of 1 stops here with a tip; other results
        // go on to upCaptain, which checks again.
        if (type == 3007)
		{
            int code = CommanderManager.checkUp(p);
            if (code == 1)
            {
                Tips.show("@alert1");
                return;
            }

            // nowState becomes STATE1 as soon as the alert appears, whether or not the player
            // confirms, so from then on 3007 calls upCaptain directly.
            if(nowState == STATE0)
            {
                Alert.show("@captainUp", Translator.trans("captainDesc2", needProp.getName(), needNum.ToString(), (p.getCommandLevel() + 1).ToString()), upCaptain, "@ok", "@cancle");
                nowState = STATE1;
            }
            else
            {
                upCaptain();
            }
            NGUIPosition.ContinueGuide(new int[] { 30 });

        }
        else if (type == 3006)
        {
            // Type 3006 opens a help window. Requirement lines appear only while curLev + 1 is
            // below COMMANDER_LEVEL_LIMIT.Length; at the last level only the three fixed lines are
            // shown.
            int curLev = p.getCommandLevel();
            int curPr = p.getBundle().getPropCount(CommanderManager.PROP_SID);
            WindowRoleHelpTips windowRoleHelpTips = WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
            windowRoleHelpTips.addLabel(Translator.trans("captain desc1", Player.COMMANDER_COMMANDER_VALUE[curLev].ToString()));
            windowRoleHelpTips.addLabel(Translator.trans("captain desc3"));
            windowRoleHelpTips.addLabel(Translator.trans("captain desc5"));
            if (curLev + 1 < CommanderManager.COMMANDER_LEVEL_LIMIT.Length)
            {
                // Tables indexed by curLev hold what reaching curLev + 1 needs. Each requirement
                // line is green when met and red otherwise: with a limit of 20 and player level
                // 18, the level line is red.
                int nextlvl = CommanderManager.COMMANDER_LEVEL_LIMIT[curLev];
                int nextPr = CommanderManager.PROP_NUMS[curLev];
                bool mlevel = nextlvl <= p.getLevel();
                bool mRes = nextPr <= curPr;
                windowRoleHelpTips.addLabel(Translator.trans("next level") + Translator.trans("captain desc2", Player.COMMANDER_COMMANDER_VALUE[curLev + 1].ToString()));
                windowRoleHelpTips.addLabel(Translator.trans("next_level_prosuccess", CommanderManager.PROSUCCESS[curLev].ToString()));
                windowRoleHelpTips.addLabel(Translator.trans("next level need"));
                String str = Translator.trans("thane") + StringKit.toLevel(nextlvl) + " (" + Translator.trans("current") + StringKit.toLevel(p.getLevel()) + ")";
                windowRoleHelpTips.addLabel(ColorKit.setLabelColor(str, mlevel ? UILabelColor.GREEN : UILabelColor.RED));
                String str2 = needProp.getName() + " * " + StringKit.intToThousand(nextPr) + " (" + Translator.trans("i have current", StringKit.intToThousand(curPr)) + ")";
                windowRoleHelpTips.addLabel(ColorKit.setLabelColor(str2, mRes ? UILabelColor.GREEN : UILabelColor.RED));
            }
            windowRoleHelpTips.update();
        }

    }

    /// <summary>
    /// Rechecks the player with checkUp and picks an outcome by its code. Code 0 sends the plain
    /// upgrade request, 1 and 3 only show messages, and 2 means the prop count falls short and
    /// offers to buy the missing props with gold. The guide advances to step 31 for every code.
    /// </summary>
    private void upCaptain()
    {
        Player p = Player.self;
        //升级需要的数量
        int needNum = CommanderManager.PROP_NUMS[p.getCommandLevel()];
        int needSid = CommanderManager.PROP_SID;
        knightMedalPirce = GameDataPort.Instance.getSinglePrice(needSid);
        Prop needProp = Prop.factory.getSample(needSid) as Prop;
        int currentNum = p.getBundle().getPropCount(needSid);
        int code = CommanderManager.checkUp(p);

        NGUIPosition.ContinueGuide(new int[] { 31 });


        if (code == 0)
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer byteBuffer = new ByteBuffer();
            byteBuffer.writeByte(SceneCityPortDef.UP_CAPTAIN);
            ActionEvent actionEvent = new ActionEvent(this, "upCaptain");
            DataAccessHandler.instance.access(TcpManager.connect, 1010, byteBuffer, actionEvent);
            
        }
        else if (code == 1)
        {
            Tips.show("@alert1");
        }
        else if (code == 2)
        {
            // The cost covers only the missing props: needing 10 and holding 4 at a price of 5
            // costs 30 gold, and with 20 gold the shortfall passed on is 10. The direct jump
            // happens only after STATE2 is set; before that, the purchase alert is shown even when
            // gold is too low.
            if (Player.self.getGold() < (needNum - currentNum) * knightMedalPirce && nowState == STATE2)
            {
                string goldLack = (((needNum - currentNum) * knightMedalPirce) - Player.self.getGold()).ToString();
                GoldLackKit.noGold("WindowMagicT10", goldLack);
            }
            else
            {
                Alert.show("@alert", Translator.trans("alert4", ((needNum - currentNum) * knightMedalPirce).ToString()), sureUpgradeCaptain, "@ok", "@cancle");
                
            }
            
        }
        else if (code == 3)
        {
            Alert.show("@alert", "@alert3");
        }
    }
    /// <summary>
    /// Handles replies to both requests the same way. On success it closes the loading window,
    /// reads one boolean, passes it to CommanderManager.up (the false case included), then shows a
    /// success or failure tip. Failed requests hand their DataAccessException to NetErrorManager.
    /// </summary>
    public void action(ActionEvent actionEvent)
	{
        string action = (string)actionEvent.action;
        if (action == "upCaptain")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer paramet = actionEvent.parameter as ByteBuffer;
                bool isSuccess = paramet.readBoolean();
                if (isSuccess)
                {
                    CommanderManager.up(Player.self, isSuccess);
                    Tips.show("@upSuccess");
                }
                else
                {
                    CommanderManager.up(Player.self, isSuccess);
                    Tips.show("@upFailure");
                }
            }
            else
            {
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }
        }
        else if (action == "buyUpLevel")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer paramet = (ByteBuffer) actionEvent.parameter;
                bool isSuccess = paramet.readBoolean();
                if (isSuccess)
                {
                    CommanderManager.up(Player.self, isSuccess);
                    Tips.show("@upSuccess");
                }
                else
                {
                    CommanderManager.up(Player.self, isSuccess);
                    Tips.show("@upFailure");
                }
            }
            else
            {
                DataAccessException ex = (DataAccessException)actionEvent.parameter;
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }
        }
    }
    /// <summary>
    /// Runs when the purchase alert is confirmed. It repeats the gold check with knightMedalPirce
    /// from the last upCaptain call. On shortage it records STATE2, so the next attempt goes
    /// straight to the gold-shortage window; otherwise it sends the buy-and-upgrade request.
    /// </summary>
    void sureUpgradeCaptain()
    {
       
            Player p = Player.self;
            //升级需要的数量
            int needNum = CommanderManager.PROP_NUMS[p.getCommandLevel()];
            int needSid = CommanderManager.PROP_SID;
            Prop needProp = Prop.factory.getSample(needSid) as Prop;
            int currentNum = p.getBundle().getPropCount(needSid);
            if (Player.self.getGold() < (needNum - currentNum) * knightMedalPirce)
            {
                nowState = STATE2;
                string goldLack = (((needNum - currentNum) * knightMedalPirce) - Player.self.getGold()).ToString();
                GoldLackKit.noGold("WindowMagicT10", goldLack);
            }
            else
            {
                WindowLoadingManager.OpenLoading();
                ByteBuffer byteBuffer = new ByteBuffer();
                byteBuffer.writeByte(SceneCityPortDef.BUYUP_CAPTAIN);

                ActionEvent actionEvent = new ActionEvent(this, "buyUpLevel");
                DataAccessHandler.instance.access(TcpManager.connect, 1010, byteBuffer, actionEvent);
            }
        

    }
    /// <summary>
    /// Only the two-argument change form reacts here; the other overloads are empty.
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
}
