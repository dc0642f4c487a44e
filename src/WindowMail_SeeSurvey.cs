/*
 * Shows one observation mail about a place. setMail stores the DetectLogMail, copies its uid and
 * fills the target, resource and troop panels, then shows either the attack or the assist button
 * depending on the place's union. Window events reaching change attack the place, delete the mail
 * by a server request, or open the army window for a union gathering at the place's coordinates.
 * The delete reply returns through action under the tag given with the request; on success it
 * refreshes the owning mail list and closes this window.
 */
using UnityEngine;

//--------------------------------------------观测
public class WindowMail_SeeSurvey : NGUI_windowBase, ActionListener
{
    public UILabel[] label_MuBiao;
    public UILabel[] label_ZiYuan_Name;
    public UILabel[] label_ZiYuan_Num;
    public UISprite[] ico_ZiYuan;
    public UILabel[] label_JunDui;
    public UISprite[] ico_JunDui;
	
	/// <summary>
	/// After ShowUI exactly one of these two buttons is active.
	/// </summary>
	public GameObject attackButton;
	public GameObject assistButton;
    public DetectLogMail detectLogMail;
    public WindowMail fawin;        //邮件
    public long uid;
    /// <summary>
    /// Public and never set here; -1 stops the delete request from being sent.
    /// </summary>
    public short size;

    public  WindowMail_SeeSurvey()
    {
    }

    public override void init()
    {
        base.init();
        // Registers this window with the current scene's listener list.
        SceneManager.instance.getScene().addListener(this);

    }

    public void setMail(DetectLogMail mail)
    {
        detectLogMail = mail;
        uid = detectLogMail.getUid();
        ShowUI();
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 39)                 //攻击
        {
            attackCastle();
        }
        else if (type == 30)                //删除邮件
        {
            // A size of -1 sends nothing and only writes a debug log.
            if (size != -1)
            {
                DelMail(uid,size);
            }
            else
            {
                Log.debug("reture -1 ,delete mail error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            }
        }
		else if (type == 3050)                 //集结帮助
        {
           // Gathers at the place's coordinates taken from the mail.
           assistUnion(detectLogMail.getPlaceX(),detectLogMail.getPlaceY());
        }
    }

    private void DelMail(long uid,short size)
    {
        ByteBuffer bb = new ByteBuffer();
        // The payload is byte 6, then the uid as a long and the size as a short; the reply comes
        // back as "type_deteleLogMail".
        bb.writeByte(6);
        bb.writeLong(uid);
        bb.writeShort(size);
        DataAccessHandler.instance.access(TcpManager.connect, 1017, bb, new ActionEvent(this, "type_deteleLogMail"));
    }
    
    //----------------------------------------------攻击
    void attackCastle()
    {
        // This window closes before the own-base check. The alert or the army window therefore
        // appears with it already gone, and the army window is opened without a father.
        WindowManager.closeWindow(name, true);
        //判断目标是否为自己城中，可以的话就给个错误提示
        if (ArmyTaskManager.instance.getArmyQueue().checkIsMyBases(detectLogMail.getPlaceX(), detectLogMail.getPlaceY()))
        {
            Alert.show("@alert", "@window army task desc8");
            return;
        }
        windowReadyFight fightWin = WindowManager.openWindow("WindowArmy") as windowReadyFight;
        fightWin.setState(5);
        fightWin.targetX = detectLogMail.getPlaceX();
        fightWin.targetY = detectLogMail.getPlaceY();
    }
    
    void assistUnion(int x, int y)
	{
		// State 6 is set and the target copied. A Bases sample from newSample(1) gets the same
		// coordinates and is registered as ArmyTaskManager's target base.
		windowReadyFight gatherWin = WindowManager.openWindow("WindowArmy") as windowReadyFight;
		gatherWin.setState(6);
		gatherWin.targetX = x;
		gatherWin.targetY = y;
		Bases _base = Bases.factory.newSample(1) as Bases;
		_base.setX(x);
		_base.setY(y);
		ArmyTaskManager.instance.setTargetBase(_base);
	}
    
    public void action(ActionEvent actionEvent)
    {
        string actionType = (string)actionEvent.action;
        if (actionType == "type_deteleLogMail")
        {
            if (actionEvent.isOK())
            {
                // The owning mail list, when set, is refreshed before this window closes.
                if(fawin != null)
                {
                    fawin.update();
                }
                WindowManager.closeWindow(name, true);
                Tips.show("@Mail_DelOk");
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("mailmailmailmailmailmailmailmail=" + e.Message, e);
                
                 NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    private void ShowUI()
    {
        MuBiaoXinXi();
        ZiYuanXinXi();
        JunDuiSunShi();
		if(detectLogMail != null)
		{
			// No union shows attack. The same union as the player's manor shows only assist. Any
			// other union shows attack.
			if(string.IsNullOrEmpty(detectLogMail.getUnionName()))
			{
				attackButton.SetActive(true);
        		assistButton.SetActive(false);
			}
			else if(detectLogMail.getUnionName() == Player.self.getManorBases().getUnionName())
			{
				attackButton.SetActive(false);
        		assistButton.SetActive(true);
			}
			else
			{
				attackButton.SetActive(true);
        		assistButton.SetActive(false);
			}
		}
    }

    //------------------------------目标信息
    void MuBiaoXinXi()
    {
        // Mail_ZC1 gets the place name and both coordinates as strings.
        label_MuBiao[0].text = Translator.trans("Mail_ZC1",detectLogMail.getPlaceName(),detectLogMail.getPlaceX().ToString(),detectLogMail.getPlaceY().ToString());
        label_MuBiao[1].text = DateKit.toString(detectLogMail.getTime(), StringKit.DATE_FORMAT1);
        label_MuBiao[2].text = DateKit.toString(detectLogMail.getDistanceTime());

    }
    //--------------------------------资源信息
    void ZiYuanXinXi()
    {
        // Five fixed rows: money, food, iron, leather and wood. Amounts are formatted with
        // intToThousand without any check for zero.
        ico_ZiYuan[0].spriteName = "icon_ui_money";
        label_ZiYuan_Name[0].text = Translator.trans("money");
        label_ZiYuan_Num[0].text = StringKit.intToThousand(detectLogMail.getMoney());
 
        ico_ZiYuan[1].spriteName = "icon_ui_food";
        label_ZiYuan_Name[1].text = Translator.trans("food");
        label_ZiYuan_Num[1].text = StringKit.intToThousand(detectLogMail.getFood());
        ico_ZiYuan[2].spriteName = "icon_ui_iron";
        label_ZiYuan_Name[2].text = Translator.trans("iron");
        label_ZiYuan_Num[2].text = StringKit.intToThousand(detectLogMail.getIron());

        ico_ZiYuan[3].spriteName = "icon_ui_leather";
        label_ZiYuan_Name[3].text = Translator.trans("leather");
        label_ZiYuan_Num[3].text = StringKit.intToThousand(detectLogMail.getLeather());
   
        ico_ZiYuan[4].spriteName = "icon_ui_wood";
        label_ZiYuan_Name[4].text = Translator.trans("wood");
        label_ZiYuan_Num[4].text = StringKit.intToThousand(detectLogMail.getWood());
    }

    //-------------------------军队损失
    void JunDuiSunShi()
    {
        // A null name shows the translated "null" key. Otherwise the sprite is "icon_" plus the
        // raw style, with no lowercasing and no quality suffix, and the label colour index is
        // quality minus one.
        int length = detectLogMail.getSoldierNames().Length;
        for (int i = 0; i < length; i++)
        {
            if(detectLogMail.getSoldierNames()[i] != null)
            {
                label_JunDui[i].text = ColorKit.setLabelColor(detectLogMail.getSoldierNames()[i] + " " + detectLogMail.getSoldierNums()[i], detectLogMail.getQualitys()[i] - 1);
                ico_JunDui[i].spriteName = "icon_" + detectLogMail.getSoldierStyles()[i];
            }
            else
            {
                label_JunDui[i].text = Translator.trans("null");
            }
        }
    }
    private void DelOK()
    {
        // Closes this window by its own name.
        WindowManager.closeWindow(name, true);
    }

}
