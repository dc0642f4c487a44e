/*
 * Displays one battle city in the city window's pages. The parent sets _castleBases and
 * castleBases, then Start draws the card from that summary and sends a detail request. The reply
 * replaces _castleBases and redraws. The parent also calls update on each timer tick, so the
 * protection countdown moves. The war-state tint comes from castleBases; every other field shown
 * comes from _castleBases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowUnionCityBox : NGUI_buttonBase,IView ,ActionListener{
   /// <summary>
   /// 城池名城
   /// </summary>
   public UILabel labelCityName;
   /// <summary>
   /// 城池领主信息
   /// </summary>
   public UILabel labelCityBoss;
   /// <summary>
   /// 城池信息
   /// </summary>
   public UILabel labelCityDes;
   /// <summary>
   /// 公会名称
   /// </summary>
   public UILabel labelUnion;
   /// <summary>
   /// 防御战斗力
   /// </summary>
   public UILabel labelCityPower;
   /// <summary>
   /// 城池奖励说明
   /// </summary>
   public UILabel labelCityAwardDesc;
   /// <summary>
   /// 城池战状态
   /// </summary>
   public UILabel battleState;
   /// <summary>
   /// 城池图标
   /// </summary>
   public UISprite icoCity;
   /// <summary>
   /// 祭祀时间倒计时
   /// </summary>
   public UISprite icoTime;
   /// <summary>
   /// 祭祀时间
   /// </summary>
   public UILabel labelCitySafeTime;
   /// <summary>
   /// 祈愿按钮
   /// </summary>
   public NGUI_buttonBase qichengButton;
   /// <summary>
   /// 祝军按钮
   /// </summary>
   public NGUI_buttonBase zhujunButton;
   /// <summary>
   /// 攻城按钮
   /// </summary>
   public NGUI_buttonBase attackButton;
   /// <summary>
   /// 功勋按钮
   /// </summary>
   public NGUI_buttonBase honorButton;
   /// <summary>
   /// 公会
   /// </summary>
   Union union = null;
   /// <summary>
   /// 城池对象
   /// </summary>
   public CastleBases _castleBases;

   /// <summary>
   /// Keeps the object from the parent's list; the detail reply never replaces it, so the tint in
   /// update stays on the summary's state byte.
   /// </summary>
   public CastleBases castleBases;

   TimerEvent _timerEvent;
   /// <summary>
   /// 窗口类型
   /// </summary>
   int _windowType = 0;//0:取全局对象城池信息, 1:使用公会城池信息

   bool isLoadWindow;

   /// <summary>
   /// Both city fields must already be set; WindowUnionCity.setData assigns them right after
   /// creating the box, before Unity runs Start.
   /// </summary>
   void Start () {
      checkOver();
      update();
      getBattleCityInfoMore();
   }

   /// <summary>
   /// Returns true once protection has ended: an end time of 100 at now 100 gives 0, which is not
   /// above 0.
   /// </summary>
   public bool checkOver () {
      if(_castleBases.getProtectedEndTime () - TimeKit.getSecondTime () > 0) {
         return false;
      }
      return true;
   }

   /// <summary>
   /// 查询详细城池信息
   /// </summary>
   /// <param name="_castleBases">Castle bases.</param>
   public void SetStateBase ( CastleBases _castleBases ) {
      // State 1 tints the icon red (255, 1, 1) and shows battleState when it is wired; any other
      // state restores white.
      if(_castleBases.getState()==1){//设置战争状态
         icoCity.color = new Color32(255+0,255-254,255-254,255);
         if(battleState != null)
            battleState.gameObject.SetActive(true);
      } else {
         icoCity.color = new Color32(255+0,255+0,255+0,255);
         if(battleState != null)
            battleState.gameObject.SetActive(false);
      }
   }

   /// <summary>
   /// 更新
   /// </summary>
   public void update () {
      string style = _castleBases.getStyle();
      // Level 2 and level 3 castle styles share one icon sprite; any other style is used as the
      // sprite name unchanged.
      switch(style) {
      case "build_castle_lv2":
         style = "icon_bases_castle1";
         break;
      case "build_castle_lv3":
         style = "icon_bases_castle1";
         break;
      }
      //设置战斗状态
      if(castleBases.getState()==1){
         icoCity.color = new Color32(255+0,255-254,255-254,255);
         if(battleState != null)
            battleState.gameObject.SetActive(true);
      } else {
         icoCity.color = new Color32(255+0,255+0,255+0,255);
         if(battleState != null)
            battleState.gameObject.SetActive(false);
      }
      labelCityName.text = _castleBases.getName () + "(" + _castleBases.getX () + "," + _castleBases.getY () + ")";
      icoCity.spriteName = style;
      // Remaining protection is end minus now from TimeKit: an end of 1060 at now 1000 shows a
      // 60-second countdown. At zero or below, the timer icon and label are hidden.
      if(_castleBases.getProtectedEndTime () - TimeKit.getSecondTime () > 0) {
         icoTime.gameObject.SetActive(true);
         labelCitySafeTime.gameObject.SetActive(true);
         labelCitySafeTime.text = DateKit.toString (_castleBases.getProtectedEndTime () - TimeKit.getSecondTime ());
      } else {
         icoTime.gameObject.SetActive(false);
         labelCitySafeTime.gameObject.SetActive(false);
      }
      // An empty leader name means no owner, so both the leader and union labels show the
      // translated "null" text.
      if(!string.IsNullOrEmpty(_castleBases.getUnionLeaderName())){
         labelCityBoss.text = _castleBases.getUnionLeaderName ();
         labelUnion.text = _castleBases.getUnionName();
      }else{
         labelCityBoss.text=Translator.trans("null");
         labelUnion.text=Translator.trans("null");
      }
      labelCityDes.text = "    "+Translator.trans("unioncity7",_castleBases.getName());
      labelCityPower.text = StringKit.intToThousand (_castleBases.getDefenceFightCount ());
   }

	private IEnumerator OpenLoad( float wtime ) {
		yield return new WaitForSeconds(wtime);
		WindowManager.openWindow("WindowLoading");
	}

   /// <summary>
   /// 查询城池占领信息
   /// </summary>
   private void getBattleCityInfoMore () {
      WindowLoadingManager.OpenLoading();
      ByteBuffer data = new ByteBuffer ();
      // Request body: a leading byte 2, then the city's x and y as shorts, sent on the same
      // channel as the parent's city list.
      data.writeByte(2);
      data.writeShort (_castleBases.getX ());
      data.writeShort (_castleBases.getY ());
      ActionEvent action = new ActionEvent (this , "getBattleCityInfoMore");
      DataAccessHandler.instance.access(TcpManager.connect , 1022 , data , action);
   }

   public void action (ActionEvent actionEvent) {
      isLoadWindow=true;
      string action = (string)actionEvent.action;
      if (action == "getBattleCityInfoMore") {
         if ( actionEvent.isOK()) {
            WindowLoadingManager.CloseLoading();
            ByteBuffer buffer=actionEvent.parameter as ByteBuffer;
            int type=buffer.readShort();
            // A new sample built from the reply's type replaces the summary object, so later
            // updates read the detail data.
            _castleBases= Bases.factory.newSample ( type )as CastleBases;
            _castleBases.bytesViewRead(buffer);
            update();
         } else {
            // Unlike the parent's list request, a failure here also shows an error alert.
            WindowLoadingManager.CloseLoading();
            DataAccessException e = actionEvent.parameter as DataAccessException;
            Log.error("getBattleCityInfoMore is error,message=" + e.Message , e);
            Alert.show("@error" , e.Message);
         }
      }
      
   }


}
