/*
 * Drives the main HUD that stays on screen across the city, manor and world scenes. It shows the
 * player's head, name, level, experience, vigor, fight power, resources, VIP state, mail and task
 * badges, and the world-map coordinate inputs. In init it registers as a change listener on the
 * scene, the manor bases, the player and PlayerPort, then sends server requests whose replies come
 * back by string tag through action. Button clicks arrive as change(source, type), where a numeric
 * type code selects the reaction. Two one-second timers feed onTimer: "updateUI" lives while the
 * window is enabled, and "updateVipTime" runs until the trial VIP countdown ends.
 */
using UnityEngine;

public class WindowUI : NGUI_windowBase,ActionListener ,TimerListener{
	public enum GN { JINGHUAYING = 30 } // player level that opens a function; rune camp as Rune.PLAYER_LIMIT_LEVEL

	/// <summary>
	/// The index order is relied on everywhere: 0 is the city, 1 the manor and 2 the world. _index,
	/// GoToWorldBtn and nextScene all depend on it, and SCENE_MAX matches its length.
	/// </summary>
	public static readonly string[] SCENES_NAMES = new string[]{"SceneCity","SceneManor","SceneWorld"};
	public const int SCENE_MAX = 3;

	public WindowQueues queue;
	public WindowUIButtonGroup windowuiButtionGroup;

	public GameObject upUI;
	public UISprite spriteCity;
	public UISprite iconHead;
	public UISprite vipSprite;
	public UILabel nameLabel;
	public UILabel lvlLabel;
	public UILabel fightLabel;
	public UISlider LVProgressBar;
	public UISlider VIGORProgressBar;
	public GameObject roleInfoBg;
	public GameObject buttonInfoBg;
	public GameObject goCityBtn;
	public UILabel goCityLabel;
	public Transform[] goCityDot;

	public UILabel goldLabel;
	public UILabel moneyLabel;
	public UILabel ironLabel;
	public UILabel foodLabel;
	public UILabel woodLabel;
	public UILabel leatherLabel;

	/// <summary>
	/// Holds the VIP level last written to vipLabel. Update compares it each frame with the
	/// player's VIP level to detect a change. In the real-VIP branches it stores getReallyVipLevel
	/// instead.
	/// </summary>
	public int oldvip = -1;
	public UILabel vipLabel;

	public GameObject[] pages;
	public GameObject[] worldAndmain = new GameObject[2];
	public MyUICenterOnChild center;

	/// <summary>
	/// Position of the current scene in SCENES_NAMES, set by initIndex. It stays 0 when no name
	/// matches.
	/// </summary>
	private int _index;
	private TimerEvent _timeEvent;
	private TimerEvent _vipTimeEvent;

	public NewStateItem newMailNum;
	public NewStateItem newTaskNum;
	private Union union;
	private LocationXY locatxy = new LocationXY();

	/// <summary>
	/// These are the two values of xyCoordinateStatus. In show mode the inputs mirror the world-map
	/// centre every second. In search mode they keep what the player types.
	/// </summary>
	public static int XYSHOW = 0;
	public static int XYSEARCH = 1;
	/// <summary>
	/// Maximum number of saved locations per record list, checked by AddRecordMessage.
	/// </summary>
	public static int RECORDNUMS = 10;
	public static WindowUI self;
	public UIInput xcoordinate;
	public UIInput ycoordinate;
	private GameObject currentObject;
	public GameObject missionGuideTarget;
	public GameObject mainBigGuideTarget;
	public GameObject playGuideTarget;
	public GameObject taskGuideTarget;
	public GameObject resourceGuideTarget;
	public int xyCoordinateStatus;
	public GameObject searchWindow;
	public UIInput searchX;
	public UIInput searchY;

	public GameObject lowpersonButton;
	public GameObject aresButton;

	public static System.Collections.Generic.List<RecordMessage>  recordMessages = new System.Collections.Generic.List<RecordMessage>(); 
	public static bool activityIsShow = false;

	private RaycastHit outhit;   
	private Ray ray; 
	private Camera uiCamera;
	public GameObject tavernGuide7;
	/// <summary>
	/// Raises the window depth and hides the top bar.
	/// </summary>
	public void setMissionShow(){
		this.DepthType = DepthWindow.DEPTH_THIRTEEN;
		this.upUI.SetActive(false);
	}
	/// <summary>
	/// self is set before anything else, so other code can reach this window as soon as init runs.
	/// The mail and union requests return later through action.
	/// </summary>
	public override void init(){
		base.init();
		self = this;
		SceneManager.instance.getScene().addListener(this);
		ManorBases manorBase= Player.self.getManorBases();
		manorBase.getChangeListenerList().addListener(this);
		Player.self.getChangeListenerList().addListener(this);
		PlayerPort.instance.addListener (this);
		GetNewMail ();
		GetUnion ();
		this.ChangNewTaskType (Player.self.getFinishTaskNum ());
		initTaskNum = Player.self.getFinishTaskNum ();
		// initIndex must run before GoToWorldBtn and the worldAndmain toggle below, because both
		// read _index.
		initIndex();
		this.vipSprite.spriteName = "icon_ui_VIP" + "" + Player.self.getVipLevel ().ToString ();
		// The UI camera is needed by the raycast in Update. This line throws if no object carries
		// the "uiCamera" tag.
		uiCamera =	(Camera)GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
		// Fills every label once, so the HUD is complete before the first updateUI tick.
		update();

		GoToWorldBtn(_index);
		// worldAndmain[0] is shown only in the world scene (index 2), and worldAndmain[1] in the
		// other two scenes.
		if(_index == 2){
			worldAndmain[0].SetActive(true);
			worldAndmain[1].SetActive(false);
		}else{
			worldAndmain[0].SetActive(false);
			worldAndmain[1].SetActive(true);
		}
		if(Player.self != null) {
			// There are three VIP cases. Level 0 or below shows the recharge prompt. A real VIP
			// level above 0 shows that level. Otherwise the level is a trial VIP, whose end time
			// comes from the VIP activity service.
			if(Player.self.getVipLevel() <= 0) {
				vipLabel.text = Translator.trans("VipButtonRecharge");
				oldvip = Player.self.getVipLevel();
			} else if(Player.self.getReallyVipLevel() > 0){
				vipLabel.text = Translator.trans("vipButtonShowLabel", "" + Player.self.getReallyVipLevel());
				oldvip = Player.self.getReallyVipLevel();
			} else {
				vipLabel.text = Translator.trans("tiYanVipButtonShowLabel", "" + Player.self.getVipLevel());
				oldvip = Player.self.getVipLevel();
				TimeActivityService songsda = (TimeActivityService)Player.self.getActivityServerByType(ActivityService.TYPE_VIP);
				if (songsda != null) {
					vipEndTime = songsda.getEndTime();
				}
			}
			// fightcount starts at -1, so the first check here writes the label unless the power
			// is also -1.
			if(Player.self.getManorBases().getFightPower() != fightcount){
				fightcount = Player.self.getManorBases().getFightPower (); 
				fightLabel.text = StringKit.intToThousand (fightcount);
			}
		}

		updateVipTime();
		// The VIP timer is always added. onTimer removes it on the first tick where vipEndTime is
		// 0 or below.
		_vipTimeEvent = new TimerEvent(this, "updateVipTime", 1000);
		TimerCenter.timerCenter.addEvent(_vipTimeEvent);
	}

	/// <summary>
	/// Once the VIP timer has removed itself, a time set here shows only when updateVipTime is
	/// called again, for example by the trial branch in Update.
	/// </summary>
	public void setvipEndTime (int vipEndTime){
		this.vipEndTime = vipEndTime;
	}

	public void setXYShow(){
		this.xyCoordinateStatus = XYSHOW;
	}
	public void setXYSearch(){
		// Empties both inputs so the player starts typing from blank fields.
		this.xyCoordinateStatus = XYSEARCH;
		this.xcoordinate.label.text = string.Empty;
		this.ycoordinate.label.text = string.Empty;
	}
	/// <summary>
	/// The "updateUI" timer only runs while the window is enabled. OnEnable creates a new event
	/// each time it runs.
	/// </summary>
	protected override void OnDisable(){
		base.OnDisable();
		TimerCenter.timerCenter.removeEvent (_timeEvent);
	}
	protected override void OnEnable(){
		base.OnEnable();
		_timeEvent = new TimerEvent(this, "updateUI", 1000);
		TimerCenter.timerCenter.addEvent(_timeEvent);
	}
	/// <summary>
	/// Remaining time is the end time minus now, both in seconds. For example, an end time of 1000
	/// at a current time of 940 formats 60 seconds through DateKit. Once the end time has passed,
	/// vipEndTime is reset to 0 so onTimer drops the timer.
	/// </summary>
	public void updateVipTime() {
		if(vipEndTime > 0) {
			currentTime = TimeKit.getSecondTime();
			if (currentTime <= vipEndTime) {
				vipTimeLabel.text = DateKit.toString (this.vipEndTime - this.currentTime);
			}else {
				vipEndTime = 0;
				vipTimeLabel.text = string.Empty;
			}
		}else {
			vipTimeLabel.text = string.Empty;
		}
	}
	/// <summary>
	/// Dispatches on the action string given when each TimerEvent was created.
	/// </summary>
	public void onTimer(TimerEvent timerEvent){
		if(timerEvent.getAction() == "updateUI"){
			update();
		}
		if(timerEvent.getAction() == "updateVipTime"){
			updateVipTime();
			// Removing the event stops the countdown after the trial VIP has expired or was
			// cleared.
			if (vipEndTime <= 0) {
				TimerCenter.timerCenter.removeEvent (timerEvent);
			}
		}
	}

	/// <summary>
	/// Takes the first entry of SCENES_NAMES that matches the active scene.
	/// </summary>
	public void initIndex(){
		for(int i=0;i<SCENES_NAMES.Length;i++){
			if(SceneManager.instance.compareScene(SCENES_NAMES[i])){
				_index = i;
				break;
			}
		}
	}

	/*------Top Range------Bottom Range------*/
	public Vector2 getUpMenuBarRange(){
		// The top bar spans from the standard stage height minus the y scale of roleInfoBg up to
		// the full standard height. The bottom bar spans from 0 up to the y scale of buttonInfoBg.
		// Both use localScale.y as the bar's height.
		return new Vector2(ConstantStage.STAGE_STANDARD_HEIGHT-roleInfoBg.transform.localScale.y,ConstantStage.STAGE_STANDARD_HEIGHT);
	}
	public Vector2 getDownMenuBarRange(){
		return new Vector2(0,buttonInfoBg.transform.localScale.y);
	}
	/// <summary>
	/// Last fight power shown. The -1 start value forces the first write in init.
	/// </summary>
	int fightcount = -1;
	/// <summary>
	/// Callback stored by AddRecordMessage and run in action when the server confirms the record.
	/// </summary>
	CallBack callback;
	/// <summary>
	/// Trial VIP end time in the same seconds as TimeKit.getSecondTime. A value of 0 means there is
	/// no countdown.
	/// </summary>
	int vipEndTime ;
	int currentTime;
	/// <summary>
	/// Finished-task count last shown on the task badge. update compares against it so the badge is
	/// only redrawn on a change.
	/// </summary>
	private int initTaskNum ;

	/// <summary>
	/// Returns 0 when no object has the "WindowWorldBackGround" tag, which happens outside the
	/// world map. Otherwise it returns the map's centre x.
	/// </summary>
	private int  getXcoordinate(){
		int xC=0;
		if (GameObject.FindWithTag("WindowWorldBackGround") != null) {
			WindowWorldBackGround window = GameObject.FindWithTag("WindowWorldBackGround").GetComponent<WindowWorldBackGround> ();
			xC = window.GetCenterX();
		}
		return xC;
	}

	private int  getYcorrdinate(){
		int yc = 0;
		if (GameObject.FindWithTag("WindowWorldBackGround") != null) {
			WindowWorldBackGround window = GameObject.FindWithTag("WindowWorldBackGround").GetComponent<WindowWorldBackGround> ();
			yc = window.GetCenterY ();
		}
		return yc;
	}
	/// <summary>
	/// Called by the "updateUI" timer every second and by change types 10001 and 10002.
	/// </summary>
	public override void update(){
		if( Player.self == null ){
			return;
		}
		if (iconHead != null){
			// When no head style is set, the default head is chosen by sex: 1 gives the male head,
			// any other value the female head.
			if(Player.self.Style == null){
				iconHead.spriteName = (Player.self.getSex () == 1) ? "icon_head_male1" : "icon_head_female1";
			}
			else{
				iconHead.spriteName = Player.self.Style;
			}
			iconHead.MakePixelPerfect ();
		}
		if(initTaskNum != Player.self.getFinishTaskNum ()){
			initTaskNum = Player.self.getFinishTaskNum ();
			this.ChangNewTaskType (Player.self.getFinishTaskNum ());
		}
		nameLabel.text = Player.self.getName();
		// Reuses the change handler: type 0 redraws the resource labels and type 2 redraws the
		// vigor and level bars.
		change(null,0);
		change(null,2);
		// The map-centre coordinates are written only in show mode, so text the player is typing
		// in search mode is not overwritten.
		if(this.xyCoordinateStatus == XYSHOW){
			this.xcoordinate.label.text = "" + getXcoordinate();
			this.ycoordinate.label.text = ""+ getYcorrdinate ();
		}
	}
	/// <summary>
	/// Unity calls this every frame, unlike update, which the timer calls once per second.
	/// </summary>
	void Update(){
		// In search mode, a click whose ray hits a collider not tagged "worldsearch" returns the
		// inputs to show mode. A click that hits nothing leaves search mode on.
		if(xyCoordinateStatus == XYSEARCH && Input.GetMouseButtonDown(0) ){  
			ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (ray, out outhit) && !outhit.transform.CompareTag("worldsearch")) {
				this.setXYShow();
			}
		}
		// Selecting an input enters search mode and clears that input. currentObject records which
		// input was cleared last, so moving to the other input clears it once and not every frame.
		if(UICamera.selectedObject == xcoordinate.gameObject ){
			if(this.xyCoordinateStatus == XYSHOW ){
				xyCoordinateStatus = XYSEARCH;
				currentObject = xcoordinate.gameObject;
				xcoordinate.label.text = string.Empty;
			}else if(currentObject != xcoordinate.gameObject){
				currentObject = xcoordinate.gameObject;
				xcoordinate.label.text = string.Empty;
			}		
		}
		if(UICamera.selectedObject == ycoordinate.gameObject ){
			if(this.xyCoordinateStatus == XYSHOW ){
				xyCoordinateStatus = XYSEARCH;
				currentObject = ycoordinate.gameObject;
				ycoordinate.label.text = string.Empty;
			}else if(currentObject != ycoordinate.gameObject){
				currentObject = ycoordinate.gameObject;
				ycoordinate.label.text = string.Empty;
			}
		}
		// Checks the VIP level every frame. A drop to 0 clears the countdown. A change to a
		// positive level either shows the real VIP level or restarts the trial countdown. An
		// unchanged level that has become real while a countdown runs switches the display to the
		// real level.
		if(Player.self != null){
			if( Player.self.getVipLevel() != oldvip && Player.self.getVipLevel() == 0) {
				vipLabel.text = Translator.trans("VipButtonRecharge");
				oldvip = Player.self.getVipLevel();
				vipTimeLabel.text = string.Empty;
				vipEndTime = 0;
			} else if(Player.self.getVipLevel() != oldvip && Player.self.getVipLevel() > 0) {
				if(Player.self.getReallyVipLevel() > 0){
					vipLabel.text = Translator.trans("vipButtonShowLabel", "" + Player.self.getReallyVipLevel());
					oldvip = Player.self.getReallyVipLevel();
					vipTimeLabel.text = string.Empty;
					vipEndTime = 0;
				} else {
					vipLabel.text = Translator.trans("tiYanVipButtonShowLabel", "" + Player.self.getVipLevel());
					oldvip = Player.self.getVipLevel();
					TimeActivityService timeServer = (TimeActivityService)Player.self.getActivityServerByType(ActivityService.TYPE_VIP);
					if (timeServer != null) {
						vipEndTime = timeServer.getEndTime();
					}
					updateVipTime();
					// Restarts the one-second countdown, because the previous VIP timer may
					// already have removed itself.
					_vipTimeEvent = new TimerEvent(this, "updateVipTime", 1000);
					TimerCenter.timerCenter.addEvent(_vipTimeEvent);
				}
				vipSprite.spriteName = "icon_ui_VIP" + "" + Player.self.getVipLevel ().ToString ();
			}else if(Player.self.getVipLevel() == oldvip &&  Player.self.getReallyVipLevel() > 0 && vipEndTime > 0){
				vipLabel.text = Translator.trans("vipButtonShowLabel", "" + Player.self.getReallyVipLevel());
				oldvip = Player.self.getReallyVipLevel();
				vipTimeLabel.text = string.Empty;
				vipEndTime = 0;
			}

		}
	}

	public UILabel vipTimeLabel;



	/// <summary>
	/// base.change runs first. Then the numeric type code chooses one reaction, and any unlisted
	/// code only gets the base handling.
	/// </summary>
	public override void change(object source,int type){
		base.change(source,type);
		if( type == 19 ){
			this.center.SetCenteredObject(pages[1]);
		}else if( type == 18 ){
			this.center.SetCenteredObject(pages[0]);
		}else if( type == 0 ){
			// Each resource is coloured by resourceColorChange against its protected amount and
			// its maximum. The project resource index used for each is 1 money, 2 iron, 5 food, 3
			// wood and 4 leather.
			ManorBases mb = Player.self.getManorBases ();
			goldLabel.text =  StringKit.intToThousand(Player.self.getTolGold ());
			moneyLabel.text = resourceColorChange(mb.getMoney(),mb.getProjectResource(1),mb.getMaxMoney());
			ironLabel.text = resourceColorChange(mb.getIron(),mb.getProjectResource(2),mb.getMaxIron());
			foodLabel.text = resourceColorChange(mb.getFood(),mb.getProjectResource(5),mb.getMaxFood());
			woodLabel.text = resourceColorChange(mb.getWood(),mb.getProjectResource(3),mb.getMaxWood());
			leatherLabel.text = resourceColorChange(mb.getLeather(),mb.getProjectResource(4),mb.getMaxLeather());
		}else if( type == 2 ){
			Player p = Player.self;

			// Bar fractions are computed as floats. Experience is measured against
			// LEVEL_EXPS[level-1]; for example, level 3 reads LEVEL_EXPS[2].
			float ptVIGOR = (float)p.getGinger()/(float)p.getMaxGinger();
			VIGORProgressBar.sliderValue = ptVIGOR;

			LVProgressBar.sliderValue = ((float)p.getExp())/((float)Player.LEVEL_EXPS[p.getLevel()-1]);
			lvlLabel.text = "" + p.getLevel();
		}else if( type == 11 ){
			// The button's name holds the index written by GoToWorldBtn. Adding one moves the icon
			// to the next scene, and GoToWorldBtn wraps 3 back to 0. For example, name "2" becomes
			// 3, which becomes 0, the city. The scene change below cycles City, then Manor, then
			// World, then City.
			int next = int.Parse((source as NGUI_buttonBase).name);
			this.GoToWorldBtn(++next);
			if (SceneManager.instance.getScene ().name == "SceneCity"){
				SceneManager.run("SceneManor");
			}else if (SceneManager.instance.getScene ().name == "SceneManor"){
				SceneManager.run("SceneWorld");
			}else if(SceneManager.instance.getScene ().name == "SceneWorld"){
				SceneManager.run("SceneCity");
			}
		}else if( type == 71 ){
			WindowManager.openWindow("WindowMission",this);
			NGUIPosition.ContinueGuide(10);
		}else if( type == 59 ){
			WindowManager.openWindow("WindowTask",this);
			NGUIPosition.ContinueGuide(40);
		}else if( type == 60 ){
			WindowGoods w = WindowManager.openWindow("WindowGoods",this) as WindowGoods;
			w.initGoods();
		}else if( type == 68 ){
			nextScene();
		}else if( type == 69 ){
			SceneManager.run(SCENES_NAMES[1]);//Manor
		}else if( type == 70 ){
			SceneManager.run(SCENES_NAMES[0]);//City
		}else if(type == 3002){
			// While the beginner guide is started, the logout time is 0 and the guide step is 36,
			// this click is ignored.
			if(WindowBeginnerGuide.isStartGride && Player.self.getLogoutTime () == 0 && WindowBeginnerGuide.a == 36){
				return;
			}
			WindowPlayer w = WindowManager.openWindow( "WindowPlayer",this ) as WindowPlayer;
			NGUIPosition.ContinueGuide(29);
		}else if (type == 3017){
			if(WindowBeginnerGuide.isStartGride && Player.self.getLogoutTime () == 0 && WindowBeginnerGuide.a == 36){
				return;
			}
			WindowManager.openWindow("WindowResourceList",this);
			NGUIPosition.ContinueGuide(43);
		}else if( type == 3021 ){
			windowReadyFight window = WindowManager.openWindow( "WindowArmy",this ) as windowReadyFight;
			window.setState(2);
			this.FunctionGuide();
		}else if(type == 79){
			// The source's object name picks the reaction. Every branch stops that button's blink
			// and sets activityIsShow.
			if(((ButtonBase)source).gameObject.name == "lowPersonButton"){
				lowpersonButton.GetComponent<BlinkKit>().pause();
				activityIsShow = true;
				WindowActiving window = WindowManager.openWindow( "WindowActiving",this ) as WindowActiving;
			}else if (((ButtonBase)source).gameObject.name == "aresButton"){
				aresButton.GetComponent<BlinkKit>().pause();
				activityIsShow = true;
				// The dragon window opens only if the boss sid is nonzero, its activity date
				// exists and has started, and the player is level 15 or higher. Every other case
				// opens the general activity window.
				int sid = ActivityDateManager.Instance.getBossSid();
				if(sid != 0){
					if(ActivityDateManager.Instance.getActivetyDate(sid) != null && 
					   ActivityDateManager.Instance.getActivetyDate(sid).getIsStarted() && 
					   Player.self.getLevel() >= 15){
						WindowMagicDragon window = WindowManager.openWindow( "WindowMagicDragon",this ) as WindowMagicDragon;
						window.setSid(sid);
					}else{
						WindowActiving window = WindowManager.openWindow( "WindowActiving",this ) as WindowActiving;
						window.SetCurGeneralWindow();
					}
				}else{
					WindowActiving window = WindowManager.openWindow( "WindowActiving",this ) as WindowActiving;
					window.SetCurGeneralWindow();
				}
			}else{
				lowpersonButton.GetComponent<BlinkKit>().pause();
				activityIsShow = true;
				WindowActiving window = WindowManager.openWindow( "WindowActiving",this ) as WindowActiving;     
			}
		}else if( type == 3051 ){
			windowReadyFight window = WindowManager.openWindow( "WindowArmy",this ) as windowReadyFight;
			window.setState(2);
			// Opens the army window in state 2 and then clicks its second tab.
			window.tapContent.tapButtonList[1].OnClick ();
			WindowUIButtonGroup.marching1 = false;
		}else if( type == 26 ){
			WindowManager.openWindow("WindowMail",this);
		}else if( type == 4004 ){
			WindowManager.openWindow("WindowChat1",this);
		}else if( type == 4016 ){
			WindowManager.openWindow("WindowVip",this);
		}else if( type == 3072 ){
			WindowManager.openWindow("WindowGameSetting", this);
		}else if( type == 4017 ){
			Log.info("click window_rank_button is Down!");
			WindowManager.openWindow("WindowRankTop", this);
		}else if( type == 3999 ){
			WindowManager.openWindow("WindowChronicle", this);
		}else if( type == 10001 || type == 10002){
			this.update();
		}else if(type == 3044){
			// A union id of 0 shows the limit tip and returns. Otherwise the union level is
			// requested, and the reply is handled under "getUnionLevel" in action.
			if (Player.self.getManorBases().getUnionId() == 0) {
				Tips.show(Translator.trans("WindowWorldCity_limit",WindowWorldCity.LIMITLEVEL.ToString()));
				return;
			}
			this.getUnionLevel ();
		}else if(type == 77){
			WindowWorldBackGround window = GameObject.FindWithTag("WindowWorldBackGround").GetComponent<WindowWorldBackGround> (); 
			window.LocateSelfPosition();
		}else if(type == 78){
			int xc = -1;
			int yc = -1;
			// Searching only runs from search mode, which the player enters by selecting an input
			// in Update.
			if(this.xyCoordinateStatus == XYSHOW){
				return;
			}
			// The pattern also matches an empty string, so emptiness is tested separately. Any
			// other character shows the number prompt and aborts the search.
			if(System.Text.RegularExpressions.Regex.IsMatch(xcoordinate.label.text.Trim(), @"^[0-9]*$") && 
			   !xcoordinate.label.text.Trim().Equals(string.Empty)){
				xc = int.Parse(xcoordinate.label.text);
			}else{
				Tips.show("@inputNumber");
				return;
			}
			if(System.Text.RegularExpressions.Regex.IsMatch(ycoordinate.label.text.Trim(), @"^[0-9]*$")&& 
			   !ycoordinate.label.text.Trim().Equals(string.Empty)){
				yc = int.Parse(ycoordinate.label.text);
			}else{
				Tips.show("@inputNumber");
				return;
			}
			// Both coordinates are clamped to the range 0 to 500.
			if(xc > 500){
				xc = 500;
			}
			if(xc < 0){
				xc = 0;
			}
			if(yc > 500){
				yc = 500;
			}
			if(yc < 0){
				yc = 0;
			}
			// The typed values are offset by 2 and 4 before searching. For example, typing 10 and
			// 20 calls SearchOtherPosition(12, 24).
			xc = xc + 2;
			yc = yc + 4;
			WindowWorldBackGround window = GameObject.FindWithTag("WindowWorldBackGround").GetComponent<WindowWorldBackGround> (); 
			window.SearchOtherPosition(xc,yc);
			if(this.xyCoordinateStatus == XYSEARCH){
				this.setXYShow ();
			}
		}else if(type == 4999){
			WindowManager.openWindow("WindowSign1", this);
		}else if( type == 5004){
			WindowManager.openWindow("WindowSign", this);
		}else if(type == 76){
			WindowManager.openWindow("WindowRecordPosition");
		}else if(type == 3052){
			// The button's data carries the ArmyInfo whose player name goes into the enemy alert.
			ArmyInfo armyInfo = (source as NGUI_buttonBase).data as ArmyInfo;
			Tips.show(Translator.trans("Window enemy alert", armyInfo.getPlayerName()));
		}else if(type == 7005){
			WindowManager.openWindow("WindowPersonGoal");
		}else if(type == 103){
			WindowGoods w = WindowManager.openWindow("WindowGoods",this) as WindowGoods;
			w.ActiveStore();
		}else if(type == 115){
			WindowManager.openWindow ("WindowRecharge", this);
		}
	}

	private void LoadStartBeginGuide(){
		NGUIPosition.ContinueGuide(9);
	}

	private void FunctionGuide(){
		if(GameObject.FindWithTag("uiCamera")!= null){
			RunFunctionGuide run = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
			if(run.IsTavernGuide){
				run.SetTavernGuideEnd();
			}
		}
	}
	/// <summary>
	/// IDLE_TIME is set before the running check, so it changes even when the switch is refused.
	/// </summary>
	public void nextScene(){
		TimeKit.IDLE_TIME = 0.5f;
		if (!TimeKit.IsRun) {
			return;
		}
		// _index advances and wraps at SCENE_MAX; for example, 2 becomes 3, then 0.
		this._index += 1;
		if(this._index >= SCENE_MAX){
			this._index = 0;
		}
		// Moving to the world below SceneWorld.LIMIT_LEVEL shows an alert whose yes button loads
		// the city. _index has already advanced at this point even though no scene was loaded.
		if (this._index == 2 && Player.self.getLevel () < SceneWorld.LIMIT_LEVEL) {
			string text = Translator.trans("Window World limit1",SceneWorld.LIMIT_LEVEL.ToString());
			Alert.show ("@alert", text, new Alert.YesFun (gotoCity));
		} else {
			// At guide step 20 in the same guide state, the guide's highlighted area is reparented
			// before the scene loads.
			if(Player.self.getLogoutTime () == 0 && WindowBeginnerGuide.isStartGride &&  GameObject.FindWithTag ("windowbeginguide") != null && WindowBeginnerGuide.a == 20){
				WindowBeginnerGuide wbg = GameObject.FindWithTag ("windowbeginguide").GetComponent<WindowBeginnerGuide> ();
				NGUIPosition.ChangeMyPartent(wbg.selectAreaGameObject,wbg.mainParents.gameObject);
			}
			// When the load finishes, StartBeginGuide continues the guide at step 19.
			SceneManager.speedRun (SCENES_NAMES [this._index], StartBeginGuide);
		}
	}
	private void StartBeginGuide(){
		NGUIPosition.ContinueGuide(19);
	}
	private void gotoCity(){
		SceneManager.run (SCENES_NAMES [0]);
	}
	/// <summary>
	/// Any index outside 0 to 2 falls back to 0. The index is written into the button's name, which
	/// change type 11 parses back.
	/// </summary>
	private void GoToWorldBtn(int index){
		if(index < 0 || index > 2){
			index = 0;
		}
		if(index == 0){
			spriteCity.spriteName = "icon_ui_city";
		}else if(index == 1){
			spriteCity.spriteName = "icon_ui_manor";
		}else if(index == 2){
			spriteCity.spriteName = "icon_ui_world";
		}
		goCityLabel.text = Translator.trans("WindowUIplace"+index);
		goCityBtn.name = "" + index;
		// The dot for the current scene is shown at full scale. The other dots are shrunk to
		// 0.001, which hides them.
		for(int i=0;i<goCityDot.Length;i++){
			if(index == i){
				goCityDot[i].transform.localScale = Vector3.one;
			}else{
				goCityDot[i].transform.localScale = new Vector3(0.001f,0.001f,0.001f);
			}
		}
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		if (Player.self != null && Player.self.getManorBases().getChangeListenerList() != null) {
			Player.self.getManorBases().getChangeListenerList().removeListener(this);
		}
		if (Player.self != null && Player.self.getManorBases().getChangeListenerList() != null) {
			Player.self.getChangeListenerList().removeListener(this);
		}
		if (PlayerPort.instance != null) {
			PlayerPort.instance.removeListener(this);
		}
		if (_vipTimeEvent != null) {
			TimerCenter.timerCenter.removeEvent(_vipTimeEvent);
		}
	}
	/// <summary>
	/// Counts width by bytes: a character that encodes to more than one byte under Encoding.Default
	/// counts 2, and any other counts 1. For example, "ab" plus one two-byte character gives 4.
	/// </summary>
	public int StrLength(string str){
		int length = 0;
		for (int i=0;i<str.Length;i++) {
			byte[] b = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			if (b.Length > 1) {
				length += 2;
			} else {
				length += 1;  //英文一个字符
			}
		}
		return length;
	}
	/// <summary>
	/// Stops before appending the character that brings the width to length, so the result's width
	/// is always below length. For example, "abcd" with length 3 reaches 3 at 'c' and returns "ab".
	/// </summary>
	public string StrCut(string str, int length) {
		int j = 0;
		byte[] b;
		System.Text.StringBuilder output = new System.Text.StringBuilder();
		for (int i = 0; i < str.Length; i++) {
			b = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			if (b.Length > 1) {
				j += 2;
			}else {
				j ++;
			}
			if (j >= length) {
				break;
			}
			output.Append(str[i]);
		}
		return output.ToString();
	}
	/// <summary>
	/// Mail count reported by the server, kept apart from the unread records that the badge adds on
	/// top.
	/// </summary>
	int newMail = 0;
	/// <summary>
	/// Sends request 1017 with sub-code 1. The reply, tagged "type_getNum", carries one int.
	/// </summary>
	private void GetNewMail(){
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(1);
		ActionEvent action = new ActionEvent(this, "type_getNum");
		DataAccessHandler.instance.access(TcpManager.connect, 1017, bb, action);
	}
	/// <summary>
	/// Sends request 1016 with GET_UNION. The reply is handled under "GET_UNION" in action.
	/// </summary>
	private void GetUnion(){
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte (UnionPortDef.GET_UNION);
		ActionEvent action = new ActionEvent(this, "GET_UNION");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, bb, action);
	}
	/// <summary>
	/// Type 1 is the player's own list, 2 the enemy list and 3 the friend list. A full list of
	/// RECORDNUMS entries shows a tip and sends nothing. The callback is stored even in that case.
	/// </summary>
	public void AddRecordMessage(string namemessage,int xc,int yc,int type,CallBack callBack){
		this.callback = callBack;
		if (type == 1 && Player.self.getLocationXY().size () >= RECORDNUMS) {
			Tips.show ("@WindowBaseInfo1_3");
			return;
		}
		if (type == 3 && Player.self.getLocationXYForFriend ().size () >= RECORDNUMS) {
			Tips.show ("@WindowBaseInfo1_3");
			return;
		}
		if (type == 2 && Player.self.getLocationXYForEnemy().size () >= RECORDNUMS) {
			Tips.show ("@WindowBaseInfo1_3");
			return;
		}
		// locatxy holds the pending location until the reply arrives, where action compares it
		// against the existing records and then replaces the field.
		locatxy.init(namemessage,xc,yc);
		
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(20);
		locatxy.bytesWrite (bb);
		bb.writeByte(type);
		ActionEvent action = new ActionEvent(this, "addRecordMessage");
		DataAccessHandler.instance.access(TcpManager.connect, 1002, bb, action);
	}

	/// <summary>
	/// Tears down the login and both TCP objects first, then returns to the login scene unless it
	/// is already active, and closes the loading window.
	/// </summary>
	public void ErrorFun() {
		LoginManager.instance.dispose();
		TcpManager.instance.Dispose ();
		TcpManager.connect.Dispose();
		if(!SceneManager.instance.compareScene ("SceneLogin"))
			SceneManager.run ("SceneLogin");
		WindowManager.closeWindow("WindowLoading",true);
	}
	
	/// <summary>
	/// Each reply is matched by the tag given to its ActionEvent. Any failed reply passes its
	/// DataAccessException to NetErrorManager.
	/// </summary>
	public void action(ActionEvent actionEvent){
		string action = (string)actionEvent.action;
		if(action == "type_getNum"){
			if(actionEvent.isOK()){
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				int num = bb.readInt();
				ChangNewMailType(num);
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				NetErrorManager.Instance.NetErrorPrograss (e);
			}
		}
		else if(action == "addRecordMessage"){
			if(actionEvent.isOK()){
				// The pending location is taken and the field is reset before parsing, so the next
				// AddRecordMessage starts from a fresh object.
				LocationXY locatxy = this.locatxy;
				this.locatxy = new LocationXY();
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				int type = bb.readUnsignedByte();
				if(type == 1){
					ArrayListYK listYK = Player.self.getLocationXY();
					LocationXY[] arrayListLocation = new LocationXY[listYK.size()];
					listYK.toArray(arrayListLocation);
					// The success tip and callback run before the duplicate check. A location
					// equal to an existing record returns here without reading the new record from
					// the buffer.
					if(this.callback != null){
						Tips.show("@recordsuccess");
						this.callback();
					}
					for(int i=0;i<arrayListLocation.Length;i++ ){
						if( arrayListLocation[i].chectSameLocaton(locatxy) ){
							return;
						}
					}
					Player.self.bytesReadRecord(bb);
				}else if(type == 3){
					ArrayListYK listYK = Player.self.getLocationXYForFriend();
					LocationXY[] arrayListLocation = new LocationXY[listYK.size()];
					listYK.toArray(arrayListLocation);
					if(this.callback != null){
						Tips.show("@recordsuccess");
						this.callback();
					}
					for(int i=0;i<arrayListLocation.Length;i++ ){
						if( arrayListLocation[i].chectSameLocaton(locatxy) ){
							return;
						}
					}
					Player.self.bytesReadRecordForFriend(bb);
				}else if(type == 2){
					ArrayListYK listYK = Player.self.getLocationXYForEnemy();
					LocationXY[] arrayListLocation = new LocationXY[listYK.size()];
					listYK.toArray(arrayListLocation);
					if(this.callback != null){
						Tips.show("@recordsuccess");
						this.callback();
					}
					for(int i=0;i<arrayListLocation.Length;i++ ){
						if( arrayListLocation[i].chectSameLocaton(locatxy) ){
							return;
						}
					}
					Player.self.bytesReadRecordForEnemy(bb);
				}
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				NetErrorManager.Instance.NetErrorPrograss (e);
			}
		}else if(action == "GET_UNION"){
			if(actionEvent.isOK()){
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				// A leading boolean says whether union data follows. False clears the manor's
				// union.
				bool isNeedSend = bb.readBoolean();
				if(isNeedSend){
					Union union = new Union();
					union.bytesRead (bb);
					Player.self.getManorBases().setUnion (union,Player.self);
					this.union = union;
				}else{
					Player.self.getManorBases().setUnion (null,Player.self);
				}
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Debug.Log (e.Message);
				NetErrorManager.Instance.NetErrorPrograss (e);
			}
		}else if(action == "getUnionLevel"){
			if(actionEvent.isOK()){
				// Closes the loading indicator that getUnionLevel opened before sending.
				WindowLoadingManager.CloseLoading();
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				int level = bb.readUnsignedShort();
				if(Player.self.getManorBases().getUnion () != null){
					Player.self.getManorBases().getUnion ().setLevel(level);
				}
				// The world-city window opens only at union level WindowWorldCity.LIMITLEVEL or
				// higher.
				if(level < WindowWorldCity.LIMITLEVEL){
					Tips.show(Translator.trans("WindowWorldCity_limit",WindowWorldCity.LIMITLEVEL.ToString()));
					return;
				}
				WindowManager.openWindow("WindowWorldCity",this);
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				NetErrorManager.Instance.NetErrorPrograss (e);
			}
		}
	}
	/// <summary>
	/// Stores only the server mail count, but the badge shows mail plus unread records; for
	/// example, 3 mails and 2 records show 5. The badge is hidden at 0 or below.
	/// </summary>
	public void ChangNewMailType(int num){
		this.newMail = num;
		num += Player.self.getManorBases ().getNoReadRecord ();
		if(this.newMailNum == null || this.newMailNum.gameObject == null){
			return;
		}
		if(num > 0){
			if(this.newMailNum.gameObject.activeSelf == false){
				this.newMailNum.gameObject.SetActive(true);
			}
			this.newMailNum.labelNum.text = StringKit.showMailNum(num);
		}else{
			if(this.newMailNum.gameObject.activeSelf == true){
				this.newMailNum.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// newMail is lowered and clamped at 0. The badge shows unread records minus seenum; for
	/// example, 4 unread records with seenum 1 show 3, and a result of 0 or below hides it.
	/// </summary>
	public void ChangSeeMailType(int seenum){
		this.newMail -= seenum;
		this.newMail = this.newMail <= 0 ? 0 : this.newMail;
		if(this.newMailNum == null || this.newMailNum.gameObject == null){
			return;
		}
		int numMessage = Player.self.getManorBases ().getNoReadRecord ();
		if(numMessage > 0){
			int curnum = numMessage - seenum;
			if(curnum <= 0 ){
				if(this.newMailNum.gameObject.activeSelf == true){
					this.newMailNum.gameObject.SetActive(false);
				}
			}else{
				if(this.newMailNum.gameObject.activeSelf == false){
					this.newMailNum.gameObject.SetActive(true);
				}
				this.newMailNum.labelNum.text = StringKit.showMailNum(curnum);
			}
		}else{
			if(this.newMailNum.gameObject.activeSelf == true){
				this.newMailNum.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// The badge shows num plus the stored mail count; for example, 2 plus 3 shows 5. It is hidden
	/// at 0 or below.
	/// </summary>
	public void ChangeRecordNum(int num){
		if(this.newMailNum == null || this.newMailNum.gameObject == null){
			return;
		}
		int temp = num + this.newMail;
		if(temp <= 0 ){
			if(this.newMailNum.gameObject.activeSelf == true){
				this.newMailNum.gameObject.SetActive(false);
			}
		}else{
			if(this.newMailNum.gameObject.activeSelf == false){
				this.newMailNum.gameObject.SetActive(true);
			}
			
			this.newMailNum.labelNum.text = StringKit.showMailNum(temp);
		}
		
	}
	/// <summary>
	/// Shows num on the task badge when it is positive and hides the badge otherwise.
	/// </summary>
	public void ChangNewTaskType(int num){
		if(this.newTaskNum == null || this.newTaskNum.gameObject == null){
			return;
		}
		if(num > 0){
			if(this.newTaskNum.gameObject.activeSelf == false){
				this.newTaskNum.gameObject.SetActive(true);
			}
			this.newTaskNum.labelNum.text = num+"";
		}else{
			if(this.newTaskNum.gameObject.activeSelf == true){
				this.newTaskNum.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Wraps the thousands-formatted value in NGUI colour tags by band: up to protect, between
	/// protect and max, and max or more. For example, with protect 1000 and max 5000, the values
	/// 800, 3000 and 5000 each get a different colour.
	/// </summary>
	public string resourceColorChange(int value0 ,int protect, int max ) {
		string s = StringKit.intToThousand (value0);
		if (value0 <= protect) s = "[f1caa8]" + s + "[-]";
		else if (value0 > protect && value0 < max) s = "[ff6600]" + s + "[-]";
		else s = "[f10000]" + s + "[-]";
		return s;
	}

	/// <summary>
	/// Opens the loading indicator and sends request 1016 with GET_UNION_LEVEL. The reply arrives
	/// under "getUnionLevel".
	/// </summary>
	private void getUnionLevel(){
		WindowLoadingManager.OpenLoading();
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(UnionPortDef.GET_UNION_LEVEL);
		ActionEvent action = new ActionEvent(this, "getUnionLevel");
		DataAccessHandler.instance.access(TcpManager.connect, 1016, bb, action);
	}
}
