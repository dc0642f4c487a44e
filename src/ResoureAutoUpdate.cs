/*
 * Refreshes the city's resource totals and ginger from the server through a lazily created
 * singleton. init hands TimerCenter one timer event. When that event fires, onTimer sends two
 * requests (1002 and 1003) through DataAccessHandler with this object as the listener. action then
 * writes each reply into Player.self. dispose removes the timer so init can register a fresh one.
 * The change overloads only forward to this object's own listener list.
 */
using UnityEngine;

/**
 * 用于处理城内资源的定时更新
 * 超过了更新时间将自动请求。
 */
public class ResoureAutoUpdate : ActionListener, TimerListener
{
	/// <summary>
	/// Created on first read of instance and reused afterwards.
	/// </summary>
	static ResoureAutoUpdate _instance;
	TimerEvent timeEvent;

    public int oldTIme=0;
	public int curTime=0;
	bool isInitTime;
	
	/// <summary>
	/// Receives the listeners given to addListener and every change call made on this object; it is
	/// separate from the ManorBases listener list that action notifies.
	/// </summary>
	ChangeListenerList eventDispacher = new ChangeListenerList();


	/// <summary>
	/// The private constructor leaves instance as the only way to get an object.
	/// </summary>
	private ResoureAutoUpdate()
	{
    }

	public static ResoureAutoUpdate instance {
		get {
			if (_instance==null)
			{
				_instance = new ResoureAutoUpdate();
			}
			return _instance;
		}
    }

	public void init(int interval) 
	{
        // The null guard stops repeated init calls from adding a second timer, and it also ignores
        // any new interval until dispose clears timeEvent.
        if (timeEvent == null)
        {
            timeEvent = new TimerEvent(this, "resourceUpdate", interval);
            TimerCenter.timerCenter.addEvent(timeEvent);
        }
    }

    public void dispose()
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
        // Clearing the field lets a later init register a new timer.
        timeEvent = null;
    }

    public void onTimer(TimerEvent timerEvent)
	{
        // Only the action name given in init starts the requests.
        if (timerEvent.getAction() == "resourceUpdate")
        {
		
			// Each request carries only a one-byte subcommand; the ActionEvent's action string
			// tells action which reply it is handling.
			ByteBuffer req = new ByteBuffer();
			req.writeByte(SceneCityPortDef.UPDATE_RESOURCE);
			ActionEvent evt = new ActionEvent(this, "resourceUpdate");
			DataAccessHandler.instance.access(TcpManager.connect, 1002, req, evt);

			// A fresh buffer keeps the second request from also carrying the first subcommand
			// byte.
			req = new ByteBuffer();
			req.writeByte(SceneCityPortDef.GET_GINGER);
			evt = new ActionEvent(this, "getGinger");
			DataAccessHandler.instance.access(TcpManager.connect, 1003, req, evt);
        }
    }


    public void action(ActionEvent actionEvent)
    {
		string action = (string)actionEvent.action;
        if (action == "resourceUpdate")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
				ByteBuffer buff = actionEvent.parameter as ByteBuffer;
			
				// The reads follow the reply's field order: money, iron, wood, leather, food.
				int money = buff.readInt();
				int iron = buff.readInt();
				int wood = buff.readInt();
				int leather = buff.readInt();
				int food = buff.readInt();
				
				Player.self.getManorBases().setMoney(money);
				Player.self.getManorBases().setIron(iron);
				Player.self.getManorBases().setWood(wood);
				Player.self.getManorBases().setLeather(leather);
                Player.self.getManorBases().setFood(food);
				
				// One change call with type 0 runs after all five setters, so ManorBases listeners
				// see the new totals together.
				Player.self.getManorBases().getChangeListenerList().change(null,0);
                Log.debug("update resource success. [money=" + money +",iron="+iron+",wood="+wood+",leather"+leather+",food="+food+"]");
            }
            else
            {
				// On failure the parameter holds the DataAccessException instead of a buffer.
				DataAccessException de = actionEvent.parameter as DataAccessException;
                // Resource failures are only logged and are never shown to the player.
                Log.error("update resource is error,message=" + de.Message, de);
            }        
        }
        else if (action == "getGinger")
        {
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer buff = actionEvent.parameter as ByteBuffer;
				
				int ginger = buff.readInt();	
				Player.self.setGinger(ginger);
				Log.debug("get ginger success. [ginger=" + ginger +"]");
			}else{
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Log.error("get ginger is error,message=" + de.Message, de);
				
				// Failures with the err2 or err3 message are only logged; any other ginger failure
				// is also shown through Tips.
				if(de.Message.Equals(DataAccessHandler.err2) || de.Message.Equals(DataAccessHandler.err3)){
					return;
				}
				
				Tips.show(de.Message);
			}  
        }
    }

	
	public void addListener(ChangeListener listener){
		eventDispacher.addListener(listener);
	}

    public virtual void removeListener(ChangeListener listener)
    {
		eventDispacher.removeListener(listener);
    }

    public virtual void change(object source, int type)
    {
		eventDispacher.change(source,type);
    }

    public virtual void change(object source, int type, int value)
    {
		eventDispacher.change(source,type,value);
    }

    public virtual void change(object source, int type, int v1, int v2)
    {
		eventDispacher.change(source,type,v1,v2);
    }

    public virtual void change(object source, int type, int v1, int v2, int v3)
    {
		eventDispacher.change(source,type,v1,v2,v3);
    }

    public virtual void change(object source, int type, object value) 
    {
		eventDispacher.change(source,type,value);
    }
    public virtual void change(object source, int type, object v1, object v2)
    {
		eventDispacher.change(source,type,v1,v2);
    }
    public virtual void change(object source, int type, object v1, object v2, object v3)
    {
		eventDispacher.change(source,type,v1,v2,v3);
    }

}
