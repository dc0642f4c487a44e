/*
 * Keeps the login token alive by sending a packet with the certify id over TcpManager.connect each
 * time its timer fires.
 */
using UnityEngine;

/**
 * 用于账号登录token保持长连接
 */
public class TokenKeepServices : TimerListener
{
	private static TokenKeepServices _instance;
	private TimerEvent _timeEvent;
	private string _certifyId;

	/// <summary>
	/// 300000, passed as the timer interval.
	/// </summary>
	static long interval = 5*60*1000;
	
	private TokenKeepServices()
	{
	}

	public static TokenKeepServices instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new TokenKeepServices();
			}
			return _instance;
		}
	}

	public void init(string certifyId)
	{
		// Removing the old event first means a second init leaves just one timer, now using the
		// new id.
		if( _timeEvent != null )
		{
			TimerCenter.timerCenter.removeEvent(_timeEvent);
		}
		
		_certifyId = certifyId;
		_timeEvent = new TimerEvent (this, "tokenKeep" , interval);
		TimerCenter.timerCenter.addEvent (_timeEvent);
		// Sends once right away instead of waiting for the first tick.
		onTimer(_timeEvent);
	}

	public void onTimer (TimerEvent timerEvent)
	{
		if(timerEvent == _timeEvent)
		{
			// When the connection is not active, nothing is sent for that tick.
			if(TcpManager.connect.isActive()){
				Log.info("TokenKeepServices send data to keep active");
				
				ByteBuffer req = new ByteBuffer();
				// The short 215 comes before the UTF certify id.
				req.writeShort(215);
				req.writeUTF(_certifyId);
				TcpManager.connect.send(req);

			}
			
		}
	}
	
	public void dispose()
	{
		if( _timeEvent != null )
		{
			TimerCenter.timerCenter.removeEvent(_timeEvent);
		}
	}
}
