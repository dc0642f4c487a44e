/*
 * Lists battle cities as pages of WindowUnionCityBox items inside a table. begin sends a city-info
 * request and starts a repeating timer. The reply in action fills _castleBasesList, forces type 0
 * and calls update, which clears the table and rebuilds one box per non-null city through setData.
 * After that, onTimer calls update on each box in listCityBox so their countdowns refresh. change
 * handles the box buttons: attacking opens WindowBattleCityFight and closes this window, while the
 * page buttons re-center pageContent; type 1 instead builds the list from the union's castle sids
 * in getCastles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowUnionCity : NGUI_windowBase,ActionListener,TimerListener {
   public UITable content;
   /// <summary>
   /// 分页容器
   /// </summary>
   public MyUICenterOnChild pageContent;
   /// <summary>
   /// 左翻按钮
   /// </summary>
   public NGUI_buttonBase leftButton;
   /// <summary>
   /// 右翻按钮
   /// </summary>
   public NGUI_buttonBase rightButton;
   /// <summary>
   /// 公会
   /// </summary>
   Union union = null;
   /// <summary>
   /// 城池对象
   /// </summary>
   CastleBases[] _castleBasesList;
   /// <summary>
   /// 预制体集
   /// </summary>
   GameObject[] _pageList;

   /// <summary>
   /// Registered in begin and removed in OnDestroy; its action name "update" is what onTimer
   /// matches.
   /// </summary>
   TimerEvent _timerEvent;
   /// <summary>
   /// 窗口类型
   /// </summary>
   int _windowType = 0;//0:取全局对象城池信息, 1:使用公会城池信息
   /// <summary>
   /// 活动占领按钮list
   /// </summary>
   List<WindowUnionCityBox> listCityBox;

   bool isLoadWindow;
   /// <summary>
   /// Sends the city-info request, caches the player's union for setData's ownership check, then
   /// starts a timer with interval 1000 whose ticks refresh the city boxes.
   /// </summary>
   protected override void begin () {
      base.begin ();
      getBattleCityInfo();

      union = Player.self.getManorBases().getUnion();

      _timerEvent = new TimerEvent (this, "update", 1000);
      TimerCenter.timerCenter.addEvent(_timerEvent);

   }

   /// <summary>
   /// Only ShowUI reads this; a successful city-info reply resets it to 0 before redrawing.
   /// </summary>
   public void setType ( int type ) {
      this._windowType = type;
   }

   public override void init () {
      base.init ();
      SceneManager.instance.getScene().addListener(this);
   }

   /// <summary>
   /// Every redraw destroys and recreates the boxes, and each new box's Start sends its own detail
   /// request for its city.
   /// </summary>
   public override void update () {
      base.update();
      ShowUI();
   }

   public override void OnDestroy() {
      SceneManager.instance.getScene().removeListener (this);
      TimerCenter.timerCenter.removeEvent(_timerEvent);
      base.OnDestroy();
   }

   /// <summary>
   /// 定时器事件
   /// </summary>
   /// <param name="timerEvent">Timer event.</param>
   public void onTimer( TimerEvent timerEvent ) {
      // Does nothing until setData has built at least one box; each tick recomputes every box's
      // display, including the protection countdown.
      if(timerEvent.getAction()=="update"){
         if(listCityBox==null||listCityBox.Count==0){
            return;
         }
         for(int i=0;i<listCityBox.Count;i++){
            listCityBox[i].update();
         }
      }
   }

   /// <summary>
   /// 显示UI界面
   /// </summary>
   private void ShowUI() {
      foreach ( Transform child in content.transform ) {
         Destroy(child.gameObject);

      }
      // Type 0 draws from the last city-info reply and draws nothing if no reply has arrived yet;
      // type 1 rebuilds the list from the union on every call.
      if(this._windowType == 0){
         if(_castleBasesList!=null){
            setData(_castleBasesList);
         }
      }
      if (this._windowType == 1){
         _castleBasesList=getCastles();
         setData(_castleBasesList);
      }
   }

   /// <summary>
   /// 设置数据
   /// </summary>
   /// <param name="data">Data.</param>
   void setData( CastleBases[] data ){
      // Null or empty input returns early, leaving listCityBox and _pageList as the previous call
      // left them.
      if(data == null || data.Length < 1){
         return;
      }

      // The slot count includes null slots, so input like [castle, null] still shows both page
      // arrows.
      if(data.Length == 1){
         leftButton.gameObject.SetActive (false);
         rightButton.gameObject.SetActive (false);
      } else if(data.Length > 1){
         leftButton.gameObject.SetActive (true);
         rightButton.gameObject.SetActive (true);
      }

      listCityBox = new List<WindowUnionCityBox> ();
      // A server reply can leave null slots in the data; they get no page.
      _pageList = new GameObject[data.Length];
      //生成分页子对象
      for ( int i = 0 ; i < data.Length ; i++ ) {
         if (data[i] == null) {
            continue;
         }
         // Each box is named by its slot index, so slots [A, null, B] give boxes "0" and "2", and
         // _pageList[1] stays null.
         GameObject Item = ResourceManager.instance.creatGameObject ("scenes/windows/union/WindowUnionCityBox");
         WindowUnionCityBox unionCityBoxView = Item.GetComponent <WindowUnionCityBox>();
         listCityBox.Add(unionCityBoxView);
         _pageList[i] = Item;
         Item.transform.parent = content.transform;
         Item.transform.localPosition = new Vector3(0, 0, -10);
         Item.transform.localScale = new Vector3(1,1,1);
         Item.name = i.ToString();
         // Both fields get the same object here; the box later replaces _castleBases with its
         // detail reply and keeps castleBases for the war-state tint.
         unionCityBoxView._castleBases = data[i];
         unionCityBoxView.castleBases = data[i];
         // A city counts as owned when its union leader name equals the player's union leader.
         // Owned cities get the two owner buttons, others only the attack button, whose data
         // carries the city for change type 3045. With no union, every city shows attack.
         if(union==null || union.getLeaderName() != data[i].getUnionLeaderName()){
            unionCityBoxView.qichengButton.gameObject.SetActive(false);
            unionCityBoxView.zhujunButton.gameObject.SetActive(false);
            unionCityBoxView.attackButton.gameObject.SetActive(true);
            unionCityBoxView.attackButton.data=data[i];
         }else{
            unionCityBoxView.qichengButton.gameObject.SetActive(true);
            unionCityBoxView.zhujunButton.gameObject.SetActive(true);
            unionCityBoxView.attackButton.gameObject.SetActive(false);
         }
      }
      // Asks the table to lay out the newly added children.
      content.repositionNow = true;
   }

   /// <summary>
   /// 界面所有事务
   /// </summary>
   public override void change ( object source , int type ) {
      base.change (source , type);
      // The clicked button's data must be a CastleBases, which setData stores only on attack
      // buttons.
      if (type == 3045) {//攻城
         CastleBases _castle = ((NGUI_buttonBase)source).data as CastleBases;
         int nowTime=TimeKit.getSecondTime();
         // During protection, only a city whose union name matches the player's non-empty union
         // name may open the fight window; any other city shows an alert. Outside protection, any
         // city opens it.
         if (_castle.isInProtectedTime(nowTime)) {
            //判断是否本公会的
            if(!string.IsNullOrEmpty(_castle.getUnionName())&&_castle.getUnionName()==Player.self.getManorBases().getUnionName()){
               WindowBattleCityFight fight = WindowManager.openWindow ("WindowBattleCityFight") as WindowBattleCityFight;
               fight.setData (_castle);
               WindowManager.closeWindow (this.name , true);
            }else{
                  Alert.show ("@alert" , "@window army task err14");
               }
         } else {
            WindowBattleCityFight fight = WindowManager.openWindow ("WindowBattleCityFight") as WindowBattleCityFight;
            fight.setData (_castle);
            WindowManager.closeWindow(this.name,true);
         }
      }
      if (type == 5600) {//左滑
         for ( int i = 1 ; i < _pageList.Length ; i++ ) {
            if (_pageList[i - 1] != null) {
               pageContent.SetCenteredObject (_pageList[i - 1]);
            }
         }
      }
      if (type == 5601) {//右滑
         for ( int i = 0 ; i < _pageList.Length - 1 ; i++ ) {
            if (_pageList[i + 1] != null) {
               pageContent.SetCenteredObject (_pageList[i + 1]);
            }
         }
      }
      //功勋window
      if (type == 3067) {
         WindowManager.openWindow ("WindowMeritorious");
      }

   }

   /// <summary>
   /// Reads union without a null check, so type 1 needs the player to belong to a union.
   /// </summary>
   CastleBases[] getCastles(){
      CastleBox _castleBox = union.castleBox;
      int[] castleSids = _castleBox.getCastleSids();
      // An empty sid list returns null, which setData treats as nothing to draw.
      if (castleSids.Length == 0) {
         return null;
      }
      CastleBases[] _castleBasesList = new CastleBases[castleSids.Length];
      for ( int i = 0 ; i < castleSids.Length ; i++ ) {
         int  sid = castleSids[i];
         // Each sid creates a fresh sample through the factory; the cast uses as, so a sample that
         // isn't a CastleBases leaves a null slot that setData skips.
         _castleBasesList[i] = Bases.factory.newSample ( sid ) as CastleBases;
      }
      return _castleBasesList;
   }

	private IEnumerator OpenLoad( float wtime ) {
		yield return new WaitForSeconds(wtime);
		WindowManager.openWindow("WindowLoading");
	
	}

   /// <summary>
   /// 获取城池信息
   /// </summary>
   private void getBattleCityInfo () {
      // The loading overlay is closed when the reply arrives, whether it succeeds or fails.
      WindowLoadingManager.OpenLoading();
      ByteBuffer data = new ByteBuffer ();
      data.writeByte(1);
      ActionEvent action = new ActionEvent (this , "getBattleCityInfo");
      DataAccessHandler.instance.access(TcpManager.connect , 1022 , data , action);
   }

   public void action (ActionEvent actionEvent) {
      string action = (string)actionEvent.action;
      // Reply layout: a count byte, then a boolean per slot. A true slot carries a short sample
      // type, the castle's show data and an unsigned state byte; false slots stay null.
      if (action == "getBattleCityInfo") {
         if ( actionEvent.isOK()) {
            WindowLoadingManager.CloseLoading();
            ByteBuffer b = actionEvent.parameter as ByteBuffer;
            int cityCount=b.readByte();
            _castleBasesList=new CastleBases[cityCount];
            for(int i=0;i<cityCount;i++){
               bool isHave=b.readBoolean();
               if(isHave){
                  int type=b.readShort();
                  CastleBases castle = Bases.factory.newSample ( type ) as CastleBases;
                  castle.bytesShowRead(b);
                  castle.setState(b.readUnsignedByte());
                  _castleBasesList[i]=castle;
               }
            }
            // Forces the global list even if setType(1) was called earlier, then redraws.
            setType(0);
            this.update();
         } else {
            // On failure the error is only logged, and the table keeps whatever it showed before.
            WindowLoadingManager.CloseLoading();
            DataAccessException e = actionEvent.parameter as DataAccessException;
            Log.error("getBattleCityInfo is error,message=" + e.Message , e);
         }
      }

   }



}
