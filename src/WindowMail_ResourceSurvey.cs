//--------------------------------------------------资源勘察
public class WindowMail_ResourceSurvey : NGUI_windowBase, ActionListener
{
    /// <summary>
    /// Filled by MuBiaoXinXi: slot 0 holds the owner description, 1 the place name with
    /// coordinates, 2 the mail time and 3 the distance time, so the array needs at least four
    /// labels.
    /// </summary>
    public UILabel[] label_MuBiao;
    public UILabel[] label_ZiYuan_Name;
    public UILabel[] label_ZiYuan_Num;
    public UILabel[] label_JunDui;
    public UISprite[] ico_JunDui;
    /// <summary>
    /// Every display method and attackCastle read this, so setMail must run before ShowUI or any
    /// window event.
    /// </summary>
    public ResourceDetectLogMail detectLogMail;
    public WindowMail fawin;        //邮件
    public AthleticsRecords athRecord; //竞技场
    public long uid;
    /// <summary>
    /// Public and never assigned in this class; the delete path sends it as is and treats -1 as "do
    /// not send".
    /// </summary>
    public short size;
    
    public  WindowMail_ResourceSurvey()
    {
    }

    public override void init()
    {
        base.init();
        // Registers this window with the current scene's listener list; the window also passes
        // itself as the ActionListener for its own server requests.
        SceneManager.instance.getScene().addListener(this);
    }

    /// <summary>
    /// Stores the mail, copies its uid for later deletion and fills every panel at once, so call it
    /// once for each mail shown.
    /// </summary>
    public void setMail(ResourceDetectLogMail mail)
    {
        detectLogMail = mail;
        uid = detectLogMail.getUid();
        ShowUI();
    }
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 39)                     //攻击
        {
            attackCastle();
        }
        else if (type == 30)                //删除邮件
        {
            // A size of -1 sends nothing and only writes a debug log, so the mail stays.
            if (size != -1)
            {
                DelMail(uid,size);
            }
            else
            {
                Log.debug("reture -1 ,delete mail error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            }
        }
        else if(type == 12)
        {
            // The callback gets a window from the close call. A WindowMail is reopened under its
            // own father and onClickGrand is called on it; any other non-null window is reopened
            // plainly; null does nothing.
            WindowManager.closeWindow<NGUI_windowBase>("WindowMail_ResourceSurvey", true, delegate(NGUI_windowBase win) {
                if (win != null && win is WindowMail)
                {
                    var mail = WindowManager.openWindow(win.name, win.FatherWindow) as WindowMail;
                    mail.onClickGrand();
                }
                else if (win != null)
                {
                    WindowManager.openWindow(win.name, win.FatherWindow);
                }
    
            });
        }
    }

    private void DelMail(long uid,short size)
    {
        ByteBuffer bb = new ByteBuffer();
        // The payload is a byte 6, then the mail uid as a long, then size as a short. The reply is
        // routed to action under the tag "type_deteleLogMail", which must match the string tested
        // there.
        bb.writeByte(6);
        bb.writeLong(uid);
        bb.writeShort(size);
        DataAccessHandler.instance.access(TcpManager.connect, 1017, bb, new ActionEvent(this, "type_deteleLogMail"));
    }
    
    //-------------------------------------------攻击
    void attackCastle()
    {
        //判断目标是否为自己城中，可以的话就给个错误提示
        if (ArmyTaskManager.instance.getArmyQueue().checkIsMyBases(detectLogMail.getPlaceX(), detectLogMail.getPlaceY()))
        {
            // A target that is one of the player's own bases shows an alert and opens no army
            // window.
            Alert.show("@alert", "@window army task desc8");
            return;
        }
        // This window is the parent; state 5 is set before the target coordinates are copied from
        // the mail.
        windowReadyFight fightWin = WindowManager.openWindow("WindowArmy",this) as windowReadyFight;
        fightWin.setState(5);
        fightWin.targetX = detectLogMail.getPlaceX();
        fightWin.targetY = detectLogMail.getPlaceY();
    }

    public void action(ActionEvent actionEvent)
    {
        string actionType = (string)actionEvent.action;
        if (actionType == "type_deteleLogMail")
        {
            if (actionEvent.isOK())
            {
                // Whichever owner was given, the mail list or the arena record, is refreshed
                // before this window closes, so the deleted mail leaves that list.
                if(fawin != null)
                {
                    fawin.update();
                }
                if(athRecord != null)
                {
                    athRecord.update();
                }
                
                WindowManager.closeWindow(name, true);
                Tips.show("@Mail_DelOk");
            }
            else
            {
                // On failure the parameter is taken as a DataAccessException, logged, and passed
                // to NetErrorManager for handling.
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
    }

    //---------------------------------------------------目标信息
    void MuBiaoXinXi()
    {
        // No capturing player gives the place name plus a fixed suffix. A player without a union
        // uses Mail_res_msg2 with place and player. A player with a union uses Mail_res_msg1 with
        // all three, wrapped in parentheses.
        if(detectLogMail.getCapturePlayer() == string.Empty || detectLogMail.getCapturePlayer() == null)
        {
            label_MuBiao[0].text = detectLogMail.getPlaceName() + Translator.trans("Mail_ZC3");
        }
        else if(detectLogMail.getUnionName() == string.Empty || detectLogMail.getUnionName() == null)
        {
            label_MuBiao[0].text = Translator.trans("Mail_res_msg2",detectLogMail.getPlaceName(),detectLogMail.getCapturePlayer());
        }
        else
        {
            label_MuBiao[0].text ="("+Translator.trans("Mail_res_msg1",detectLogMail.getPlaceName(),detectLogMail.getCapturePlayer(),detectLogMail.getUnionName())+")";
        }
        label_MuBiao[1].text = detectLogMail.getPlaceName() + " (" + detectLogMail.getPlaceX() + "," + detectLogMail.getPlaceY() + ")";
        label_MuBiao[2].text = DateKit.toString(detectLogMail.getTime(), StringKit.DATE_FORMAT1);
        label_MuBiao[3].text = DateKit.toString(detectLogMail.getDistanceTime());

    }
    //-------------------------------------------------资源信息
    void ZiYuanXinXi()
    {
        int baseType= detectLogMail.getBasesTYPE();
        ManorBases manrBase = Player.self.getManorBases();
        // The resource name comes from the player's own manor by the mail's base type and goes
        // into Num[0], not into a Name label.
        label_ZiYuan_Num[0].text = manrBase.getResourceNameByType(baseType);
        
        label_ZiYuan_Num[1].text = StringKit.intToThousand(detectLogMail.getResource())+Translator.trans("Mail_res11");
        // An uncaptured place shows the collect time and hides the second name row and Num[3]. A
        // captured one shows the second name row, the residue time and the pillage amount.
        if(detectLogMail.getCapturePlayer() == string.Empty || detectLogMail.getCapturePlayer() == null)
        { 
            label_ZiYuan_Name[0].text = Translator.trans("Mail_res7");

            label_ZiYuan_Name[1].gameObject.SetActive(false);
            label_ZiYuan_Num[2].text = DateKit.toString(detectLogMail.getCollectTime());
            label_ZiYuan_Num[3].gameObject.SetActive(false);
        }
        else
        {
            label_ZiYuan_Name[0].text = Translator.trans("Mail_res9");
            label_ZiYuan_Name[1].gameObject.SetActive(true);
            label_ZiYuan_Num[2].text = DateKit.toString(detectLogMail.getResidueTime());
            label_ZiYuan_Num[3].text = StringKit.intToThousand(detectLogMail.getPillageResource());
        }
    }

    //--------------------------------------------军队损失
    void JunDuiSunShi()
    {
        // Names, counts, qualities and styles are read as parallel arrays by the same index, and
        // null names leave that slot as it was. A style "Archer" with quality 3 gives sprite
        // "icon_archer_3" and colour index 2.
        int length = detectLogMail.getSoldierNames().Length;
        for (int i = 0; i < length; i++)
        {
            if (detectLogMail.getSoldierNames()[i] != null)
            {
                label_JunDui[i].text = ColorKit.setLabelColor(detectLogMail.getSoldierNames()[i] + " " + detectLogMail.getSoldierNums()[i], detectLogMail.getQualitys()[i] - 1);
                ico_JunDui[i].spriteName = "icon_" + detectLogMail.getSoldierStyles()[i].ToLower() + "_" + detectLogMail.getQualitys()[i];
            }
        }
    }
    private void DelOK()
    {
        // Closes this window by its own name, the same call used after a successful delete.
        WindowManager.closeWindow(name, true);
    }

}
