/*
 * Runs the prisoner rescue and conquest panel. It switches between two list views and a search
 * view, asks the server for enemy rows, and builds one row prefab for each enemy that passes the
 * mode's filter. When a row is pressed, it sends a rescue or conquest request, and the reply
 * starts a battle. powStatus is set through setStatus to RESCUE or CONQUEST, and it steers the
 * requests and filters. Every request goes to server code 1033 with a leading sub-type byte, and
 * replies come back through action, matched by the string given to each ActionEvent. Whether
 * parentA is active decides both the request sub-type and which container gets refilled, so the
 * view must be switched before a request is sent.
 */
using System;
using UnityEngine;

public class PowRescueOrConquest : MonoBehaviour , IView , ActionListener, ChangeListener
{
	/// <summary>
	/// Sub-type bytes written first into each 1033 request: the list requests use the *_TYPE
	/// values, the attack requests use the REQUEST_* values, and the search uses POWSEARCH.
	/// </summary>
	public const int RESCUE_UNION_TYPE = 5;

	public const int RESCUE_PASS_TYPE = 6;
	
	public const int CONQUEST_ENEMY_TYPE = 2;
	
	public const int CONQUEST_PASS_TYPE = 1;
	
	public const int REQUEST_RESCUE_UNION = 7;
	
	public const int REQUEST_RESCUE_PASS = 8;
	
	public const int REQUEST_CONQUEST_ENEMY = 4;
	
	public const int REQUEST_CONQUEST_PASS = 3;
	
	public const int POWCOUNTER = 9;
	
	public const int POW_MERCEARYHELP = 12;
	
	public const int POW_DISPATCH = 13;
	
	public const int POW_GOLDENSLAVE_EVENT = 14;
	
	public const int Pow_ENDTIME_GOLDREFSH = 15;
	
	public const int POWSEARCH = 16;

	public const int RELEASECAPTIVE = 17;

	// 营救
	public const int RESCUE = 2;

	// 征讨
	public const int CONQUEST = 3;

	// 我方单元
	public const int PARENTA = 0;

	// 敌方单元
	public const int PARENTB = 1;

	// 搜索单元
	public const int PARENTSEARCH = 2;

	//界面状态(给营救的界面用的)
	public int powStatus = 0;
	//搜索对方名字
	public UIInput inputName;
	//(给营救的界面用的)
	public GameObject parentA;
	//(给营救的界面用的)
	public GameObject parentB;
	//(给营救的界面用的)
	public GameObject parentSearch;
	
	/// <summary>
	/// Tab strip, switched by position in tapButtonList: update selects index 0 and
	/// sureSearchButton selects index 2.
	/// </summary>
	public NGUI_TapContentBase groupButton;

	private WindowBase window;
	//记录奖励声望的值
	public int renow;

	/// <summary>
	/// Holds the reply buffer of the last attack request between the scene load and
	/// goSceneBattleHandler, which hands it to the battle scene.
	/// </summary>
	private ByteBuffer _data;

	/// <summary>
	/// Static, so the text can still be read after the switch to the battle scene; in this class it
	/// is set only after a successful rescue from the second list when renow is non-zero.
	/// </summary>
	public  static string renownMsg = null;

	/// <summary>
	/// Call this before the panel is used, because powStatus decides every request and filter;
	/// update then resets to the first tab and reloads the list for the new mode.
	/// </summary>
	public void setStatus(int status)
	{
		powStatus = status;
		update();
	}

	/// <summary>
	/// Selecting tab 0 and calling setSearchShow(0) shows the own-side list, which also sends the
	/// list request for the current mode.
	/// </summary>
	public void update()
	{
		groupButton.changeTapPage(groupButton.tapButtonList[0]);
		setSearchShow(0);
	}

	//搜索和显示单元的隐藏和显示
	public void setSearchShow(int index)
	{
		// index follows PARENTA, PARENTB and PARENTSEARCH. Indexes 0 and 1 show one list container
		// and request its rows, 2 only shows the search container, and any other value does
		// nothing.
		switch (index) {
			case 0 :
				if(parentA != null)
				parentA.SetActive(true);
				
				if(parentB != null)
				parentB.SetActive(false);
				
				if (parentSearch != null) {
					parentSearch.SetActive(false);
				}
				// The request is sent after the container is activated, because the reply handler
				// picks its target by whether parentA is active.
				ApplyMsg(parentA.transform,0);
				break;
			case 1 :
				if(parentA != null)
				parentA.SetActive(false);
				if(parentB != null)
				parentB.SetActive(true);
				
				if (parentSearch != null) {
					parentSearch.SetActive(false);
				}
				
				ApplyMsg(parentB.transform,1);
				break;
			case 2 :
				if(parentA !=null)	
				parentA.SetActive(false);
				
				if(parentB !=null)
				parentB.SetActive(false);
				
				if (parentSearch !=null ) {
					parentSearch.SetActive(true);
				}
				break;
		}

	}
	/// <summary>
	/// Applies the message.
	/// </summary>
	public void ApplyMsg(Transform parents,int index)
	{
		// The loading overlay opened here is closed in action when a successful reply arrives.
		WindowLoadingManager.OpenLoading();

		ByteBuffer msg = new ByteBuffer();
		// In conquest mode both tabs share one reply handler and differ only in the sub-type byte:
		// index 0 sends CONQUEST_ENEMY_TYPE and index 1 sends CONQUEST_PASS_TYPE.
		if (powStatus == CONQUEST) {
			switch (index) {
				case 0 :
				//请求敌将单元
				msg.writeByte(CONQUEST_ENEMY_TYPE);
				ActionEvent conquestEvent = new ActionEvent(this , "showconquestMessage" );
				DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , conquestEvent );
				break;
				case 1 :
				//请求比武单元
				msg.writeByte(CONQUEST_PASS_TYPE);
				ActionEvent passconquestEvent = new ActionEvent(this , "showconquestMessage" );
				DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , passconquestEvent );
				break;
			}
		} else if (powStatus == RESCUE) {
			//请求活动营救显示单元
			switch (index) {
			// Rescue mode uses separate handlers, because the union list reply for index 0 has no
			// per-row presence flag and is read with bytesReadForUnion.
			case 0 :
				msg.writeByte(RESCUE_UNION_TYPE);
				ActionEvent rescueUnionEvent = new ActionEvent(this , "showrescueUnionMessage" );
				DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , rescueUnionEvent );
				break;
			case 1 :
				msg.writeByte(RESCUE_PASS_TYPE);
				ActionEvent rescueEvent = new ActionEvent(this , "showrescueMessage" );
				DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , rescueEvent );
				break;
			}

		}

	}

	/// <summary>
	/// Sures the search button.
	/// </summary>
	private void sureSearchButton()
	{
		// Blank or whitespace-only input shows an error tip and sends nothing; otherwise the text
		// is sent as typed, including any surrounding spaces.
		if (inputName.text.Trim() != string.Empty)//搜索对方名字
		{
			WindowLoadingManager.OpenLoading();
			// Moves to the search tab at index 2 while the request is in flight, so the result
			// appears in parentSearch.
			groupButton.changeTapPage(groupButton.tapButtonList[2]);
			ByteBuffer msg = new ByteBuffer();
			msg.writeByte(POWSEARCH);
			msg.writeUTF(inputName.text);
			ActionEvent searchEvent = new ActionEvent(this , "showsearchMsg" );
			DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , searchEvent );
		}
		else {
			Tips.show("@inputError");
		}


	}

	/// <summary>
	/// Change the specified source and type.
	/// </summary>
	public void change( object source , int type )
	{
		// Each event type is accepted only in its matching mode, so 6014 does nothing during
		// conquest, for example. Both search events show the search container first and then send
		// the search.
		if(type ==  6014 && powStatus == RESCUE){
			setSearchShow(PARENTSEARCH);
			sureSearchButton();
		} else if(type ==  6015 && powStatus == CONQUEST){
			setSearchShow(PARENTSEARCH);
			sureSearchButton();
		} else if(type == 6010 && powStatus == RESCUE){
			setSearchShow(PARENTA);
		} else if(type == 6011 && powStatus == RESCUE){
			setSearchShow(PARENTB);
			// After showing the second list, a guide on the uiCamera-tagged object is told to
			// advance when its IsPowCamp flag is set.
			if (UnityEngine.GameObject.FindWithTag("uiCamera") != null)
			{
				RunFunctionGuide function = UnityEngine.GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
				if (function.IsPowCamp)
				{
					function.IsNext = true;
				}
			}
		
		} else if(type == 6012 && powStatus == CONQUEST){
			setSearchShow(PARENTA);
		} else if(type == 6013 && powStatus == CONQUEST){
			setSearchShow(PARENTB);
			if (UnityEngine.GameObject.FindWithTag("uiCamera") != null)
			{
				RunFunctionGuide function = UnityEngine.GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
				if (function.IsPowCamp)
				{
					function.IsNext = true;
				}
			}

		} else if(type == 6017 && powStatus == RESCUE){
			// source must be the pressed row button whose data holds the EnemyRole; otherwise the
			// casts throw.
			NGUI_buttonBase button = (NGUI_buttonBase)source;
			EnemyRole enemyrole = (EnemyRole)button.data;
			//判断敌将是否是俘虏
			if(!Player.self.getManorBases().getStalag().isMyseltEnslave(enemyrole.getId()))
			{
				rescueOrConquestButton(enemyrole.getId());
				renow = enemyrole.getRenown();
			}
			else {
				Tips.show("@enslave_myselfEnslave");
			}

		} else if(type == 6018 && powStatus == CONQUEST){
			NGUI_buttonBase button = (NGUI_buttonBase)source;
			EnemyRole enemyrole = (EnemyRole)button.data;
			// Conquest sends without the captive check and leaves renow untouched.
			rescueOrConquestButton(enemyrole.getId());
		}else if(type == 6016){
			// 6016 only shows the search container, in either mode, without sending anything.
			setSearchShow(PARENTSEARCH);
		}
	}
	/// <summary>
	/// Rescues the or conquest button.
	/// </summary>
	/// <param name="sid">Sid.敌方ID</param>
	public void rescueOrConquestButton(long sid)
	{
		// The sub-type depends on whether parentA is active at call time. The first list sends the
		// union or enemy request, and anything else, including the search view, sends the pass
		// variant; the enemy id follows as a long.
		ByteBuffer msg = new ByteBuffer();

		switch (powStatus) {
		case RESCUE:
			if (NGUITools.GetActive(parentA.gameObject)) {
				msg.writeByte(REQUEST_RESCUE_UNION);
				msg.writeLong(sid);
			}
			else {
				msg.writeByte(REQUEST_RESCUE_PASS);
				msg.writeLong(sid);
			}
			ActionEvent rescueEvent = new ActionEvent(this , "rescueOrconquest" );
			DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , rescueEvent );
			break;
		case CONQUEST :
			if (NGUITools.GetActive(parentA.gameObject)) {
				msg.writeByte(REQUEST_CONQUEST_ENEMY);
				msg.writeLong(sid);
			}
			else {
				msg.writeByte(REQUEST_CONQUEST_PASS);
				msg.writeLong(sid);
			}
			ActionEvent conquestEvent = new ActionEvent(this , "rescueOrconquest" );
			DataAccessHandler.instance.access(TcpManager.connect ,  1033 , msg , conquestEvent );
			break;
		}

	}

	public void action(ActionEvent actionEvent)
	{
		// Dispatches on the string given to each ActionEvent. On a failed reply every branch logs
		// the DataAccessException and passes it to NetErrorManager.
		string target = (string)actionEvent.action;

		if(target == "showsearchMsg")//搜索
		{

			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer msg = (ByteBuffer)actionEvent.parameter;
				// The search reply starts with a found flag, and an EnemyRole follows only when it
				// is true. That role replaces whatever the search container held.
				bool filter = msg.readBoolean();
				EnemyRole enemyrole = new EnemyRole();
				if (filter == true) {
					enemyrole.bytesRead(msg);
					//遍历所有的子物体删除
					TransformKit.destroyImmediateChilds(parentSearch.transform);
					LoadSearchMsg(parentSearch.transform,enemyrole);
				}
				else {
					Tips.show("@rescue_conquesg_search_fail0");
				}

			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + ex.Message + "" , ex);

				NetErrorManager.Instance.NetErrorPrograss(ex);
			}

		} else if(target == "showrescueMessage"){//营救比武
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer msg = (ByteBuffer)actionEvent.parameter;
				// A count of zero clears the old rows of the shown tab and returns early.
				int rescueEnemyCount = msg.readShort();
				if(rescueEnemyCount == 0){
					TransformKit.destroyImmediateChilds(NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform);
					return;
				}
				// Slots whose presence flag is false stay null and are skipped when rows are
				// built, so row names keep the server index; a count of 3 with flags true, false,
				// true gives rows named 0 and 2.
				EnemyRole[] rescuePassEnemyer = new EnemyRole[rescueEnemyCount];
				for (int i = 0; i < rescueEnemyCount; i++) {
					if (msg.readBoolean())//判断请求数据是否存在
					{
						rescuePassEnemyer[i] = new EnemyRole();
						rescuePassEnemyer[i].bytesRead(msg);
					}
				}
				//判断当前显示界面
				Transform content = NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform;
				//删除掉所有的子物体
				TransformKit.destroyImmediateChilds(content);
				LoadContentMsg(content,rescuePassEnemyer);
			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + ex.Message + "" , ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}

		}else if(target == "showrescueUnionMessage"){//营救活动
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer msg = (ByteBuffer)actionEvent.parameter;
				int rescueEnemyCount = msg.readShort();
				Log.info("------->length=" + rescueEnemyCount);
				if(rescueEnemyCount == 0){
					TransformKit.destroyImmediateChilds(NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform);
					return;
				}
				// Union entries carry no presence flag, so every slot is filled.
				EnemyRole[] rescuePassEnemyer = new EnemyRole[rescueEnemyCount];
				for (int i = 0; i < rescueEnemyCount; i++) {

					rescuePassEnemyer[i] = new EnemyRole();
					rescuePassEnemyer[i].bytesReadForUnion(msg);

				}
				Transform content = NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform;
				TransformKit.destroyImmediateChilds(content);
				LoadContentMsgForUnion(content,rescuePassEnemyer);
			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + ex.Message + "" , ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}

		}else if(target == "showconquestMessage"){//征讨显示
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer msg = (ByteBuffer)actionEvent.parameter;
				int conquestEnemyCount = msg.readShort();
				if(conquestEnemyCount == 0){
					TransformKit.destroyImmediateChilds(NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform);
					return;
				}
				// Same layout as the rescue pass reply: a short count, then for each slot a flag
				// and, if the flag is set, an EnemyRole.
				EnemyRole[] conquestPassEnemyer = new EnemyRole[conquestEnemyCount];
				for (int i = 0; i < conquestEnemyCount; i++) {
					if (msg.readBoolean()) {
						conquestPassEnemyer[i] = new EnemyRole();
						conquestPassEnemyer[i].bytesRead(msg);
					}
					
				}
				Transform content = NGUITools.GetActive(parentA) == true?parentA.transform:parentB.transform;
				TransformKit.destroyImmediateChilds(content);
				//遍历所有的敌将信息
				LoadContentMsg(content,conquestPassEnemyer);
			}else{

				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + ex.Message + "" , ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}

		} else if(target == "rescueOrconquest"){//点击营救或征讨

			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				// The refresh time is stamped with the current second before the reply is read.
				Player.self.getManorBases().getStalag().setRefreshTime(TimeKit.getSecondTime());
				ByteBuffer msg = (ByteBuffer)actionEvent.parameter;
				// Reading the result flag leaves the buffer positioned at the battle data. Success
				// and failure alike store the buffer in _data and load the battle scene, which
				// reads it in goSceneBattleHandler.
				bool rescueOrConquer = msg.readBoolean();
				//跳转的是战斗场景不能去发其它协议
				switch (powStatus) {
				case RESCUE :
					//将营救次数减1
					Player.self.getManorBases().getStalag().dercRescueCount();
					
					if (NGUITools.GetActive(parentA.gameObject) == true) {
						if (rescueOrConquer == true) {
							//成功
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
						else {
							//失败 
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
					}
					else {
						if (rescueOrConquer == true) {
							//成功
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
							// Only a successful rescue from the second list sets renownMsg, and
							// only when the target had non-zero renown; other paths leave any
							// earlier text in place.
							if(renow != 0)
							{
								renownMsg = Translator.trans("rescue_success1",renow.ToString());
							}
						}
						else {
							//失败 
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
					}
					break;
				case CONQUEST:
					//将征讨次数减1
					Player.self.getManorBases().getStalag().dercConquerCount();
					if (NGUITools.GetActive(parentA.gameObject) == true) {
						if (rescueOrConquer == true) {
							//成功
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
						else {
							//失败 
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
					}
					else {
						if (rescueOrConquer == true) {
							//成功
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
						else {
							//失败 
							FightScene fight = new FightScene();
							_data = msg;
							SceneManager.run("SceneBattle", new SceneMask.DoneFun(goSceneBattleHandler));
						}
					}
					break;
				}
			}else{

				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Get user info error ,error=" + ex.Message + "" , ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
			}
		}
	}

	/// <summary>
	/// Loads the search message.
	/// </summary>
	public void LoadSearchMsg(Transform helpContent ,EnemyRole enemyrole)
	{
		switch (powStatus) {
		case RESCUE :
			//必须是俘虏和不能是自己的俘虏
			if(enemyrole.getMasterId() > 0 && enemyrole.getMasterId() != Player.self.getManorBases().getId() && enemyrole.getId() != Player.self.getManorBases().getId())
			{
				// The search result always becomes one row named "0" with index 0. The parent is
				// set before local position and scale are reset, so those values apply inside the
				// container.
				GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
				obj.transform.parent = helpContent;
				obj.transform.localPosition = new Vector3 (0f , 0f , 0f);
				obj.transform.localScale = new Vector3 (1f , 1f , 1f);
				obj.name = "0";
				obj.GetComponent<HelpContentMessage>().setData(RESCUE , enemyrole , 0);
			}
			else if(enemyrole.getId() == Player.self.getManorBases().getId())
		    {
				Tips.show("@rescue_conquesg_search_fail3"); //自己的
			}else{
				Tips.show("@rescue_conquesg_search_fail1");  //不为俘虏
			}
			break;
		case CONQUEST :
			//非俘虏和不能是自己
			if(enemyrole.getMasterId() == 0 && enemyrole.getId() != Player.self.getManorBases().getId())
			{
				GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
				obj.transform.parent = helpContent;
				obj.transform.localPosition = new Vector3 (0f , 0f , 0f);
				obj.transform.localScale = new Vector3 (1f , 1f , 1f);
				obj.name = "0";
				obj.GetComponent<HelpContentMessage>().setData(CONQUEST , enemyrole , 0);
			}
			else if(enemyrole.getId() == Player.self.getManorBases().getStalag().getId())
			{
				Tips.show("@rescue_conquesg_search_fail3"); //自己的
			}else{
				Tips.show("@rescue_conquesg_search_fail2");
			}
		break;
		}
	}


	/// <summary>
	/// Loads the content message.
	/// </summary>
	public void LoadContentMsg(Transform helpContent ,EnemyRole [] enemyroles)
	{

		// Rows are named and indexed by array position rather than by how many rows were built, so
		// null or filtered slots leave gaps in the names.
		for(int i = 0 ; i < enemyroles.Length ;i++)
		{

			if (enemyroles[i] == null)
			{
				continue;
			}
			if ( powStatus == RESCUE ) {
				//判断是否是俘虏和不能是自己
				if(enemyroles[i].getMasterId() > 0 && enemyroles[i].getId() != Player.self.getPid())
				{
					GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
					obj.transform.parent = helpContent;
					obj.transform.localPosition = new Vector3 (0f , 0f , 0f);
					obj.transform.localScale = new Vector3 (1f , 1f , 1f);
					obj.name = i.ToString();
					obj.GetComponent<HelpContentMessage>().setData(powStatus , enemyroles[i] , i);
				}
			}
			if ( powStatus == CONQUEST) {
				//判断是否不是俘虏和不能是自己
				if(enemyroles[i].getMasterId() == 0 && enemyroles[i].getId() != Player.self.getPid())
				{
					GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
					obj.transform.parent = helpContent;
					obj.transform.localPosition = new Vector3 (0f , 0f , 0f);
					obj.transform.localScale = new Vector3 (1f , 1f , 1f);
					obj.name = i.ToString();
					obj.GetComponent<HelpContentMessage>().setData(powStatus , enemyroles[i] , i);
				}
				
			}

		}

		// Asks the container's UIGrid to lay out the new children; a container without a UIGrid
		// makes this line throw.
		helpContent.GetComponent<UIGrid>().repositionNow = true;
	}
	/// <summary>
	/// Loads the content message for union.
	/// </summary>
	public void LoadContentMsgForUnion(Transform helpContent ,EnemyRole [] enemyroles)
	{
		// Union rows skip the captive check, so every non-null entry other than the player gets a
		// row.
		for(int i = 0 ; i < enemyroles.Length ;i++)
		{
			
			if (enemyroles[i] == null)
			{
				continue;
			}
			if ( powStatus == RESCUE ) {
				//不能是自己
				if(enemyroles[i].getId() != Player.self.getPid())
				{
					GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/powcamp/PowHelpMessage");
					obj.transform.parent = helpContent;
					obj.transform.localPosition = new Vector3 (0f , 0f , 0f);
					obj.transform.localScale = new Vector3 (1f , 1f , 1f);
					obj.name = i.ToString();
					obj.GetComponent<HelpContentMessage>().setData(powStatus , enemyroles[i] , i);
				}
			}
		}

		helpContent.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Gos the scene battle handler.
	/// </summary>
	private void goSceneBattleHandler()
	{
		// Runs once the battle scene has loaded, and the cast gives null if another scene is
		// current. It sets the two static battle flags, hands the stored attack reply in _data to
		// the scene and starts the fight.
		SceneBattle sceneBattle = SceneManager.instance.getScene() as SceneBattle;
		WindowPowCamp.isPowCampBattle = true;
		FightScene.isReported = true;
		sceneBattle.setData(_data);
		sceneBattle.fightScene.startFight();
	}

	/// <summary>
	/// These change overloads have empty bodies; only the two-argument form reacts to events.
	/// </summary>
	public void change(object source, int type, int value)
	{

	}
	
	/// <summary>
	/// Change the specified source, type, v1 and v2.
	/// </summary>
	public void change(object source , int type , int v1 ,int v2)
	{

	}
	/// <summary>
	/// Change the specified source, type, v1, v2 and v3.
	/// </summary>
	public void change(object source, int type, int v1 , int v2 , int v3)
	{

	}
	/// <summary>
	/// Change the specified source, type, v1, v2 and v3.
	/// </summary>
	public void change(object source, int type, int v1 , long v2, int v3)
	{

	}
	/// <summary>
	/// Change the specified source, type and value.
	/// </summary>
	public void change(object source , int type, object value)
	{
	
	}
	/// <summary>
	/// Change the specified source, type, v1 and v2.
	/// </summary>
	public void change(object source, int type, object v1, object v2)
	{

	}
	/// <summary>
	/// Change the specified source, type, v1, v2 and v3.
	/// </summary>
	public void change(object source, int type, object v1 ,object v2 , object v3)
	{

	}

}
