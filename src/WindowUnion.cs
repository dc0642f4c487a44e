/*
 * Drives the union window: it asks the server for the player's union, shows the result across
 * three tab panels (summary, member and applicant lists, notices and other unions), and sends
 * join, kick and clear-applicant requests. Every server request goes through DataAccessHandler on
 * connection 1016 with a leading sub-command byte and a string tag, and action() uses that tag to
 * pick how to read the reply. The union field is filled only by those replies or setUnion, so the
 * panels must not be drawn before the first GET_UNION reply arrives. A kick is split across
 * outMember, a confirm dialog and yesRemoveMember, which share the removeMember field.
 */
using System;
using UnityEngine;


/// <summary>
/// Window controller that is both a base window (tab and button events arrive through change) and
/// an ActionListener (server replies arrive through action).
/// </summary>
public class WindowUnion : NGUI_windowBase,ActionListener
{

    # region public field

    // 联盟Union 基本数据
    public Union union;

    // 切换关卡
    public NGUI_TapContentBase tapContentBase;

    // 左边的面板
    public GameObject leftGroup;

    // 中间面板
    public GameObject centerGroup;

    // 右边面板
    public GameObject rightGroup;

    // 申请Button
    public NGUI_buttonBase applyButton;

    //设置公告Button
    public NGUI_buttonBase msgSettingButton;

    //联盟邮件
    public NGUI_buttonBase mailButton;

    // 成员面板
    public GameObject centerGroup_A;

    // 申请列表面板
    public GameObject centerGroup_B;

    // 右侧面板
    public GameObject rightGroup_A;

    // 右侧加入面板
    public GameObject rightGroup_B;

    // 左面板的labe
    public UILabel[] labelLeftGroup;

    // 联盟成员的表格
    public UITable tableAllMember;

    // 联盟申请列表的表格
    public UITable tableAllJoin;

    // 成员人数
    public UILabel labelMember;

    // 驱逐出成员
    private Member removeMember;

    //联盟公告
    public ShowUnionMessage winUnionMsg;

    /// <summary>
    /// View of all unions; it is registered as a listener in init, refreshed when the third tab
    /// opens, and unregistered in OnDestroy.
    /// </summary>
    public ShowUnionAllUnions winAllUnions;


    #endregion

    #region public method

    /// <summary>
    /// Registers this window with the current scene, adds the two child views as listeners, resets
    /// to the summary panel, and starts a GET_UNION request. Nothing is drawn here, because the
    /// panels are filled only when the reply reaches action().
    /// </summary>
    public override void init() {

        base.init();
        // Paired with removeListener in destroy(); if that call is skipped, the scene keeps a
        // reference to this window.
        SceneManager.instance.getScene().addListener(this);
        addListener(this.winUnionMsg);
        addListener(this.winAllUnions);
        leftGroup.SetActive(true);
        centerGroup.SetActive(false);
        rightGroup.SetActive(false);

        GetUnion();

    }

    /// <summary>
    /// Runs when the window is shown again. It forces the first tab button, shows only the summary
    /// panel, and asks the server for fresh union data, so stale lists are not reused.
    /// </summary>
    public override void update()
    {

        base.update();
        tapContentBase.changeTapPage(tapContentBase.tapButtonList[0]);
        leftGroup.SetActive(true);
        centerGroup.SetActive(false);
        rightGroup.SetActive(false);
        GetUnion();
    }

    /// <summary>
    /// Unity teardown that removes only the two child listeners; the scene listener is removed
    /// separately in destroy().
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        this.removeListener(winUnionMsg);
        this.removeListener(winAllUnions);
    }
    #endregion

    // 显示联盟数据
    private void  ShowUI() {
        showLeftGroup();
    }

    /// <summary>
    /// Replaces the shown union without redrawing anything; callers redraw the panels they need.
    /// </summary>
    public void setUnion(Union un)
    {
        this.union = un;
    }

    #region 左面板处理程序

    // 显示左边面板的各项数值
    public void showLeftGroup()
    {
        labelLeftGroup[0].text = this.union.getName();
        // Shows the count as current over maximum, for example 12 members in a union capped at 30
        // gives "12/30". The same text is written to labelMember below.
        labelLeftGroup[1].text = this.union.getMemberBox ().size().ToString() + "/" +this.union.getMemberMaxSize();
        labelMember.text = this.union.getMemberBox().size().ToString() + "/" + this.union.getMemberMaxSize();
        labelLeftGroup[2].text = this.union.getLeaderName();
        labelLeftGroup[3].text = StringKit.toLevel(this.union.getLevel());
        labelLeftGroup[4].text = this.union.getRanking().ToString();
        labelLeftGroup[5].text = this.union.getDeclaration();
        labelLeftGroup[6].text = this.union.getShiQi().ToString();

        // Only the chairman or a vice chairman sees the notice-setting and union-mail buttons.
        // Both are hidden again for everyone else on each redraw, so a demoted player loses them
        // on the next refresh.
        if (union.isChairman(Player.self) || union.isViceChairman(Player.self))
        {
            this.msgSettingButton.gameObject.SetActive(true);
            this.mailButton.gameObject.SetActive(true);
        }
        else
        {
            this.msgSettingButton.gameObject.SetActive(false);
            this.mailButton.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 中间面板处理程序

    //显示成员列表
    public void showCenterAllMember()
    {
        //清空列表
        foreach (Transform tf in tableAllMember.transform)
        {
            // Unity's Destroy is deferred to the end of the frame, so the old rows still exist
            // while the new ones are added in this call.
            UnityEngine.Object.Destroy(tf.gameObject);}
            ArrayListYK alMember = this.union.getMemberBox().getMembers();
            // The array is sized from the member box's size() and then filled by toArray, so both
            // calls must agree on the member count.
            Member[] member = new Member[this.union.getMemberBox().size()];
            alMember.toArray(member);
            for (int i = 0; i < member.Length; i++)
            {
                // Each row is a fresh instance of the shared row prefab, parented under the table
                // with unit scale and a small z offset.
                WindowUnion_MemberBOX windowUnion_MemberBOX = ResourceManager.instance.creatGameObject("scenes/windows/union/WindowUnion_MemberBOX").GetComponent<WindowUnion_MemberBOX>();
                windowUnion_MemberBOX.transform.parent = tableAllMember.transform;
                windowUnion_MemberBOX.transform.localPosition = new Vector3(0, 0, -10);
                windowUnion_MemberBOX.transform.localScale = new Vector3(1, 1, 1); 
                
                // Zero-pads the row name so names stay in list order as strings for indexes 0 to
                // 99, for example row 3 becomes "03" and row 12 stays "12".
                if (i < 10)
                    windowUnion_MemberBOX.gameObject.name = "0" + i;
                else 
                    windowUnion_MemberBOX.gameObject.name = i.ToString();
                windowUnion_MemberBOX.data = member[i];
                // Clicking the row or its info button raises CMD_UNION_MEMBER_WORK with the member
                // as data, which change() handles as type 4023.
                windowUnion_MemberBOX.cmd = "CMD_UNION_MEMBER_WORK";
                // The info button is turned on only for other players' rows. The player's own row
                // keeps whatever state the prefab had.
                if ((long)member[i].getPid() != Player.self.getPid())
                {
                    windowUnion_MemberBOX.infoButton.gameObject.SetActive(true);
                    windowUnion_MemberBOX.infoButton.cmd = "CMD_UNION_MEMBER_WORK";
                    windowUnion_MemberBOX.infoButton.data = member[i];
                }
                //判断成员身份
                if (this.union.isChairman(Player.self)) //主席
                {
                    if (this.union.isChairman(member[i].getPid()))//主席
                    {
                        windowUnion_MemberBOX.getoutButton.gameObject.SetActive(false);
                    }
                }
                else if (this.union.isViceChairman(Player.self))//副主席
                {
                    if (this.union.isChairman(member[i].getPid()) || this.union.isViceChairman(member[i].getPid())) //主席&&副主席
                    {
                        windowUnion_MemberBOX.getoutButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        windowUnion_MemberBOX.getoutButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    windowUnion_MemberBOX.getoutButton.gameObject.SetActive(false);
                }
                // Row styling by rank: the chairman's name is blue and a vice chairman's is green,
                // both with the icon shown; other members have a plain name and no icon.
                if (this.union.isChairman(member[i].getPid()))  //主席
                {
                    windowUnion_MemberBOX.labelName.text = ColorKit.setLabelColor( member[i].name,UILabelColor.BULE);
                    GameObject gameObject = windowUnion_MemberBOX.ico.gameObject;
                    NGUITools.SetActive(gameObject, true);
                }
                else if (this.union.isViceChairman(member[i].getPid()))     //副主席
                {
                    windowUnion_MemberBOX.labelName.text =  ColorKit.setLabelColor( member[i].name,UILabelColor.GREEN);
                    GameObject gameObject = windowUnion_MemberBOX.ico.gameObject;
                    NGUITools.SetActive(gameObject, true);
                }
                else
                {
                    windowUnion_MemberBOX.labelName.text = member[i].name;
                    GameObject gameObject = windowUnion_MemberBOX.ico.gameObject;
                    NGUITools.SetActive(gameObject, false);               
                }
                // The allow-join button belongs to applicant rows only, so it is hidden on member
                // rows.
                windowUnion_MemberBOX.allowButton.gameObject.SetActive(false);
                windowUnion_MemberBOX.labelLevel.text = StringKit.toLevel(member[i].level);
                // Power is formatted with thousands separators here, while the applicant list
                // prints the raw number.
                windowUnion_MemberBOX.labelPower.text = StringKit.intToThousand(member[i].fightpower);
                windowUnion_MemberBOX.labelTime.text = DateKit.getLastTime(member[i].lastLoginTime, TimeKit.getSecondTime());
                // The kick button carries its member as data so the kick handler can identify
                // which member was clicked.
                windowUnion_MemberBOX.getoutButton.data = member[i];
            }
        //表格重排
        tableAllMember.repositionNow = true;
    }

    //显示玩家申请加入
    public void showCenterAllowJoin()
    {
        //清空列表
        foreach (Transform tf in tableAllJoin.transform)
        {
            UnityEngine.Object.Destroy(tf.gameObject);}
            Applicant[] applicant = this.union.getApplyBox().getApps();
            for (int i = 0; i < applicant.Length; i++)
            {
                WindowUnion_MemberBOX windowUnion_MemberBOX = ResourceManager.instance.creatGameObject("scenes/windows/union/WindowUnion_MemberBOX").GetComponent<WindowUnion_MemberBOX>();
                windowUnion_MemberBOX.transform.parent = tableAllJoin.transform;
                windowUnion_MemberBOX.transform.localPosition = new Vector3(0, 0, -10);
                windowUnion_MemberBOX.transform.localScale = new Vector3(1, 1, 1);
                // Applicant rows keep a reference to this window's GameObject.
                windowUnion_MemberBOX.window = this.gameObject;
                if (i<10)
                    windowUnion_MemberBOX.gameObject.name = "0" + i;
                else
                    windowUnion_MemberBOX.gameObject.name = i.ToString();
                windowUnion_MemberBOX.ico.gameObject.SetActive(false);

                if (this.union.isChairman(applicant[i].getPid()) || this.union.isChairman(Player.self) || this.union.isViceChairman(applicant[i].getPid()) || this.union.isViceChairman(Player.self))
                {
                    windowUnion_MemberBOX.allowButton.gameObject.SetActive(true);
                }
                else
                {
                    windowUnion_MemberBOX.allowButton.gameObject.SetActive(false);
                }

                windowUnion_MemberBOX.allowButton.gameObject.SetActive(true);
                // The kick button belongs to member rows only, so it is hidden on applicant rows.
                windowUnion_MemberBOX.getoutButton.gameObject.SetActive(false);

                windowUnion_MemberBOX.labelName.text = applicant[i].name;
                windowUnion_MemberBOX.labelLevel.text = StringKit.toLevel(applicant[i].level);
                windowUnion_MemberBOX.labelPower.text = applicant[i].fightpower.ToString();
                // The elapsed-time text is built from the current server second time and the
                // application time.
                windowUnion_MemberBOX.labelTime.text = DateKit.getLastTime(TimeKit.getSecondTime(), applicant[i].applyTime);
                // The allow button carries its Applicant, which change() reads back for type 1509.
                windowUnion_MemberBOX.allowButton.data = applicant[i];
                //设置允许加入Button位置
                if (NGUITools.GetActive(windowUnion_MemberBOX.allowButton.gameObject))
                {
                    windowUnion_MemberBOX.labelPower.gameObject.transform.localPosition = new Vector3(272,0,-5);
                    windowUnion_MemberBOX.labelTime.gameObject.transform.localPosition = new Vector3(377,0,-5);
                    UnityEngine.Object.DestroyImmediate(windowUnion_MemberBOX.gameObject.GetComponent<UIImageButton>());
                }
                else
                {
                    windowUnion_MemberBOX.labelPower.gameObject.transform.localPosition = new Vector3(320, 0, -5);
                    windowUnion_MemberBOX.labelTime.gameObject.transform.localPosition = new Vector3(455, 0, -5);
                }
            }
        //表格重排
        tableAllJoin.repositionNow = true;
    }
    #endregion

    #region 按钮处理机制
    /** 按钮触发响应业务处理函数 */
    public override void change(object source, int type)
    {
        base.change(source, type);
        //左上标签页面变换
        if (type== 14)
        {
            // Tab selection depends on the exact names buildButton1, buildButton2 and
            // buildButton3; a renamed button is silently ignored.
            if ((((ButtonBase)source).gameObject).name == "buildButton1")
            {
            leftGroup.SetActive(true);
            centerGroup.SetActive(false);
            rightGroup.SetActive(false);
            }
            else if ((((ButtonBase)source).gameObject).name == "buildButton2")
            {
            leftGroup.SetActive(false);
            centerGroup.SetActive(true);
            rightGroup.SetActive(false);
            centerGroup_A.SetActive(true);
            centerGroup_B.SetActive(false);
            //如果是联盟主席、副盟主增加显示联盟申请
            if (union.isChairman(Player.self) || union.isViceChairman(Player.self))  
                {
                this.applyButton.gameObject.SetActive(true);
                 }
            else
            {
                this.applyButton.gameObject.SetActive(false);
            }
                 this.showCenterAllMember();
           }
            else if ((((ButtonBase)source).gameObject).name == "buildButton3")
            {
            leftGroup.SetActive(false);
            centerGroup.SetActive(false);
            rightGroup.SetActive(true);
            rightGroup_A.SetActive(true);
            rightGroup_B.SetActive(false);

            // Opening the third tab refreshes both child views each time instead of relying on
            // their earlier state.
            winUnionMsg.update();
            winAllUnions.update();
            }
        }
        //成员--成员列表
        else if (type == 1510)
        {
            centerGroup_A.SetActive(true);
            centerGroup_B.SetActive(false);
            this.showCenterAllMember();
        }
        //成员--申请列列表
        else if (type == 1511)
        {
            centerGroup_A.SetActive(false);
            centerGroup_B.SetActive(true);
            this.showCenterAllowJoin();
        }

        //联盟宣言--打开设置宣言菜单
        else if (type == 1506)
        {
            // Pre-fills the declaration editor with the current text and passes this window as its
            // parent.
            WindowSetUnionMessage setUnionMessageWin = WindowManager.openWindow("WindowSetUnionMessage") as WindowSetUnionMessage;
            setUnionMessageWin.unionMessage.text = union.getDeclaration();
            setUnionMessageWin.fawindow = this;
        }     
        //成员--允许当前玩家加入联盟
        else if (type == 1509)
        {
            Applicant applicant = ((NGUI_buttonBase)source).data as Applicant;
            // Checks the join on the client before any request is sent. Zero means the join may go
            // ahead; any other value becomes a tip key, for example 2 shows "@AddMemeber_2", and
            // no request is made.
            int flag = this.union.getMemberBox().checkAddMemeber(Member.createMemeber(applicant), Player.self, this.union);
            
            if (flag != 0)
            {
                Tips.show("@AddMemeber_" + flag);
                return;
            }
            // Sends only the applicant's pid and name; the server's reply decides the final
            // outcome in action().
            this.AddMember(applicant.getPid(), applicant.getName());
        }
        //成员--设置
        else if (type == 4023)
        {
            Member member = ((NGUI_buttonBase)source).data as Member;
            //当前玩家式主席
            if (union.isChairman(Player.self) && member.getPid() != Player.self.getPid())
            {
                WindowUnionMemberSetting windowUnionMemberSetting = WindowManager.openWindow("WindowUnionMemberSetting", this) as WindowUnionMemberSetting;
                windowUnionMemberSetting.fawin = this;
                windowUnionMemberSetting.setMember(member);
            }
            else if(member.getPid() != Player.self.getPid()) //其他
            {
                WindowUnionMemberSetting windowUnionMemberSetting = WindowManager.openWindow("WindowUnionMemberSetting", this) as WindowUnionMemberSetting;
                windowUnionMemberSetting.fawin = this;
                windowUnionMemberSetting.setMember1(member);//小于等于副盟主
            }
            
        }       
       
        //成员--清除列表
        else if (type == 1521)
        {
            // Asks for confirmation first; the clear request is sent only from yesClearApplys.
            Alert.show("@alert", "@Union2_13", new Alert.YesFun(this.yesClearApplys), new Alert.NoFun(this.noClearApplys));
            return;
        }
        //联盟科技
        else if(type ==1516)
        {
            WindowUnionScience win=WindowManager.openWindow("WindowUnionScience",this) as WindowUnionScience;
        }
        //对决--开启
        else if (type == 1522)
        {
            // Unions below WindowWorldCity.LIMITLEVEL get a tip that includes the required level,
            // and the city window is not opened.
            if (union.getLevel() < WindowWorldCity.LIMITLEVEL)
            {
                Tips.show(Translator.trans("WindowWorldCity_limit",WindowWorldCity.LIMITLEVEL.ToString()));
                
                return;
            }
            WindowManager.openWindow("WindowWorldCity",this);
        }
        //联盟邮件
        else if (type == 27)
        {
             // The mail type is a static field on WindowWriteMail, so it is set before the window
             // opens; the date field is then pre-filled with the current server time.
             WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_UNION_WRITE;
            WindowWriteMail window = WindowManager.openWindow("WindowWriteMail",this) as WindowWriteMail;
            window.mailTime.text = DateKit.toString(TimeKit.getSecondTime(),StringKit.DATE_FORMAT1);
        }

        else if (type == 7007)
        {
           
            // Opens the allocation window and immediately calls ApplyGiftPacks on the returned
            // instance.
            WindowAllocation window =  WindowManager.openWindow("WindowAllocation", this) as WindowAllocation;
            window.ApplyGiftPacks();
        }

        else if (type == 114)
        { 
            WindowManager.openWindow("WindowUnionArmy", this);
        }

        else if (type == 2021)
        {
            WindowManager.openWindow("WindowDragonTrial", this);
        }

    }
    #endregion

    #region 请求服务端---联盟

    /// <summary>
    /// First step of a kick. It stores the target, checks the kick on the client, and shows a
    /// confirm dialog only when the check returns 0. The field is assigned before the check, so a
    /// rejected kick still leaves it set.
    /// </summary>
    public void outMember(Member member)
    {
        removeMember = member;
       int flag = this.union.getMemberBox().checkKickMember(removeMember, Player.self, union);
        if (flag != 0)
        {
            // A non-zero check result becomes a tip key such as "@RemoveMemeber_3", and no dialog
            // is shown.
            Tips.show("@RemoveMemeber_" + flag);
            return;
        }

        if (removeMember != null)
        {
            Alert.show("@alert", "@RemoveMemeber", new Alert.YesFun(yesRemoveMember), new Alert.NoFun(this.noRemoveMember));
        }
     
    }

    /// <summary>
    /// Returns the castle box of the union currently shown.
    /// </summary>
    public CastleBox getCity()
    {
        return union.castleBox;
    }

    //请求服务端执行获取联盟
    private void GetUnion()
    {

        // Each request starts with a UnionPortDef sub-command byte, and the ActionEvent tag must
        // match a branch in action() for the reply to be handled.
        ByteBuffer _data = new ByteBuffer();
        _data.writeByte(UnionPortDef.GET_UNION);
        ActionEvent param = new ActionEvent(this, "GET_UNION");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, _data, param);
    }
    //请求服务端执行清除申请请求
    private void ClearApplys()
    {
        ByteBuffer data = new ByteBuffer();
        data.writeByte(UnionPortDef.CLEAR_APPLYS);
        ActionEvent param = new ActionEvent(this, "CLEAR_APPLYS");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, data, param);
    }
    //请求服务端执行添加成员
    private void AddMember(long pid,string name)
    {

        ByteBuffer _data = new ByteBuffer();
        _data.writeByte(UnionPortDef.ADD_MEMBER);
        // The payload order (sub-command byte, then pid as a long, then name as UTF) must match
        // what the server reads.
        _data.writeLong(pid);
        _data.writeUTF(name);
        ActionEvent param = new ActionEvent(this, "ADD_MEMBER");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, _data, param);
    }
    //请求服务端执行移除成员
    private void RemoveMember(long pid,string name)
    {

        ByteBuffer _data = new ByteBuffer();
        _data.writeByte(UnionPortDef.REMOVE_MEMBER);
        _data.writeLong(pid);
        _data.writeUTF(name);
        ActionEvent param = new ActionEvent(this, "REMOVE_MEMBER");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, _data, param);
    }
    #endregion

    //处理请求返回
    public void action(ActionEvent actionEvent)
    {
        String cmd = (String)actionEvent.action;

        if (cmd == "GET_UNION")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer _data = (ByteBuffer)actionEvent.parameter;
                // A leading boolean says whether the player still has a union. If it does, the
                // union is parsed, stored on the player's manor bases and in this window, and the
                // summary is drawn.
                bool hadUnion = _data.readBoolean();
                if (hadUnion)
                {
                    Union newUnion = new Union();
                    newUnion.bytesRead(_data);
                    Player.self.getManorBases().setUnion(newUnion, Player.self);
                    union = newUnion;
                    
                    this.ShowUI();

                    return;
                }
                else
                {
                    // When there is no union, the player's stored union is cleared, and a dialog
                    // leads to NoUnion once it is confirmed.
                    Player.self.getManorBases().setUnion(null, Player.self);
                     //联盟为空跳转窗口
                    Alert.show("@alert", "@The union disbanded", new Alert.YesFun(this.NoUnion)); 
                    return;
                }
            }
            else
            {
                DataAccessException dataAccessException = (DataAccessException)actionEvent.parameter;
                Debug.Log(dataAccessException.Message);

                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }
        }
        else if (cmd == "ADD_MEMBER")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer _data = (ByteBuffer)actionEvent.parameter;
                // The result byte must be read before bytesRead, because the union data follows it
                // in the buffer.
                int flag = _data.readUnsignedByte();
                Union temp = Player.self.getManorBases().getUnion();
                // If the player has no stored union yet, a new one is parsed and stored. Otherwise
                // the existing object is overwritten in place and also set as this window's union.
                if (temp == null)
                {
                    temp = new Union();
                    temp.bytesRead(_data);
                    Player.self.getManorBases().setUnion(temp, Player.self);
                }
                else
                {
                    temp.bytesRead(_data);
                    this.setUnion(temp);
                }

                // On failure the tip is shown and the applicant list is redrawn from the updated
                // data. On success the applicant panel stays open, and the list and the summary
                // counts are both redrawn.
                if (flag != 0)
                {
                    Tips.show("@AddMemeber_" + flag);
                    this.showCenterAllowJoin();
                    return;
                }
                else
                {
                    Tips.show("@AddMemeber_0");
                    this.centerGroup_A.SetActive(false);
                    this.centerGroup_B.SetActive(true);
                    this.showCenterAllowJoin();
                    this.showLeftGroup();

                    return;
                }
            }
            else
            {
                DataAccessException dataAccessException = (DataAccessException)actionEvent.parameter;
                Debug.Log(dataAccessException.Message);

                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }
        }
        else if (cmd == "CLEAR_APPLYS")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer _data = (ByteBuffer)actionEvent.parameter;
                int flag = _data.readUnsignedByte();
                Union temp = Player.self.getManorBases().getUnion();
                if (temp == null)
                {
                    temp = new Union();
                    temp.bytesRead(_data);
                    Player.self.getManorBases().setUnion(temp, Player.self);
                }
                else
                {
                    temp.bytesRead(_data);
                }

                // Clearing shows the result tip and, on success, redraws the applicant list.
                if (flag != 0)
                {
                    Tips.show("@CLEAR_APPLYS_" + flag);
                    return;
                }
                else
                {
                    Tips.show("@CLEAR_APPLYS_0");
                    this.centerGroup_A.SetActive(false);
                    this.centerGroup_B.SetActive(true);
                    this.showCenterAllowJoin();
                    return;
                }
            }
            else
            {
                DataAccessException dataAccessException = (DataAccessException)actionEvent.parameter;
                Debug.Log(dataAccessException.Message);

                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }
        }
        else if (cmd == "REMOVE_MEMBER")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer _data = (ByteBuffer)actionEvent.parameter;
                int flag = _data.readUnsignedByte();
     
                Union temp = Player.self.getManorBases().getUnion();
                if (temp == null)
                {
                    temp = new Union();
                    temp.bytesRead(_data);
                    Player.self.getManorBases().setUnion(temp, Player.self);
                }
                else
                {
                    temp.bytesRead(_data);
                    this.setUnion(temp);
                }

                //移除失败
                if (flag != 0)
                {
                    Tips.show("@RemoveMemeber_" + flag);
                    return;
                }
                else
                {
                    //显示成功提示
                    Tips.show("@RemoveMemeber_0");

                    //最后将removeMember清空
                    this.removeMember = null;
                    this.centerGroup_A.SetActive(true);
                    this.centerGroup_B.SetActive(false);
                    this.showCenterAllMember();//刷新成员列表
                    this.showLeftGroup();
                    return;
                }
            }
            else
            {
                DataAccessException dataAccessException = (DataAccessException)actionEvent.parameter;
                Debug.Log(dataAccessException.Message);

                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }
        }
}


    /// <summary>
    /// Closes this window, then opens the union application window only if the player's stored
    /// union id is 0.
    /// </summary>
    private void NoUnion()
    {
        WindowManager.closeWindow(this.name,true);
        //申请联盟页面
        long unionId = Player.self.getManorBases().getUnionId();
        if (unionId == 0)
        {
            WindowManager.openWindow("WindowUnion_Apply",this);
        }
    }
    //移除成员operation
    private void yesRemoveMember()
    {
        // Uses the member saved by outMember, so the confirm dialog must come after outMember has
        // set that field.
        this.RemoveMember(removeMember.getPid(),removeMember.getName());
    }
    //移除成员取消
    private void noRemoveMember()
    {
    }
    /// <summary>
    /// Base-window teardown that unregisters this window from the scene, balancing the addListener
    /// call in init.
    /// </summary>
    public override void  destroy()
    {
        base.destroy();
        SceneManager.instance.getScene().removeListener(this);
    }

  

    //清除申请列表operet
    private void yesClearApplys()
    {
        this.ClearApplys();
    }
    //清除申请列表cancle
    private void noClearApplys()
    {
    }

    private void getCastleBasesInfo(int sid)
    {
    }

}
