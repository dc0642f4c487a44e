/*
 * Keeps one battle group of soldier views, or a single boss view, in step with its hit points, and
 * moves it into its battle row. init splits the style string, picks normal or boss mode from the
 * slot index, then adds or removes units to match the health ratio and places, scales and turns
 * the group. Start begins a move, and Update steps the group toward its row at _speed per frame.
 * On arrival Update calls change(null,0), which puts the group back to waiting, reconciles the
 * unit count through update and passes the event to the listener set by addListener. attack starts
 * one delayed coroutine per unit, and a dying soldier view calls back into
 * removeSoldier(SoldierView) to be destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneBattleSoldierGroup : MonoBehaviour,ChangeListener {
	
	/// <summary>
	/// With the value 1, getSoldierNum can only return 0 or 1. It is also the last argument to both
	/// Layouts.
	/// </summary>
	public static int SOLDIER_MAX = 1;
	public UIPanel panel;
	private long _hpMax;
	private long _hpCurrent;
	/// <summary>
	/// Holds the last assigned health clamped only at zero, not at _hpMax, so getTrueSoldierNum can
	/// see values above the maximum.
	/// </summary>
	private long _thpCurrent;
	private int _soldierNum;
	private int _index;
	/// <summary>
	/// move, attack and wait switch this. Update only acts while it is STATE_MOVE.
	/// </summary>
	private int _state=SoldierView.STATE_WAIT;
	private string _style;
	private int _quality;
	private int _id;
	
	private List<SoldierView> soldierList=new List<SoldierView>();
	private List<BossView> bossSoldier = new List<BossView>();
	/// <summary>
	/// Step in local units per frame used by Update while moving.
	/// </summary>
	private int _speed=9;
	private Layout layout=new Layout(650,0,50,0,LAYOUT_MODE.LANDSCAPE,SOLDIER_MAX);
	
	private Layout layoutEffect=new Layout(650,0,50,0,LAYOUT_MODE.LANDSCAPE,SOLDIER_MAX);
	
	//遭遇战 作为NPC
	private bool _isNPC = false;
	// 是否是 Boss战
	int battleType;
	
	public Vector3 initPos;
	
	private ChangeListener _listener;
	
	// Use this for initialization
	public void Start () {
		// A boss group starts 50 to the right of and 150 below its placed position. Other groups
		// start where they were placed.
		if(battleType == FightScene.BOSSBATTLE)
			initPos = new Vector3(transform.localPosition.x + 50, transform.localPosition.y - 150,transform.localPosition.z);
		else 
			initPos = transform.localPosition;
		move();
	}
	
	public int id{
		get{
			return _id;
		}
		set{
			_id=value;
		}
	}
	
	/// <summary>
	/// The style is split on ':'. The first part is the style name, and a second part equal to "1"
	/// marks an NPC group. An empty style returns before any state changes.
	/// </summary>
	public void init(int direct,int index,long currentHp, long hpMax, string style,int quality,int bType){
		Log.info("style="+style);
		if(string.IsNullOrEmpty(style)) return;
		string[] styleS = style.Split (':');
		_isNPC = styleS [1] == "1" ? true : false;
		_style=styleS[0];
		this.index=index;
		_quality=quality;
		_hpMax=hpMax;
		// Set after _hpMax so that the setter clamps against the new maximum.
		this.currentHp=currentHp;
		// Only slot 6 can take the passed battle type. Every other slot is forced to normal.
		if(index == 6)
			battleType=bType;
		else
			battleType=FightScene.NORMAL;
		
		if (battleType == FightScene.BOSSBATTLE) {
			// Boss count is floor(hp/max). For example 500/1000 gives 0, which is raised to 1
			// below because hp is not zero, and 1000/1000 gives 1.
			_soldierNum = getBossNum ();
			if(_soldierNum==0&&_hpCurrent!=0){
				_soldierNum=1;
			}
			if(_soldierNum<soldierList.Count){
				int length=soldierList.Count-_soldierNum;
				removeSoldier(length);
			}else{
				// Although the target count is passed, addSoldier ignores it for the boss type and
				// adds exactly one boss view.
				addSoldier(_soldierNum,battleType);
			}
		} else {
			// For example hp 300 of 1000 gives floor(0.3*1)=0, which is raised to 1. Only hp 0
			// leaves the group empty.
			_soldierNum=getSoldierNum();
			if(_soldierNum==0&&_hpCurrent!=0){
				_soldierNum=1;
			}
			if(_soldierNum<soldierList.Count){
				int length=soldierList.Count-_soldierNum;
				removeSoldier(length);
			}else{
				int length=_soldierNum-soldierList.Count;
				addSoldier(length,battleType);
			}
		}
		
		
		// Direction is set last so that it reaches the soldier views just added.
		adjustPostion();
		reScale();
		setDirect(direct);
	}
	
	/**
	 * 克制效果
	 * */
	public void InstanteAttackEffect(Vector3[] tarpos){
		for(int i=0;i<tarpos.Length;i++){
			GameObject obj=Instantiate(Resources.Load("Rabbit/fire"))as GameObject;
			obj.transform.parent=this.transform.parent;
			obj.transform.localScale=new Vector3(0.5f,0.5f,0.5f);
			obj.transform.localPosition=new Vector3(tarpos[i].x,tarpos[i].y,-110);
		}
	}

	public void adjustBossPosition()
	{
		// Uses a fixed x of -420 and waiting-row entry 12. z is -index*10, so slot 6 sits at -60.
		transform.localPosition = new Vector3(-420,SceneBattleDef.LOCATION_BATTLE_WAITING[12],-index*10);
	}

	//调整位置
	public void adjustPostion(){
		// A boss in slot 6 uses x 200 and waiting entry 9. Every other group uses the X and
		// waiting entries of its own index.
		if (battleType == FightScene.BOSSBATTLE && _index == 6) {
			transform.localPosition = new Vector3 (200, SceneBattleDef.LOCATION_BATTLE_WAITING [_index + 3], -index * 10);
		}else
			transform.localPosition = new Vector3 (SceneBattleDef.LOCATION_BATTLE_X [_index], SceneBattleDef.LOCATION_BATTLE_WAITING [_index], -index * 10);
	}
	//重新调整二维大小
	public void reScale()
	{
		transform.localScale=new Vector3 (1,1,1);
	}
	
	// Update is called once per frame
	public void Update () {
		if(_state==SoldierView.STATE_WAIT){
			
		}else if(_state==SoldierView.STATE_ATTACK){
			
		}else if(_state==SoldierView.STATE_MOVE){
			//组已经移动到战斗位置
			int tIndex=0;
			// A boss in slot 6 heads for battle row entry 12. Other groups use their own index.
			if(battleType == FightScene.BOSSBATTLE && _index == 6) {
				tIndex=_index+6;
			} else {
				tIndex=_index;
			}
			
			// Steps by _speed until within one step of the target, then snaps. For example y 100,
			// target 80, speed 9 gives 91, then 82, then a snap to 80. The change(null,0) it then
			// sends switches the state to wait, so the snap runs once.
			if(transform.localPosition.y-_speed>SceneBattleDef.LOCATION_BATTLE[tIndex]){
				transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y-_speed,transform.localPosition.z);
			}else if(transform.localPosition.y+_speed<SceneBattleDef.LOCATION_BATTLE[tIndex]){
				transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+_speed,transform.localPosition.z);
			}else{
				transform.localPosition=new Vector3(transform.localPosition.x,SceneBattleDef.LOCATION_BATTLE[tIndex],transform.localPosition.z);
				change(null,0);
			}
		}
	}
	
	public int index{ 
		get{
			return _index;
		}
		set{
			_index=value;
		}
	}
	//组开始攻击
	public void attack(bool iseffect,Vector3[] tarpos){
		
		// Each unit gets its own coroutine with a random delay of 0 to 0.7 seconds, which staggers
		// the group's attacks.
		if (battleType == FightScene.BOSSBATTLE) {
			_state = SoldierView.STATE_ATTACK;
			for (int i = 0; i < bossSoldier.Count; i++) {
				float rt = RandomKit.randomValue (0f, 0.7f);
				StartCoroutine (attack (null, bossSoldier [i], rt, iseffect, tarpos));
			}
		} else {
			_state=SoldierView.STATE_ATTACK;
			
			for(int i=0;i<soldierList.Count;i++){
				float rt = RandomKit.randomValue(0f,0.7f);
				StartCoroutine(attack(soldierList[i],null,rt,iseffect,tarpos));
			}
		}
	}
	
	/// <summary>
	/// Each call carries exactly one non-null unit, either a soldier view or a boss view.
	/// </summary>
	IEnumerator attack(SoldierView soldier,BossView bossView,float interval,  bool iseffect, Vector3[] tarpos){
		yield return new WaitForSeconds(interval);
		if (soldier != null)
			soldier.attack (iseffect, tarpos);
		
		// For the long1, long2 and long3 styles the boss always attacks with its effect on and
		// returns early, ignoring iseffect.
		if (_style == "long1" || _style == "long2" || _style == "long3") {
			if (bossView != null) {
				bossView.setAttackEffect (true);
				bossView.attack (true, tarpos);
				yield break;
			}
		}
		
		if (bossView != null) {
			bossView.attack (iseffect, tarpos);
		}
		
	}
	
	/// <summary>
	/// long3 spawns two fire spouts at slot X entries 0 and 3, at y -150. long2 and long1 each
	/// spawn six effects, one at every slot's waiting position. long2 plays its sound once; long3
	/// and long1 play theirs once per spawned effect.
	/// </summary>
	public void InstanteAttackEffect(){
		if(_style=="long3"){
			for(int i=0;i<2;i++){
				GameObject obj=Instantiate(Resources.Load("Effect/AOE/Firespout/pout"))as GameObject;
				obj.transform.parent=this.transform.parent;
				obj.transform.localPosition=new Vector3(SceneBattleDef.LOCATION_BATTLE_X[i*3],-150,-110);
				AudioManager.instance.play("sounds/long3");
			}
		}else if(_style=="long2"){
			for(int i=0;i<6;i++){
				GameObject obj=Instantiate(Resources.Load("Effect/AOE/poisonExplosion/Poison"))as GameObject;
				obj.transform.parent=this.transform.parent;
				obj.transform.localScale=new Vector3(0.5f,0.5f,0.5f);
				obj.transform.localPosition=new Vector3(SceneBattleDef.LOCATION_BATTLE_X[i],SceneBattleDef.LOCATION_BATTLE_WAITING[i],-110);
			}
			AudioManager.instance.play("sounds/long2");
		}else if(_style=="long1"){
			for(int i=0;i<6;i++){
				GameObject obj=Instantiate(Resources.Load("Effect/AOE/IceStorm/Ice"))as GameObject;
				obj.transform.parent=this.transform.parent;
				obj.transform.localScale=new Vector3(0.5f,0.5f,0.5f);
				obj.transform.localPosition=new Vector3(SceneBattleDef.LOCATION_BATTLE_X[i],SceneBattleDef.LOCATION_BATTLE_WAITING[i],-110);
				AudioManager.instance.play("sounds/long1");
			}
		}
	}
	
	/// <summary>
	/// Only soldier views are told to wait. Boss views are left as they are.
	/// </summary>
	public void wait(){
		_state=SoldierView.STATE_WAIT;
		for(int i=0;i<soldierList.Count;i++){
			soldierList[i].wait();
		}
	}
	
	public void move(){
		_state=SoldierView.STATE_MOVE;
		for(int i=0;i<soldierList.Count;i++){
			soldierList[i].move();
		}
	}
	
	public void addHp(int value){
		// Goes through the currentHp setter, so the result is clamped to 0.._hpMax.
		currentHp=currentHp+value;
	}
	
	public void decrHp(long value){
		currentHp=currentHp-value;
	}
	
	public long currentHp{
		get{
			return _hpCurrent;
		}
		set{
			// For example, with a max of 1000, setting 1200 stores 1200 in _thpCurrent and 1000 in
			// _hpCurrent. Setting -50 stores 0 in both.
			if(value<0)
			{
				_thpCurrent = 0;
			}else
			{
				_thpCurrent = value;
			}
			if(value>_hpMax){
				value=_hpMax;
			}else if(value<0){
				value=0;
			}
			_hpCurrent=value;
		}
	}
	
	public long hpMax{
		get{
			return _hpMax;
		}
		set{
			_hpMax=value;
		}
	}
	
	public void setDirect(int direct){
		for(int i=0;i<soldierList.Count;i++){
			soldierList[i].setDirect(direct);
		}
	}
	
	/// <summary>
	/// Zero health clears all soldier views. In boss mode units are only removed here, never added.
	/// Normal mode adds or removes to match the count.
	/// </summary>
	public void update(){
		if(currentHp==0){
			clear();
		} else if (battleType == FightScene.BOSSBATTLE) {
			_soldierNum = getBossNum ();
			if(_soldierNum==0&&_hpCurrent!=0){
				_soldierNum=1;
			}
			if(_soldierNum<soldierList.Count){
				int length=soldierList.Count-_soldierNum;
				removeSoldier(length);
			}
		} else {
			_soldierNum = getSoldierNum ();
			if(_soldierNum==0&&_hpCurrent!=0){
				_soldierNum=1;
			}
			if(_soldierNum<soldierList.Count){
				int length=soldierList.Count-_soldierNum;
				removeSoldier(length);
			}else{
				int length=_soldierNum-soldierList.Count;
				addSoldier(length,battleType);
			}
		}
	}
	
	public int getTrueSoldierNum()
	{
		// Uses the unclamped health. Any ratio whose floor does not exceed SOLDIER_MAX returns 1,
		// so 0 health also returns 1 and 2500/1000 returns 1.
		float v=(float)_thpCurrent/(float)_hpMax;
		int n=(int)Mathf.Floor(v);
		n = n > SOLDIER_MAX ? SOLDIER_MAX : 1;
		return n;
	}
	
	public int getSoldierNum(){
		//以以前的逻辑，使用军队总体血量掉血
		float v=(float)_hpCurrent/(float)_hpMax;
		// For example 1000/1000 gives 1 and 999/1000 gives 0.
		int n=(int)Mathf.Floor(v*SOLDIER_MAX);
		
		n = n > SOLDIER_MAX ? SOLDIER_MAX : n;
		
		return n;
	}
	
	public int getBossNum() {
		float v = (float)_hpCurrent / (float)_hpMax;
		// Has no upper clamp, but _hpCurrent never exceeds _hpMax, so the result is 0 or 1 for a
		// positive maximum.
		int n = (int)Mathf.Floor (v);
		
		return n;
	}

    /**
     * 增加普通士兵
     */
	public void addSoldier(){
		// The new unit sits at the group's origin. Slots above 5 are turned 180 degrees about Y to
		// face the other side.
		GameObject gameObj = BattleSoldierManager.Instance.CreateRole (_style,_quality);
		
		Color color;
		// Both branches give opaque white.
		if (_isNPC) {
			color = new Color (1f, 1f, 1f, 1f);
		} else {
			color = new Color (1f, 1f, 1f, 1);
		}
		gameObj.transform.parent = transform;
		gameObj.transform.localPosition = Vector3.zero;
		if (_index > 5) {
			gameObj.transform.eulerAngles = new Vector3 (0, 180, 0);
		}
		SoldierView soldierView=gameObj.GetComponent<SoldierView>();
		soldierList.Add(soldierView);
		soldierView.SoldierGroup=this;
		soldierView.setStyle(_style,color,_quality);
		soldierView.wait();
		// Only the first soldier view added is given the group as its listener.
		if(soldierList.Count==1){
			soldierList[0].setListener(this);
		}
	}

    /**
     * vip动画实例化（旧版）
     * @return
     */
	private GameObject CreateFighter(){
		
		GameObject fighter = null;
		// Any style other than "Soldier" loads the same prefab.
		if(_style=="Soldier")
		{
			//第一种类型，斗士
			fighter = (GameObject)Instantiate(Resources.Load("PVZ/orgabisms/Axe Raider"));
			
		}else if(_style=="qiibing")
		{
			fighter = (GameObject)Instantiate(Resources.Load("PVZ/orgabisms/Assassin"));
		}else
		{
			//刺客
			fighter = (GameObject)Instantiate(Resources.Load("PVZ/orgabisms/Assassin"));
		}
		return fighter;
	}

    /**
     * 添加怪兽
     */
	public void addSoldierBoss(){
		// The boss view is placed at a fixed offset of (90,130,35) inside the group. Only the
		// first boss added gets the group as its listener.
		GameObject gameObj = (GameObject)Instantiate(Resources.Load("scenes/SceneBattle/BossSoldier"));
		
		Color color;
		if (_isNPC) {
			color = new Color (SoldierView.NPC_COLOR_R, SoldierView.NPC_COLOR_G, SoldierView.NPC_COLOR_B, 1f);
		} else {
			color = new Color (1f, 1f, 1f, 1);
		}
		gameObj.transform.parent = transform;
		gameObj.transform.localPosition = new Vector3 (90f, 130f, 35f);
		BossView boss = gameObj.GetComponent<BossView> ();
		boss.isBoss = true;
		boss.Style = _style;
		bossSoldier.Add (boss);
		boss.SoldierGroup=this;
		boss.wait();
		gameObj.transform.localScale=new Vector3(1,1,1);
		if(bossSoldier.Count==1){
			bossSoldier[0].setListener(this);
		}
	}

    /**
     * 新增
     * @param len
     * @param btype
     */
	public void addSoldier(int len, int btype){
		// For the boss type len is ignored and a single boss view is added.
		if (btype == FightScene.BOSSBATTLE) {
			addSoldierBoss ();
		}else{
			for(int i=len;i>0;i--){
				addSoldier();
			}
		}
	}
	
	/**
	 * 移除士兵
	 * */
	public void removeSoldier(int len){
		// Caps len at the list size so the loop never asks for more soldiers than exist.
		if(len>soldierList.Count){
			len=soldierList.Count;
		}
		for(int i=len;i>0;i--){
			removeSoldier();
		}
	}
	/**
	 * 移除boss
	 * */
	public void removeBoss(BossView bossView){
		// Detaching first takes the object out of the hierarchy at once, since Destroy only
		// completes at the end of the frame.
		bossView.transform.parent=null;
		Destroy(bossView);
		Destroy(bossView.gameObject);
	}
	/**
	 * 移除士兵
	 * */
	public void removeSoldier(){
		//执行掉血动作
		int index=soldierList.Count-1;
		// The last soldier leaves the list and layout immediately but is only marked dead. The
		// soldier view fades itself out and then calls removeSoldier(SoldierView) to be destroyed.
		SoldierView soldierView=soldierList[index];
		soldierList.RemoveAt(index);
		layout.removeItem(soldierView.transform);
		soldierView.setDead();
	}
	/**
	 * 移除单个士兵
	 * */
	public void removeSoldier(SoldierView soldierView){
		soldierView.transform.parent=null;
		Destroy(soldierView);
		Destroy(soldierView.gameObject);
	}
	/**
	 * 全部清除
	 * */
	public void clear(){
		// Removes soldier views only. Boss views are untouched.
		removeSoldier(soldierList.Count);
	}
	
	public void addListener(ChangeListener listener)
	{
		_listener = listener;
	}
	
	public void removeListener ()
	{
		_listener = null;
	}
	
	public void change (object source, int type)
	{
		// Type 0 is what Update sends when the group reaches its battle row.
		if(type==0){
			wait ();
			update();
			if (_listener != null)
				_listener.change (this, type);
		}
	}
	
	public string getAudioEffect(){
		// For example the style "Archer" gives "sounds/Archer_attack".
		return "sounds/"+_style+"_attack";
	}
	
	/// <summary>
	/// The remaining overloads ignore their events.
	/// </summary>
	public void change (object source, int type, int value)
	{
	}
	
	public void change (object source, int type, int v1, int v2)
	{
	}
	
	public void change (object source, int type, int v1, int v2, int v3)
	{
	}
	
	public void change (object source, int type, int v1, long v2, int v3)
	{
	}
	
	public void change (object source, int type, object value)
	{
	}
	
	public void change (object source, int type, object v1, object v2)
	{
	}
	
	public void change (object source, int type, object v1, object v2, object v3)
	{
	}
}
