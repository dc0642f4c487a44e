/*
 * Keeps the client clock in step with the server through a lazily created singleton. init hands
 * TimerCenter a timer event that calls requestFromServer. A successful reply's long time is passed
 * to TimeKit.resetTime. A caller can also pass a callback that runs once after the next successful
 * reply.
 */
using UnityEngine;

/**
 * 用于处理服务器系统时间的更新，定时同步服务器时间
 */
public class TimeFixService : ActionListener, TimerListener
{
	static TimeFixService _instance;
	TimerEvent timeEvent;

	public delegate void AfterTimeHandler();
	/// <summary>
	/// Cleared only after a successful reply; a failed reply leaves it set, so it runs after the
	/// next success.
	/// </summary>
	private TimeFixService.AfterTimeHandler afterTimeHandler;

	private TimeFixService()
	{
    }

	public static TimeFixService instance {
		get {
			if (_instance==null)
			{
				_instance = new TimeFixService();
			}
			return _instance;
		}
    }

	public void init(int interval) 
	{
        // The null guard keeps repeated init calls from adding a second timer.
        if (timeEvent == null)
        {
            timeEvent = new TimerEvent(this, "timeFix", interval);
            TimerCenter.timerCenter.addEvent(timeEvent);
        }
    }

    public void dispose()
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
        timeEvent = null;
    }

    public void onTimer(TimerEvent timerEvent)
	{
        if (timerEvent.getAction() == "timeFix")
        {
			requestFromServer();	
        }
    }

	/// <summary>
	/// Replaces any pending callback, since only one is stored.
	/// </summary>
	public void requestFromServer (TimeFixService.AfterTimeHandler afterTimeHandler) {
		this.afterTimeHandler = afterTimeHandler;
		requestFromServer ();
	}

	public void requestFromServer () {

		// The request body is empty; the id 6 alone selects the server call.
		ByteBuffer req = new ByteBuffer();
		ActionEvent evt = new ActionEvent(this, "timeFix");
		DataAccessHandler.instance.access(TcpManager.connect, 6, req, evt);

	}

    public void action(ActionEvent actionEvent)
    {
		string action = (string)actionEvent.action;
        if (action == "timeFix")
        {
            if (actionEvent.isOK())
            {
				ByteBuffer buff = actionEvent.parameter as ByteBuffer;
				long time = buff.readLong();
				TimeKit.resetTime(time);
				if(afterTimeHandler != null){
					afterTimeHandler();
				}
				afterTimeHandler = null;
            }
            else
            {
				DataAccessException de = actionEvent.parameter as DataAccessException;
                Log.error("timeFix service is error,message=" + de.Message, de);
            }        
        }
    }
}
