/*
 * Displays the player's nobility level and daily renown, and sends two requests: a renown claim
 * and a nobility upgrade. change opens a confirmation alert whose callback, getRenown or
 * upNobility, sends the TCP request. action then applies the result locally through
 * NobilityManager without reading reply data. setGetButton picks the up button's command at Start
 * and again after each successful claim.
 */
using UnityEngine;

public class DukeItem : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public UISprite headIcon;
    public UILabel nameLabel;
    public UILabel renownLabel;
    
    public NGUI_buttonBase upButton;
    public NGUI_buttonBase getButton;

    void Start()
    {
        setGetButton();
    }

    /// <summary>
    /// A checkGetRenown result of 0, the same test change uses before offering the claim, switches
    /// the button to the claim command; any other result switches it to the upgrade command.
    /// </summary>
    private void setGetButton()
    {
        Player p = Player.self;
        if (NobilityManager.checkGetRenown(p, TimeKit.getSecondTime()) == 0)
        {
            upButton.cmd = "CMD_WINDOWPLAY_GETMINWANG";
        }
        else
        {
            upButton.cmd = "CMD_WINDOW_PLAYER_DUKE_UP";
        }
    }

    public void update()
    {
        Player p = Player.self;
        int level = p.getNobilityLevel();
        // Maps the level to an icon tier by rounding level / 5 up. Level 7 gives 7 % 5 = 2, so the
        // tier is 7 / 5 + 1 = 2; level 10 gives exactly 2; level 0 gives tier 0. Tier 5 uses
        // icon_nobility_6 instead of icon_nobility_5.
        int code = level % 5;
        if (code != 0)
        {
            code = level/5 + 1;
        }
        else
        {
            code = level / 5;
        }
        if(code == 5)
        {
            headIcon.spriteName = "icon_nobility_6";
        }
        else
        {
            headIcon.spriteName = "icon_nobility_" + code;
        }
        nameLabel.text = Translator.trans("nobility_level" + level) + " " + StringKit.toLevel(level);
        // The renown table is indexed by the current level, so the level must be within its
        // bounds.
        renownLabel.text = NobilityManager.NOBILITY_LEVEL_RENOWN[p.getNobilityLevel()].ToString();
    }

    public void change(object source, int type)
    {
        Player p = Player.self;
        // Type 3005 offers the upgrade. The player is at the top once level + 1 reaches the length
        // of NOBILITY_LEVEL_RENOWN. Otherwise the alert shows the cost from NOBILITY_LEVEL_CONSUME
        // at the current level and the name of the next level.
        if (type == 3005)
		{
            if (p.getNobilityLevel() + 1 >= NobilityManager.NOBILITY_LEVEL_RENOWN.Length)
            {
                Alert.show("@alert", "@alert3");
            }
            else
            {
                int upgradeCostModey=NobilityManager.NOBILITY_LEVEL_CONSUME[p.getNobilityLevel()];
                int costLevel=p.getNobilityLevel()+1;//爵位级数
                Alert.show("@nobilityUp",Translator.trans("nobilityUpDesc",StringKit.intToThousand(upgradeCostModey),Translator.trans("nobility_level"+costLevel)),upNobility, "@ok", "@cancle");
            }
        }
        else if (type == 2101)
        {
            // Type 2101 offers the claim only when checkGetRenown returns 0; otherwise nothing
            // happens. The alert shows the renown listed for the current level.
            if (NobilityManager.checkGetRenown(p, TimeKit.getSecondTime()) == 0)
            {
                int plev = p.getNobilityLevel();
                int renown = NobilityManager.NOBILITY_LEVEL_RENOWN[plev];
                Alert.show("@getRenown", Translator.trans("renownDesc3", Translator.trans("nobility_level" + p.getNobilityLevel()), renown.ToString()), getRenown, "@get", "@cancle");
            }
        }
        else if (type == 3004)
        {
            // Type 3004 opens a help window. Next-level lines appear only while curlevel + 1 is
            // below NOBILITY_LEVEL_LIMIT.Length. Each requirement line is green when met and red
            // otherwise: a cost of 5000 against 3000 money shows red.
            int curlevel = p.getNobilityLevel();
            int curMoney = p.getManorBases().getMoney();
            WindowRoleHelpTips windowRoleHelpTips = WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
            windowRoleHelpTips.addLabel(Translator.trans("current") + Translator.trans("nobility_level" + curlevel.ToString()));
            windowRoleHelpTips.addLabel(Translator.trans("get renown everyday", NobilityManager.NOBILITY_LEVEL_RENOWN[curlevel].ToString()));
            if (curlevel + 1 < NobilityManager.NOBILITY_LEVEL_LIMIT.Length)
            {
                int nextlvl = NobilityManager.NOBILITY_LEVEL_LIMIT[curlevel];
                int nextMoney = NobilityManager.NOBILITY_LEVEL_CONSUME[curlevel];
                bool mlevel = nextlvl <= p.getLevel();
                bool mMoney = nextMoney <= curMoney;
                windowRoleHelpTips.addLabel(Translator.trans("next level") + Translator.trans("nobility_level" + (curlevel + 1).ToString()));
                windowRoleHelpTips.addLabel(Translator.trans("get renown everyday", NobilityManager.NOBILITY_LEVEL_RENOWN[curlevel + 1].ToString()));
                windowRoleHelpTips.addLabel(Translator.trans("next level need"));
                string str = Translator.trans("thane") + StringKit.toLevel(nextlvl) + " (" + Translator.trans("current") + StringKit.toLevel(p.getLevel()) + ")";
                windowRoleHelpTips.addLabel(ColorKit.setLabelColor(str, mlevel ? UILabelColor.GREEN : UILabelColor.RED));
                string str2 = Translator.trans("money") + StringKit.intToThousand(nextMoney) + " (" + Translator.trans("current") + StringKit.intToThousand(curMoney) + ")";
                windowRoleHelpTips.addLabel(ColorKit.setLabelColor(str2, mMoney ? UILabelColor.GREEN : UILabelColor.RED));
            }
            windowRoleHelpTips.update();
        }
    }

    /// <summary>
    /// Sends the claim without a local check; the 2101 branch has already tested availability
    /// before offering this callback.
    /// </summary>
    private void getRenown()
    {
        
            ByteBuffer byteBuffer = new ByteBuffer();
            byteBuffer.writeByte(SceneCityPortDef.GET_RENOWN);

            ActionEvent actionEvent = new ActionEvent(this, "getRenown");
            DataAccessHandler.instance.access(TcpManager.connect, 1008, byteBuffer, actionEvent);
    }

    /// <summary>
    /// Only a checkUp code of 0 sends the request; codes 1 to 3 each show their own alert, and any
    /// other code does nothing.
    /// </summary>
    private void upNobility()
    {
        Player p = Player.self;
        int code = NobilityManager.checkUp(p);
        if (code == 0)
        {
            ByteBuffer byteBuffer = new ByteBuffer();
            byteBuffer.writeByte(SceneCityPortDef.UP_NOBILITY);

            ActionEvent actionEvent = new ActionEvent(this, "upNobility");
            DataAccessHandler.instance.access(TcpManager.connect, 1008, byteBuffer, actionEvent);
        }
        else if (code == 1)
        {
            Alert.show("@alert", "@alert1");
        }
        else if (code == 2)
        {
            Alert.show("@alert", "@alert2");
        }
        else if (code == 3)
        {
            Alert.show("@alert", "@alert3");
        }
    }

    /// <summary>
    /// Successful replies update the player locally. The claim passes the current second time to
    /// NobilityManager and reruns setGetButton, so the button follows the new claim state; the
    /// upgrade calls NobilityManager.up. Errors are logged and shown. WindowLoading is closed after
    /// every reply, whichever branch ran.
    /// </summary>
    public void action(ActionEvent actionEvent)
	{
        string action = (string)actionEvent.action;
        if (action == "getRenown")
        {
            if (actionEvent.isOK())
            {
                NobilityManager.getRenown(Player.self, TimeKit.getSecondTime());
                Alert.show("@alert", "@getSuccess");
                setGetButton();
            }
            else
            {
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                Log.error("getRenown is error,message=" + ex.Message, ex);
                Alert.show("@error", ex.Message);
            }
        }
        else if (action == "upNobility")
        {
            if (actionEvent.isOK())
            {
                NobilityManager.up(Player.self);
                Tips.show("@upSuccess");
            }
            else
            {
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                Log.error("getRenown is error,message=" + ex.Message, ex);
                Alert.show("@error", ex.Message);
            }
        }
        WindowManager.closeWindow("WindowLoading");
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
