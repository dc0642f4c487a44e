/*
 * Shows one pillage battle report mail. setMail stores the PillageLogMail, copies its uid and
 * fills four panels: battle info, loot, resources and troop losses. Window events reaching change
 * can delete the mail, request a replay, open the army window to attack, forward the mail into the
 * write-mail window, share it to world chat, or close this window and reopen the window the close
 * call hands back. Server replies for delete and replay come back through action, matched by the
 * string tag given when each request was sent. A good replay reply is kept in _data until the
 * battle scene has loaded, and goSceneBattleHandler then passes it to the fight.
 */
using UnityEngine;

//------------------------------------------------战斗信息
public class WindowMail_seefight : NGUI_windowBase, ActionListener
{
    /// <summary>
    /// objs[0] and objs[1] must be assigned in the editor; setMail moves objs[1] into objs[0]'s
    /// place when an arena record owns this window.
    /// </summary>
    public GameObject[] objs = new GameObject[2];
    
    public UILabel[] label_ZhanDouXinXi;
    public UILabel[] label_ZhanLiPin;
    public UISprite[] ico_ZhanLiPin;
    public UISprite[] icon_ZhanLiPinBg;
    public UILabel[] label_ZiYuan_name;
    public UILabel[] label_ZiYuan_num;
    public UISprite[] ico_ZiYuanXinXi;

    public UILabel[] label_JunDui_JG;
    public UILabel[] label_JunDui_FS;
    public UILabel Label_NoZhanLiPin;

    public PillageLogMail pillageLogMail;
    public WindowMail fawin;        //邮件
    public AthleticsRecords athRecord; //竞技场
    public long uid;
    public short size;
    
    /// <summary>
    /// Loot read from the mail's award; at most three entries are shown.
    /// </summary>
    private Prop[] props;
    
    /// <summary>
    /// Attack target chosen in attackCastle by mail type and kept in these fields until the army
    /// window is opened.
    /// </summary>
    int targerX;
    int targerY;
    /// <summary>
    /// Holds the replay packet between the replay reply in action and goSceneBattleHandler. The
    /// scene switch completes in a callback, so the packet is kept in a field.
    /// </summary>
    private ByteBuffer _data;

    public WindowMail_seefight()
    {
    }

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);

    }

    public void setMail(PillageLogMail mail)
    {
        // athRecord must be set before setMail for this to apply. objs[1] then takes objs[0]'s
        // local position and objs[0] is hidden.
        if(athRecord != null)
        {
            objs[1].transform.localPosition = objs[0].transform.localPosition;
            objs[0].SetActive(false);
        }
        pillageLogMail = mail;
        uid = pillageLogMail.getUid();
        ShowUI();
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 30)             //删除邮件
        {
            // A size of -1 sends no request and only logs.
            if (size != -1)
            {
                DelMail(uid,size);
            }
            else
            {
                Log.debug("reture -1 ,delete mail error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            }
        }
		
        else if (type == 36)            //查看战报
        {
            // Asks the server for replay data of this mail's fight log id; the answer arrives in
            // action as "replayBattle".
            replayBattle(pillageLogMail.getFightLogId());
        }
        else if (type == 37)            //攻击
        {
            attackCastle();
        }
        else if (type == 38)            //转发
        {
            // Any open write-mail window is closed first. The static windowType is set to
            // MAIL_WRITE before the new window is opened with this window as parent and given the
            // pillage mail.
            WindowManager.closeWindow("WindowWriteMail", true);
            WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_WRITE;
            WindowWriteMail sendMailWin = WindowManager.openWindow("WindowWriteMail", this) as WindowWriteMail;
            sendMailWin.setPillageLogMail(pillageLogMail);
        }
        else if (type == 40)            //分享
        {
            // The share text comes from FightIDShareText and is sent with the fight log id. This
            // window then closes, and if the window handed back is the mail list, its animation is
            // turned off and it is closed as well.
            string str = FightIDShareText();
            MessagePort.sendWorldFightLogMessage(str,pillageLogMail.getFightLogId());
            WindowManager.closeWindow<NGUI_windowBase>("WindowMail_SEEFIGHT", true, delegate(NGUI_windowBase win) {
                if (win != null && win is WindowMail)
                {
                    win.windowAnim = GUI_anim_class.None;
                    WindowManager.closeWindow("WindowMail", true);
                    
                }
    
            });
        }
        else if(type == 12)
        {
            // The callback reopens the window handed back by the close call: a WindowMail under
            // its father followed by onClickGrand, any other non-null window plainly, and for null
            // nothing.
            WindowManager.closeWindow<NGUI_windowBase>("WindowMail_SEEFIGHT", true, delegate(NGUI_windowBase win) {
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
    //---------------------------战报
    private void replayBattle(long fightId)
    {
        ByteBuffer bb = new ByteBuffer();
        // The payload is the byte 1 followed by the fight id as a long.
        bb.writeByte(1);        //1.获取回放数据
        bb.writeLong(fightId);
        DataAccessHandler.instance.access(TcpManager.connect, 1023, bb, new ActionEvent(this, "replayBattle"));
    }
    
    //----------------------------------------------攻击
    void attackCastle()
    {
        // For pillage1 the target is the fight place; for pillage2 it is the attacker's place. Any
        // other mail type returns without opening anything.
        if(pillageLogMail.getType() == Mail.type_log_pillage1)      //掠夺
        {
            targerX = pillageLogMail.getFightPlaceX();
            targerY = pillageLogMail.getFightPlaceY();
        }
        else if(pillageLogMail.getType() == Mail.type_log_pillage2)     //被掠夺
        {
            targerX = pillageLogMail.getAttactPlaceX();
            targerY = pillageLogMail.getAttactPlaceY();
        }
        else
        {
            return;
        }
        
        //判断目标是否为自己城中，可以的话就给个错误提示
        if (ArmyTaskManager.instance.getArmyQueue().checkIsMyBases(targerX, targerY))
        {
            Alert.show("@alert", "@window army task desc8");
            return;
        }
        // State 5 is set before the target coordinates, and this window is the parent.
        windowReadyFight fightWin = WindowManager.openWindow("WindowArmy",this) as windowReadyFight;
        fightWin.setState(5);
        fightWin.targetX = targerX;
        fightWin.targetY = targerY;
    }

    private void DelMail(long uid, short size)
    {
        ByteBuffer bb = new ByteBuffer();
        // Same delete payload as the survey windows: byte 6, uid as a long, size as a short,
        // answered under "type_deteleLogMail".
        bb.writeByte(6);
        bb.writeLong(uid);
        bb.writeShort(size);
        DataAccessHandler.instance.access(TcpManager.connect, 1017, bb, new ActionEvent(this, "type_deteleLogMail"));
    }
    
    public void action(ActionEvent actionEvent)
    {
        string actionType = (string)actionEvent.action;
        if (actionType == "type_deteleLogMail")
        {
            if (actionEvent.isOK())
            {
                // The mail list or the arena record, whichever is set, is refreshed before
                // closing, so the deleted mail disappears from it.
                if(fawin != null)
                {
                    fawin.update();
                }
                if(athRecord !=null)
                {
                    athRecord.update();
                }

                WindowManager.closeWindow(name, true);
                Tips.show("@Mail_DelOk");
            }
            else
            {
                // The error is logged and handed to NetErrorManager.
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("type_deteleLogMail=" + e.Message, e);

                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (actionType == "replayBattle")
        {
            if (actionEvent.isOK())
            {
                // The first boolean says whether the fight id was valid. The same buffer, past
                // that flag, is stored for the battle scene to read.
                ByteBuffer packet = actionEvent.parameter as ByteBuffer;
							
                if (packet.readBoolean())
                {
                    _data = packet;
                    // EffectDestory state 1 is set before the scene switch, and the battle data is
                    // passed only in the handler, after SceneBattle is running.
                    EffectDestory.setState(1);
                    SceneManager.run("SceneBattle",goSceneBattleHandler);
                }
                else
                {
                    Tips.show("@invaild fight id");
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("replayBattle=" + e.Message, e);

                // Messages equal to err2 or err3 get a modal alert; any other message is shown as
                // a tip.
                if (e.Message.Equals(DataAccessHandler.err2) || e.Message.Equals(DataAccessHandler.err3))
                {
                    Alert.show("@error", e.Message);
                }
                else
                {
                    Tips.show( e.Message);
                }
                
            }
        }
    }

    private void ShowUI()
    {
        // Each step reads pillageLogMail, which must already be set.
        ShowZhanDouXinXi();
        ZhanLiPin();
        ZiYuanXinXi();
        JunDuiSunShi();
    }
    
    /// <summary>
    /// The first name passed to Mail_ZD1_2 is always the attacker: the player for pillage1 and the
    /// opponent for pillage2. The suffix is Mail_ZD3_1 when the attacker won and Mail_ZD4_1 when
    /// the attacker lost. Example: result 0 with pillage2 means the opponent attacked and the
    /// player lost, giving opponent, player and Mail_ZD3_1. Any other result or type returns an
    /// empty string.
    /// </summary>
    private string FightIDShareText()
    {
        string shareStr = string.Empty;
        
        if(pillageLogMail.getResult() == 1)     //胜利
        {   
            if(pillageLogMail.getType() == Mail.type_log_pillage1)  //掠夺
            {
                shareStr = Translator.trans("Mail_ZD1_2",Player.self.getName(),pillageLogMail.getFightPlayerName())+" "+Translator.trans("Mail_ZD3_1");
            }
            else if(pillageLogMail.getType() == Mail.type_log_pillage2) //被掠夺
            {
                 shareStr =Translator.trans("Mail_ZD1_2",pillageLogMail.getFightPlayerName(),Player.self.getName()) +" " +Translator.trans("Mail_ZD4_1");
            }
        }
        else if(pillageLogMail.getResult() == 0) // 失败
        {
            if(pillageLogMail.getType() == Mail.type_log_pillage1)  //掠夺
            {
                shareStr =Translator.trans("Mail_ZD1_2",Player.self.getName(),pillageLogMail.getFightPlayerName())+" "+Translator.trans("Mail_ZD4_1");
            }
            else if(pillageLogMail.getType() == Mail.type_log_pillage2) //被掠夺
            {
                 shareStr =Translator.trans("Mail_ZD1_2",pillageLogMail.getFightPlayerName(),Player.self.getName())+" "+Translator.trans("Mail_ZD3_1");
            }
        }
        
        return shareStr;
    }

    //--------------------------战斗信息
    void ShowZhanDouXinXi()
    {
        // Only a null union name selects the no-union key; an empty string still uses the union
        // variant.
        if(pillageLogMail.getType() == Mail.type_log_pillage1)  //掠夺
        {
            if(pillageLogMail.getUnionName() != null)
            {
                label_ZhanDouXinXi[0].text = Translator.trans("Mail_ZD1",pillageLogMail.getFightPlayerName(),pillageLogMail.getUnionName());
            }
            else
            {
                label_ZhanDouXinXi[0].text = Translator.trans("Mail_ZD1_1",pillageLogMail.getFightPlayerName());
            }
        }
        else if(pillageLogMail.getType() == Mail.type_log_pillage2) //被掠夺
        {
            if(pillageLogMail.getUnionName() != null)
            {
                label_ZhanDouXinXi[0].text = Translator.trans("Mail_ZD2",pillageLogMail.getFightPlayerName(),pillageLogMail.getUnionName());
            }
            else
            {
                label_ZhanDouXinXi[0].text = Translator.trans("Mail_ZD2_1",pillageLogMail.getFightPlayerName());
            }
        }
        // The coordinates always come from the fight place, whatever the mail type.
        label_ZhanDouXinXi[1].text = pillageLogMail.getPlaceName() + "(" + pillageLogMail.getFightPlaceX() + "," + pillageLogMail.getFightPlaceY() + ")";
        label_ZhanDouXinXi[2].text = DateKit.toString(pillageLogMail.getTime(), StringKit.DATE_FORMAT1);
        // A result other than 0 or 1 leaves this label unchanged.
        if(pillageLogMail.getResult() == 1)   //胜利
        {
            label_ZhanDouXinXi[3].text = Translator.trans("Mail_ZD3");
        }
        else if(pillageLogMail.getResult() == 0)  //失败
        {
            label_ZhanDouXinXi[3].text = Translator.trans("Mail_ZD4");
        }
        label_ZhanDouXinXi[4].text = pillageLogMail.getAccumulatePoint().ToString();
        
    }

    void ZhanLiPin()
    {
        // Reset first: the no-loot label and all three slots are hidden, so a reused window shows
        // nothing from an earlier mail.
        if(Label_NoZhanLiPin.gameObject.activeSelf)
        {
            Label_NoZhanLiPin.gameObject.SetActive(false);
        }
        for(int i=0;i<3;i++)
        {
            if(label_ZhanLiPin[i].gameObject.activeSelf)
            {
                label_ZhanLiPin[i].gameObject.SetActive(false);
            }
            if(ico_ZhanLiPin[i].gameObject.activeSelf)
            {
                ico_ZhanLiPin[i].gameObject.SetActive(false);
                icon_ZhanLiPinBg[i].gameObject.SetActive(false);
            }
        }
        
        // props is cleared when there is no award, so a mail without an award shows no loot.
        props = null;
        if(pillageLogMail.getAward() != null)
        {
            props = pillageLogMail.getAward().getProps();
        }

        // With no loot list the no-loot label is shown and every slot stays hidden.
        if(props == null)
        {
            if(!Label_NoZhanLiPin.gameObject.activeSelf)
            {
                Label_NoZhanLiPin.gameObject.SetActive(true);
            }
            for( int i=0;i<3;i++)
            {
                label_ZhanLiPin[i].gameObject.SetActive(false);
                ico_ZhanLiPin[i].gameObject.SetActive(false);
                icon_ZhanLiPinBg[i].gameObject.SetActive(false);
            }
            return;
        }
        else{
            if(Label_NoZhanLiPin.gameObject.activeSelf)
        {
            Label_NoZhanLiPin.gameObject.SetActive(false);
        }
        }
        
        // At most three props are shown. With five props, slots 0 to 2 are filled and the loop
        // returns at j = 3. A null entry leaves its slot hidden from the reset.
        for( int j=0;j<props.Length;j++ )
        {
            if(j >= 3)
            {
                return;
            }
            if(props[j] == null)
            {
                continue;
            }
            label_ZhanLiPin[j].gameObject.SetActive(true);
            ico_ZhanLiPin[j].gameObject.SetActive(true);
            icon_ZhanLiPinBg[j].gameObject.SetActive(true);
            label_ZhanLiPin[j].text = props[j].getNums().ToString();
            // The prop's style string is used directly as the sprite name.
            ico_ZhanLiPin[j].spriteName = props[j].getStyle();
        }
    }
    //---------------------------资源信息
    void ZiYuanXinXi()
    {
        // Five fixed rows in order: money, food, iron, leather and wood. Positive amounts are
        // formatted with intToThousand; zero or negative amounts print as "0".
        ico_ZiYuanXinXi[0].spriteName = "icon_ui_money";
        label_ZiYuan_name[0].text = Translator.trans("money");
        if (pillageLogMail.getMoney() > 0)
        {
            label_ZiYuan_num[0].text = StringKit.intToThousand(pillageLogMail.getMoney());
        }
        else
        {
            label_ZiYuan_num[0].text = "0";
        }
        ico_ZiYuanXinXi[1].spriteName = "icon_ui_food";
        label_ZiYuan_name[1].text = Translator.trans("food");
        if (pillageLogMail.getFood() > 0)
        {
            label_ZiYuan_num[1].text =  StringKit.intToThousand(pillageLogMail.getFood());
        }
        else
        {
            label_ZiYuan_num[1].text = "0";
        }
        ico_ZiYuanXinXi[2].spriteName = "icon_ui_iron";
        label_ZiYuan_name[2].text = Translator.trans("iron");
        if (pillageLogMail.getIron() > 0)
        {
            label_ZiYuan_num[2].text = StringKit.intToThousand(pillageLogMail.getIron());
        }
        else
        {
            label_ZiYuan_num[2].text = "0";
        }
        ico_ZiYuanXinXi[3].spriteName = "icon_ui_leather";
        label_ZiYuan_name[3].text = Translator.trans("leather");
        if (pillageLogMail.getLeather() > 0)
        {
            label_ZiYuan_num[3].text =  StringKit.intToThousand(pillageLogMail.getLeather());
        }
        else
        {
            label_ZiYuan_num[3].text = "0";
        }
        ico_ZiYuanXinXi[4].spriteName = "icon_ui_wood";
        label_ZiYuan_name[4].text = Translator.trans("wood");
        if (pillageLogMail.getWood() > 0)
        {
            label_ZiYuan_num[4].text = StringKit.intToThousand(pillageLogMail.getWood());
        }
        else
        {
            label_ZiYuan_num[4].text = "0";
        }
    }

    //-----------------------军队损失

    void JunDuiSunShi()
    {
        // Row 0 of the JG column holds the attacking side and row 0 of FS the defending side. The
        // player sits in JG for pillage1 and in FS for pillage2. The union is appended in
        // parentheses only when it is non-null and non-empty.
        Player p = Player.self;
        if (pillageLogMail.getType() == Mail.type_log_pillage1)     //掠夺
        {
            label_JunDui_JG[0].text = p.getName();
            if (pillageLogMail.getUnionName() != null && pillageLogMail.getUnionName().Length != 0)
            {
                label_JunDui_FS[0].text = pillageLogMail.getFightPlayerName() + " (" + pillageLogMail.getUnionName() + ")";
            }
            else
            {
                label_JunDui_FS[0].text = pillageLogMail.getFightPlayerName();
            }

        }
        else if (pillageLogMail.getType() == Mail.type_log_pillage2)        //被掠夺
        {
            if (pillageLogMail.getUnionName() != null && pillageLogMail.getUnionName().Length != 0)
            {
                label_JunDui_JG[0].text = pillageLogMail.getFightPlayerName() + " (" + pillageLogMail.getUnionName() + ")";
            }
            else
            {
                label_JunDui_JG[0].text = pillageLogMail.getFightPlayerName();
            }
            label_JunDui_FS[0].text = p.getName();
        }

        // Soldier rows start at label index 1 because index 0 holds the side name, so the label
        // arrays need one more entry than the soldier list. For example, three soldiers fill JG[1]
        // to JG[3]. Each row shows the wounded count, coloured by quality minus one.
        int length = pillageLogMail.getSoldierNames1().Length;
        for (int i = 1; i <= length; i++)
        {
            if (pillageLogMail.getSoldierNames1()[i - 1] != null)
            {
                label_JunDui_JG[i].text = ColorKit.setLabelColor(pillageLogMail.getSoldierNames1()[i - 1] + " " + pillageLogMail.getWoundedNums1()[i - 1], pillageLogMail.getQualitys1()[i - 1] - 1);
            }
        }
        // The same layout for the second soldier list, written into the FS column.
        length = pillageLogMail.getSoldierNames2().Length;
        for (int i = 1; i <= length; i++)
        {
            if (pillageLogMail.getSoldierNames2()[i - 1] != null)
            {
                label_JunDui_FS[i].text = ColorKit.setLabelColor(pillageLogMail.getSoldierNames2()[i - 1] + " " + pillageLogMail.getWoundedNums2()[i - 1], pillageLogMail.getQualitys2()[i - 1] - 1);
            }
        }
    }
    
    /// <summary>
    /// Runs after the battle scene has loaded. The current scene is taken as SceneBattle, the
    /// static isReported flag is set, and then the stored packet is handed over before the fight
    /// starts.
    /// </summary>
    private void goSceneBattleHandler()
    {
        
        SceneBattle tempScene = SceneManager.instance.getScene() as SceneBattle;
        FightScene.isReported = true;
        tempScene.setData(_data);
        tempScene.fightScene.startFight();
    }

    private void DelOK()
    {
        // Closes this window by its own name.
        WindowManager.closeWindow(name, true);
    }
}
