/*
 * Entry scene for the world map. It ensures the player's manor has a map position before the world
 * background window is shown. If the manor is not yet placed, it asks the server to place it and
 * opens the window only when the reply comes back with coordinates.
 */
using System;

public class SceneWorld : SceneBase,ActionListener {
    public static int LIMIT_LEVEL = 5;
    public override void init()
    {
        base.init();
		if(!Player.self.getManorBases().isAdd()){
			ByteBuffer data = new ByteBuffer();
			data.writeByte(SceneWorldPortDef.ADD_MANORBASES);
			ActionEvent e = new ActionEvent(this,"addManorBases");
			// The reply is delivered to action() with the label "addManorBases".
			DataAccessHandler.instance.access(TcpManager.connect,1002,data,e);
		}else{
			WindowManager.openWindow("WindowWorldBackGround");
		}
	}
	public void  action(ActionEvent actionEvent){
		String action = (String)actionEvent.action;
		ByteBuffer data = actionEvent.parameter as ByteBuffer;
		if("addManorBases".Equals(action))
        {
			if(actionEvent.isOK())
            {
			    ManorBases bases = Player.self.getManorBases();
			    // The reply holds x and then y as ints; they are stored on the manor together with
			    // its added flag.
			    int x = data.readInt();
			    int y = data.readInt();
			    bases.setAdd(true);
				bases.setX(x);
				bases.setY(y);
                WindowManager.openWindow("WindowWorldBackGround");
            }else{
                // On failure the background window is not opened; only an error alert is shown.
                Alert.show(Translator.trans("error"),String.Empty);
			}
		}
	}
}
