/*
 * Shows chronicle entries in four tabs (ALLMSG, BATTLETRON, JOURNEY, SELFJI), one page at a time,
 * reusing 20 row objects under draggPanel. init indexes the rows by their numeric names and loads
 * the current tab. Scene events switch tabs or move one page back or forward, and each path ends
 * in ClickButton. ClickButton either sends request 1032 through requestData or, for JOURNEY and
 * SELFJI, draws a page from entries already cached in journeyMsg or selfJiMsg. The reply arrives
 * in action, which decodes the entries, computes the tab's page count and fills the rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/**
 * @Description:大事记
 */
public class WindowChronicle : NGUI_windowBase, ActionListener, ChangeListener {
    public UIDraggablePanel draggPanel;
    public const int ALLMSG = 0;
    public const int BATTLETRON = 1;
    public const int JOURNEY = 2;
    public const int SELFJI = 3;
    /// <summary>
    /// Page size: each page shows at most 20 entries, matching the 20 slots of messageObjs.
    /// </summary>
    public const int msgLength = 20;
    public int currentIndex = 0;

    /// <summary>
    /// Row objects indexed by the integer parsed from each child's name, so slot n holds the child
    /// named "n".
    /// </summary>
    private GameObject[] messageObjs = new GameObject[20];
    private int messageObjectFlags;
    private GameObject messageObject;
    private int oldIndex = -1;
    private int maxIndex = -1;

    /// <summary>
    /// Current page of each tab, 1-based. setPages clamps them and setStartIndex turns them into
    /// entry offsets.
    /// </summary>
    private int allBattle = 1;
    private int battleTron = 1;
    private int journey = 1;
    private int selfJi = 1;

    /**保存 大事记 场景消息*/
    private List<ChronIcleMsg> battleTronMsg = new List<ChronIcleMsg>();

    /**保存 历程 主城消息*/
    private List<ChronIcleMsg> journeyMsg = new List<ChronIcleMsg>();

    /**保存 记忆 主城消息*/
    private List<ChronIcleMsg> selfJiMsg = new List<ChronIcleMsg>();

    public UILabel Pages;
    /// <summary>
    /// Page total of each tab, set by action from each reply and 0 until the first reply for that
    /// tab.
    /// </summary>
    private int maxAllBattle = 0;
    private int maxTron = 0;
    private int maxJourney = 0;
    private int maxJi = 0;
    public override void init() {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        for (int i = 0; i < draggPanel.transform.GetChildCount(); i++) {
            // int.Parse throws on a child name that is not an integer, and a value of 20 or more
            // falls outside messageObjs, so the children must be named 0 to 19.
            messageObjectFlags = int.Parse(draggPanel.transform.GetChild(i).gameObject.name);
            messageObject = draggPanel.transform.GetChild(i).gameObject;
            messageObjs[messageObjectFlags] = messageObject;
            if (i == 0) {
                // Only the row in slot 0 gets this 522 line width for its first-name label.
                messageObjs[0].GetComponent<MessageContent>().firstNameMessage.lineWidth = 522;
            }
            
        }
        // Loads page 1 of tab 0 (ALLMSG), where currentIndex and the page counters start.
        ClickButton();
        
    }

    public override void change(System.Object source, int type) {
        base.change(source, type);
        //按钮过渡事件处理
        if (type == 4046) {
            if (currentIndex == 0)
             {    return; }
            else {
                SetActiveParent(draggPanel.transform);
                currentIndex = 0;
            }
            ClickButton();
        } else if (type == 4033) {
            if (currentIndex == 1) { return; }
            else {
                SetActiveParent(draggPanel.transform);
                currentIndex = 1;
            }
            ClickButton();
        } else if (type == 4044) {
            if (currentIndex == 2) { return; }
            else {
                SetActiveParent(draggPanel.transform);
                currentIndex = 2;
            }

            ClickButton();
        } else if (type == 4045) {
            if (currentIndex == 3) { return; }
            else {
                SetActiveParent(draggPanel.transform);
                currentIndex = 3;
            }
            ClickButton();
        }
        else if(type==4031)
        {
            // 4031 moves the current tab one page back and 4032 one page forward, then reloads it.
            setPages(false);
            SetActiveParent(draggPanel.transform);
            ClickButton();
        }
        else if(type==4032)
        {
            setPages(true);
            SetActiveParent(draggPanel.transform);
            Log.info( "selfji is button Down!" );
            ClickButton();
        }
    }

    /** isaDD TRUE 加 FALSE 减*/
    public void setPages(bool isAdd)
    {
        // Moves the active tab's page by one, clamps it to 1..max and writes "page/max" to Pages.
        // Example: on page 3 of 3, an increment gives 4, which clamps back to 3.
        switch (currentIndex)
        {
            case ALLMSG:
                if (isAdd)
                {
                    allBattle++;
                    allBattle = allBattle > maxAllBattle ? maxAllBattle : allBattle;
                }
                else {
                    allBattle--;
                    allBattle = allBattle < 1 ? 1 : allBattle;
                }
                Log.info( "allBattle is :::" + allBattle );
                Pages.text = allBattle + "/" + maxAllBattle;
                break;
            case BATTLETRON:
                if (isAdd)
                {
                    battleTron++;
                    battleTron = battleTron > maxTron ? maxTron : battleTron;
                }
                else
                {
                    battleTron--;
                    battleTron = battleTron < 1 ? 1 : battleTron;
                }
                Log.info( "battleTron is :::" + battleTron );
                Pages.text = battleTron + "/" + maxTron;
                break;
            case JOURNEY:
                if (isAdd)
                {
                    journey++;
                    journey = journey > maxJourney ? maxJourney : journey;
                }
                else
                {
                    journey--;
                    journey = journey < 1 ? 1 : journey;
                }
                Log.info( "journey is :::" + journey );
                Pages.text = journey + "/" + maxJourney;
                break;
            case SELFJI:
                if (isAdd)
                {
                    selfJi++;
                    selfJi = selfJi > maxJi ? maxJi : selfJi;
                }
                else
                {
                    selfJi--;
                    selfJi = selfJi < 1 ? 1 : selfJi;
                }
                Log.info( "selfJi is :::" + selfJi );
                Pages.text = selfJi + "/" + maxJi;

                break;
        }
    }

    /***
     * 记录当前分页1~~第几页Index。
     */
    public int setStartIndex() {
        // Turns the active tab's 1-based page into a 0-based entry offset: page 3 gives (3 - 1) *
        // 20 = 40.
        int Index = 0;
        switch (currentIndex) {
            case ALLMSG:
                Index = (allBattle - 1) * msgLength;
                break;
            case BATTLETRON:
                Index = (battleTron - 1) * msgLength;
                break;
            case JOURNEY:
                Index = (journey - 1) * msgLength;
                break;
            case SELFJI:
                Index = (selfJi - 1) * msgLength;
                break;
        }
        return Index;
    }

    private void ClickButton() {
        switch (currentIndex) {
            case ALLMSG:
                // ALLMSG and BATTLETRON always request the page from the server, after clearing
                // the tab's static old-annal field on ChronicleMessage.
                ChronicleMessage.oldallAnnals = null;
                requestData(setStartIndex(), msgLength, ALLMSG);
                break;
            case BATTLETRON:
                ChronicleMessage.oldAnnalsTron = null; 
                requestData(setStartIndex(), msgLength, BATTLETRON);
                break;
            case JOURNEY:
                //当前Tab下数据大于0且数据未超
                ChronicleMessage.oldAnnalsJour = null; 
                // Uses the cache when it holds entries at the page's offset. Example: with 45
                // entries on page 3, start is 40 and count is min(20, 45 - 40) = 5, so entries 40
                // to 44 go to rows 0 to 4. Otherwise a request is sent.
                if (journeyMsg.Count > 0 &&(journeyMsg.Count > setStartIndex())) {    
                        Log.info( "journeyMsgstart0" );
                        int count = (journeyMsg.Count - setStartIndex() > msgLength) ? msgLength : (journeyMsg.Count - setStartIndex());
                        int start = setStartIndex(), j = start;
                        // Hides the time and content parts of all 20 rows, so rows past count stay
                        // hidden.
                        ClearMessage();
                        for (; start < count + j; start++) {
                            messageObjs[start - j].GetComponent<ChronicleMessage>().setData1(journeyMsg[start].annal, journeyMsg[start].msg);
                        }
                        draggPanel.GetComponent<UITable>().repositionNow = true;
                        Pages.text = journey + "/" + maxJourney;
                        
                }
                else//当前Tab下数据 未超出或 小于0
                {
                    requestData(setStartIndex(), msgLength, JOURNEY);
                }
                break;
            case SELFJI:
                ChronicleMessage.oldAnnalsJi = null;
                if (selfJiMsg.Count > 0 && (selfJiMsg.Count > setStartIndex()))
                {
                    // Same paging as the JOURNEY branch, but rows are filled with setData2.
                    int start = setStartIndex();
                    int count = (selfJiMsg.Count - setStartIndex() > msgLength) ? msgLength : (selfJiMsg.Count - setStartIndex());
                    int j = start;
                    ClearMessage();
                    for (; start < count + j; start++)
                    {
                        messageObjs[start - j].GetComponent<ChronicleMessage>().setData2(selfJiMsg[start].annal, selfJiMsg[start].msg);
                    }
                    draggPanel.GetComponent<UITable>().repositionNow = true;
                    Pages.text = selfJi + "/" + maxJi;
                }
                else
                {
                    requestData(setStartIndex(), msgLength, SELFJI);
                }
                break;
        }
    }

    /*请求数据，参数1：起始索引，参数2：个数，参数3：类型*/
    private void requestData(int sIndex, int length, int type) {

        // Clears every row's text before sending, so old text is not shown while the reply is
        // pending.
        for (int i = 0; i < messageObjs.Length; i++)
        {
            messageObjs[i].GetComponent<MessageContent>().setData(string.Empty);
        }

        // Branches on currentIndex, not on type. Tabs 0 and 1 send a mode byte (3 or 1), the
        // 16-bit start offset and the 8-bit count. The other tabs send mode 2 and the tab number,
        // with no offset. Every request uses command 1032 and is answered in action as
        // "showchronicle".
        if (currentIndex == 0)
        {
            ByteBuffer sendData = new ByteBuffer();
            sendData.writeByte(3);
            sendData.writeShort(sIndex);
            sendData.writeByte(length);
            ActionEvent action = new ActionEvent(this, "showchronicle");
            DataAccessHandler.instance.access(TcpManager.connect, 1032, sendData, action);
        }
        else if (currentIndex == 1)
        {
            ByteBuffer sendData = new ByteBuffer();
            sendData.writeByte(1);
            sendData.writeShort(sIndex);
            sendData.writeByte(length);
            ActionEvent action = new ActionEvent(this, "showchronicle");
            DataAccessHandler.instance.access(TcpManager.connect, 1032, sendData, action);
        }
        else
        {    
            //历程与记忆按类型请求
            ByteBuffer sendData = new ByteBuffer();
            sendData.writeByte(2);
            sendData.writeByte(type); 
            ActionEvent action = new ActionEvent(this, "showchronicle");
            DataAccessHandler.instance.access(TcpManager.connect, 1032, sendData, action);
        }
    }

    public void action(ActionEvent actionEvent) {
        string action = (string)actionEvent.action;
        if (action == "showchronicle") {
            if (actionEvent.isOK()) {
                //开始解析数据
                Log.info("receive data");
                //封装添加的message;
                ChronIcleMsg chronMsg;
                chronMsg = new ChronIcleMsg();
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // Reply layout: an unsigned 16-bit entry count, then that many Annals records. For
                // ALLMSG and BATTLETRON, another unsigned 16-bit total follows and sets the page
                // count.
                int annalsLength = buffer.readUnsignedShort(); 
                if (annalsLength < msgLength) //当前Tab 下的最大索引为：oldIndex + 实际返回条数。
                {
                    maxIndex = oldIndex;
                }
                Annals[] annalsArray = new Annals[annalsLength];
                for (int i = 0; i < annalsLength; i++) {
                    annalsArray[i] = new Annals();
                    annalsArray[i].bytesRead(buffer);
                }
                //设置之前先隐藏上一次的消息，还要隐藏上次的菊花~！。
                for (int i = 0; i < msgLength; ++i)//设置Message 可见性
                {
                    messageObjs[i].GetComponent<ChronicleMessage>().timeObj.SetActive(false);
                    messageObjs[i].GetComponent<ChronicleMessage>().annalsType.gameObject.SetActive(false);
                    messageObjs[i].GetComponent<ChronicleMessage>().contentObj.SetActive(false);
                }
                switch (currentIndex)
                {
                    case ALLMSG:
                        int allIndex = buffer.readUnsignedShort();
                        // Page count is total / 20, at least 1, plus one for a partial last page
                        // once the total exceeds 20. Examples: 45 gives 2 + 1 = 3, 40 gives 2, and
                        // 15 or 0 give 1.
                        maxAllBattle = (allIndex / msgLength == 0) ? 1 : allIndex / msgLength;
                        if (allIndex > msgLength && allIndex % msgLength != 0)
                        {
                            maxAllBattle++;
                        }
                        break;
                    case BATTLETRON:                    
                        int tronIndex = buffer.readUnsignedShort();
                        maxTron = (tronIndex / msgLength == 0) ? 1 : tronIndex / msgLength;
                        if (tronIndex > msgLength && tronIndex % msgLength != 0)
                        {
                            maxTron++;
                        }
                        break;
                    case JOURNEY:                        
                        // JOURNEY and SELFJI carry no total field, so the page count comes from
                        // this reply's entry count, rounded the same way.
                        maxJourney = (annalsLength / msgLength == 0) ? 1 : annalsLength / msgLength;
                        if (annalsLength > msgLength && annalsLength % msgLength != 0)
                        {
                            maxJourney++;
                        }
                        break;
                    case SELFJI:
                        Log.info("selfji is button Down!23");
                        maxJi = (annalsLength / msgLength == 0) ? 1 : annalsLength / msgLength;
                        Log.info("maxji" + maxJi);
                        if (annalsLength > msgLength && annalsLength % msgLength != 0)
                        {
                            maxJi++;
                        }
                        Log.info("maxji++" + maxJi);
                        break;
                }

                for (int i = 0; i < annalsLength; i++) {
                    chronMsg = new ChronIcleMsg();
                    ByteBuffer fillDataBuffer = new ByteBuffer(annalsArray[i].getCacheData());
                    // Each record's cached bytes begin with a flag byte. The text key is
                    // "windowchronicle_joureny" plus the sum of record type and flag, and the
                    // reads below must follow the record's byte order.
                    int annalSelfAllyFlag = fillDataBuffer.readByte();
                    string msg = "windowchronicle_joureny" + (annalsArray[i].getType() + annalSelfAllyFlag);
                    // For TYPE_1, the flag picks one name string (flag 0) or two. A boolean then
                    // tells whether another union name and an int follow. When it is false, the
                    // key gets the "no" suffix and fewer arguments are passed.
                    if (annalsArray[i].getType() == Annals.TYPE_1) {
                        if (annalSelfAllyFlag == 0) {
                            string myUnion = fillDataBuffer.readUTF();
                            if (fillDataBuffer.readBoolean()) {
                                string otherUnion = fillDataBuffer.readUTF();
                                int style = fillDataBuffer.readInt();
                                msg = Translator.trans(msg, annalsArray[i].getName(), myUnion, otherUnion,style.ToString());
                            } else {
                                msg = Translator.trans(msg + "no", annalsArray[i].getName(), myUnion);
                            }
                        } else {
                            string my = fillDataBuffer.readUTF();
                            string other = fillDataBuffer.readUTF();
                            if (fillDataBuffer.readBoolean()) {
                                string otherUnion = fillDataBuffer.readUTF();
                                int style = fillDataBuffer.readInt();
                                msg = Translator.trans(msg, annalsArray[i].getName(), my, other, otherUnion, style.ToString());
                            } else {
                                msg = Translator.trans(msg + "no", annalsArray[i].getName(), my, other);
                            }
                        }
                    } else if (annalsArray[i].getType() == Annals.TYPE_4) {
                        //联盟 同盟 敌对 联盟战 婚礼
                        string leader = fillDataBuffer.readUTF();
                        // TYPE_4 records carry a leader name, which fills the "leader"
                        // placeholder, and the record's name fills "union". Other types only fill
                        // "player" with the record's name.
                        msg = Translator.trans(msg);
                        msg = TextKit.replaceAll(msg, "leader", leader);
                        msg = TextKit.replaceAll(msg, "union", annalsArray[i].getName());
                    } else {
                        msg = Translator.trans(msg);
                        msg = TextKit.replaceAll(msg, "player", annalsArray[i].getName()); //联盟 同盟 敌对 联盟战 婚礼
                    }
                    chronMsg.annal = annalsArray[i];
                    chronMsg.msg = msg;
                    //setdata放在可用情况内。
                    if (currentIndex == BATTLETRON)
                    {
                        if (i < messageObjs.Length)
                        {
                            messageObjs[i].GetComponent<ChronicleMessage>().setData(annalsArray[i], msg);
                        }
                    }
                    else if (currentIndex == ALLMSG)
                    {
                        if (i < messageObjs.Length)
                        {
                            messageObjs[i].GetComponent<ChronicleMessage>().setDataAll(annalsArray[i], msg);
                        }
                    }
                    else if (currentIndex == JOURNEY)
                    {
                        this.journeyMsg.Add(chronMsg);
                    }
                    else if (currentIndex == SELFJI)
                    {
                        this.selfJiMsg.Add(chronMsg);
                    }
                        
                }
                // Cached tabs then show their list's first rows through AddMessage, and every tab
                // refreshes its "page/max" label.
                if (currentIndex == JOURNEY)
                {
                    AddMessage(journeyMsg);
                    Pages.text = journey + "/" + maxJourney;
                }
                else if (currentIndex == SELFJI)
                {
                    AddMessage(selfJiMsg);
                    Pages.text = selfJi + "/" + maxJi;
                }
                else if (currentIndex == 0)
                {
                    Pages.text = allBattle + "/" + maxAllBattle;
                }
                else
                {
                    Pages.text = battleTron + "/" + maxTron;
                }
                draggPanel.GetComponent<UITable>().repositionNow = true;
                
            } else {
                // On failure, the parameter is taken as a DataAccessException and passed to
                // NetErrorManager.
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + exception.Message, exception);
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
    }

    /**进入其他Annals，把对应数据放到管理界面中缓存数据！ 
     * AddMessage();
     * */
    private void AddMessage(List<ChronIcleMsg> chronMsgs) {
        // Shows at most 20 entries, always from the start of the list: rows 0 to count - 1 get
        // entries 0 to count - 1.
        int count = 0;
        if (chronMsgs.Count > msgLength) {
            count = msgLength;
        } else {
            count = chronMsgs.Count;
        }
        for (int i = 0; i < count; i++) {
            messageObjs[i].GetComponent<ChronicleMessage>().timeObj.SetActive(false);
            messageObjs[i].GetComponent<ChronicleMessage>().annalsType.gameObject.SetActive(false);
            messageObjs[i].GetComponent<ChronicleMessage>().contentObj.SetActive(false);
            if (currentIndex == JOURNEY) {
                messageObjs[i].GetComponent<ChronicleMessage>().setData1(chronMsgs[i].annal, chronMsgs[i].msg);
            } else if (currentIndex == SELFJI) {
                messageObjs[i].GetComponent<ChronicleMessage>().setData2(chronMsgs[i].annal, chronMsgs[i].msg);
            }
        }
        draggPanel.GetComponent<UITable>().repositionNow = true;
    }

    /**
     * 此时messagess 里可能剩余大量数据，用于复写，以便case2（1）（2） 可用。
     * */
    private void ClearMessage() {
        // Unlike the reset in action, this hides only the time and content parts, not the type
        // label.
        for (int i = 0; i < msgLength; ++i)//设置Message 可见性
        {
            messageObjs[i].GetComponent<ChronicleMessage>().timeObj.SetActive(false);
            messageObjs[i].GetComponent<ChronicleMessage>().contentObj.SetActive(false);
        }
    }

    /// <summary>
    /// 当前Tab配置项
    /// </summary>
    /// <param name="parents"></param>
    private void SetActiveParent(Transform parents) {
        // Puts the scroll panel back at a fixed position and clip range before a tab or page is
        // redrawn.
        parents.localPosition = new Vector3 (4.84f, 578.52f, -0.5f);
        if (parents.GetComponent<UIPanel>() != null)//设置ClickRange
        { 
            parents.GetComponent<UIPanel>().clipRange = new Vector4(263.2f, -314.05f,573.07f, 630.1f);
        }

        if (parents.GetComponent<SpringPanel>() != null)
        {
            // DestroyImmediate removes the SpringPanel at once, so a running spring motion can't
            // pull the panel from the position just set.
            UnityEngine.Object.DestroyImmediate(parents.GetComponent<SpringPanel>());//留着相对应变值不变了
        }
         
    }

/**
 * 关闭窗口，重写父类destroy方法
 * */
    public override void destroy() {
        base.destroy();
        // Undoes the addListener made in init.
        SceneManager.instance.getScene().removeListener(this);
    }

    IEnumerator waitTime() {
        yield return new WaitForSeconds(0.2f);
    }
}
