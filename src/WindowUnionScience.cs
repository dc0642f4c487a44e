/*
 * Hosts the union contribution and science tabs. init requests the union from the server, shows
 * the contribution group and registers six sub-views as listeners of this window; OnDestroy
 * unregisters them. The GET_UNION reply stores the union on the player and refreshes the
 * contribution view. If the player has no union, the reply clears it and offers to leave. Tab
 * clicks (type 14) switch between three groups by the clicked button's object name.
 */
using UnityEngine;
/// <summary>
/// window union science.
/// 公会科技界面
/// </summary>
public class WindowUnionScience : NGUI_windowBase,ActionListener {
	
	/// <summary>
	/// 公会拥有对象
	/// </summary>
	private Union union;

	/// <summary>
	/// 捐献ui1
	/// </summary>
	public ShowUnionContribute unionContribute;
	
	/// <summary>
	/// 捐赠UI
	/// </summary>
	[HideInInspector]
	public ShowUnionContributeUI unionContributeUI;
	
	/// <summary>
	/// 科技升级ui
	/// </summary>
	public ShowUnionScience unionScience;
	
	/// <summary>
	/// 科技升级效果ui
	/// </summary>
	public ShowUnionScienceDes unionScienceDes;
	
	/// <summary>
	///捐赠的查看说明
	/// </summary>
	public ShowUnionUplevelDes unionUpLevleDes;
	
	/// <summary>
	/// 升级的科技ui
	/// </summary>
	public ShowUnionScienceUpleveling unionUpLeveling;
	
	/// <summary>
	/// nguibasepage 管理器
	/// </summary>
	public NGUI_TapContentBase tapContentBase;
	
	/// <summary>
	/// 界面说明查看
	/// </summary>
	public GameObject leftGroup;
	
	/// <summary>
	/// 成员 
	/// </summary>
	public GameObject centerGroup;
	
	/// <summary>
	/// 记录
	/// </summary>
	public GameObject rightGroup;

	/// <summary>
	/// 参考捐赠的说明降级
	/// </summary>
	public GameObject UnionScienceDesGroup;


	/// <summary>
	/// 捐赠说明
	/// </summary>
	public GameObject UnionUpLevelDesGroup;

//	/**================================方法区========================================== **/
	/// <summary>
	/// 初始化数据
	/// </summary>
	public override void init ()
	{
		base.init ();

		// The reply arrives later in action; until then only the left group is visible.
		GetUnion();
		leftGroup.SetActive(true);
		centerGroup.SetActive(false);
		rightGroup.SetActive(false);
		UnionScienceDesGroup.SetActive(false);
		UnionUpLevelDesGroup.SetActive(false);

		SceneManager.instance.getScene().addListener(this);
		
		// 加入观察者列表
		this.addListener (unionContribute);
		this.addListener (unionContributeUI);
		this.addListener (unionScience);
		this.addListener (unionScienceDes);
		this.addListener (unionUpLevleDes);
		this.addListener (unionUpLeveling);
		
		SceneManagerLayer.Instance.setWindowUIOpen (name);
	}

	/// <summary>
	/// 公会拥有对象
	/// </summary>
	public void setUnion(Union un){
		// Stores the union; the next GET_UNION reply overwrites it.
		this.union=un;
	}

	public override void update ()
	{
		// Every update returns to the first tab with only the left group visible and refreshes the
		// contribution view.
		base.update ();
		
		// 默认肯定先有的ui界面，避免取值错误
		leftGroup.SetActive(true);
		centerGroup.SetActive(false);
		rightGroup.SetActive(false);
		UnionScienceDesGroup.SetActive(false);
		UnionUpLevelDesGroup.SetActive(false);
		tapContentBase.changeTapPage(tapContentBase.tapButtonList[0]);
		//更新捐赠系统
		unionContribute.update();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		this.removeListener (unionContribute );
		this.removeListener (unionContributeUI );
		this.removeListener (unionScience );
		this.removeListener (unionScienceDes );
		this.removeListener (unionUpLevleDes );
		this.removeListener (unionUpLeveling );

		QueueTaskManager.removeChangeListener(this);
	}

	/// <summary>
	/// 获取公会信息
	/// </summary>
	void  GetUnion ()
	{
		ByteBuffer data = new ByteBuffer ();
		data .writeByte (UnionPortDef.GET_UNION);

		ActionEvent action = new ActionEvent (this, "GET_UNION");
		DataAccessHandler.instance.access (TcpManager.connect, 1016, data, action);

	}

	/// <summary>
	/// Closes this window, then opens the apply window only if the player's union id is now 0.
	/// </summary>
	void NoUnion () {

		WindowManager.closeWindow(name, true);

		var unionid=Player.self.getManorBases().getUnionId();
		if(unionid==0){
			WindowManager.openWindow("WindowUnion_Apply");
		}
	
	}

	public void action (ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;
		if (action == "GET_UNION") {

			if ( actionEvent.isOK()) {
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// The reply starts with a boolean; when it is true, a union snapshot follows.
				bool isHaveUnion=data.readBoolean();
				if(isHaveUnion){
					Union union1 = new Union ();
					union1.bytesRead (data);
					Player.self.getManorBases().setUnion(union1,Player.self);

					this.union=union1;
					unionContribute.update();
				}else{
					Player.self.getManorBases().setUnion(null,Player.self);
					// The alert's yes callback runs NoUnion.
					Alert.show("@alert", "@The union disbanded",new Alert.YesFun(NoUnion));
				}
			
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Debug.Log (e.Message);
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}

	}
	public override void change ( object source , int type ) {
		base.change (source , type);
		if (type == 14) {
			// Tab buttons are told apart by GameObject name: buildButton4 shows contribution,
			// buildButton5 science and buildButton6 upgrading.
			if (((ButtonBase)source).gameObject.name == "buildButton4") {
				leftGroup.SetActive(true);
				centerGroup.SetActive(false);
				rightGroup.SetActive(false);
				UnionScienceDesGroup.SetActive(false);
				UnionUpLevelDesGroup.SetActive(false);

				//更新捐赠
				unionContribute.update ();

			}else if(((ButtonBase)source).gameObject.name == "buildButton5") {
				//判断是否已经打开
				if (NGUITools.GetActive(centerGroup)) {
					// Clicking the science tab again while it is open stops here, so
					// unionScience.setUnion is not rerun.
					return;
				}
				leftGroup.SetActive(false);
				centerGroup.SetActive(true);
				rightGroup.SetActive(false);
				UnionScienceDesGroup.SetActive(false);
				UnionUpLevelDesGroup.SetActive(false);
				//设置公会科技
				unionScience.setUnion ();
				// The description and upgrading views both receive this window as fawin when their
				// tab opens.
				unionScienceDes.fawin =this;
			} else if(((ButtonBase)source).gameObject.name == "buildButton6") {
				leftGroup.SetActive(false);
				centerGroup.SetActive(false);
				rightGroup.SetActive(true);
				UnionScienceDesGroup.SetActive(false);
				UnionUpLevelDesGroup.SetActive(false);
				unionUpLeveling.setUnion ();
				unionUpLeveling.fawin =this;
			}
		}else if(type == 1505){//打开帮助窗口
			// Opens WindowUnionHelp on top of this window.
			WindowManager.openWindow("WindowUnionHelp");
		}
		
	}
}
