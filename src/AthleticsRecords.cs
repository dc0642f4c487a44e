/*
 * Shows the player's arena battle records as a list of mail-style rows and handles opening,
 * marking read and clearing them. init and update rebuild the list from the locally held arena
 * fight info and recount the unread and total labels. Opening a record marks it read locally,
 * opens the fight view and tells the server through request 1041. Server replies carrying
 * compressed mail batches are decompressed, merged into arrayList_LogMail and drawn as rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AthleticsRecords : MonoBehaviour, ActionListener, ChangeListener {
    public WindowAthletics window;
    public Transform parents;
    
    public UILabel labelNewLogMailNum;
    public UILabel labelAllLogMailNum;
    /// <summary>
    /// Batch size added to logMailNum each time a batch of log mails is drawn.
    /// </summary>
    private int getOneTimeMailNum = 20;
    public UIScrollBar scorBar_LogMail;
    private ArrayList arrayList_Mail;
    private ArrayList arrayList_LogMail;

    private List<WindowMailBox> mailBox;
    private List<WindowMailBox> logMailBox;
    
    private int logMailNum = 0;

    private float ti;
    
    private bool canRefreshLogMail = false;

    private ArenaFightInfo[] arenaFightInfos;

    private ArenaInfo arenaInfo;

    private int allMailCount;

    private int noReadCount;

	// Use this for initialization
	public void Start () 
	{
        logMailNum = 0;
        recoveryPlane();
	}

    void recoveryPlane()
    {
        // Resets the scroll panel to its starting offset and clip area.
        parents.localPosition = new Vector3(-283.7f, -195.4f, -0.04f);
        parents.GetComponent<UIPanel>().clipRange = new Vector4(288, -315.05f, 590, 632.1f);
        if (parents.GetComponent<SpringPanel>() != null)
        {
            // Removing the SpringPanel stops any scroll animation still running, so the reset
            // position above is not pulled away again.
            Destroy(parents.GetComponent<SpringPanel>());
        }
    }


	public void init ()
	{
        TransformKit.destroyImmediateChilds(parents);
		GetRecordMsg();
	}

    void GetRecordMsg()
    {
        // Does nothing if the player has no arena info.
        arenaInfo = Player.self.getManorBases().getArenaInfo();
        if (arenaInfo!=null)
        {
            arenaFightInfos = arenaInfo.getArenaFightInfo();
            LoadContentMsg(parents, arenaFightInfos);
            UpdateNumLabel();
        }
    }
    public void UpdateNumLabel()
    {
        ArenaInfo arenaInfo = Player.self.getManorBases().getArenaInfo();
        // Unlike GetRecordMsg, this reads arena info without a null check, so it expects that info
        // to exist.
        arenaFightInfos = arenaInfo.getArenaFightInfo();
        allMailCount = arenaFightInfos.Length;
        noReadCount = 0;
        for (int i = 0; i < arenaFightInfos.Length; i++)
        {
            // A record with state 0 counts as unread.
            if (arenaFightInfos[i].getState() == 0)
            {
                noReadCount++;
            }
        }
        labelNewLogMailNum.text = noReadCount.ToString();
        labelAllLogMailNum.text = allMailCount.ToString();
    }

    public void SaveLogMail(ByteBuffer data)
    {
        // The reply header is three unsigned shorts: unread count, total count, and the number of
        // mails in this batch.
        int hasNoReadMailNum = data.readUnsignedShort();
        int totalMailNum = data.readUnsignedShort();
        int oneTimeMailNum = data.readUnsignedShort();
        labelNewLogMailNum.text = hasNoReadMailNum.ToString();
        labelAllLogMailNum.text = totalMailNum.ToString();

        // With an empty batch or no mails at all, only the labels are updated.
        if (oneTimeMailNum == 0 || totalMailNum == 0)
        {
            return;
        }

        Mail mail = null;
        if (arrayList_LogMail.Count != 0)  //窗口打开第二次之后
        {            
            TransformKit.destroyImmediateChilds(parents);

            mail = new Mail();
            mail.bytesReadShow(data);
            // Finds the first new mail among the stored ones, searching from the end. If stored
            // uids are A B C D and the first new mail is C, the index is 2, so C and D are
            // dropped, and then C and the rest of the batch are appended.
            int firstIndex = getSameMailIndex(arrayList_LogMail, mail);
            if (firstIndex != -1)
            {
                //清除相重复的部分
                arrayList_LogMail.RemoveRange(firstIndex, arrayList_LogMail.Count - firstIndex);
            }
            arrayList_LogMail.Add(mail);

            // Runs one less than the batch count because the first mail was already read above.
            for (int i = 0; i < oneTimeMailNum - 1; i++)  //插入新的信件
            {
                mail = new Mail();
                mail.bytesReadShow(data);
                arrayList_LogMail.Add(mail);
            }
        }
        else  //窗口第一次打开
        {
            for (int i = 0; i < oneTimeMailNum; i++)
            {
                mail = new Mail();
                mail.bytesReadShow(data);
                arrayList_LogMail.Add(mail);
            }
        }
    }

    private int getShowLogMailNum()
    {
        return parents.GetChildCount();
    }


    public void initGetLogMail()  //加载邮件
    {
        logMailBox = new List<WindowMailBox>();
        for (int i = 0; i < arrayList_LogMail.Count; i++)
        {
            Mail mail = new Mail();
            mail = arrayList_LogMail[i] as Mail;

            WindowMailBox windowsMailBox = ResourceManager.instance.creatGameObject("scenes/windows/mail/WindowMailBox").GetComponent<WindowMailBox>();
            windowsMailBox.transform.parent = parents;
            windowsMailBox.transform.localPosition = new Vector3(0, 0, -10);
            windowsMailBox.transform.localScale = new Vector3(1, 1, 1);
            windowsMailBox.window = gameObject;
            logMailBox.Add(windowsMailBox);

            // Names are zero-padded to three digits (5 becomes "005", 42 becomes "042"), so name
            // order matches list order up to index 999.
            if (i < 10)
            {
                windowsMailBox.gameObject.name = "00" + i;
            }
            else if (i >= 10 && i < 100)
            {
                windowsMailBox.gameObject.name = "0" + i;
            }
            else
            {
                windowsMailBox.gameObject.name = i.ToString();
            }

            windowsMailBox.cmd = "CMD_WINDOW_MAIL_SEEMAIL";

            // State 1 gets the read icon and state 0 the unread icon. Any other state keeps the
            // prefab's icon.
            if (mail.getState() == 1)
            {
                windowsMailBox.mailIco.spriteName = "icon_ui_mail_2";
            }
            else if (mail.getState() == 0)
            {
                windowsMailBox.mailIco.spriteName = "icon_ui_mail_1";
            }

            windowsMailBox.mailTitle.text = mail.getSubject();
            windowsMailBox.mailFormWho.text = Translator.trans("windowMail_Type");
            windowsMailBox.mailTime.text = DateKit.toString(mail.getTime(), StringKit.DATE_FORMAT1);
            // The button carries a pair of the value 2 and the mail.
            object[] cmd = new object[2] { 2, mail };
            windowsMailBox.GetComponent<NGUI_buttonBase>().data = cmd;
        }
        parents.GetComponent<UITable>().repositionNow = true;

        logMailNum = logMailNum + getOneTimeMailNum;


        canRefreshLogMail = true;
    }
    
    /// <summary>
    /// Rebuilds the record rows. The new rows are attached to parents, while the activation and
    /// clearing apply to helpContent; the shown callers pass parents for both.
    /// </summary>
    public void LoadContentMsg(Transform helpContent, ArenaFightInfo[] arenaers)
    {
        if (!NGUITools.GetActive(helpContent.gameObject))
        {
            helpContent.gameObject.SetActive(true);
        }
        if (helpContent.GetChildCount() > 0)
        {
            TransformKit.destroyImmediateChilds(helpContent);
        }
        
		for (int i = 0; i < arenaers.Length; i++)
        {
            WindowMailBox windowsMailBox = ResourceManager.instance.creatGameObject("scenes/windows/mail/WindowMailBox").GetComponent<WindowMailBox>();
            windowsMailBox.transform.parent = parents;
            // Rows are named in reverse (with 3 records, index 0 is "00003" and index 2 is
            // "00001"), so the last record sorts to the top.
            windowsMailBox.name = (arenaers.Length - i).ToString("D5");
            windowsMailBox.transform.localPosition = new Vector3(0, 0, -10);
            windowsMailBox.transform.localScale = new Vector3(1, 1, 1);
            windowsMailBox.cmd = "CMD_WINDOW_MAIL_SEEMAIL";

            windowsMailBox.setBox(arenaers[i], i);
        }
        // Resets the scroll position after the rebuild, so the list opens at its start.
        recoveryPlane();
        helpContent.GetComponent<UITable>().repositionNow = true;
    }



    public int getSameMailIndex(ArrayList arrayList, Mail mail)
    {
        Mail mailEX = null;
        int length = arrayList.Count;
        // Searches backwards, so it returns the last stored mail with the same uid, or -1 when
        // there is none.
        for (int i = length - 1; i >= 0; i--)
        {
            mailEX = arrayList[i] as Mail;
            if (mailEX.getUid() == mail.getUid())
            {
                return i;
            }
        }
        return -1;
    }
    
    public void change(object source, int type)
    {
        if (type == 28)
        {
            ClearAll();
        }
        else if (type == 27)
        {
            WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_WRITE;
            WindowWriteMail windows = WindowManager.openWindow("WindowWriteMail") as WindowWriteMail;
            windows.mailTime.text = DateKit.toString(TimeKit.getSecondTime(), StringKit.DATE_FORMAT1);
        }
        else if (type == 31)    //请求单条邮件
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            // The button's data is expected to be the row's WindowMailBox, which holds the record
            // and its index.
            WindowMailBox packetBox = (WindowMailBox)button.data;

            //玩家没读过的情况，加个image
            if (packetBox.areanfightInfo.getState()==0)
            {
                packetBox.areanfightInfo.setReadState();
                packetBox.mailIco.spriteName = "icon_ui_mail_2";
            }
            // Recounts after the local state change, so the unread label drops at once without
            // waiting for the server.
            UpdateNumLabel();

            WindowAthletics_SeeFight Fightreports = WindowManager.openWindow("WindowAthletic_SeeFight") as WindowAthletics_SeeFight;
            Fightreports.athRecord = this;
            Fightreports.setRecord(packetBox.areanfightInfo, packetBox.fixIndex);
            // The row's fixIndex is sent to the server as the index of the record that was read.
            SeeMail(packetBox.fixIndex);
        }
        else if (type == 10017) //关开竞技场
        {
            // Switches back to the first child panel and reinitialises it.
            window.childsObjs[0].SetActive(true);
            window.athleticsChallenge.init();
            gameObject.SetActive(false);
        }
    }

    private void SeeMail(int index)
    {
        ByteBuffer data = new ByteBuffer();
        // Sub-command 5 with a short record index marks one record as read on the server.
        data.writeByte(5);
        data.writeShort(index);
        ActionEvent action = new ActionEvent(this, "type_sendReadMsg");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
    }


    private void ClearAll()
    {
        Tips.show("@windowMail_Clear_1");
        // The local list is cleared first, so the update call below redraws an empty list without
        // waiting for the server's reply.
        Player.self.getManorBases().getArenaInfo().getArenaInfoList().clear();
        ByteBuffer buffer = new ByteBuffer();
        // Sub-command 8 asks the server to clear all arena fight records.
        buffer.writeByte(8);
        ActionEvent action = new ActionEvent(this, "type_cleararenafight");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, buffer, action);

        update();
    }

    public void update()
    {
        TransformKit.destroyImmediateChilds(parents);
        GetRecordMsg();
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "type_getLogMail")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                // Both mail replies arrive compressed and are unpacked into a new buffer before
                // parsing.
                byte[] bytes = ZIPUtil.Decompress(buffer.toArray());
                buffer = new ByteBuffer(bytes);
                SaveLogMail(buffer);   //获得战报信息
                initGetLogMail();  //根据战报邮件信息，初始化战报邮件列表
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (action == "type_read")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                byte[] bytes = ZIPUtil.Decompress(buffer.toArray());
                buffer = new ByteBuffer(bytes);
                // The first byte gives the mail type. Only the two pillage log types open a view,
                // and other types are parsed no further.
                int type = buffer.readUnsignedByte();
                Mail mail = new Mail();
                if (type == Mail.type_log_pillage1 || type == Mail.type_log_pillage2)
                {
                    mail = new PillageLogMail();
                    mail.bytesRead(buffer);
                    PillageLogMail pillageLogMail = mail as PillageLogMail;
                    WindowMail_seefight windows = WindowManager.openWindow("WindowMail_SEEFIGHT") as WindowMail_seefight;
                    windows.athRecord = this;
                    // The position of the matching stored mail, or -1 if it is not in
                    // arrayList_LogMail.
                    short size = (short)getSameMailIndex(arrayList_LogMail, pillageLogMail);
                    windows.size = size;
                    windows.setMail(pillageLogMail);
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    /// <summary>
    /// These overloads satisfy ChangeListener and do nothing here.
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
