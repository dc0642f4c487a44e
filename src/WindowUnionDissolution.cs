/*
 * Confirms and sends the union leave and disband requests for the union window. Button types 1515
 * and 1525 each open a yes/no alert, and only the yes callbacks send a request. The reply handler
 * reads whether the union no longer exists. If it still exists, the fresh union snapshot is stored
 * on the player and pushed to the parent window fawin; if not, the player's union is cleared and
 * both windows close.
 */
using UnityEngine;
/// <summary>
/// 公会解散界面
/// </summary>
public class WindowUnionDissolution:NGUI_windowBase,ActionListener
{
   /// <summary>
   /// 公会父界面
   /// </summary>
   public WindowUnion fawin;

   /// <summary>
   /// fawin must be set before any reply arrives, since every success path uses it.
   /// </summary>
   public override void init ()
   {
      base.init ();
      SceneManager.instance.getScene().addListener(this);
   }

   public override void update ()
   {
      base.update();
   }

   public override void destroy ()
   {
      base.destroy ();
   }

   public override void change ( object source , int type )
   {
      base.change (source , type);
      //退出
      if(type==1515){
         // The no callback is empty, so declining leaves the window unchanged.
         Alert.show("@alert", "@exitunion", new Alert.YesFun(yesExitUnion), new Alert.NoFun(noExitUnion) );;
      }
      //解散
      if(type==1525){
         Alert.show("@alert", "@UnionDis5", new Alert.YesFun(DisUnion), new Alert.NoFun(noExitUnion) );;
      }

   }

   //解散公会
   private void DisUnion(){
      ByteBuffer data = new ByteBuffer ();
      data.writeByte(UnionPortDef.DISBAND_UNION);
      
      ActionEvent action = new ActionEvent (this, "DISBAND_UNION");
      DataAccessHandler.instance.access(TcpManager.connect , 1016 , data , action);
   }

   //退出公会
   private void ExitUnion(){
      ByteBuffer data = new ByteBuffer ();
      data.writeByte(UnionPortDef.EXIT_UNION);
      
      ActionEvent action = new ActionEvent (this, "EXIT_UNION");
      DataAccessHandler.instance.access(TcpManager.connect , 1016 , data , action);
   }



//退出公会
   void yesExitUnion(){
      ExitUnion ();
   }

   void noExitUnion(){
   }

   /// <summary>
   /// Yes callback of the alert shown when leaving finds the union disbanded; it closes the parent
   /// window and this one.
   /// </summary>
   void NoUnion()  {

      WindowManager.closeWindow(fawin.name,true);
      WindowManager.closeWindow(this.name,true);
   }

   public void action (ActionEvent actionEvent) {
      string action = (string)actionEvent.action;
      if (action == "EXIT_UNION") {
         if ( actionEvent.isOK()) {
            ByteBuffer data = actionEvent.parameter as ByteBuffer;
            // Reply layout for both actions: a boolean, and when it is false, an unsigned result
            // byte followed by a union snapshot.
            bool isDisband=data.readBoolean();
            if(!isDisband){//退出
               int result=data.readUnsignedByte();
               // The result byte selects the tip key; for example, result 2 gives "@exitunion2".
               Tips.show("@exitunion"+result);
               Union union = new Union ();
               union.bytesRead (data);
               Player.self.getManorBases().setUnion(union,Player.self);
               fawin.setUnion(union);
               WindowManager.closeWindow (this.name , true);

            }else{//公会被解散
               Player.self.getManorBases().setUnion(null,Player.self);
               Alert.show("@alert", "@exitunion0",new Alert.YesFun(NoUnion) );
               WindowManager.closeWindow (this.name , true);
               WindowManager.closeWindow (fawin.name , true);
            }

         } else {
            DataAccessException e = actionEvent.parameter as DataAccessException;
            Debug.Log(e.Message);
            Alert.show("@alert", e.Message);
         }
      } else if (action == "DISBAND_UNION") {
         
         if ( actionEvent.isOK()) {
            ByteBuffer data = actionEvent.parameter as ByteBuffer;
            bool isDisband=data.readBoolean();
            // When the union still exists after a disband request, this window stays open, redraws
            // and shows a tip keyed by the result byte.
            if(!isDisband){
               int result=data.readUnsignedByte();
               Union union = new Union ();
               union.bytesRead (data);
               Player.self.getManorBases().setUnion(union,Player.self);
               fawin.setUnion(union);
               update();
               Tips.show("@UnionDis_"+result);
            }else{
               Player.self.getManorBases().setUnion(null,Player.self);
               WindowManager.closeWindow (this.name , true);
               WindowManager.closeWindow (fawin.name , true);
            }

         } else {
            DataAccessException e = actionEvent.parameter as DataAccessException;
            Debug.Log(e.Message);
            Alert.show("@alert", e.Message);
         }
      }

   }
}
