/*
 * Runs a tabbed mail window with three panes: ordinary mail, battle reports and a list of player
 * event records. Mail and reports are fetched in pages of getOneTimeMailNum over request 1017.
 * Each reply is decompressed in action, merged into its ArrayList by SaveMail or SaveLogMail, and
 * then redrawn as one WindowMailBox row per entry by initGetMail or initGetLogMail. Unity's
 * per-frame Update asks for the next page when a list is scrolled near its end. Tab and button
 * commands arrive in change, while network replies arrive in action, matched by the string tag
 * given to each ActionEvent.
 */
using UnityEngine;
using System.Collections;

public class WindowMail  : NGUI_windowBase
,ActionListener 
{
	public UITable contentGetMail;
	public UITable contentGetLogMail;
	public UIGrid eventTable;

	public GameObject getMailGroup;
	public GameObject grandGroup;
	public GameObject eventGroup;

	public UILabel labelNewMailNum;
	public UILabel labelAllMailNum;
	public UILabel labelNewLogMailNum;
	public UILabel labelAllLogMailNum;

	public UIScrollBar scorBar_Mail;

	public UIScrollBar scorBar_LogMail;

	public  NGUI_TapContentBase taps;

	/// <summary>
	/// Set by initGetMail once a page is drawn, and cleared when the next page is requested or
	/// every mail is shown. While it is false, the scroll check does not request another page.
	/// </summary>
	private bool canRefreshMail;

	private bool canRefreshLogMail;

	/// <summary>
	/// Offset sent with the next GetMail. initGetMail raises it by getOneTimeMailNum per page drawn
	/// (0, 20, 40), even when a page holds fewer mails.
	/// </summary>
	private int mailNum ;

	private int logMailNum;

	private int getOneTimeMailNum = 20 ;

	/// <summary>
	/// Seconds accumulated while a list sits near its end. RefreshMail and RefreshLogMail share
	/// this one timer.
	/// </summary>
	private float ti ;

	/// <summary>
	/// Mail summaries in display order. Row i of contentGetMail and mailBox[i] both show entry i.
	/// </summary>
	private ArrayList arrayList_Mail;

	private ArrayList arrayList_LogMail;

	/// <summary>
	/// Rows built by the last initGetMail, indexed like arrayList_Mail, so the icon of a mail just
	/// read can be changed in place.
	/// </summary>
	private System.Collections.Generic.List<WindowMailBox> mailBox;
	private System.Collections.Generic.List<WindowMailBox> logMailBox;

	public NewStateItem eventItem;

	/// <summary>
	/// Stays 0 until the report list has been requested, so the report tab fetches it only on its
	/// first visit.
	/// </summary>
	private int isGetLogMail;

	/// <summary>
	/// Resets both lists and offsets, registers for scene events, requests the first mail page and
	/// opens the first tab; the report list is left for its own tab. The event tab badge shows the
	/// unread record count, or is hidden when that count is zero or less.
	/// </summary>
	public override void init ()
	{
		Log.info("版本测试1");
		base.init ();
		foreach (Transform cell in contentGetMail.transform)
		{
			Destroy(cell.gameObject);
		}
		
		foreach (Transform cell in contentGetLogMail.transform)
		{
			Destroy(cell.gameObject);
		}
		arrayList_Mail= new ArrayList();
		arrayList_LogMail = new ArrayList();
		mailNum =0;
		logMailNum =0;
		isGetLogMail = 0;
		SceneManager.instance.getScene().addListener(this);
		GetMail();
		
		taps.changeTapPage(taps.tapButtonList[0]);

		int recordSize = Player.self.getManorBases().getNoReadRecord();
		if(recordSize<=0)
		{
			eventItem.gameObject.SetActive(false);
		}
		else
		{
			eventItem.labelNum.text = string.Empty+recordSize;
			eventItem.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the report pane and selects the second tab. The destroy-and-fetch step runs only once,
	/// guarded by isGetLogMail, the same as the type 16 path in change.
	/// </summary>
	public void onClickGrand()
	{
		getMailGroup.SetActive(false);
		grandGroup.SetActive(true);
		eventGroup.SetActive(false);
		taps.changeTapPage(taps.tapButtonList[1]);
		if(isGetLogMail == 0)
		{
			isGetLogMail = 1;
			foreach (Transform cell in contentGetLogMail.transform)
			{
				Destroy(cell.gameObject);
			}
			GetLogMail();
		}
	}
	
	/// <summary>
	/// Rebuilds both lists from offset zero: rows are destroyed, lists emptied and the first page
	/// of each requested. isGetLogMail is set to 1 because the report list is fetched here, so a
	/// later tab visit does not fetch it again.
	/// </summary>
	public override void update ()
	{
		
		base.update ();
		SceneManager.instance.getScene().addListener(this);
		isGetLogMail = 1;
		foreach (Transform cell in contentGetMail.transform)
		{
			Destroy(cell.gameObject);
		}
		arrayList_Mail= new ArrayList();
		mailNum =0;
		GetMail();
		foreach (Transform cell in contentGetLogMail.transform)
		{
			Destroy(cell.gameObject);
		}
		arrayList_LogMail= new ArrayList();
		logMailNum =0;
		GetLogMail();
	}

	/// <summary>
	/// Removes the scene listener that init and update register.
	/// </summary>
	public override void destroy ()
	{
		base.destroy ();
		SceneManager.instance.getScene().removeListener(this);
	}

	/// <summary>
	/// Dispatches on command type from tabs and buttons. Type 27 opens WindowWriteMail in write
	/// mode stamped with the current time. Type 31 is a row click whose button data is the object[]
	/// {flag, mail} built in initGetMail (flag 1) or initGetLogMail (flag 2).
	/// </summary>
	public override void change (System.Object source, int type)
	{
		base.change (source, type);
		//事件记录列表
		if(type == 14)
		{
			showEvent();
			getMailGroup.SetActive(false);
			grandGroup.SetActive(false);
			eventGroup.SetActive(true);
			// Records are marked read only after showEvent has drawn them, which also clears the
			// badge.
			eventIsRead();
		}
		//邮件
		else if(type == 15)
		{
			getMailGroup.SetActive(true);
			grandGroup.SetActive(false);
			eventGroup.SetActive(false);
		}
		//战报
		else if(type == 16)
		{
			getMailGroup.SetActive(false);
			grandGroup.SetActive(true);
			eventGroup.SetActive(false);
			if(isGetLogMail == 0)
			{
				isGetLogMail =1;
				foreach (Transform cell in contentGetLogMail.transform)
				{
					Destroy(cell.gameObject);
				}
				GetLogMail();
			}
		}
		//清除所有
		else if(type == 28)
		{
			ClearAll();
		}
		else if(type == 27)
		{
			WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_WRITE;
			WindowWriteMail write = WindowManager.openWindow("WindowWriteMail",this) as WindowWriteMail;
			write.mailTime.text = DateKit.toString(TimeKit.getSecondTime(),StringKit.DATE_FORMAT1); 
			
		}
		else if(type == 31)
		{
			object[] indata = ((NGUI_buttonBase)source).data as object[];
			int flag = (int)indata[0];		
			Mail mail = indata[1] as Mail;
			//正常邮件
			if(flag == 1)
			{
				// The row index is the mail's position in the list, found by uid. It is sent with
				// the read request and reused to reach the row in mailBox.
				short siz =(short) getSameMailIndex(arrayList_Mail,mail);
				SeeMail(1,siz,mail.getUid());
				//更新列表邮件的状态
				if(mail.getState() == 0)
				{
					// An unread mail lowers the new-mail label by one (3 becomes 2), marks the
					// summary read and switches its row icon. The label must hold an integer,
					// which SaveMail writes into it.
					labelNewMailNum.text =(int.Parse(labelNewMailNum.text)-1).ToString();
					mail.setState(1);
					WindowUI.self.ChangSeeMailType(1);
					mailBox[(int)siz].mailIco.spriteName ="icon_ui_mail_2";
				}
				
			}
			//系统邮件
			else if(flag ==2)
			{
				short siz =(short) getSameMailIndex(arrayList_LogMail,mail);
				SeeMail(2,siz,mail.getUid());
				//更新列表邮件的状态
				if(mail.getState() == 0)
				{
					labelNewLogMailNum.text =(int.Parse(labelNewLogMailNum.text)-1).ToString();
					mail.setState(1);
					WindowUI.self.ChangSeeMailType(1);
					logMailBox[(int)siz].mailIco.spriteName ="icon_ui_mail_2";
				}
			}
		}
	}

	/*拉取邮件请求发送*/
	private void GetMail()
	{
		// Request body: sub-code byte 2, then the current offset mailNum and the page size as
		// shorts. The reply comes back to action tagged type_getMail.
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(2);
		bb.writeShort(mailNum);
		bb.writeShort(getOneTimeMailNum);
		ActionEvent ui =new ActionEvent(this,"type_getMail");
		DataAccessHandler.instance.access(TcpManager.connect,1017,bb,ui);
	}
	/*拉取战报请求发送*/
	private void GetLogMail()
	{
		// Same layout as GetMail, with sub-code 3 and the logMailNum offset. The reply is tagged
		// type_getLogMail.
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(3);
		bb.writeShort(logMailNum);
		bb.writeShort(getOneTimeMailNum);
		ActionEvent ui =new ActionEvent(this,"type_getLogMail");
		DataAccessHandler.instance.access(TcpManager.connect,1017,bb,ui);
	}
	
	//清除
	private void ClearAll()
	{
		// Clears whichever pane is active: mail or reports by a 1017 request, events through
		// clearPlayerEvent. update() is called right after the request is sent and refetches both
		// lists from offset zero.
		if(getMailGroup.activeSelf)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.writeByte(7);
			ActionEvent ui =new ActionEvent(this,"type_clearMail");
			DataAccessHandler.instance.access(TcpManager.connect,1017,bb,ui);
			update ();
		}
		else if(grandGroup.activeSelf)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.writeByte(8);
			ActionEvent ui =new ActionEvent(this,"type_clearLogMail");
			DataAccessHandler.instance.access(TcpManager.connect,1017,bb,ui);
			update ();
		}
		else if(eventGroup.activeSelf)
		{
			clearPlayerEvent();
			update();
		}
	}
	/**查看邮件类型*/
	private void SeeMail(byte type,short size,long uid)
	{
		// Read request: sub-code 12, flag 1 for mail or 2 for reports, the list index and the uid
		// as a long. action opens a viewer for the reply tagged type_read.
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(12);
		bb.writeByte(type);
		bb.writeShort(size);
		bb.writeLong(uid);
		ActionEvent ui =new ActionEvent(this,"type_read");
		DataAccessHandler.instance.access(TcpManager.connect,1017,bb,ui);
	}

	/// <summary>
	/// Handles every reply to this window's requests, branching on the ActionEvent tag. Successful
	/// page and read replies carry a compressed ByteBuffer, which is decompressed and rewrapped
	/// before parsing; failures carry a DataAccessException.
	/// </summary>
	public void action (ActionEvent actionEvent)
	{
		
		string t =(string) actionEvent.action;
		
		if(t =="type_getMail")
		{
			if(actionEvent.isOK())
			{
				ByteBuffer content = actionEvent.parameter as ByteBuffer;
				
				byte[] abc =ZIPUtil.Decompress (content.toArray ());
				
				content = new ByteBuffer (abc);
				SaveMail(content);
				initGetMail();
			}
			else
			{
				// Mail page failures go to NetErrorManager, while the other branches show the
				// exception message as a tip.
				DataAccessException ee = actionEvent.parameter as DataAccessException;

				NetErrorManager.Instance.NetErrorPrograss(ee);
			}
		}
		else if(t == "type_read")
		{
			if(actionEvent.isOK())
			{
				ByteBuffer content = actionEvent.parameter as ByteBuffer;
				
				byte[] abc =ZIPUtil.Decompress (content.toArray ());
				
				content = new ByteBuffer (abc);
				// The first byte selects the mail class and its viewer. Each branch then parses
				// the rest of the buffer with that class's bytesRead.
				int ty = content.readUnsignedByte();
				Mail mail = new Mail() ;
				//正常邮件
				if(ty == Mail.type_normal)
				{
					mail =  new NormalMail();
					mail.bytesRead(content);
					NormalMail normal = mail as NormalMail;
					WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_SEE;
					WindowWriteMail write = WindowManager.openWindow("WindowWriteMail",this) as WindowWriteMail;
					write.fawin = this;
					short size =(short) getSameMailIndex(arrayList_Mail,normal);
					write.size = size;
					write.setNorMail(normal);
				}//系统邮件
				else if(ty == Mail.type_system)
				{
					mail = new SystemMail();
					// For system mail a flag comes before the body. When it is true, the attached
					// award is applied to the player at once and listed in a tip.
					bool ifCanReceive = content.readBoolean();
					mail.bytesRead(content);
					SystemMail system = mail as SystemMail;
					if(ifCanReceive)
					{
						system.getAward().award(Player.self,ResourceKit.INCR_13);
						Tips.show(system.getAward().toString());
					}
					WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_SEE;
					WindowWriteMail write = WindowManager.openWindow("WindowWriteMail",this) as WindowWriteMail;
					write.fawin = this;
					
					short size =(short) getSameMailIndex(arrayList_Mail,system);
					write.size = size;
					write.setSysMail(system);
				}//攻城记录
				else if(ty == Mail.type_log_city1 || ty==Mail.type_log_city2)
				{
					mail = new CityLogMail();
					mail.bytesRead(content);
				}//侦查记录
				else if(ty ==Mail.type_log_detect)
				{
					mail = new DetectLogMail();
					mail.bytesRead(content);
					DetectLogMail dm = mail as DetectLogMail;
					WindowMail_SeeSurvey ws = WindowManager.openWindow("WindowMail_SeeSurvey",this) as WindowMail_SeeSurvey;
					ws.fawin = this;
					short size =(short) getSameMailIndex(arrayList_LogMail,dm);
					ws.size = size;
					ws.setMail(dm);
				}//资源侦察记录
				else if(ty == Mail.type_log_resourceDetect)
				{
					mail = new ResourceDetectLogMail();
					mail.bytesRead(content);
					ResourceDetectLogMail dm =mail as ResourceDetectLogMail;
					WindowMail_ResourceSurvey ws = WindowManager.openWindow("WindowMail_ResourceSurvey",this) as WindowMail_ResourceSurvey;
					ws.fawin = this;
					short size =(short) getSameMailIndex(arrayList_LogMail,dm);
					ws.size = size;
					ws.setMail(dm);
				}//掠夺记录
				else if(ty == Mail.type_log_pillage1 ||ty == Mail.type_log_pillage2)
				{
					mail = new PillageLogMail();
					mail.bytesRead(content);
					PillageLogMail ps =  mail as PillageLogMail;
					WindowMail_seefight ws = WindowManager.openWindow("WindowMail_SEEFIGHT",this) as WindowMail_seefight;
					ws.fawin = this;
					short size =(short) getSameMailIndex(arrayList_LogMail,ps);
					ws.size = size;
					ws.setMail(ps);
				}
			}
			else
			{
				DataAccessException ex  =actionEvent.parameter as DataAccessException;
				Tips.show(ex.Message);
			}
			
		}//拉取战报数据
		else if(t =="type_getLogMail")
		{
			if(actionEvent.isOK())
			{
				ByteBuffer content = actionEvent.parameter as ByteBuffer;
				
				byte[] abc =ZIPUtil.Decompress (content.toArray ());
				
				content = new ByteBuffer (abc);
				SaveLogMail(content);
				initGetLogMail();
			}
			else
			{
				DataAccessException ee = actionEvent.parameter as DataAccessException;			
				Tips.show(ee.Message);
			}
		}
		//邮件清除
		else if(t== "type_clearMail")
		{
			if(actionEvent.isOK())
			{
				// Both clear replies reset the new-mail indicator to 0.
				WindowUI.self.ChangNewMailType(0);
				Tips.show("@windowMail_Clear_1");
			}
			else
			{
				DataAccessException ex  =actionEvent.parameter as DataAccessException;
				Tips.show(ex.Message);
			}

		}
		//战报清除
		else if(t == "type_clearLogMail")
		{
			if(actionEvent.isOK())
			{
				WindowUI.self.ChangNewMailType(0);				
				Tips.show("@windowMail_Clear_2");
			}
			else
			{
				DataAccessException ex  =actionEvent.parameter as DataAccessException;
				Tips.show(ex.Message);
			}

		}
		else if(t == "readEvent")
		{
			if(actionEvent.isOK())
			{
			}
		}
		else if(t == "clearAllRecord")
		{
			if(actionEvent.isOK())
			{
				// Only on success are the cached records and the event rows removed.
				Tips.show("@CLEAR_APPLYS_0");
				Player.self.getManorBases().clearRecordList();

				foreach (Transform cell in eventTable.transform)
				{
					Destroy(cell.gameObject);
				}
			}
			else
			{
				DataAccessException ex  =actionEvent.parameter as DataAccessException;
				Tips.show(ex.Message);
			}

		}
		
	}

	/// <summary>
	/// Counts the rows currently drawn; RefreshMail compares this with the total shown in
	/// labelAllMailNum.
	/// </summary>
	public int getShowMailNum()
	{
		return contentGetMail.transform.GetChildCount();
	}

	public int getShowLogMailNum()
	{
		return contentGetLogMail.transform.GetChildCount();
	}

	/// <summary>
	/// Reads a page header of three unsigned shorts (unread count, total count, entries in this
	/// page), then that many summaries. When the list already has entries, the first summary is
	/// looked up by uid; if found, everything from that index on is dropped before the page is
	/// appended, so a page overlapping held entries replaces them. With 20 held and the page's
	/// first uid at index 15, entries 15 to 19 go and the list ends with 15 plus the page's entry
	/// count.
	/// </summary>
	public void SaveMail(ByteBuffer data)
	{
		//总邮件数量
		int newState = data.readUnsignedShort();
		int allMail =data.readUnsignedShort();
		int num = data.readUnsignedShort();
		labelNewMailNum.text = newState.ToString();
		labelAllMailNum.text = allMail.ToString();
		// An empty page or an empty mailbox changes only the two count labels and leaves the list
		// as it is. Its rows are destroyed, because initGetMail rebuilds one row per list entry.
		if(num == 0 ||allMail == 0)
		{
			foreach (Transform cell in contentGetMail.transform)
			{
				Destroy(cell.gameObject);
			}
			return ;
		}
		Mail mail = null;
		if(arrayList_Mail.Count != 0)
		{
			// Rows are destroyed here because initGetMail redraws the whole list, not only the new
			// page.
			foreach (Transform cell in contentGetMail.transform)
			{
				Destroy(cell.gameObject);
			}
			//重置
			mail = new Mail();
			mail.bytesReadShow(data);
			int index = getSameMailIndex(arrayList_Mail,mail);
			if(index!= -1)
			{
				arrayList_Mail.RemoveRange(index, arrayList_Mail.Count - index);
			}
			arrayList_Mail.Add(mail);
			for(int i=0 ;i <(num-1);i++)
			{
				mail = new Mail();
				mail.bytesReadShow(data);
				arrayList_Mail.Add(mail);
			}
		}
		else
		{
			for(int i=0; i<num;i++)
			{
				mail =new Mail();
				mail.bytesReadShow(data);
				arrayList_Mail.Add(mail);
			}

		}

	}
	/// <summary>
	/// Same page format and merge as SaveMail, applied to the report list and its labels.
	/// </summary>
	public void SaveLogMail(ByteBuffer data)
	{
		//总邮件数量
		int newState = data.readUnsignedShort();
		int allMail =data.readUnsignedShort();
		int num = data.readUnsignedShort();
		labelNewLogMailNum.text = newState.ToString();
		labelAllLogMailNum.text = allMail.ToString();
		if(num == 0 ||allMail == 0)
		{
			foreach (Transform cell in contentGetLogMail.transform)
			{
				Destroy(cell.gameObject);
			}
			return ;
		}
		Mail mail = null;
		if(arrayList_LogMail.Count != 0)
		{
			foreach (Transform cell in contentGetLogMail.transform)
			{
				Destroy(cell.gameObject);
			}
			//重置
			mail = new Mail();
			mail.bytesReadShow(data);
			int index = getSameMailIndex(arrayList_LogMail,mail);
			if(index!= -1)
			{
				arrayList_LogMail.RemoveRange(index, arrayList_LogMail.Count - index);
			}
			arrayList_LogMail.Add(mail);
			for(int i=0 ;i <(num-1);i++)
			{
				mail = new Mail();
				mail.bytesReadShow(data);
				arrayList_LogMail.Add(mail);
			}
		}
		else
		{
			for(int i=0; i<num;i++)
			{
				mail =new Mail();
				mail.bytesReadShow(data);
				arrayList_LogMail.Add(mail);
			}
			
		}
	}

	/// <summary>
	/// Scans from the end and returns the last index whose uid matches, or -1 when none matches or
	/// the list is empty.
	/// </summary>
	public int getSameMailIndex(ArrayList arrayList,Mail mail)
	{
		Mail tmp1;
		int len =arrayList.Count;
		for(int i = (len-1); i >=0;i--)
		{
			tmp1 = arrayList[i] as Mail;
			if(tmp1.getUid() == mail.getUid())
			{
				return i;
			}
		}
		return -1;
	}
	//初始化拉取的邮件列表信息
	public void initGetMail()
	{
		// Builds one row per list entry, so callers destroy the old rows first. Each row gets
		// button data {1, mail} and the command CMD_WINDOW_MAIL_SEEMAIL.
		mailBox = new  System.Collections.Generic.List<WindowMailBox>();

		for(int i=0; i<arrayList_Mail.Count;i++)
		{

			Mail mail = new Mail();
			mail = arrayList_Mail[i] as Mail;
			WindowMailBox windowMailBox = ResourceManager.instance.creatGameObject("scenes/windows/mail/WindowMailBox").GetComponent<WindowMailBox>();
			windowMailBox.transform.parent=contentGetMail.transform;
			windowMailBox.transform.localPosition = new Vector3(0,0, -10);  
			windowMailBox.transform.localScale = new Vector3(1,1,1);  
			windowMailBox.window = gameObject;
			mailBox.Add(windowMailBox);
			// Names are zero-padded to three digits (5 becomes 005, 42 becomes 042), so as strings
			// they compare in index order up to 999.
			if(i<10)
			{
				windowMailBox.gameObject.name = "00"+i;
			}
			else if(i>=10 && i <100)
			{
				windowMailBox.gameObject.name = "0"+i;
			}
			else
			{
				windowMailBox.gameObject.name = (i).ToString();
			}
			// A state other than 0 or 1 leaves the prefab's icon unchanged.
			if(mail.getState()==1)//已读
			{
				windowMailBox.mailIco.spriteName ="icon_ui_mail_2";
			}
			else if(mail.getState()==0)//未读
			{
				windowMailBox.mailIco.spriteName ="icon_ui_mail_1";
			}
			windowMailBox.mailTitle.text = mail.getSubject();
			windowMailBox.mailFormWho.text  = mail.getFromPlayerName();
			windowMailBox.mailTime.text = DateKit.toString(mail.getTime(),StringKit.DATE_FORMAT1);

			object[] indata = {1,mail};
			windowMailBox.GetComponent<NGUI_buttonBase>().data = indata;
			windowMailBox.cmd = "CMD_WINDOW_MAIL_SEEMAIL";


		}
		contentGetMail.repositionNow = true;
		// The offset advances by the full page size whatever the page held, and scrolling may then
		// request again.
		mailNum = mailNum+getOneTimeMailNum;
		canRefreshMail=true;
	}


	public void initGetLogMail()
	{
		// Same as initGetMail but for reports, except the sender column shows a fixed translated
		// label and the button data is {2, mail}.
		logMailBox = new  System.Collections.Generic.List<WindowMailBox>();
		for(int i=0; i<arrayList_LogMail.Count;i++)
		{

			Mail mail = new Mail();
			mail = arrayList_LogMail[i] as Mail;
			WindowMailBox windowMailBox = ResourceManager.instance.creatGameObject("scenes/windows/mail/WindowMailBox").GetComponent<WindowMailBox>() ;
			windowMailBox.transform.parent=contentGetLogMail.transform;
			windowMailBox.transform.localPosition = new Vector3(0,0, -10);  
			windowMailBox.transform.localScale = new Vector3(1,1,1);  
			windowMailBox.window = gameObject;
			logMailBox.Add(windowMailBox);
			if(i<10)
			{
				windowMailBox.gameObject.name = "00"+i;
			}
			else if(i>=10 && i <100)
			{
				windowMailBox.gameObject.name = "0"+i;
			}
			else
			{
				windowMailBox.gameObject.name = (i).ToString();
			}
			windowMailBox.cmd = "CMD_WINDOW_MAIL_SEEMAIL";
			if(mail.getState()==1)//已读
			{
				windowMailBox.mailIco.spriteName ="icon_ui_mail_2";
			}
			else if(mail.getState()==0)//未读
			{
				windowMailBox.mailIco.spriteName ="icon_ui_mail_1";
			}
			windowMailBox.mailTitle.text = mail.getSubject();
			windowMailBox.mailFormWho.text  = Translator.trans("windowMail_Type");
			windowMailBox.mailTime.text = DateKit.toString(mail.getTime(),StringKit.DATE_FORMAT1);
			object[] indata = {2,mail};
			windowMailBox.GetComponent<NGUI_buttonBase>().data = indata;



		}
		contentGetLogMail.repositionNow = true;
		logMailNum = logMailNum+getOneTimeMailNum;
		canRefreshLogMail=true;
	}

	//刷新邮件信息
	public void RefreshMail()
	{
		//已读邮件数量超过包裹中邮件，不请求刷新
		if(getShowMailNum()>=int.Parse(labelAllMailNum.text))
		{
			// Once the drawn rows reach the total, paging stops until a later initGetMail sets the
			// flag again.
			canRefreshMail=false;
			return ;
		}
		// Near the bottom (scroll value above 0.8), time adds up over frames. After more than 0.5
		// s, about 16 frames at 30 fps, the next page is requested and paging pauses until
		// initGetMail redraws.
		if(scorBar_Mail.scrollValue > 0.8f && canRefreshMail)
		{	
			//刷新时间
			ti += Time.deltaTime ;
			if( ti > 0.5f)
			{
				canRefreshMail = false;
				ti =0;	
				GetMail();
			}
		}
		
	}
	//刷新战报
	public void RefreshLogMail()
	{
		//已读邮件数量超过包裹中邮件，不请求刷新
		if(getShowLogMailNum()>=int.Parse(labelAllLogMailNum.text))
		{
			canRefreshLogMail=false;
			return ;
		}
		// Same rule as RefreshMail; both add to the one ti timer.
		if(scorBar_LogMail.scrollValue > 0.8f && canRefreshLogMail)
		{	
			//刷新时间
			ti += Time.deltaTime ;
			if( ti > 0.5f)
			{
				canRefreshLogMail = false;
				ti =0;	
				GetLogMail();
			}
		}
	}

	/// <summary>
	/// Unity calls this every frame, and both lists are checked whichever tab is active.
	/// </summary>
	void Update()
	{
		RefreshMail();

		RefreshLogMail();
	}

	public void eventIsRead()
	{
		// Acts only while unread records exist: it tells the server, zeroes the local count, hides
		// the badge and resets the count in WindowUI.
		if(Player.self.getManorBases().getNoReadRecord()>0)
		{
			sendReadEvent();
			Player.self.getManorBases().clearNoReadRecord();
			eventItem.gameObject.SetActive(false);
			WindowUI.self.ChangeRecordNum(0);
		}
	}

	public void sendReadEvent()
	{
		// Request 1037 with sub-code 1. Its readEvent reply leads to no further action.
		ByteBuffer msg  = new ByteBuffer();
		
		msg.writeByte(1);

		ActionEvent au =new ActionEvent(this,"readEvent");
		
		DataAccessHandler.instance.access(TcpManager.connect,1037,msg,au);

	}
	
	public void clearPlayerEvent()
	{
		// Request 1037 with sub-code 2. Records and rows are removed in action once it succeeds.
		ByteBuffer msg  = new ByteBuffer();
		
		msg.writeByte(2);
		
		ActionEvent au =new ActionEvent(this,"clearAllRecord");
		
		DataAccessHandler.instance.access(TcpManager.connect,1037,msg,au);
		
	}

	public void showEvent()
	{
		// Redraws the event rows from the player's records, walking the array from its last
		// element to its first. Rows get five-digit names from a running counter (7 becomes 00007,
		// 42 becomes 00042, 123 becomes 00123), so as strings they compare in creation order.
		foreach (Transform cell in eventTable.transform)
		{
			Destroy(cell.gameObject);
		}
		PlayerRecord[] records= Player.self.getManorBases().getRecords();
		PlayerRecord record= null;
		
		int size = records.Length - 1;
		int tmp = 0;
		for(int i=size ;  i  >= 0;i--)
		{
			WindowUnion_MsgBOX item = ResourceManager.instance.creatGameObject("scenes/windows/union/WindowUnion_MsgBOX").GetComponent<WindowUnion_MsgBOX>();
			
			item.transform.parent = eventTable.transform;
			item.transform.localPosition = new Vector3(0,0, -10);  
			item.transform.localScale = new Vector3(1,1,1);  
			if(tmp >=100)
			{
				item.gameObject.name = "00"+tmp;
			}
			else if(tmp < 100 && tmp >=10)
			{
				item.gameObject.name = "000"+tmp;
			}
			else 
			{
				item.gameObject.name = "0000"+tmp;
			}
			tmp ++ ;
			// The row prefab is reused from the union message list, so its background and collider
			// are reset for this list.
			item.bg.transform.localPosition = new Vector3(251,-33,1);  
			item.GetComponent<BoxCollider>().size = new Vector3(567,90,0);

			record = records[i];
			// Types 2, 3, 5, 6 and 9 put one parameter into the text, types 4, 7 and 8 put two,
			// and types 1, 10 and 11 none. Any other type keeps the prefab's labels.
			switch(record.getType())
			{
			case 1:
				item.labelName.text = Translator.trans("playerRecrod1");
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
				break;
			case 2:
			{
				string name = record.getOneParameter();
				item.labelName.text = Translator.trans("playerRecrod2",name);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 3:
			{
				string name = record.getOneParameter();
				item.labelName.text = Translator.trans("playerRecrod3",name);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 4:
			{
				string[] names =record.getTwoParameters();
				item.labelName.text = Translator.trans("playerRecrod4",names[0],names[1]);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 5:
			{
				string name = record.getOneParameter();
				item.labelName.text = Translator.trans("playerRecrod5",name);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 6:
			{
				string name = record.getOneParameter();
				item.labelName.text = Translator.trans("playerRecrod6",name);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 7:
			{
				string[] names =record.getTwoParameters();
				item.labelName.text = Translator.trans("playerRecrod7",names[0],names[1]);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 8:
			{
				string[] names =record.getTwoParameters();
				item.labelName.text = Translator.trans("playerRecrod8",names[0],names[1]);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 9:
			{
				string name = record.getOneParameter();
				item.labelName.text = Translator.trans("playerRecrod9",name);
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
			}
			break;
			case 10:
				item.labelName.text = Translator.trans("playerRecrod10");
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
				break;
			case 11:
				item.labelName.text = Translator.trans("playerRecrod11");
				item.labelTime.text = DateKit.getLastTime(record.getTime(),TimeKit.getSecondTime());
				break;
			default:
				break;
			}
			eventTable.repositionNow = true;
		}
	}
}
