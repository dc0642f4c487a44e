/*
 * Mail window for composing, replying to and viewing mails. The mode is the static windowType,
 * which must be set before the window opens or before a set...Mail method runs, because
 * changeWindow reads it to choose buttons, labels and whether fields can be edited. Key events
 * arrive through change(). Send and delete build a ByteBuffer request for DataAccessHandler, and
 * the result comes back to action() as an ActionEvent whose action string names the request. init
 * and destroy add and remove the window as a scene listener, so they must stay paired.
 */
using System;
using UnityEngine;

/// <summary>
/// 写邮件窗口.
/// </summary>
public class WindowWriteMail : NGUI_windowBase,ActionListener {

	//窗口类型名(例如:"邮件")
	public UILabel titleTypeName;
	//"收信人"或者"发件人"
	public UILabel sendOrGetName;
	//收/发件人姓名
	public UIInput sendOrGetNameContent;
	//标题
	public UIInput mailTitleContent;
	//时间
	public UILabel mailTime;
	//正文
	public UIInput mailContent;
	//发送邮件按钮
	public NGUI_buttonBase sendMailButton;
	//回复按钮
	public NGUI_buttonBase replyButton;
	//删除按钮
	public NGUI_buttonBase deleteButton;
	public enum mailType
	{
		MAIL_WRITE = 1,
		MAIL_REPLY_WRITE = 2,
		MAIL_SEE = 3,
		MAIL_UNION_WRITE = 4,
	}
	//类型
	public static WindowWriteMail.mailType windowType;
	//普通邮件
	public NormalMail normalMail;
	//系统邮件
	public SystemMail systemMail;
	//掠夺日志邮件
	public PillageLogMail pillageLogMail;
	//竞技场邮件
	public ArenaFightInfo arenaFightMail;
	/// <summary>
	/// This collider is turned off for union mail, so the fixed union recipient text can't be
	/// edited.
	/// </summary>
	public BoxCollider toWirtePeople;

	public WindowMail fawin;

	//邮件的uid
	public long uid;

	//邮件大小（邮件类型）
	public short size;

	/// <summary>
	/// setUnionWriteUnion runs after base.init, so the union recipient text is written once the
	/// window is set up.
	/// </summary>
	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
		setUnionWriteUnion() ;
	}

	public override void destroy()
	{
		base.destroy();
		SceneManager.instance.getScene().removeListener(this);
	}
	/// <summary>
	/// Only MAIL_UNION_WRITE changes anything here. The recipient field is filled with the
	/// translated "Union1_10" text.
	/// </summary>
	private void setUnionWriteUnion()
	{
		if(windowType == WindowWriteMail.mailType.MAIL_UNION_WRITE)
		{
			toWirtePeople.enabled= false ;;
			string csk=Translator.trans("Union1_10");;
			sendOrGetNameContent.text=csk ;
		}
	}
	/// <summary>
	/// 改变时候的回掉函数.
	/// </summary>
	/// <param name="source">Source.</param>
	public override void change (object source, int type)
	{
		// The send checks run in a set order: the daily limit, then the body length, then sending
		// to oneself. Any failed check shows a tip and returns without sending.
		base.change (source, type);
		if(type == (int)KeyType.SEND_MAIL)
		{
			//发送邮件
            if (DateKit.isInSameDay(Player.self.getMailTime(), TimeKit.getSecondTime()))
            {
                // The daily limit is 20. If the last send was on an earlier day, the counter is
                // reset to 0 first, so the limit starts again each day.
                if (Player.self.getSendMailNum() >= 20)
                {
                    Tips.show("@Mail_man1");
                    return;
                }
            }
            else
            {
                Player.self.setSendMailNum(0);
            }
			// Bodies of 200 characters or more are rejected.
			if (this.mailContent.text.Length >= 200) {
				Tips.show ("@Mail_man2");
				return;
			}
            if (this.sendOrGetNameContent.label.text == Player.self.getName())
            {
                Tips.show("@Mail_CanSelf");
                return;
            }

			// For union mail, the translated union text is sent as the recipient name with
			// Mail.type_Union. The name field's text is ignored.
			if (windowType == WindowWriteMail.mailType.MAIL_UNION_WRITE)
			{   
				Log.info("union message!");
				toWirtePeople.enabled= false ;
				string csk=Translator.trans("Union1_10");
				this.SendMail(this.mailTitleContent.label.text,csk,this.mailContent.label.text,Mail.type_Union);
			}
			else
			{
				Log.info("nomal message!");
				this.SendMail(this.mailTitleContent.label.text,this.sendOrGetNameContent.label.text,this.mailContent.label.text,Mail.type_normal);
			}

		}
		else if(type == (int)KeyType.DELETE_MAIL)
		{   //删除邮件
			// A size of -1 is refused and only logged. No request is sent.
			if(size != -1)
			{
				deleteMail(uid,size);
			}
			else
			{
				Log.info("reture -1 ,delete mail error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			}
		}
		else if(type == (int)KeyType.REPLY_MAIL)
		{	
			//回复邮件
			NGUI_windowBase father = WindowManager.getWindow(name).FatherWindow;
			// windowType is set between closing and reopening, so the new window comes up in reply
			// mode. The mail to reply to is the data that setNorMail stored on the reply button.
			WindowManager.closeWindow("WindowWriteMail",true);
			windowType = WindowWriteMail.mailType.MAIL_REPLY_WRITE;
			WindowWriteMail writemail = WindowManager.openWindow("WindowWriteMail",father) as WindowWriteMail;

			NormalMail reNorMail = ((NGUI_buttonBase)source).data as NormalMail;;
			writemail.setNorMail(reNorMail);

		}
		else if(type == (int)KeyType.GRAND_MAIL_ADD_ENERGY)
		{
			// The window handed to the callback is reopened under its father window. If it is a
			// WindowMail, onClickGrand also runs.
			WindowManager.closeWindow<NGUI_windowBase> (name,true, delegate(NGUI_windowBase win) {
				if (win != null && win is WindowMail) {
					WindowManager.openWindow ("WindowMail", win.FatherWindow);
					(win as WindowMail).onClickGrand ();
				} else if (win != null) {
					WindowManager.openWindow (win.name, win.FatherWindow);
				}
			});
		}

	}
	
	/// <summary>
	/// 发送邮件.
	/// </summary>
	/// <param name="Title">邮件标题.</param>
	/// <param name="Name">邮件接受者姓名.</param>
	/// <param name="MailText">邮件正文.</param>
	/// <param name="typeMail"> 邮件类型--普通 联盟--.</param>
	private void SendMail(String Title,String Name,String MailText,int typeMail)
	{
		// The fields are written in this order: a leading byte, the mail type, then the title,
		// recipient and body as UTF strings. Send and delete share request 1017 and differ in the
		// leading byte, which is 4 here and 5 in deleteMail.
		ByteBuffer data = new ByteBuffer();
		data.writeByte(4);
		data.writeByte(typeMail);
		data.writeUTF(Title);
		data.writeUTF(Name);
		data.writeUTF(MailText);
		// The action string must match the check in action(), which is how the reply is routed
		// back to this window.
		ActionEvent e = new ActionEvent(this,"type_sendMail");
		DataAccessHandler.instance.access(TcpManager.connect, 1017,data,e);	
	}

	private void deleteMail(long uid, short size)
	{
		ByteBuffer data = new ByteBuffer();
		data.writeByte(5);
		data.writeLong(uid);
		data.writeShort(size);
		ActionEvent e = new ActionEvent(this,"type_deteleMail");
		DataAccessHandler.instance.access(TcpManager.connect, 1017,data,e);
	}

				/// <summary>
				 /// 实现ActionListener接口
				 /// </summary>
				 /// <param name="actionEvent">Action event.</param>
			public void action(ActionEvent actionEvent)
	{
		// The two action strings come from the ActionEvents made in SendMail and deleteMail.
		string action = (string)actionEvent.action;
		if(action == "type_sendMail"){
			if(actionEvent.isOK())
			{   
				// Counting the send and stamping its time here feeds the daily-limit check in
				// change(). Failed sends are not counted.
				Player.self.setSendMailNum(Player.self.getSendMailNum()+1);
                Player.self.setMailTime(TimeKit.getSecondTime());
                Tips.show("@Mail_SendOk");
				WindowManager.closeWindow(name,true);

				
			}else{

				// On failure, the event parameter is expected to be a DataAccessException. It is
				// logged, then passed to NetErrorManager.
				DataAccessException err = actionEvent.parameter as DataAccessException;
				Log.error("mailmailmailmailmailmailmailmail="+err.Message, err);
				NetErrorManager.Instance.NetErrorPrograss(err);
			}

		}else if(action == "type_deteleMail"){
			if(actionEvent.isOK())
			{   
				// The parent mail list is updated before this window closes. Then the WindowMail
				// returned to is re-initialised and reopened.
				fawin.update();
				Tips.show("@Mail_DelOk");
				WindowManager.closeWindow<WindowMail> (name,true, delegate(WindowMail win) {
					if (win != null) { 
						win.init();  
						WindowManager.openWindow ("WindowMail", win.FatherWindow);
					}
					
				});

			}else{

				DataAccessException err = actionEvent.parameter as DataAccessException;
				Log.error("mailmailmailmailmailmailmailmail="+err.Message, err);
				NetErrorManager.Instance.NetErrorPrograss(err);
			}


		}
	}

	/// <summary>
	/// 改变窗口.
	/// </summary>
	public void changeWindow()
	{
		//邮件类型是写邮件，显示发送邮件按钮，隐藏回复按钮和删除按钮，其它信息为空
		if (windowType == WindowWriteMail.mailType.MAIL_WRITE)
		{
			sendMailButton.gameObject.SetActive(true);
			replyButton.gameObject.SetActive(false);
			deleteButton.gameObject.SetActive(false);

			this.titleTypeName.text = "@windowMail_title_0";
			this.sendOrGetName.text = "@windowMail_GetName";

            // If both mails are set, the arena mail's name and title overwrite the pillage mail's.
            // The time shown is the current time.
            if (pillageLogMail != null)
            {
                this.sendOrGetNameContent.label.text = pillageLogMail.getFightPlayerName();
                this.mailTitleContent.label.text = "re:" + pillageLogMail.getSubject();
                this.mailTime.text = DateKit.toString(TimeKit.getSecondTime(), StringKit.DATE_FORMAT1);
            }
            if (arenaFightMail != null)
            {
                this.sendOrGetNameContent.label.text = arenaFightMail.getFightPlayerName();
                this.mailTitleContent.label.text = "re:" + arenaFightMail.getSubject();
                this.mailTime.text = DateKit.toString(TimeKit.getSecondTime(), StringKit.DATE_FORMAT1);
            }
		}
		else if (windowType == WindowWriteMail.mailType.MAIL_REPLY_WRITE)
		{
			sendMailButton.gameObject.SetActive(true);
			replyButton.gameObject.SetActive(false);
			deleteButton.gameObject.SetActive(false);
			//设置为允许编辑
			this.sendOrGetNameContent.collider.GetComponent<BoxCollider>().enabled = true;
			this.mailTitleContent.collider.GetComponent<BoxCollider>().enabled = true;
			this.mailContent.collider.GetComponent<BoxCollider>().enabled = true;
			
			this.titleTypeName.text = "@windowMail_title_1";
			this.sendOrGetName.text = "@windowMail_GetName";

			this.mailTime.text = DateKit.toString(TimeKit.getSecondTime(),StringKit.DATE_FORMAT1);

			if(normalMail != null)
			{   //普通名邮件
				this.sendOrGetNameContent.label.text = normalMail.getFromPlayerName();
				// "re:" is added only if the subject doesn't already contain it anywhere. For
				// example, "hello" becomes "re:hello". When the subject already contains it, the
				// title field is left as it was.
				if(normalMail.getSubject().IndexOf("re:")<=-1)
				{
					this.mailTitleContent.label.text = "re:"+normalMail.getSubject();
				}

			}
		}
		else if (windowType == WindowWriteMail.mailType.MAIL_SEE)
		{

			sendMailButton.gameObject.SetActive(false);
			replyButton.gameObject.SetActive(true);
			deleteButton.gameObject.SetActive(true);
			//设置为禁编辑
			this.sendOrGetNameContent.collider.GetComponent<BoxCollider>().enabled = false;
			this.mailTitleContent.collider.GetComponent<BoxCollider>().enabled = false;
			this.mailContent.collider.GetComponent<BoxCollider>().enabled = false;

			this.titleTypeName.text = "@windowMail_title_2";
			this.sendOrGetName.text = "@windowMail_sendName";

			// A normal mail takes precedence over a system mail. uid is stored in either case so
			// the delete request can name the mail.
			if(normalMail != null)
			{   //普通名邮件
				this.sendOrGetNameContent.label.text = normalMail.getFromPlayerName();
				this.mailTitleContent.label.text = normalMail.getSubject();
				this.mailContent.label.text = normalMail.getMailText();
				this.mailTime.text = DateKit.toString(normalMail.getTime(),StringKit.DATE_FORMAT1);
				this.uid = normalMail.getUid();
			}
			else if(systemMail != null)
			{	//系统邮件
				this.sendOrGetNameContent.label.text = Translator.trans("windowMail_Type");
				this.mailTitleContent.label.text = systemMail.getSubject();
                string mailText = systemMail.getMailText();
                Log.info("text=" + mailText);
                string replaceStrI = "\n";
                string replaceStrO = "    ";
                // In system mail text, the tokens "%$n%" become line breaks and "%$t%" become four
                // spaces before display.
                mailText = TextKit.replaceAll(mailText, "%$n%", replaceStrI);
                mailText = TextKit.replaceAll(mailText, "%$t%", replaceStrO);
                this.mailContent.label.text = mailText;
				this.mailTime.text = DateKit.toString(systemMail.getTime(),StringKit.DATE_FORMAT1);
				this.uid = systemMail.getUid();
			}
		}
	}

	/// <summary>
	/// 设置回复的信息
	/// </summary>
	/// <param name="normail">The normail.</param>
	public void setNorMail(NormalMail normail)
	{
		// The mail is also stored on the reply button, and the REPLY_MAIL branch of change() reads
		// it from there.
		this.normalMail = normail;
		this.replyButton.data = normail;
		changeWindow ();
	}

	/// <summary>
	/// 设置系统邮件
	/// </summary>
	/// <param name="sysmail">The sysmail.</param>
	public void setSysMail(SystemMail sysmail)
	{
		this.systemMail = sysmail;
		// The reply button holds a SystemMail here. The REPLY_MAIL branch casts its data to
		// NormalMail, which gives null for a SystemMail, so the reply opens without a recipient or
		// title.
		this.replyButton.data = sysmail;
		changeWindow ();
	}
    public void setAreanFightMail(ArenaFightInfo mail)
    {
        arenaFightMail = mail;
        // Like the other setters, this only stores the mail and redraws. The mail is used only
        // when windowType is MAIL_WRITE.
        changeWindow();
    }
    public void setPillageLogMail(PillageLogMail mail)
    {
        pillageLogMail = mail;
        changeWindow();
    }
}
