/*
 * Lists unions the player can apply to and sends join applications. init registers with the scene,
 * shows the stored apply count and requests the union list on port 1016. initXBOX builds one row
 * per union and gives each row's apply and view buttons a shared data array. change routes button
 * types: 1500 opens the create window and closes this one, 4030 opens the union view with the row
 * data, and 1503 runs local checks before sending an application. The application reply stores the
 * new apply count on the manor and on the label.
 */
using System;

using UnityEngine;


/*
 * 申请联盟界面
 */
public class WindowUnion_Apply : NGUI_windowBase , ActionListener	
{
	/***********组件***************/
	public UITable contentXBOX;
	public UILabel applyNum;
	/// <summary>
	/// 初始化
	/// </summary>
	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
		applyNum.text = Player.self.getManorBases().getUnionApplyTimes().ToString();
		GetAllUnions();
	}
	/// <summary>
	/// 布局排各种点击
	/// </summary>
	/// <param name="source"></param>
	/// <param name="type"></param>
	public override void change(System.Object source, int type)
	{
		base.change(source, type);
		//创建按钮(创建界面)
		if (type == 1500)
		{

			WindowManager.openWindow("WindowUnion_Create");
			WindowManager.closeWindow(this.name, true);
		}
		//查看按钮(查看界面)
		if (type == 4030)
		{
			NGUI_buttonBase button=source as NGUI_buttonBase;
			// Layout set by initXBOX: [0] the Union, [1] the apply button object, [2] the revoke
			// button object.
			object[] data =button.data as object[];
			Union union =    data[0] as Union;
			WindowOtherUnion window =WindowManager.openWindow("WindowOtherUnion") as WindowOtherUnion;
			window.setUnion(union);
			window.setApplyData(data);
		}
		//申请按钮
		if (type == 1503)
		{
			NGUI_buttonBase button=source as NGUI_buttonBase;
			object[] data =button.data as object[];
			Union union =    data[0] as Union;
			GameObject applyobject=data[1] as GameObject;
			GameObject closeobject=data[2] as GameObject;


			// Any open union view window is closed first, so applying from it returns to this
			// list.
			WindowManager.closeWindow("WindowOtherUnion", true);
			//判断是否已经申请
			if (union.getApplyBox().containApply(Player.self.getManorBases().getName(),Player.self.getManorBases().getId()))
			{
				Tips.show("@UnionApply_1");
				return;
			}
			//判断申请的联盟是否已超过人数
			if (union.getApplyBox().getBox().size() >= union.getMemberMaxSize())
			{
				Tips.show("@UnionApply_2");
				return;
			}
			//判断申请者是否加入联盟
			if(Player.self.getManorBases().getUnionId()!=0){
				Tips.show("@UnionApply_3");
				return;
			}
			ApplyJoinUnion(union.getId());
		}


	}

	/// <summary>
	/// 获取公会列表
	/// </summary>
	private void GetAllUnions()
	{
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.GET_UNIONS);
		ActionEvent actionEvent=new ActionEvent(this, "GET_UNIONS");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, buffer, actionEvent);
	}

	/// <summary>
	/// 申请联盟
	/// </summary>
	/// <param name="unionId"></param>
	private void ApplyJoinUnion(long unionId)
	{
		ByteBuffer buffer = new ByteBuffer();
		buffer.writeByte(UnionPortDef.APPLY_UNION);
		// Request body: sub-command byte, then the union id as a long.
		buffer.writeLong(unionId);
		ActionEvent actionEvent=new ActionEvent(this, "APPLY_UNION");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, buffer, actionEvent);
	}
	
	/// <summary>
	/// 信息处理
	/// </summary>
	/// <param name="actionEvent"></param>
	public  void action(ActionEvent actionEvent)
	{
		string res=(string)actionEvent.action;
		if (res == "GET_UNIONS")
		{
			if (actionEvent.isOK())
			{
				//解析数据列表
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				// The reply holds an unsigned short count followed by that many short union
				// records. A count of 0 leaves the existing rows untouched, because initXBOX is
				// not called.
				int size = bb.readUnsignedShort();
				ObjectArray unionList = new ObjectArray();
				for (int i = 0; i < size; i++)
				{
					Union union = new Union();
					union.bytesSimpleRead(bb);
					unionList.add(union);
				}
				if (unionList.size() != 0)
				{
					//初始化联盟列表
					initXBOX(unionList);
				}
			}
			else
			{
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}
		else if (res == "APPLY_UNION")
		{
			if (actionEvent.isOK())
			{
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				// The reply holds a result byte, then the new apply count. The tip key is built
				// from the result, so 0 gives "@UnionApply_0" and the success case also goes
				// through Tips.
				int result = bb.readUnsignedByte();
				int applyNum = bb.readUnsignedShort();
				Tips.show("@UnionApply_" + result);
				Player.self.getManorBases().setUnionApplyTimes(applyNum);
				this.applyNum.text = applyNum.ToString();
			}
			else
			{
				DataAccessException ex=actionEvent.parameter as DataAccessException;	
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}
	}

	/// <summary>
	/// 初始化联盟列表
	/// </summary>
	/// <param name="unionList"></param>
	private void initXBOX(ObjectArray unionList)
	{
		//清空记录
		foreach (Transform t in contentXBOX.transform)
		{
			// The previous rows are removed before the new list is built.
			UnityEngine.Object.Destroy(t.gameObject);
		}
		Union[] array = new Union[unionList.size()];
		unionList.toArray(array);
		for (int i = 0; i < array.Length; i++)
		{
			WindowUnion_ApplyBOX applyBOX = ResourceManager.instance.creatGameObject ("scenes/windows/union/WindowUnion_ApplyBOX").GetComponent<WindowUnion_ApplyBOX> ();
			applyBOX.transform.parent=this.contentXBOX.transform;
			applyBOX.transform.localPosition=new Vector3(0f,0f,-10f);
			applyBOX.transform.localScale=new Vector3(1f,1f,1f);
			applyBOX.window = gameObject;

			//底格
			if (array[i].getRanking() % 2 == 1)
			{
				applyBOX.bg.spriteName = "icon_bg_box_2";
			}
			// Rankings below 10 get a leading zero, so 7 becomes "07" and names compare in rank
			// order up to 99.
			if (array[i].getRanking() < 10)
			{
				applyBOX.name = "0" + array[i].getRanking();
			}
			else
			{
				applyBOX.name = array[i].getRanking().ToString();
			}
			applyBOX.LabelName.text = array[i].getName();
			applyBOX.LabelLevel.text = StringKit.toLevel(array[i].getLevel());
			applyBOX.labelMember.text = array[i].getMemberSize() + "/" + array[i].getMemberMaxSize();
			applyBOX.labelRank.text = array[i].getRanking().ToString();
			object[] data = new object[3];
			data[0] = array[i];
			data[1] = applyBOX.applyButton.gameObject;
			data[2] = applyBOX.revokeButton.gameObject;
			// The apply and view buttons get the data; the revoke button is just carried along in
			// the array.
			applyBOX.applyButton.data = data;
			// The view button gets the same array object, so 4030 and 1503 both read the same
			// Union from index 0.
			applyBOX.unionMessage.data = data;
		}
		// This asks the UITable to lay the new rows out again.
		this.contentXBOX.repositionNow = true;
	}
}
