/*
 * Expires timed activity services on a recurring timer. init registers the timer event and a
 * PlayerPort listener. On each onTimer tick, every TimeActivityService whose checkOver reports
 * expiry is reported to the server through sendMessage, removed from the player and announced with
 * an alert. The server reply returns through action under the same "endServer" key.
 */
using UnityEngine;

public class ActivityServiceManager : ChangeListenerList,ActionListener ,TimerListener{
	private TimerEvent _timerEvent;
	public static ActivityServiceManager _instance;
	private ActivityServiceManager(){}
	public static ActivityServiceManager instance
	{
		get{
			if(_instance==null)
			{
				_instance = new ActivityServiceManager();
			}
			return _instance;
		}
	}
	public void init()
	{
		// The action string here must match the one compared in onTimer, or the ticks are ignored.
		_timerEvent= new TimerEvent(this,"updateActivityService",1000);
		//打开定时器
		TimerCenter.timerCenter.addEvent(_timerEvent);

		PlayerPort.instance.addListener(this);
	}

	public void sendMessage(int sid)
	{
		// The payload is a byte 1 followed by the service sid as a short, and the reply is routed
		// to action with the "endServer" key.
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(1);
		bb.writeShort(sid);
		ActionEvent ae = new ActionEvent(this,"endServer");
		DataAccessHandler.instance.access(TcpManager.connect, 1038, bb, ae);

	}

	public void action(ActionEvent actionEvent)
	{
		string str = (string)actionEvent.action;
		if(str=="endServer"){
			if(actionEvent.isOK()){
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				if(data.readBoolean()){
				}
			}else{
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Tips.show(e.Message);
			}
		}
	}

	public void onTimer(TimerEvent timerEvent)
	{
		if(timerEvent.getAction()=="updateActivityService"){
			ArrayListYK servers=Player.self.getActivityServices();
			if(servers!=null && servers.size()>0){
				object[] objs=servers.getArray();
				if(objs!=null){
					TimeActivityService ser=null;
					for(int i=0;i<objs.Length;i++){
						if(objs[i] is TimeActivityService){
							ser=(TimeActivityService)objs[i];
							// checkOver also zeroes the service's end time, so an expired service
							// keeps reporting expiry on later ticks until it is removed.
							if(ser.checkOver()){
								sendMessage(ser.getSid());
								//客户端失效
								bool b =Player.self.removeActivityServer(ser.getSid());
								Log.info(b);
								Alert.show(Translator.trans("alert"),Translator.trans("RemoveVipServer"));
							}

						}
					}
				}
			}
		}
	}
}
