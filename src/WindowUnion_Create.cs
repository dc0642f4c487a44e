/*
 * Lets a player found a union. init requests the creation cost, and the reply stores it in
 * Union.CREATECOSTMONEY and shows it. Button type 1502 calls CreatUnions with the typed name,
 * which rejects players already in a union, validates the name locally and then sends it on port
 * 1016. On success, the returned union is registered on the manor and confirming the alert closes
 * the window.
 */
using System;

using UnityEngine;


/*
 * 创建联盟界面
 */
public class WindowUnion_Create : NGUI_windowBase, ActionListener	
{
	/************组件**************/
	public UIInput inputUnionName;
	public UILabel needLabel;
	/// <summary>
	/// A single TextValidity is shared through this static field by every instance and passed to
	/// Union.checkCreate.
	/// </summary>
	private static TextValidity textValidity=new TextValidity();
	/// <summary>
	/// 初始化
	/// </summary>
	public override void init()
	{
		base.init();
		getCreateNeedMoney();
		SceneManager.instance.getScene().addListener(this);
	}

	/// <summary>
	/// 布局拍点击
	/// </summary>
	/// <param name="source"></param>
	/// <param name="type"></param>
	public override void change(System.Object source,int type)
	{
		base.change (source, type);
		//创建按钮
		if (type == 1502) {
			CreatUnions (this.inputUnionName.label.text);		
		} 	
	}

	/// <summary>
	/// 创建s联盟
	/// </summary>
	/// <param name="unionName">Union name.</param>
	private void  CreatUnions(string unionName){
		long oldUnionId= Player.self.getManorBases().getUnionId();
		// A nonzero union id means the player is already in a union, so no request is sent.
		if(oldUnionId!=0){
			Alert.show("@Union Create error","@Union Create ERROR NO MORE");
			return;
		}
		// checkCreate returns 0 when creation may proceed; any other code becomes the alert key
		// suffix, so 2 gives "@Union Create error2".
		int result=Union.checkCreate(unionName,Player.self, textValidity);
		
		if(result!=0){
			Alert.show("@Union Create error","@Union Create error"+result);
			return;
		}
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.CREATE);
		// Request body: sub-command byte, then the name as a UTF string.
		buffer.writeUTF(unionName);
		ActionEvent actionEvent=new ActionEvent(this, "CREATE_UNION");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, buffer, actionEvent);
	}

	/// <summary>
	/// 数据处理
	/// </summary>
	/// <param name="actionEvent"></param>
	public  void action(ActionEvent actionEvent)
	{

		string res=(string)actionEvent.action;
		if(res=="CREATE_UNION"){
			if(actionEvent.isOK()){
				ByteBuffer bb=actionEvent.parameter as ByteBuffer;
				Union union=new Union();
				union.bytesRead(bb);
				// The reply is a full union record, which becomes the player's union before the
				// success alert is shown.
				Player.self.getManorBases().setUnion(union, Player.self);
				Alert.show("@alert", "@Union Create success",CreateOK);
			}
			else{
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				Debug.Log(ex.Message);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}
		// The action name picks which reply is handled; the two branches are independent checks.
		if(res=="getCreateNeed"){
			if(actionEvent.isOK()){
				ByteBuffer bb=actionEvent.parameter as ByteBuffer;
				// The cost is stored in a static field, so it is shared; the label shows it with
				// thousands separators.
				Union.CREATECOSTMONEY=bb.readInt();
				needLabel.text = Translator.trans("Union_C5",StringKit.intToThousand(Union.CREATECOSTMONEY));
			}
			else{
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				Debug.Log(ex.Message);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}	
		}
	}

	/// <summary>
	/// 创建成功,关闭窗口
	/// </summary>
	private void CreateOK()
	{
		WindowManager.closeWindow(name, true);
	}
	
	/// <summary>
	/// 取得创建联盟需要的金币
	/// </summary>
	private void getCreateNeedMoney()
	{
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.GET_CREATENEED);
		ActionEvent actionEvent=new ActionEvent(this, "getCreateNeed");
		DataAccessHandler.instance.access(TcpManager.connect, 1016,buffer, actionEvent);
	}

}
