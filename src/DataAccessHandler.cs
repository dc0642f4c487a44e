using System;
using System.Collections.Generic;

/// <summary>
/// Request and reply over a Connect. A request frame is: ushort ACCESS_PORT, int request id, int
/// port, body. Its reply frame is: ushort ACCESS_PORT, the same int id, int status, then the body
/// when status is 0, else the error message (UTF). The event given to access gets the reply in
/// parameter (a ByteBuffer over the body alone, or a DataAccessException) and goes to its source's
/// action() on the main thread.
/// </summary>
public class DataAccessHandler
{
	public enum DataId
	{
		getTreasure = 1042,
	}

	public const int ACCESS_PORT = 0;

	/// <summary>Code of the errors made here: timeout, lost connection, failed send.</summary>
	public const int CLIENT_ERROR = -1;

	public static string err = "@error_internet";
	/// <summary>No reply in TIMEOUT ms.</summary>
	public static string err2 = "@error timeout";
	/// <summary>The connection is down or dropped (the exception's Contect is it).</summary>
	public static string err3 = "@error disconnect";

	public static long TIMEOUT = 30000;

	public static DataAccessHandler instance = new DataAccessHandler();

	private class Request
	{
		public Connect connect;
		public ActionEvent actionEvent;
		public long time;
	}

	private Dictionary<int, Request> requests = new Dictionary<int, Request>();

	private int nextId;

	private DataAccessHandler()
	{
	}

	public void access(Connect connect, int port, ByteBuffer data, ActionEvent actionEvent)
	{
		if (connect == null || !connect.isActive())
		{
			TcpManager.post(() => answer(actionEvent, lostError(connect)));
			return;
		}
		if (++nextId <= 0) nextId = 1;
		int id = nextId;
		ByteBuffer frame = new ByteBuffer();
		frame.writeShort(ACCESS_PORT);
		frame.writeInt(id);
		frame.writeInt(port);
		byte[] body = data.toArray();
		frame.writeBytes(body, 0, body.Length);
		Request request = new Request();
		request.connect = connect;
		request.actionEvent = actionEvent;
		request.time = Environment.TickCount64;
		requests[id] = request;
		try
		{
			connect.send(frame);
		}
		catch (Exception e)
		{
			Log.error("send to port " + port + " failed", e);
			requests.Remove(id);
			TcpManager.post(() => answer(actionEvent, lostError(connect)));
		}
	}

	/// <summary>
	/// A reply frame, read past its port.
	/// </summary>
	public void receive(Connect connect, ByteBuffer data)
	{
		int id = data.readInt();
		int status = data.readInt();
		Request request;
		if (!requests.TryGetValue(id, out request))
		{
			Log.warning("reply to unknown request " + id);
			return;
		}
		requests.Remove(id);
		if (status == 0)
		{
			byte[] all = data.toArray();
			byte[] body = new byte[all.Length - data.offset()];
			Array.Copy(all, data.offset(), body, 0, body.Length);
			answer(request.actionEvent, new ByteBuffer(body));
		}
		else
		{
			string message = data.offset() < data.length() ? data.readUTF() : err;
			answer(request.actionEvent, new DataAccessException(status, message));
		}
	}

	private static DataAccessException lostError(Connect connect)
	{
		DataAccessException e = new DataAccessException(CLIENT_ERROR, err3);
		e.Contect = connect;
		return e;
	}

	private void answer(ActionEvent actionEvent, object parameter)
	{
		actionEvent.type = parameter is Exception ? ActionEvent.ERROR : ActionEvent.OK;
		actionEvent.parameter = parameter;
		ActionListener listener = actionEvent.source as ActionListener;
		if (listener != null) listener.action(actionEvent);
	}

	/// <summary>
	/// Fails with err2 the requests older than TIMEOUT.
	/// </summary>
	public void checkTimeout()
	{
		if (requests.Count == 0) return;
		long now = Environment.TickCount64;
		List<int> late = null;
		foreach (KeyValuePair<int, Request> pair in requests)
		{
			if (now - pair.Value.time >= TIMEOUT)
			{
				if (late == null) late = new List<int>();
				late.Add(pair.Key);
			}
		}
		if (late == null) return;
		foreach (int id in late)
		{
			Request request = requests[id];
			requests.Remove(id);
			DataAccessException e = new DataAccessException(CLIENT_ERROR, err2);
			e.Contect = request.connect;
			answer(request.actionEvent, e);
		}
	}

	/// <summary>
	/// The connection dropped: its waiting requests fail with err3.
	/// </summary>
	public void connectLost(Connect connect)
	{
		foreach (Request request in take(connect))
		{
			answer(request.actionEvent, lostError(connect));
		}
	}

	/// <summary>
	/// The connection was closed on purpose: its waiting requests are dropped unanswered.
	/// </summary>
	public void forget(Connect connect)
	{
		take(connect);
	}

	public void clear()
	{
		requests.Clear();
	}

	private List<Request> take(Connect connect)
	{
		List<Request> taken = new List<Request>();
		foreach (int id in new List<int>(requests.Keys))
		{
			if (requests[id].connect == connect)
			{
				taken.Add(requests[id]);
				requests.Remove(id);
			}
		}
		return taken;
	}
}
