/*
 * Lets a union officer act on one member: switch them between vice chairman and plain member, kick
 * them, mail them or march to their position. setMember opens the role panel shows[0] and
 * setMember1 opens the kick panel shows[1]; both request the member's map position. Confirm (4022)
 * checks local rules with Union before sending an add or remove vice chairman request. Successful
 * replies refresh the parent window fawin and close this one. The position reply fills positionx
 * and positiony, which the march action (7006) needs.
 */
using UnityEngine;
/// <summary>
/// 公会成员设置
/// </summary>
public class WindowUnionMemberSetting : NGUI_windowBase,ActionListener
{
	/// <summary>
	/// 副会长选择框
	/// </summary>
	public UICheckbox viceCheckbox;
	/// <summary>
	/// 成员选择框
	/// </summary>
	public UICheckbox memberCheckbox;
	/// <summary>
	/// 是否踢人
	/// </summary>
	public UICheckbox outMember;
	/// <summary>
	/// 名字
	/// </summary>
	public UILabel labelName;
	/// <summary>
	/// 职位
	/// </summary>
	public UILabel labelWork;
	/// <summary>
	/// 文字说明
	/// </summary>
	public UILabel labelDes;
	/// <summary>
	/// 公会看板
	/// </summary>
	public WindowUnion fawin;
	/// <summary>
	/// 公会成员
	/// </summary>
	private Member member;
	/// <summary>
	/// 公会
	/// </summary>
	private Union union;
	/// <summary>
	/// 被踢出的成员
	/// </summary>
	private Member removeMember;

	public UILabel shownameLabel;
	public UILabel showpositionLabel;
	/// <summary>
	/// 踢出和取消踢出的显示
	/// </summary>
	public GameObject[] shows = new GameObject[2];
	public UILabel [] worldPositionLabels = new UILabel[2];

	/// <summary>
	/// A value of -1 means the position reply has not arrived yet; -2 means the server reported no
	/// position.
	/// </summary>
	private int positionx  = -1;
	private int positiony  = -1;
	public override void init ()
	{
		base.init ();
		SceneManager.instance.getScene().addListener(this);
	}

	/// <summary>
	/// 设置不可操作成员
	/// </summary>
	/// <param name="mb">Mb.</param>
	public void setMember(Member mb){
		this.member = mb;
		removeMember= mb;
		union = Player.self.getManorBases().getUnion();
		labelDes.text = Translator.trans ("MemberSetting6", Union.MAX_VICESIZE.ToString ());
		labelName.text = member.getName ();
		shows [0].SetActive (true);
		shows [1].SetActive (false);
		ShowUI();
		// Marks the position as pending before applyPosition, so a march click is ignored until
		// the reply sets real values.
		positionx =-1 ;
		positiony = -1;
		applyPosition (mb.getPid ());
	}
	
	/// <summary>
	/// Body is a leading byte 17 followed by the member's pid as a long; the reply is handled under
	/// the unionmemberposition action.
	/// </summary>
	public void applyPosition(long id){
		WindowLoadingManager.OpenLoading();
		ByteBuffer data = new ByteBuffer ();
		data.writeByte (17);
		data.writeLong(id);
		ActionEvent action = new ActionEvent (this, "unionmemberposition");
		DataAccessHandler.instance.access(TcpManager.connect , 1002 , data , action);
	}

	/// <summary>
	/// Kick-view variant: shows the name and role text and switches to shows[1], in which confirm
	/// only closes the window.
	/// </summary>
	public void setMember1(Member mb){
		this.member = mb;
		removeMember= mb;
		union = Player.self.getManorBases().getUnion();

		shownameLabel.text = member.getName ();
		shows [0].SetActive (false);
		shows [1].SetActive (true);
		ShowUI1();
		applyPosition (mb.getPid ());
	}

	/// <summary>
	/// 显示踢出
	/// </summary>
	void ShowUI1(){
		// Chairman is checked first, so a chairman gets that label even if also listed as vice
		// chairman.
		if (this.union.isChairman (this.member.getPid ())) {
			showpositionLabel.text = Translator.trans ("MemberSetting8");
		} else if (this.union.isViceChairman (this.member.getPid ())) {
			showpositionLabel.text = Translator.trans ("MemberSetting4");
		} else {
			showpositionLabel.text = Translator.trans ("MemberSetting5");
		}
	}
	/// <summary>
	/// 显示UI
	/// </summary>
	void ShowUI(){
		// Without a member or union, the checkboxes keep their previous state.
		if (member == null || union == null) {
			return;
		}
		if (union.isViceChairman (member.getPid ())) {
			viceCheckbox.isChecked = true;
			memberCheckbox.isChecked = false;
			labelWork.text = Translator.trans ("MemberSetting4");

		} else {
			memberCheckbox.isChecked = true;
			viceCheckbox.isChecked = false;
			labelWork.text = Translator.trans ("MemberSetting5");
		}
	}
	/// <summary>
	/// 设置职位
	/// </summary>
	private void CheckBox ()
	{
		// Runs every frame from Update; when both boxes are checked, the vice label wins because
		// it is set last.
		if (memberCheckbox.isChecked) {
			labelWork.text = Translator.trans ("MemberSetting5");
		}
		if (viceCheckbox.isChecked) {
			labelWork.text = Translator.trans ("MemberSetting4");
		}
	}
	private void Update ()
	{
		CheckBox ();
	}

	private void AddVicechairman (long pid,string name)
	{
		ByteBuffer data = new ByteBuffer ();
		data.writeByte(UnionPortDef.ADD_VICECHAIRMAN);
		data.writeLong (pid);
		data.writeUTF (name);
		ActionEvent action = new ActionEvent (this, "ADD_VICECHAIRMAN");
		DataAccessHandler.instance.access (TcpManager.connect , 1016 , data , action);
	}

	private void RemoveVicechairman (long pid,string name)
	{
		ByteBuffer data = new ByteBuffer ();
		data.writeByte(UnionPortDef.REMOVE_VICECHAIRMAN);
		data.writeLong (pid);
		data.writeUTF (name);
		ActionEvent action = new ActionEvent (this, "REMOVE_VICECHAIRMAN");
		DataAccessHandler.instance.access (TcpManager.connect , 1016 , data , action);
	}

	/// <summary>
	/// 界面所有事务
	/// </summary>
	public override void change ( object source , int type )
	{
		base.change (source , type);
		//确定  (职位设置)
		if (type == 4022) {
			if (member == null) {
				return;
			}
			// In the kick view, confirm only closes the window.
			if(NGUITools.GetActive(shows[1])){
				WindowManager.closeWindow("WindowUnionMemberSetting",true);
				return;
			}
			//当该成员为副会长时
			if (union.isViceChairman (member.getPid ())) {
				// For a current vice chairman the removal check runs first; a nonzero code shows
				// its tip and returns, so not even a kick is sent.
				int TempCode = union.checkRemoveViceChairman (member.getPid(), member.getName(), Player.self);

				if ( TempCode != 0) {
					Tips.show("@RemoveVicechairman_" + TempCode);
					return;
				}
				// Keeping the vice box closes the window, but the kick check below still runs in
				// the same call.
				if(viceCheckbox.isChecked){
					WindowManager.closeWindow(this.name , true);
				}

				if(memberCheckbox.isChecked){
					RemoveVicechairman(member.getPid (),member.getName());
				}

				if (outMember.isChecked&&WindowManager.getWindow("WindowUnion")!=null) {//踢出按钮
					WindowUnion union1 = WindowManager.getWindow("WindowUnion") as WindowUnion;
					union1.outMember(member);
					WindowManager.closeWindow("WindowUnionMemberSetting",true);
				}

			} else{
	
				// For anyone else, a kick takes priority and returns, and the role boxes are
				// ignored.
				if (outMember.isChecked&&WindowManager.getWindow("WindowUnion")!=null) {//踢出按钮
					WindowUnion union1 = WindowManager.getWindow("WindowUnion") as WindowUnion;
					union1.outMember(member);
					WindowManager.closeWindow("WindowUnionMemberSetting",true);
					return;
				}

				if(memberCheckbox.isChecked){
					WindowManager.closeWindow(this.name , true);
				}
				
				if(viceCheckbox.isChecked){
					// A nonzero code from the local check becomes a tip key, for example code 3
					// gives "@AddVicechairman_3", and no request is sent.
					int TempCode = union.checkAddViceChairman (member.getPid(), member.getName(), Player.self);
					
					if (TempCode != 0) {
						Tips.show("@AddVicechairman_" + TempCode);
						return;
					}
					AddVicechairman(member.getPid (),member.getName());
				}
			}

			//发送邮件
		} else if (type == 4014) {
			// The mail window type is static, so it is set before the window opens; the member's
			// name then fills the recipient field.
			WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_REPLY_WRITE;
			WindowWriteMail Mail = WindowManager.openWindow ("WindowWriteMail") as WindowWriteMail;
			Mail.sendOrGetNameContent.text = member.getName ();
		}
		//查询坐标
		else if(type == 7006){
      
      // A pending position (-1) does nothing silently; any other negative value, such as -2, shows
      // a tip instead.
      if(positionx == -1 || positiony == -1){
        return;
      }
			if(this.positionx < 0 || this.positiony < 0){
        Tips.show("@windowUnion_marchExc");
        return;
      }
			windowReadyFight marchWindow=WindowManager.openWindow ( "WindowArmy" ) as windowReadyFight;
			// Opens the army window in state 6 aimed at the member's coordinates, then closes this
			// window.
			marchWindow.setState(6);
			marchWindow.targetX=positionx;
			marchWindow.targetY=positiony;
			WindowManager.closeWindow("WindowUnionMemberSetting",true);
		}
		
	}

	public void action (ActionEvent actionEvent) {
		string action = (string)actionEvent.action;
		//增加副会长
		if (action == "ADD_VICECHAIRMAN") {
			if (actionEvent.isOK()) {
				ByteBuffer data = (ByteBuffer)actionEvent.parameter;
				// Reply layout: an unsigned result byte, then a union snapshot. The snapshot is
				// read into the player's union, or into a new one if the player had none.
				int type = data.readUnsignedByte();
				Union union1 =Player.self.getManorBases().getUnion();
				if(union1==null){
					union1 =new Union();
					union1.bytesRead(data);
					Player.self.getManorBases().setUnion(union1,Player.self);
				}else{
					union1.bytesRead(data);
					fawin.setUnion(union1);
				}

				// Only result 0 counts as success and runs Success; any other result shows the tip
				// for that number and leaves the window open.
				if (type != 0) {
					Tips.show ("@AddVicechairman_"+ type);

				} else {//提示修改成功
					Tips.show("@AddVicechairman_0");
					Success();
				}
				
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Debug.Log (e.Message);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}

		}

		//移除副会长
		if (action == "REMOVE_VICECHAIRMAN") {
			if (actionEvent.isOK()) {
				ByteBuffer data = (ByteBuffer)actionEvent.parameter;
				int type = data.readUnsignedByte();
				Union union1 =Player.self.getManorBases().getUnion();
				if(union1==null){
					union1 =new Union();
					union1.bytesRead(data);
					Player.self.getManorBases().setUnion(union1,Player.self);
				}else{
					union1.bytesRead(data);
					fawin.setUnion(union1);
				}
				if (type != 0) {
					Tips.show ("@RemoveVicechairman_"+ type);

				} else {//提示修改成功
					Tips.show("@RemoveVicechairman_0");
					Success();
				}
				
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Debug.Log (e.Message);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}

		}

		//查询成员坐标
		if(action=="unionmemberposition"){
			if ( actionEvent.isOK()) {

				WindowLoadingManager.CloseLoading();
				ByteBuffer b = actionEvent.parameter as ByteBuffer;
				// Reply: a boolean, then x, y and a time value as ints when it is true. The time
				// goes to whichever panel is active, and 0 is shown when the member has no
				// position.
				if(b.readBoolean()){

					positionx =b.readInt();
					positiony =b.readInt();
					int time =b.readInt();

					if(NGUITools.GetActive(shows[0])){
						worldPositionLabels[0].text = DateKit.toString(time);
					}else if(NGUITools.GetActive(shows[1])){
						worldPositionLabels[1].text = DateKit.toString(time);
					}
				
				}else{
					positionx =-2 ;
					positiony = -2;

					if(NGUITools.GetActive(shows[0])){
						worldPositionLabels[0].text = DateKit.toString(0);
					}else if(NGUITools.GetActive(shows[1])){
						worldPositionLabels[1].text = DateKit.toString(0);
					}
				}


			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Debug.Log(e.Message);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}

		}

	}

	/// <summary>
	/// Refreshes the parent's member list and closes this window, so fawin must be set.
	/// </summary>
	void Success ()
	{
		fawin.showCenterAllMember();
		WindowManager.closeWindow (this.name,true);
	}
}
