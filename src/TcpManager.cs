using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the game connection and the push ports. Network threads post their work here and
/// onTimer (GameRoot.FixedUpdate) runs it on the main thread: connect callbacks, request replies,
/// pushes. A frame whose port is DataAccessHandler.ACCESS_PORT is a reply; any other port is a
/// push for the handler registered under it.
/// </summary>
public class TcpManager : TransmitHandler
{
	/// <summary>type: TcpConnect.CONNECTED (1) or TcpConnect.CLOSED (2, failed or dropped); source: the TcpConnect.</summary>
	public delegate void CallBack(object source, int type);

	public const int ECHO_PORT = 100;
	public const int PING_PORT = 101;
	public const int ADVISE_OFFLINE_PORT = 102;
	public const int TOKEN_KEEP_PORT = 215;
	public const int PLAYER_PORT = 2001;
	public const int MESSAGE_PORT = 2002;
	public const int UNION_PORT = 2003;
	public const int EMAIL_PORT = 2004;
	public const int MOVE_TIP_PORT = 2005;

	public static TcpManager instance = new TcpManager();

	public static TcpConnect connect;

	private static ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

	private Dictionary<int, TransmitHandler> ports = new Dictionary<int, TransmitHandler>();

	private TcpManager()
	{
	}

	/// <summary>
	/// Runs action on the main thread at the next onTimer; callable from any thread.
	/// </summary>
	public static void post(Action action)
	{
		actions.Enqueue(action);
	}

	public void init(GameObject root)
	{
		initCommunication();
	}

	/// <summary>
	/// Registers the push handlers under their ports (once).
	/// </summary>
	public void initCommunication()
	{
		if (ports.Count > 0) return;
		ports[ECHO_PORT] = new EchoPort();
		ports[PING_PORT] = new PingPort();
		ports[ADVISE_OFFLINE_PORT] = new AdviseOfflinePort();
		ports[TOKEN_KEEP_PORT] = new TokenKeepPort();
		ports[PLAYER_PORT] = PlayerPort.instance;
		ports[MESSAGE_PORT] = MessagePort.getInstance();
		ports[UNION_PORT] = new UnionPort();
		ports[EMAIL_PORT] = new EmailPort();
		ports[MOVE_TIP_PORT] = new MoveTipPort();
	}

	/// <summary>
	/// Closes the current connection and opens a new one; callBack hears how it went.
	/// </summary>
	public void initConnet(string ip, int port, CallBack callBack)
	{
		if (connect != null) connect.Dispose();
		connect = new TcpConnect(ip, port, callBack);
		connect.setTransmitHandler(this);
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
		int port = data.readUnsignedShort();
		if (port == DataAccessHandler.ACCESS_PORT)
		{
			DataAccessHandler.instance.receive(connect, data);
			return;
		}
		TransmitHandler handler;
		if (ports.TryGetValue(port, out handler))
		{
			handler.transmit(connect, data);
		}
		else
		{
			Log.warning("no handler for push port " + port);
		}
	}

	/// <summary>
	/// Runs what was posted before this call, then fails requests that waited too long.
	/// </summary>
	public void onTimer()
	{
		int count = actions.Count;
		Action action;
		for (int i = 0; i < count && actions.TryDequeue(out action); i++)
		{
			action();
		}
		DataAccessHandler.instance.checkTimeout();
	}

	/// <summary>
	/// Closes the connection and drops all that waits: posted work and unanswered requests. connect
	/// stays set (closed) for the callers that dispose it next.
	/// </summary>
	public void Dispose()
	{
		if (connect != null) connect.Dispose();
		Action action;
		while (actions.TryDequeue(out action))
		{
		}
		DataAccessHandler.instance.clear();
	}
}
