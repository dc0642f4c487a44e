/*
 * Shows the live state of a siege on one castle and asks the server for it once a second. begin
 * hides all pooled rows, redraws the last cached state for the castle's sid from a static map,
 * then sends the first request. Each reply to command 1022 is decompressed, parsed into attacker,
 * defender, queue and log lists, cached per sid, and drawn into two pooled grids. Row objects are
 * reused through index counters that the reset methods set back to zero before each redraw. A log
 * entry's replay button requests that battle's record and, on success, switches to the battle
 * scene with the reply buffer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowBattleCityFight: NGUI_windowBase, ActionListener, TimerListener
{
	public const string WINDOW_BATTLE_CITY_ITEM_PATH = "scenes/windows/battleCity/WindowBattleCityItem";
	public const string WINDOW_BATTLE_CITY_ITEM_LOG_PATH = "scenes/windows/battleCity/WindowBattleCityLogItem";
	
	public static int FIGHT_LOG_NUM = 50;
	public UILabel attackLabel;
	public UILabel defendLabel;
	
	public UIGrid grid;
	public UIDraggablePanel content;
	
	public UIGrid gridLog;
	public UIDraggablePanel contentLog;
	
	public UILabel titleLabel;
	public UILabel[] descLabels;
	//缓存当前战况数据
	

	private static Hashtable _battleCityVOMap = new Hashtable();

	/// <summary>
	/// Static as well: a castle set in an earlier window stays in place, and begin uses it even
	/// when setData has not been called on this instance.
	/// </summary>
	static CastleBases _castleBases;
	
	TimerEvent _timeEvent;
	
	private string[] descsString = new string[5]; 
	
	
	/// <summary>
	/// Pools of row objects; _index and _logIndex count how many have been handed out since the
	/// last reset.
	/// </summary>
	private List<GameObject> _battleItemCache = new List<GameObject>();
	private List<GameObject> _logItemCache = new List<GameObject>();
	static List<MessageEntry> _logList = new List<MessageEntry>();
	
	
	int _index = 0;
	int _logIndex = 0;
	/// <summary>
	/// Server start time in seconds; zero means no start is known, and updateDurationTime then
	/// shows zero.
	/// </summary>
	int _startTime;

	
	protected override void begin () {
		base.begin ();
		// Rows are hidden first so the cached view and later replies start from an empty grid.
		resetBattleCityItemCache();
		resetBattleCityLogItemCache();
		if(_castleBases != null)
		{
			showLastView(_castleBases.getSid());
		}
		// getStart reads _castleBases without a null check, so a castle must already be set
		// through setData or from an earlier window.
		getStart();
		SceneManagerLayer.Instance.setWindowOpen("WindowBattleCityFight");	
	}

	public override void init() {
		base.init();
		
		SceneManager.instance.getScene().addListener(this);
		// Index 0 prefixes the first desc label and index 1 the second one in updateFightInfo.
		descsString[0] = Translator.trans("window city current reward points");
		descsString[1] = Translator.trans("window city battle will attack num");
		descsString[2] = Translator.trans("window city battle defend num");
		descsString[3] = Translator.trans("window city battle will attack num");
		descsString[4] = Translator.trans("window city battle will defend num");
	}
	
	/// <summary>
	/// Also passes the castle to ArmyTaskManager as the target and refreshes the title through
	/// update.
	/// </summary>
	public void setData(CastleBases castleBases)
	{
		_castleBases = castleBases;
		ArmyTaskManager.instance.setTargetBase (castleBases);
		update ();
	}

	public void onTimer(TimerEvent timerEvent) {
		if(timerEvent.getAction() == "getBattleInfo")
		{
			getBattleInfo();
		}
	}
	
	//更新战斗持续时间
	public void updateDurationTime()
	{
		if(_castleBases != null && _startTime != 0)
		{
			
			// Elapsed seconds since the start, clamped so a negative difference shows as zero; for
			// example now 1000 and start 940 give 60, formatted by DateKit.
			int checkTime = TimeKit.getSecondTime() - _startTime;
			checkTime = checkTime > 0 ? checkTime : 0;
			descLabels[0].text = descsString[0] + DateKit.toString(checkTime);
		}
		else
		{
			descLabels[0].text = descsString[0] + DateKit.toString(0);
		}
	}
	
	private void getStart()
	{
		getBattleInfo();
		// Polls every 1000 ms; each poll opens the loading overlay, which its reply closes.
		_timeEvent = new global::TimerEvent (this, "getBattleInfo", 1000);
		TimerCenter.timerCenter.addEvent (_timeEvent);
	}
	
	/// <summary>
	/// Request layout: one type byte, then the castle's x and y as 16-bit values; the reply returns
	/// to action under the "getBattleInfo" tag.
	/// </summary>
	private void getBattleInfo()
	{
		WindowLoadingManager.OpenLoading ();
		ByteBuffer data = new ByteBuffer();
		//推送类型，指定城堡
		data.writeByte ((int)3);
		data.writeShort ((short)_castleBases.getX());
		data.writeShort ((short)_castleBases.getY());
		
		ActionEvent actionEvent = new ActionEvent(this, "getBattleInfo");
		DataAccessHandler.instance.access(TcpManager.connect, 1022, data, actionEvent);
	}
	
	IEnumerator OpenLoad (float wtime) {
		yield return new WaitForSeconds (wtime);
		WindowLoadingManager.OpenLoading ();
	}
	
	public void action (ActionEvent actionEvent)
	{
		string type = (string)actionEvent.action;
		if(type ==  "getBattleInfo")
		{
			if(actionEvent.isOK())
			{
				// The loading overlay is closed on both branches, matching the OpenLoading in
				// getBattleInfo.
				WindowLoadingManager.CloseLoading ();
				ByteBuffer data =  actionEvent.parameter as ByteBuffer;
				//获取战况解压数据
				data = new ByteBuffer(ZIPUtil.Decompress(data.toArray()));
				parseData(data);

			}
			else
			{
				WindowLoadingManager.CloseLoading ();
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error("getBattleInfo is error,message=" + e.Message, e);
				Tips.show(e.Message);
			}

		} else if (type == "replayBattle") {
			if(actionEvent.isOK()){
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// The first boolean tells whether a record exists; the rest of the buffer is kept
				// in _data for battleHandler to read once the battle scene is loaded.
				if(data.readBoolean()){
					
					_data = data;
					SceneManager.run("SceneBattle", battleHandler);
				}else{
					//数据机采取方式不一样.暂时按错误处理
					Tips.show("@invaild fight id");
				}
			}
		}
	}
	
	//解析数据
	void parseData(ByteBuffer data)
	{
		// Fields are read strictly in wire order, so every count must be followed by exactly its
		// entries. A false leading flag returns before the reset, leaving the previous rows
		// visible.
		if (!data.readBoolean()){
			return;
		}
		resetBattleCityItemCache();	
		resetBattleCityLogItemCache();	
		// Fighting attackers: an unsigned short count, then a UTF name and an int power per entry;
		// the fighting defenders below use the same layout.
		int attackingNum = data.readUnsignedShort();
		string[] attackingNames = new string[attackingNum];
		int[] attackingPowers = new int[attackingNum];
		for(int i = 0; i < attackingNum; i++)
		{
			attackingNames[i] = data.readUTF();
			attackingPowers[i] = data.readInt();
		}
		
		int defendingNum = data.readUnsignedShort();
		string[] defendingNames = new string[defendingNum];
		int[] defendingPowers = new int[defendingNum];
		for(int i = 0; i < defendingNum; i++)
		{
			defendingNames[i] = data.readUTF();
			defendingPowers[i] = data.readInt();
		}


		int specify = 0;
		string[] attackNames = null;
		int[] attackPowers = null;
		// This flag picks the form of the attack queue: true means NPC army entries whose power
		// the castle computes from each entry, false means plain name and power pairs.
		if(data.readBoolean ()){
			specify = data.readUnsignedShort();
			attackNames = new string[specify];
			attackPowers = new int[specify];
			for (int i = 0; i < specify; i++) {
				NpcArmyEntry armyEntry = new NpcArmyEntry();
				armyEntry.bytesRead (data);
				attackNames[i] = armyEntry.getArmyName();
				attackPowers[i] = _castleBases.getFightPower (armyEntry);
			}
		}else{
			specify = data.readUnsignedShort();
			attackNames = new string[specify];
			attackPowers = new int[specify];
			for(int i = 0; i < specify; i++)
			{
				attackNames[i] = data.readUTF();
				attackPowers[i] = data.readInt();
			}
		}

		int attackNum = data.readUnsignedShort();
		string[] defendNames = new string[attackNum];
		int[] defendPowers = new int[attackNum];
		for(int i = 0; i < attackNum; i++)
		{
			defendNames[i] = data.readUTF();
			defendPowers[i] = data.readInt();
		}

		// A non-zero count of NPC army defenders replaces the defend queue read just above,
		// including its count.
		int shiliDefend = data.readUnsignedShort();
		if (shiliDefend > 0) {
			attackNum = shiliDefend;
			defendNames = new string[shiliDefend];
			defendPowers = new int[shiliDefend];
			for(int i = 0; i < shiliDefend; i++)
			{
				NpcArmyEntry armyEntry = new NpcArmyEntry();
				armyEntry.bytesRead (data);
				defendNames[i] = armyEntry.getArmyName();
				defendPowers[i] = _castleBases.getFightPower (armyEntry);
			}
		}
		
		int gotoAttackNums = data.readUnsignedShort();
		int startTime = data.readInt();
		int fightLogNum = data.readUnsignedShort();
		// Replaced on each parse rather than appended, so the log always mirrors the latest reply.
		_logList = new List<MessageEntry>();
		for(int i = 0; i < fightLogNum; i++)
		{
			MessageEntry entry = new MessageEntry(new Message());
			entry.bytesRead(data);
			_logList.Add(entry);
		}
		
		// Cached under the castle's sid so showLastView can redraw it when the window opens again.
		BattleCityVO battleCityVO = new BattleCityVO(_castleBases.getSid(), 0,
				attackingNum, attackingNames, attackingPowers,
				defendingNum, defendingNames, defendingPowers,
				specify, attackNames, attackPowers, attackNum,  defendNames, defendPowers,
				shiliDefend, gotoAttackNums,
				 startTime);
		cacheVO(battleCityVO);
		updateFightInfo(0, attackingNum, attackingNames, attackingPowers, defendingNum, defendingNames, defendingPowers, specify, attackNames, attackPowers, attackNum, defendNames, defendPowers, 
		                gotoAttackNums,startTime);
		updateFightLog(_logList);
	}
	
	public override void change (object source, int type) {
		base.change (source, type);
		if(type == (int)PlayEnum.WINDOW_ROLE_HELP_TIPS)
		{
			WindowRoleHelpTips window  =  WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
		}
		else if(type == (int)PlayEnum.WINDOW_BATTLE_CITY_MY_ARMY)
		{
			WindowBattleCityMyArmy windowBattleCityMyArmy = WindowManager.openWindow("WindowBattleCityMyArmy") as WindowBattleCityMyArmy;
			windowBattleCityMyArmy.setData(_castleBases);
		}
		else if(type == (int)PlayEnum.WINDOW_BATTLE_CITY_ARMY_PARTY)
		{
			WindowBattleCityArmyParty windowBattleCityArmyParty = WindowManager.openWindow("WindowBattleCityArmyParty") as WindowBattleCityArmyParty;
			windowBattleCityArmyParty.setData(_castleBases);
		}
		else if(type == (int)PlayEnum.CHAT)
		{
			WindowManager.openWindow("WindowChat1");
		}
		else if(type == (int)PlayEnum.WINDOW_BATTLE_CITY_REPLAY)
		{	
			// The replay button carries the log Message in its data, whose fight log id selects
			// the record.
			Message message = ((NGUI_buttonBase)source).data as Message;
			replayBattle(message.getFightLogId());
		}
		else if(type == (int)PlayEnum.WINDOW_RANK )
		{
			WindowBattleRank window = WindowManager.openWindow("WindowBattleRank") as WindowBattleRank;
			window.setRankType(1);
		}
	}
	
	public override void update()
	{
		base.update ();
		if(_castleBases != null)
		{
			titleLabel.text = _castleBases.getName();
		}
	}

	/// <summary>
	/// Request layout: one type byte and the fight id as a long, sent as command 1023; the reply
	/// comes back to action as "replayBattle".
	/// </summary>
	private void replayBattle(long fightId)
	{
		ByteBuffer data = new ByteBuffer();
		//推送类型，指定城堡
		data.writeByte ((int)1);
		data.writeLong (fightId);
		ActionEvent actionEvent = new ActionEvent(this, "replayBattle");
		DataAccessHandler.instance.access(TcpManager.connect, 1023, data, actionEvent);
	}

	
	//更新战况
	public void updateFightInfo(int startTime, int attackingNum, string[] attackingNames, int[] attackingPowers,int attackNum, string[] attackNames, int[] attackPowers, int defendingNum, string[] defendingNames, int[] defendingPowers, int defendNum, string[] defendNames, int[] defendPowers,
	                            int gotoAttackNums, int gotoDefendNums)
	{
		_startTime = startTime;
		
		attackLabel.text = Translator.trans("window city battle attack party") + "(" + (attackNum + attackingNum) + ")";
		defendLabel.text = Translator.trans("window city battle defend party") + "(" + (defendNum + defendingNum) + ")";
		updateDurationTime();
		descLabels[0].text = descsString[0] + gotoDefendNums;
		descLabels[1].text = descsString[1] + gotoAttackNums;
		// The row count is the longer side; for example 2 fighting plus 3 queued attackers against
		// 1 fighting plus 1 queued defender gives 5 rows, and rows 2 to 4 have an empty defender
		// cell.
		int maxNum = Mathf.Max(attackNum + attackingNum, defendNum + defendingNum);
		// The first rows pair the fighting attackers with the defenders (red); the later rows fill
		// each side from its queue, and a side is left blank once its list runs out. Each side's
		// queue is indexed from its own fighting count.
		for(int i = 0; i < maxNum; i++)
		{
			string attackName = string.Empty, defendName = string.Empty;
			int attackPower = 0 , defendPower = 0;
			if(i < attackingNum)
			{
				attackName = attackingNames[i];
				attackPower = attackingPowers[i];
			}
			else if(i < attackingNum + attackNum)
			{
				attackName = attackNames[i-attackingNum];
				attackPower = attackPowers[i-attackingNum];
			}
			if(i < defendingNum)
			{
				defendName = defendingNames[i];
				defendPower = defendingPowers[i];
			}
			else if(i < defendingNum + defendNum)
			{
				defendName = defendNames[i-defendingNum];
				defendPower = defendPowers[i-defendingNum];
			}
			// Each call takes the next pooled row, so the loop relies on the reset done in begin
			// or parseData before it runs.
			WindowBattleCityItem item = getBattleCityItem().GetComponent<WindowBattleCityItem>();
			item.setPlayers(attackName, attackPower, defendName, defendPower, i < attackingNum ? UILabelColor.RED : UILabelColor.BODYLABEL, i);
			item.gameObject.SetActive(true);
		}
		// The grid lays out again once all rows are active.
		grid.repositionNow = true;
	}
	
	/// <summary>
	/// Log rows are drawn in list order, one pooled row per entry; the item's update renders the
	/// message assigned to it.
	/// </summary>
	private void updateFightLog(List<MessageEntry> list)
	{
		for(int i = 0; i<list.Count; i++)
		{
			WindowBattleCityLogItem item = getFightLogItem().GetComponent<WindowBattleCityLogItem>();
			item.message = list[i].getMessage();
			item.update();
			item.gameObject.SetActive(true);
		}
		gridLog.repositionNow = true;
	}
	
	/// <summary>
	/// Returns the row at _index if the pool has one, otherwise creates one under the grid and adds
	/// it to the pool; with 4 pooled rows and 6 needed, rows 0 to 3 are reused and 2 are created,
	/// and a later redraw of 3 rows hides all 6 and shows the first 3 again.
	/// </summary>
	private GameObject getBattleCityItem()
	{
		GameObject item;
		if(_battleItemCache.Count > _index)
		{
			item = _battleItemCache[_index];
		}
		else
		{
			item = ResourceManager.instance.creatGameObject(WINDOW_BATTLE_CITY_ITEM_PATH);
			_battleItemCache.Add(item);
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0,0,-10);
			grid.repositionNow = true;
		}

		_index ++;
		return item;
	}
	
	private GameObject getFightLogItem()
	{
		GameObject item;
		if(_logItemCache.Count > _logIndex)
		{
			item = _logItemCache[_logIndex];
		}
		else
		{
			item = ResourceManager.instance.creatGameObject(WINDOW_BATTLE_CITY_ITEM_LOG_PATH);
			_logItemCache.Add(item);
			item.transform.parent = gridLog.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0,0,-10);
			// Log rows are also hooked to the log panel so dragging a row scrolls that panel.
			item.GetComponent<UIDragPanelContents>().draggablePanel = contentLog;
			gridLog.repositionNow = true;
		}
		_logIndex ++;
		return item;
	}
	
	/// <summary>
	/// Hides every pooled row and rewinds the counter; the objects stay in the pool for reuse.
	/// </summary>
	private void resetBattleCityItemCache()
	{
		_index = 0;
		for(int i = 0; i<_battleItemCache.Count; i++)
		{
			_battleItemCache[i].SetActive(false);
		}
	}
	
	private void resetBattleCityLogItemCache()
	{
		_logIndex = 0;
		for(int i = 0; i<_logItemCache.Count; i++)
		{
			_logItemCache[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Draws the cached state for this sid if one exists; nothing happens for a castle not seen
	/// before.
	/// </summary>
	private void showLastView(int sid)
	{
		if(_battleCityVOMap.Contains(sid))
		{
			BattleCityVO vo = _battleCityVOMap[sid] as BattleCityVO;
			updateFightInfo(vo.startTime, vo.attackintNum, vo.attackingNames, vo.attackingPowers, vo.attackNum,  vo.attackNames, vo.attackPowers, vo.defendingNum, vo.defendingNames, vo.defendingPowers, vo.defendNum, vo.defendNames, vo.defendPowers,
                 vo.gotoAttackNums, vo.gotoDefendNums);
		}
	}
	
	
	IEnumerator WaitTime(float time){
		yield return new WaitForSeconds(time);
		getStart();
	}
	
	private void cacheVO(BattleCityVO vo)
	{
		if(_battleCityVOMap.Contains(vo.sid))
		{
			_battleCityVOMap[vo.sid] = vo as BattleCityVO;
		}
		else
		{
			_battleCityVOMap.Add(vo.sid, vo);
		}
	}
	
	private void clearVO()
	{
		_battleCityVOMap.Clear();
	}

	private ByteBuffer _data;
	/// <summary>
	/// Callback run by SceneManager.run once the battle scene is active; it marks the fight as a
	/// report, hands over the stored buffer and starts playback.
	/// </summary>
	private void battleHandler(){

		var scene = SceneManager.instance.getScene() as SceneBattle;
		FightScene.isReported = true;
		scene.setData(_data);
		scene.fightScene.startFight ();
	}
	
	/// <summary>
	/// Removes the polling timer so no more requests are sent for a destroyed window.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		TimerCenter.timerCenter.removeEvent(_timeEvent);
	}

}
