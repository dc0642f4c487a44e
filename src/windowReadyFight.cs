/*
 * Army setup window that sends the chosen army to the server for one of several modes held in
 * _windowState. setState stores the mode and caches the ArmyGroup, and it must run before any
 * event handler that uses _armyGroup. change reacts to UI events: tab switching, slot dragging,
 * soldier counts, auto-arrangement, defend-army save or cancel, and the action button, which
 * dispatches by mode. Requests go out through DataAccessHandler with an ActionEvent naming a
 * command, and the replies come back to action, which reads the ByteBuffer and updates Player. A
 * successful mission attack keeps the reply and loads SceneBattle, whose callback records stars on
 * a win and refetches the army, which starts the fight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class windowReadyFight : NGUI_windowBase, ActionListener 
{
	/// <summary>
	/// Null until a setState overload runs; init does not assign it.
	/// </summary>
	private ArmyGroup _armyGroup;
	public GameObject armyGroup;
	public GameObject angelGroup;
	public GameObject taskGroup;
	public GameObject cureGroup;
	
	public GameObject maxGuideTarget;
	public GameObject attackGuideTarget;
	

	
	public GameObject[] angleGuides = new GameObject[3];

	public NGUI_TapContentBase tapContent;
	
	private Soldier _soldier;
	private int _soldierIndex;
	

	public GameObject[] leftSoldierIcons;
	private windowReadyFight_ChangeNum sliderWindow;

	/// <summary>
	/// Mode values handled here: 1 mission attack, 2 defend-army editing, 3 and 4 base attack (only
	/// 3 checks ginger and queue), 5 coordinate attack, 7 boss, 8 union boss; 6 appears only in the
	/// soldier-count and auto-arrange lists.
	/// </summary>
	private int _windowState;
	//新加
	public int targetX = 0;
	/// <summary>
	/// targetX and targetY are the coordinates used by mode 5 and by event 3050.
	/// </summary>
	public int targetY = 0;

	
	//编辑状态切换
	public GameObject armingButton;
	public UILabel armingLabel;
	
	
	//防止暴击
	private bool isAttack = false;

	/// <summary>
	/// activesid and bosType are set by the three-argument setState and used only by mode 7.
	/// </summary>
	private int activesid;
	private int bosType; 
	
	/// <summary>
	/// Set by the two-argument setState and passed unchanged to attackUnionBoss in mode 8.
	/// </summary>
	private object data;


	/// <summary>
	/// isAttack becomes true once a fightStart reply arrives, and attackMission then does nothing
	/// until it is set false through this property.
	/// </summary>
	public bool IsAttack
	{
		get { return isAttack ;}
		set { isAttack = value ;}
	}

	/// <summary>
	/// Reply buffer from fightStart, already past its leading boolean, held until
	/// goSceneBattleHandler passes it to the battle scene.
	/// </summary>
	private ByteBuffer _data;
		
	/// <summary>
	/// Captured when the attack reply arrives, so the win record refers to the mission that was
	/// fought.
	/// </summary>
	private Mission _mission;

	/// <summary>
	/// All three overloads cache the ArmyGroup, push the mode to it and to EffectDestory, and
	/// differ only in the extra data they store.
	/// </summary>
	public void setState( int state ) {

		_windowState = state;
		_armyGroup = armyGroup.GetComponent<ArmyGroup>();
		_armyGroup.setState( _windowState );

		EffectDestory.setState(state);

	}
	
	public void setState( int state, object data ) {
		_windowState = state;
		_armyGroup = armyGroup.GetComponent<ArmyGroup>();
		_armyGroup.setState( _windowState );
		this.data = data;

		EffectDestory.setState(state);

	}
	
	public void setState( int state, int sid, int bossType ) {
		_windowState = state;
		_armyGroup = armyGroup.GetComponent<ArmyGroup>();
		_armyGroup.setState( _windowState );
		activesid = sid;
		this.bosType = bossType;

		EffectDestory.setState(state);

	}
	
	protected override void begin() {
		base.begin();
	}


	
	/// <summary>
	/// Opens on the army tab only and sets the arming button according to whether a defend army
	/// exists: none gives the arming command, otherwise the disarming one.
	/// </summary>
	public override void init() {
		base.init();
		
		SceneManager.instance.getScene().addListener( this );
		armyGroup.SetActive( true );
		angelGroup.SetActive( false );
		taskGroup.SetActive( false );
		cureGroup.SetActive(false);
		
		
		//编辑状态切换
		if(Player.self.getManorBases().getDefendArmy().isNull())
		{
			armingButton.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_ARMY_ARMING";
			armingLabel.text = "@WindowArmy Label arming";
		}
		else
		{
			armingButton.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_ARMY_DISARMING";
			armingLabel.text = "@windowArmy_Disaming";
		}
		
	}
	private IEnumerator OpenLoad(float wtime)
	{
		yield return new WaitForSeconds( wtime );
		WindowManager.openWindow("WindowLoading");
	}
	
	/// <summary>
	/// Requests soldier, wounded and defend-army data; the reply is handled in the getArmy branch
	/// of action.
	/// </summary>
	private void getArmy() {
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer data = new ByteBuffer();
		data.writeByte( SceneMissionPortDef.ARMY_INFO_GET );
		
		ActionEvent actionEvent = new ActionEvent(this, "getArmy");
		
		DataAccessHandler.instance.access( TcpManager.connect, 1006, data, actionEvent );
	}

	/// <summary>
	/// The temp object travels with the event, and a non-null temp makes the reply start the battle
	/// instead of refreshing the army group.
	/// </summary>
	private void getArmy(object temp) {
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer data = new ByteBuffer();
		data.writeByte( SceneMissionPortDef.ARMY_INFO_GET );
		
		ActionEvent actionEvent = new ActionEvent(this, "getArmy");
		actionEvent.setTemp(temp);
		DataAccessHandler.instance.access( TcpManager.connect, 1006, data, actionEvent );
	}
	
	private void setArmy( Army army ) {

	}
	
	/// <summary>
	/// Request layout: command byte, mission id as a short, then the army's serialized slots; the
	/// reply arrives as fightStart.
	/// </summary>
	private void attackMission( int id ) {	
		if(isAttack) return;
		
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer data = new ByteBuffer();
		data.writeByte( SceneMissionPortDef.MISSION_ATTACK );
		data.writeShort( id );
		
		_armyGroup.getArmy().bytesWrite( data );
		
		ActionEvent actionEvent = new ActionEvent(this, "fightStart");
		
		DataAccessHandler.instance.access( TcpManager.connect, 1004, data, actionEvent );
	}

	//攻击城池boss
	private void AttackBoss( Army army )
	{
		WindowLoadingManager.OpenLoading();
	
		ByteBuffer data = new ByteBuffer();
		data.writeByte( SceneMissionPortDef.ATTACK_BOSS );
			
		army.bytesWrite( data );
			
		ActionEvent actionEvent = new ActionEvent(this, "attackBoss");
			
		DataAccessHandler.instance.access( TcpManager.connect, 1004, data, actionEvent );
	}
	
	/// <summary>
	/// Sends the byte 5 followed by the army's own serialization, with the reply arriving as
	/// setDefendArmy.
	/// </summary>
	private void setDefendArmy( Army army ) {
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer data = new ByteBuffer();
		data.writeByte( 5 );
		
		army.bytesWriteSelf( data );
		
		ActionEvent actionEvent = new ActionEvent(this, "setDefendArmy");
		
		DataAccessHandler.instance.access( TcpManager.connect, 1006, data, actionEvent );
	}
	
	//编辑状态切换
	private void CancleArmy()
	{
		// Sends the byte 6 alone, with no army data; the reply arrives as cancleDefendArmy.
		WindowLoadingManager.OpenLoading();
		
		ByteBuffer data = new ByteBuffer();
		data.writeByte( 6 );
		
		ActionEvent actionEvent = new ActionEvent(this, "cancleDefendArmy");
		
		DataAccessHandler.instance.access( TcpManager.connect, 1006, data, actionEvent );
	}
	
	
	#region override
	public override void change( object source, int type ) {
		base.change( source, type );
		

		// Tab switch by button name; each branch acts only when its group is not already active,
		// so clicking the current tab again does not rerun its update or init.
		if( type == 14 ) {							//点击menu按钮, 切换tag
			
			if( ( source as ButtonBase).gameObject.name == "amyButton") {
				if( !armyGroup.activeSelf ) {
					armyGroup.SetActive( true );
					angelGroup.SetActive( false );
					taskGroup.SetActive( false );
					cureGroup.SetActive( false );
					// Re-sending the mode refreshes the army group's display when the army tab
					// comes back.
					_armyGroup.setState( _windowState );
				}
			} else if( ( source as ButtonBase).gameObject.name == "angelButton") {
				if( !angelGroup.activeSelf ) {
					armyGroup.SetActive( false );
					angelGroup.SetActive( true );
					angelGroup.GetComponent<PanelSetAngle>().update();
					taskGroup.SetActive( false );
					cureGroup.SetActive( false );
					
					//特效点击
					FunctionGuide();
				}
				
				
			} else if((source as ButtonBase).gameObject.name =="taskButton")	{		//任务按钮
				
				if(!taskGroup.activeSelf)
				{
				    armyGroup.SetActive( false );
					angelGroup.SetActive( false );
					taskGroup.SetActive( true );
					cureGroup.SetActive( false );
					
					taskGroup.GetComponent<PanelArmyTask>().init();
				}
			} else if( ( source as ButtonBase).gameObject.name == "fixButton" ) {
				if( !cureGroup.activeSelf ) {
					armyGroup.SetActive( false );
					angelGroup.SetActive( false );
					taskGroup.SetActive( false );
					cureGroup.SetActive( true );

				}
			}
		} else if( type == 23 ) {						//点击action按钮
			
			Army army = _armyGroup.getArmy();
			//判断状态
 			if( _windowState == 1 ) {
				// 添加购买体力弹出框， 如果计划金币不足跳转到充值界面
				if(Player.self.getGinger()<GingerConsumeKit.GINGER_CONSUME1)
				{
					// When ginger is below the cost, the daily purchase count is reset if the last
					// ginger time is on another day, and then either the limit tip or a purchase
					// offer is shown, priced at GOLD_CONSUME10[count] (count 2 gives the third
					// price); both paths return without attacking.
					int lastTime = Player.self.getGingerTime();
					
					if(!DateKit.isInSameDay(lastTime,TimeKit.getSecondTime()))
					{
						Player.self.setGingerCount(0);
					}
					
					int count = Player.self.getGingerCount();
					
					//这里可以购买1次一体力
					
					if( count >= GoldConsumeKit.GOLD_CONSUME10.Length ) {
						Tips.show( "@WindowGingerExceededNumber" );
						return;
					}
					Alert.show( "@WindowGingerTitle", Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[count].ToString()), new Alert.YesFun( this.SureBuyGinger ), "@ok", "@cancle" );
					return;
				}
				if( army.isNull() ) {
					Alert.show( "@alert", "@window army error1" );
					return;
				}
				
				//获取当前数据
				int id = MissionManager.getRecord().curMission.getSid();

				attackMission(id);
			} else if( _windowState == 3 ) {
				if(Player.self.getGinger()< GingerConsumeKit.GINGER_CONSUME2)
				{
					
					int lastTime = Player.self.getGingerTime();
					
					if(!DateKit.isInSameDay(lastTime,TimeKit.getSecondTime()))
					{
						Player.self.setGingerCount(0);
					}
					int count = Player.self.getGingerCount();

					if( count >= GoldConsumeKit.GOLD_CONSUME10.Length ) {
						Tips.show( "@WindowGingerExceededNumber" );
						return;
					}
					Alert.show( "@WindowGingerTitle", Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[count].ToString()), new Alert.YesFun( this.SureBuyGinger ), "@ok", "@cancle" );
					
					return;
				}
				
				bool flag = ArmyTaskManager.instance.getArmyQueue().isFull(Player.self);
					
				if(flag)
				{
					Alert.show( "@alert", "@window army task err1" );
				}else{
				
					ArmyTaskManager.instance.attackBases(army);
				}
			} else if( _windowState == 4 ) {
				ArmyTaskManager.instance.attackBases(army);
				
			} else if( _windowState == 7 ) {
				//攻城,以前BOSS
				ArmyTaskManager.instance.attackBoss( army, activesid, bosType);
			}else if( _windowState == 5 )
			{
				// Mode 5 uses the same ginger and queue checks as mode 3 but attacks the stored
				// target coordinates.
				if(Player.self.getGinger()<GingerConsumeKit.GINGER_CONSUME2)
				{
				
					int lastTime = Player.self.getGingerTime();
					
					if(!DateKit.isInSameDay(lastTime,TimeKit.getSecondTime()))
					{
						Player.self.setGingerCount(0);
					}
					int count = Player.self.getGingerCount();
					
					if( count >= GoldConsumeKit.GOLD_CONSUME10.Length ) {
						Tips.show( "@WindowGingerExceededNumber" );
						return;
					}
					Alert.show( "@WindowGingerTitle", Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[count].ToString()), new Alert.YesFun( this.SureBuyGinger ), "@ok", "@cancle" );
					return;
				}
				bool flag = ArmyTaskManager.instance.getArmyQueue().isFull(Player.self);
					
				if(flag)
				{
					Alert.show( "@alert", "@window army task err1" );
				}
				else
				{
					ArmyTaskManager.instance.attackByXY( army, this.targetX, this.targetY );
				}
			}else if(_windowState == 8)
			{
				ArmyTaskManager.instance.attackUnionBoss(army,data);			
			} 
		} else if( type == 3050 ){
			
				if(Player.self.getGinger()<GingerConsumeKit.GINGER_CONSUME2)
				{
					int lastTime = Player.self.getGingerTime();
					
					if(!DateKit.isInSameDay(lastTime,TimeKit.getSecondTime()))
					{
						Player.self.setGingerCount(0);
					}
					int count = Player.self.getGingerCount();
					
					if( count >= GoldConsumeKit.GOLD_CONSUME10.Length ) {
						Tips.show( "@WindowGingerExceededNumber" );
						return;
					}
					Alert.show( "@WindowGingerTitle", Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[count].ToString()), new Alert.YesFun( this.SureBuyGinger ), "@ok", "@cancle" );
					return;
				}
				
				Army army = _armyGroup.getArmy();

				bool flag = ArmyTaskManager.instance.getArmyQueue().isFull(Player.self);
							
				if(flag)
				{
					Alert.show( "@alert", "@window army task err1" );
				}
				else
				{
					ArmyTaskManager.instance.assistUnion( army, this.targetX, this.targetY );
				}
			
			
		} else if( type == 3028 ) {			//拖动士兵图标
			
			// Drops a dragged soldier icon onto the first left slot whose rectangle overlaps it,
			// swapping the two slots when they differ.
			Army army = _armyGroup.getArmy();
			FollowGird followGird = source as FollowGird;
			// The dragged icon carries its own slot index as its data.
			int 	drapArmyIndex   = (int)followGird.data;
			Vector3 drapPosition    = followGird.transform.position;
			Vector3 drapLossyvSace  = followGird.transform.lossyScale;
			
			// The hit rectangle is moved down by 0.4 of the first slot icon's world height before
			// testing.
			Rectangle drapRect = new Rectangle( drapPosition.x, drapPosition.y - leftSoldierIcons[ 0 ].transform.lossyScale.y * 0.4f, drapLossyvSace.x, drapLossyvSace.y );
			
			for( int i = 0; i < leftSoldierIcons.Length; i++ ) {
				drapPosition   = leftSoldierIcons[i].transform.position;
				drapLossyvSace = leftSoldierIcons[i].transform.lossyScale;
				
				Rectangle bottomRect = new Rectangle( drapPosition.x, drapPosition.y, drapLossyvSace.x, drapLossyvSace.y );
				
				if( Rectangle.isHit( drapRect, bottomRect ) ) {
					// In mode 2 with a saved defend army, a hit is skipped and the loop goes on to
					// the remaining slots, so no swap happens.
					if( _windowState == 2 && !Player.self.getManorBases().getDefendArmy().isNull() ) {
						//就不要做任何动作了
						continue;
					}

					if( drapArmyIndex != i ) {
						_armyGroup.swap( drapArmyIndex, i );
					}
					
					// Returns after the first hit, so one drop never affects more than one slot.
					return;
				}
			}
			
		} else if( type == 3029 ) {				//设置士兵数量弹出界面
			if( _windowState == 1 || _windowState == 3 || _windowState == 4 || _windowState == 5 || _windowState == 6 || _windowState == 7 || _windowState == 8 ) {
				Army army = _armyGroup.getArmy();
				// Count is min(commander value, soldiers of this kind not already in the army)
				// times the slider value, truncated; for example min(500, 300) = 300 and a slider
				// of 0.5 gives 150.
				int tmpNums = Mathf.Min(Player.self.getManorBases().getCommanderValue(), _soldier.getNumsExceptArmy( army ));
				
				int num = (int)(sliderWindow.sNumSlider.sliderValue*tmpNums);
				
				army.setSoldier( _soldierIndex, _soldier.getSid(), num );
				
				setArmy( army );
			} else if( _windowState == 2 ) {
				Army army = _armyGroup.getArmy();
				int tmpNums = Mathf.Min(Player.self.getManorBases().getCommanderValue(), _soldier.getNumsExceptArmy( army ));
				
				int num = (int)(sliderWindow.sNumSlider.sliderValue*tmpNums);
				
				army.setSoldier( _soldierIndex, _soldier.getSid(), num );
			}
		} else if( type == 3027 ) {				//自动编排
			// Modes other than 2 auto-build a new army from nothing, while mode 2 passes the
			// current army to autoArmy; a null result leaves the army unchanged.
			if( _windowState == 1 || _windowState == 3 || _windowState == 4 || _windowState == 5 || _windowState == 6 || _windowState == 7 || _windowState == 8) {
				Army army = Player.self.getManorBases().autoArmy( null );			//得到自动分配后的army
				
				if( army != null ) {
					_armyGroup.setArmy( army );
					_armyGroup.resetSoldierArmyState();
				}
			} else if( _windowState == 2 ) {
				Army army = Player.self.getManorBases().autoArmy( _armyGroup.getArmy() );			//得到自动分配后的army
				
				if( army != null ) {
					_armyGroup.setArmy( army );
					_armyGroup.resetSoldierArmyState();
				}
			}
			
			// The guide continues whether or not an army was produced.
			NGUIPosition.ContinueGuide( new int[]{14} );
		} else if( type == 3019 ) {				//SliderButton 添加完后需要调用del
			
			// Writes the slider window's last count into the slot being edited.
			Army army = _armyGroup.getArmy();
			army.setSoldier( _soldierIndex, _soldier.getSid(), sliderWindow.lastNum ); 
		} else if( type == 3020 ) {				//设置防守阵容
			Army army = _armyGroup.getArmy();
			if(!army.isNull()){
				setDefendArmy( army );
			}
		} else if( type == 3064 ){
			//编辑状态切换
			CancleArmy();
		} else if( type == 106 ) {				//士兵信息
			NGUI_buttonBase button = source as NGUI_buttonBase;

			WindowArmySelect window = WindowManager.openWindow("WindowArmySelect") as WindowArmySelect;
			window.init( _armyGroup.getArmy(), int.Parse( button.name ) - 1,Player.self.getManorBases().getSoldiers(), Player.self.getManorBases().getCommanderValue() );
		} else if( type == 107 ) {				//点击外环
			if( !Player.self.getManorBases().getDefendArmy().isNull() && _windowState == 2 ) {
				return;
			}
			
			NGUI_buttonBase button = source as NGUI_buttonBase;
			
			_armyGroup.getArmy().clearSoldier( int.Parse( button.name )-1 );
		}
	}

	private void FunctionGuide()
	{
		// Advances the angel guide only when the UI camera is found and its guide is on the angel
		// step.
		if(GameObject.FindWithTag("uiCamera")!=null)
		{
			RunFunctionGuide funtionGuide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
			if(funtionGuide.IsAngleGuide) funtionGuide.IsNext = true;
		}
		
	}
	//执行战斗按钮
	public void FigthButtonDown()
	{
		// Switches back to the first tap page and the army tab when another tab is showing.
		if (!armyGroup.activeSelf)//新手指引考虑
		{
			tapContent.changeTapPage(tapContent.tapButtonList[0]);
		
			armyGroup.SetActive( true );
			angelGroup.SetActive( false );
			taskGroup.SetActive( false );
			cureGroup.SetActive( false );
			
			_armyGroup.setState( _windowState );
		}
	}
	
	#region action
	/// <summary>
	/// The parameter is a ByteBuffer on success and a DataAccessException on failure; each as cast
	/// yields null for the other kind.
	/// </summary>
	public void action( ActionEvent actionEvent ) {
		string cmd = actionEvent.action as string;
		
		ByteBuffer data = actionEvent.parameter as ByteBuffer;
		
		if( cmd == "fightStart" ) {												//开始战斗,但是不持久化
			
			if( actionEvent.isOK() ) {
				
				WindowLoadingManager.CloseLoading();
				// Set before rc is read, so it is true after any successful reply.
				isAttack = true;
				
				bool rc = data.readBoolean();
				
				if( rc ) {
					
					// Ginger is deducted locally only when the server accepts the attack.
					Player.self.setGinger(Player.self.getGinger() - GingerConsumeKit.GINGER_CONSUME1);
					
					_mission = MissionManager.getRecord().curMission;
					
					_data = data;
						
					// goSceneBattleHandler runs once the battle scene is ready and consumes _data.
					SceneManager.run( "SceneBattle", goSceneBattleHandler );
					
				} else {
					Alert.show( "@alert", "@parameter error" );
					getArmy();
				}
				
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error( "getRolePid is error,message=" + e.Message, e );
				
				NetErrorManager.Instance.NetErrorPrograss(e);	
			}
		} else if( cmd == "getArmy" ) {				//获取玩家庄园中军队受伤与未受伤士兵的情况
			if( actionEvent.isOK() ) {
				WindowLoadingManager.CloseLoading();
				
				//读取未受伤的士兵的情况
				Player.self.getManorBases().bytesReadSoldiers( data );
				// Soldiers, wounded and defend army are read in this order, which must match the
				// order in the reply buffer.
				Player.self.getManorBases().bytesReadWoundeds( data );
				Player.self.getManorBases().bytesReadDefendArmy( data );
				
				//实例化攻城军队
				if( _windowState == 2 ) {
					// Mode 2 edits a clone, so the stored defend army changes only when a save
					// succeeds.
					_armyGroup.setArmy( Player.self.getManorBases().getDefendArmy().clone() );
				}
				
				// A non-null temp comes from goSceneBattleHandler and starts the battle; otherwise
				// the army group is refreshed for the current mode.
				if(actionEvent.getTemp()!=null){
					SceneBattle sceneBattle = SceneManager.instance.getScene() as SceneBattle;
					sceneBattle.fightScene.startFight();
				}else{
					_armyGroup.setState( _windowState );
				}
			} else {
				
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error( "getRolePid is error,message=" + e.Message, e );
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		} else if( cmd == "setArmy" ) {				//设置出战的士兵
			if( actionEvent.isOK() ) {
				WindowLoadingManager.CloseLoading();
				
				bool rc =  data.readBoolean();	
				if( !rc ) {
					getArmy();
				}
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error( "getRolePid is error,message=" + e.Message, e );
				
				Tips.show( e.Message );
			}
		} else if( cmd == "setDefendArmy" ) {		//设置防守的军队
			if( actionEvent.isOK() ) {
				WindowLoadingManager.CloseLoading();
				
				bool rc =  data.readBoolean();
				if( rc ) {
					// On success the edited army becomes the defend army, its soldiers are taken
					// out of the available pool, and the button switches to disarming.
					Army newArmy = _armyGroup.getArmy();
					Player.self.getManorBases().setDefendArmy( newArmy);
					Player.self.getManorBases().reduceSoldier( newArmy );
					
					_armyGroup.setState( 2 );
					
					
					//编辑状态切换
					armingButton.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_ARMY_DISARMING";
					armingLabel.text = "@windowArmy_Disaming";

					Tips.show( "@window army set defense army desc1" );
				} else {
					getArmy();
				}
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error( "getRolePid is error,message=" + e.Message, e );
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		//编辑状态切换
		else if(cmd == "cancleDefendArmy")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				
				bool rc =  data.readBoolean();
				if( rc ) {
					Army newArmy = _armyGroup.getArmy();
					//先把所有武将和军师撤下，防守Army数据进行还原
					int[] nums = new int[6];
					// The same zeroed six-element array is passed for both counts and ids, which
					// empties every slot before the army is stored.
					newArmy.setSoldierNums( nums);
					newArmy.setSoldierSids( nums);
					
					//编辑状态切换
					Player.self.getManorBases().setDefendArmy( newArmy);
					// The reply then carries the soldier list, so the soldiers of the cancelled
					// army come back into the available pool.
					Player.self.getManorBases().bytesReadSoldiers(data);
					
					_armyGroup.setState( 2 );
					
	
					armingButton.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_ARMY_ARMING";
					armingLabel.text = "@WindowArmy Label arming";
					
					Tips.show( "@window army set defense army desc2" );
				}
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error( "getRolePid is error,message=" + e.Message, e );
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
    	else if(cmd == "ShowBuyGinger")
		{
			// A result of 0 means success, followed by the new ginger total as a short; 1 and 2
			// only show a tip.
			if( actionEvent.isOK() ) {
				WindowLoadingManager.CloseLoading();
				
				int rst =  data.readByte();
				if( rst == 0 ) {
					short ginger = data.readShort();
					int tempint = (int)ginger;
					Player.self.setGinger(tempint);
					string tempstr= Translator.trans("WindowPopBuySuccessTitle")+Translator.trans("WindowPopBuyGingerSuccess", tempint.ToString());
					Tips.show(tempstr);
					
					//扣钱
					int tempcount = Player.self.getGingerCount();
					// The price is taken at the current count before the count is incremented; for
					// example count 0 charges the first price and leaves count 1.
					Player.self.decrGold(GoldConsumeKit.GOLD_CONSUME10[tempcount]);
					Player.self.incrGingerCount();
				} else if( rst == 1 ) {				//失败原因： 军处状态不允许
					Tips.show( "@Curing soldier failed1" );
				}else if( rst == 2 ) {				//失败原因： 体力购买次数已达上限
					Tips.show( "@WindowGingerExceededNumber" );
				}
			} else {
				DataAccessException e = actionEvent.parameter as DataAccessException;
				
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
    	#endregion

   	
	}
	#endregion
	

	#region other

	//咨询购买体力
	public void SureBuyGinger()
	{
		int count = Player.self.getGingerCount();
		
		// On the same day the gold and VIP purchase limits are checked before the request is sent;
		// on a new day the count and time are reset and the request goes out with neither check.
		if(DateKit.isInSameDay(TimeKit.getSecondTime(),Player.self.getGingerTime()))
		{
		
		if(Player.self.getGold() < GoldConsumeKit.GOLD_CONSUME10[count]){
			// The shortfall is price minus gold, for example 50 minus 20 gives "30".
			string goldStr = (GoldConsumeKit.GOLD_CONSUME10[count]-Player.self.getGold()).ToString();
			
			Alert.show( "@windowGoodsMoneyErrorTitle", Translator.trans("BuildUpError1_1", goldStr), new Alert.YesFun( this.RechargFunction ),"@windowGoRecharge", "@cancle" );
			return;
		}

		if(Player.self.getGingerCount() < VipFunction.getMaxCount(VipFunction.maxCountType_ginger,Player.self.getVipLevel()))
		{

			ByteBuffer data = new ByteBuffer();
			data.writeByte(1);
			ActionEvent actionEvent = new ActionEvent(this, "ShowBuyGinger");
			DataAccessHandler.instance.access( TcpManager.connect, 1026, data, actionEvent );
		}else{
			Tips.show("@WindowGingerExceededNumber");
		}
			
		}
		else
		{
			Player.self.setGingerCount(0);
			Player.self.setGingerTime(TimeKit.getSecondTime());
			ByteBuffer data = new ByteBuffer();
			data.writeByte(1);
			ActionEvent actionEvent = new ActionEvent(this, "ShowBuyGinger");
			DataAccessHandler.instance.access( TcpManager.connect , 1026, data, actionEvent );
		}
	}

	private void RechargFunction( )
	{
		
			WindowManager.openWindow("WindowRecharge");
		
	   
	}

	#endregion
	
	//SceneManager回调
	private void goSceneBattleHandler()
	{	
		// Resets the report flag, hands the stored attack reply to the battle scene and reads the
		// result; result 4 records the left star level for the attacked mission.
		FightScene.isReported=false;
		
		SceneBattle sceneBattle = SceneManager.instance.getScene() as SceneBattle;
		sceneBattle.setData( _data );
		
		int rc = sceneBattle.fightScene.getResult();
		
		if( rc == 4 ) {		//如果是胜利，记录关卡
			MissionInfo missionInfo = new MissionInfo();
			missionInfo.init( _mission );
			missionInfo.setStarLevel( sceneBattle.fightScene.getStarLevelLeft() );

			Player.self.addMissionInfo( missionInfo );
		}

		// The non-null temp makes the army reply start the fight, so the battle begins only after
		// the army data is refreshed.
		getArmy(new object());
	}
}
