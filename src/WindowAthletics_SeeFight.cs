/*
 * Shows one arena fight record. setRecord stores the record and its list index, then fills the
 * fight summary, up to three loot slots and both sides' troop losses. Button events reach change
 * as type codes. Delete sends the index to the server and removes that index from the local arena
 * list once the reply succeeds. Replay fetches the fight data and loads the battle scene, and
 * share posts a text line built from the result. size is the shared index, and -1 blocks deletion.
 */
using System;

using UnityEngine;

public class WindowAthletics_SeeFight : NGUI_windowBase ,ActionListener
{

	public UILabel[]       label_ZhanDouXinXi;

	public UILabel[]       label_ZhanLiPin;
	public UISprite[]      ico_ZhanLiPin;

	public UILabel[]       label_ZiYuan_name;
	public UILabel[]       label_ZiYuan_num;
	public UISprite[]      ico_ZiYuanXinXi;

	//军队
	public UILabel[]       label_JunDui_JG;
	public UILabel[]       label_JunDui_FS;
	public UILabel         Label_NoZhanLiPin;

	public GameObject[]    objs       = new GameObject[2];

	public ArenaFightInfo pillageLogMail;

	public WindowMail fawin;

	public AthleticsRecords athRecord;

	public long uid;

	public int size = 0;

	private Prop[] props = null;

	private int targerX;

	private int targerY;

	private ByteBuffer _data;

	public override void init()
	{
		base.init();
		
		// Registers this window as a listener of the current scene.
		SceneManager.instance.getScene().addListener(this);
	}

	public void setRecord( ArenaFightInfo mail , int index)
	{


		if(athRecord != null){
			// When athRecord is set, the second object takes the first one's position and the
			// first is hidden.
			objs[1].transform.localPosition = objs[0].transform.localPosition;
			objs[0].SetActive(false);
		}
		pillageLogMail = mail;
	    uid = pillageLogMail.getFightLogId();

		// index is kept in size, which the delete request sends and the delete reply uses to
		// remove the local entry.
		size = index;
		ShowUI();
	}
	public override void change( object source , int type )
	{
		base.change(source, type);
		if(type == 30)
		{
			// size of -1 has no list entry to delete, so only a debug line is written.
			if(size != -1 ){
				DelMail(size);//对象编号-1为新邮件
			}else{
				Log.debug("reture -1 ,delete mail error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			}
		}
		else if (type == 36)
		{
			//回放战斗
			replayBattle(pillageLogMail.getFightLogId());
		}
		else if (type == 37)
		{
			//攻击成员
			attackCastle();
		}
		else if (type == 38)
		{
			//私人信息
			WindowManager.closeWindow("WindowWriteMail" , true);
			// Any open write-mail window is closed first, so the new one opens in write mode with
			// this record attached; then this window closes.
			WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_WRITE;
			WindowWriteMail win = WindowManager.openWindow("WindowWriteMail") as WindowWriteMail;
			win.setAreanFightMail(pillageLogMail);
			WindowManager.closeWindow(this.name , true);
		}
		else if (type == 40)
		{
			//共享录
			string fightLogCopy = FightIDShareText();
			// Sends the share text together with the fight id, then closes this window and the
			// arena window.
			MessagePort.sendWorldFightLogMessage(fightLogCopy, pillageLogMail.getFightLogId());
			WindowManager.closeWindow("WindowAthletics_SeeFight" , true);
			WindowManager.closeWindow("WindowAthletics", true);
		}
	}
	//重播战斗 
	// fightId 战斗id
	private void replayBattle(long  fightId){
		ByteBuffer msg = new ByteBuffer();
		// Request 1023 carries sub-type 1 and then the fight id; the reply starts the battle only
		// when its first flag is true.
		msg.writeByte(1);
		msg.writeLong(fightId);
		ActionEvent replayEvent = new ActionEvent( this , "replayBattle" );
		DataAccessHandler.instance.access(TcpManager.connect ,  1023 , msg , replayEvent );
	}
	//攻击成员
	private void attackCastle(){
		WindowManager.closeWindow(this.name , true);
	}

	/// <summary>
	/// Dels the mail.
	/// </summary>
	private void DelMail(int size)//删除邮件 
	{
		ByteBuffer msg = new ByteBuffer();
		// The server deletes by index, so the local list must still be in the same order for
		// removeAt(size) in the reply to remove the same record.
		msg.writeByte(7);
		msg.writeShort(size);//写入战斗日志下标
		ActionEvent deleteEvent = new ActionEvent(this , "type_deteleLogMail" );
		DataAccessHandler.instance.access(TcpManager.connect ,  1041 , msg , deleteEvent );
	}
	//响应的接口 
	public void action(ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;

		if(action == "type_deteleLogMail") //删除战斗日志接口调用
		{
			if(actionEvent.isOK()){
				// The local entry is removed only after the server confirms; the records list is
				// then refreshed if it opened this window.
				Player.self.getManorBases().getArenaInfo().getArenaInfoList().removeAt(size);
				if(athRecord != null){
					athRecord.update();
				}
				WindowManager.closeWindow(this.name , true);
				Tips.show("@Mail_DelOk");
			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("type_deteleLogMail=" + ex.Message + "" , ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}else if(action == "replayBattle")
		{
			if(actionEvent.isOK()){
				//回放战斗
				ByteBuffer msg = actionEvent.parameter as ByteBuffer;
				if(msg.readBoolean())
				{
					_data = msg;
					SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
				}else{
					Tips.show("@invaild fight id");
				}
			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("replayBattle=" + ex.Message + "" , ex);
				// err2 and err3 get a modal alert, and any other error message shows as a passing
				// tip.
				if(ex.Message.Equals(DataAccessHandler.err2) || ex.Message.Equals(DataAccessHandler.err3)){
					Alert.show("@error" , ex.Message);
				}else{
					Tips.show(ex.Message);
				}
			}
		}
	}

	/// <summary>
	/// Shows the UI.显示界面信息
	/// </summary>
	private void ShowUI() 
	{

		ShowZhanDouXinXi();
		ZhanLiPin();
		JunDuiSunShi();
	}

	private string FightIDShareText()
	{ 
		string shareText = string.Empty;

		// Result 1 and result 0 pick the two ending texts; any other result leaves the share text
		// empty.
		if (pillageLogMail.getResult() == 1)
		{
			shareText = Translator.trans("Challenge_ZD1_2", Player.self.getName(), pillageLogMail.getFightPlayerName())
				+ " " + Translator.trans("Mail_ZD3_1");
		}
		else if (pillageLogMail.getResult() == 0)
		{
			shareText = Translator.trans("Challenge_ZD1_2", Player.self.getName(), pillageLogMail.getFightPlayerName())
				+ " " + Translator.trans("Mail_ZD4_1");
		}
		
		return shareText;	
	}

	/// <summary>
	/// Shows the zhan dou xin xi.显示战斗信息
	/// </summary>
	private void ShowZhanDouXinXi()
	{
		//军团名为空和不为空两种情况
		if (pillageLogMail.getUnionName() != null && pillageLogMail.getUnionName().Equals(string.Empty) == false)
		{
			label_ZhanDouXinXi[0].text = Translator.trans("Challenge_ZD1",pillageLogMail.getFightPlayerName(),pillageLogMail.getUnionName());
		}
		else
		{
			label_ZhanDouXinXi[0].text = Translator.trans("Challenge_ZD2",pillageLogMail.getFightPlayerName());
		}
		//时间
		label_ZhanDouXinXi[2].text = DateKit.toString(pillageLogMail.getTime(),StringKit.DATE_FORMAT1);
		//显示胜利或者失败
		if(pillageLogMail.getResult() == 1)
		{
			label_ZhanDouXinXi[3].text = Translator.trans("Mail_ZD3");
		}
		else if (pillageLogMail.getResult() == 0)
		{
			label_ZhanDouXinXi[3].text = Translator.trans("Mail_ZD4");
		}
	}

	/// <summary>
	/// Zhans the li pin.显示战利信息
	/// </summary>
	private void ZhanLiPin()
	{
		//清除战利品的显示数据
		if (Label_NoZhanLiPin.gameObject.activeSelf == true)
		{
			Label_NoZhanLiPin.gameObject.SetActive(false);
		}
		// The no-loot label and all three loot slots are hidden first, so a reused window shows
		// nothing left over from an earlier record.
		for(int i = 0 ; i<3 ;i++)
		{
		  if (label_ZhanLiPin[i].gameObject.activeSelf == true)
		  {
				label_ZhanLiPin[i].gameObject.SetActive(false);

			}
			if(ico_ZhanLiPin[i].gameObject.activeSelf == true)
			{
				ico_ZhanLiPin[i].gameObject.SetActive(false);
			}
		}
		// props is cleared when there is no award, so a record without an award shows no loot.
		props = null;
		if (pillageLogMail.getAward()!= null)
		{
			props = pillageLogMail.getAward().getProps();
		}

		if(props == null)//没有战利品
		{
			if (Label_NoZhanLiPin.gameObject.activeSelf == false)
			{
				Label_NoZhanLiPin.gameObject.SetActive(true);
			}
			for(int i = 0 ; i<3 ;i++)
			{
				label_ZhanLiPin[i].gameObject.SetActive(false);
				ico_ZhanLiPin[i].gameObject.SetActive(false);
			}
			return;
		}
		if (Label_NoZhanLiPin.gameObject.activeSelf == true)
		{
			Label_NoZhanLiPin.gameObject.SetActive(false);
		}
		// At most three props are shown, and a null prop leaves its slot hidden; props [a, null,
		// b, c] shows slots 0 and 2 and ignores c.
		for(int i = 0  ;  i < props.Length ; i++)
		{
			if (i >= 3)
			{
				return;
			}
			if(props[i] == null)
				continue;
			label_ZhanLiPin[i].gameObject.SetActive(true);
			ico_ZhanLiPin[i].gameObject.SetActive(true);
			label_ZhanLiPin[i].text = props[i].getNums().ToString();
			ico_ZhanLiPin[i].spriteName = props[i].getStyle();
		}
	}



	/// <summary>
	/// Junds the dui sun shi.显示军队损失
	/// </summary>
	private void JunDuiSunShi()
	{
		Player player = Player.self;

		if (pillageLogMail.getUnionName() != null && pillageLogMail.getUnionName().Length !=0) 
		{
			// The union name is added in brackets only when it is non-empty. Row 0 of each column
			// is the side's name, and rows 1 to n are its troops.
			label_JunDui_JG[0].text = pillageLogMail.getFightPlayerName() + " (" + pillageLogMail.getUnionName()+")";
		}else{
			label_JunDui_JG[0].text = pillageLogMail.getFightPlayerName(); 
		}
		label_JunDui_FS[0].text = player.getName();
		int size = pillageLogMail.getSoldierNames1().Length;
		// Troop i-1 goes to label i, so each label array needs one more entry than there are
		// troops. The name, wounded count and quality arrays are read at the same index, and
		// quality minus one picks the colour, so quality 3 gives colour index 2.
		for(int i = 1 ; i <= size ;i++){
			if(pillageLogMail.getSoldierNames1()[i-1] != null)
			{
				label_JunDui_JG[i].text = ColorKit.setLabelColor(pillageLogMail.getSoldierNames1()[i-1]+" "+pillageLogMail.getWoundedNums1()[i-1],pillageLogMail.getQuality1()[i-1]-1);
			}

		}
		size = pillageLogMail.getSoldierNames2().Length;
		for(int i = 1 ; i <= size ;i++)
		{
			if(pillageLogMail.getSoldierNames2()[i-1] != null)
			{
				label_JunDui_FS[i].text = ColorKit.setLabelColor(pillageLogMail.getSoldierNames2()[i-1]+" "+pillageLogMail.getWoundedNums2()[i-1],pillageLogMail.getQuality2()[i-1]-1);
			}

		}
	}


	//跳转到战斗
	private void goSceneBattleHandler()
	{
		// Runs after the battle scene has loaded. It marks the fight as reported and passes the
		// stored replay reply, with its flag already read, to the scene before starting the fight.
		SceneBattle scene = SceneManager.instance.getScene() as SceneBattle;
		FightScene.isReported = true;
		scene.setData(_data);
		scene.fightScene.startFight();
	}

	private void DelOK()
	{
		WindowManager.closeWindow(this.name , true);
	}
}
