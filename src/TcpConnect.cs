using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// TCP connection to the game server. Connecting and reading run on a background thread; the
/// outcome of the connect (1 connected, 2 failed or dropped), each received frame and the loss of
/// the connection are posted to TcpManager, which runs them on the main thread.
/// </summary>
public class TcpConnect : Connect
{
	public const int CONNECTED = 1;
	public const int CLOSED = 2;
	/// <summary>Frames longer than this are taken for a broken stream.</summary>
	public const int MAX_FRAME = 16 * 1024 * 1024;

	public static int CONNECT_TIMEOUT = 10000;

	public Socket socket;

	private readonly object sendLock = new object();

	private volatile bool disposed;

	private TcpManager.CallBack callBack;

	public TcpConnect(string ip, int port, TcpManager.CallBack callBack)
	{
		this.callBack = callBack;
		socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		socket.NoDelay = true;
		Thread thread = new Thread(() => run(ip, port));
		thread.IsBackground = true;
		thread.Name = "TcpConnect " + ip + ":" + port;
		thread.Start();
	}

	private void run(string ip, int port)
	{
		try
		{
			IAsyncResult ar = socket.BeginConnect(ip, port, null, null);
			if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT)) throw new TimeoutException("connect timeout " + ip + ":" + port);
			socket.EndConnect(ar);
		}
		catch (Exception e)
		{
			if (disposed) return;
			Log.warning("connect " + ip + ":" + port + " failed: " + e.Message);
			closeSocket();
			postIfOpen(() => callBack(this, CLOSED));
			return;
		}
		if (disposed) return;
		postIfOpen(() => callBack(this, CONNECTED));
		try
		{
			byte[] head = new byte[4];
			while (true)
			{
				readFully(head);
				int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
				if (len < 2 || len > MAX_FRAME) throw new SocketException((int)SocketError.ProtocolNotSupported);
				byte[] frame = new byte[len];
				readFully(frame);
				postIfOpen(() => receive(frame));
			}
		}
		catch (Exception e)
		{
			if (disposed) return;
			Log.warning("connection lost: " + e.Message);
			closeSocket();
			postIfOpen(() => lost());
		}
	}

	/// <summary>
	/// What is posted is dropped if the connection was closed on purpose before it runs.
	/// </summary>
	private void postIfOpen(Action action)
	{
		TcpManager.post(() => { if (!disposed) action(); });
	}

	private void readFully(byte[] bytes)
	{
		int read = 0;
		while (read < bytes.Length)
		{
			int n = socket.Receive(bytes, read, bytes.Length - read, SocketFlags.None);
			if (n <= 0) throw new SocketException((int)SocketError.ConnectionReset);
			read += n;
		}
	}

	private void lost()
	{
		DataAccessHandler.instance.connectLost(this);
		callBack(this, CLOSED);
	}

	public override void send(ByteBuffer data)
	{
		byte[] body = data.toArray();
		byte[] frame = new byte[body.Length + 4];
		frame[0] = (byte)(body.Length >> 24);
		frame[1] = (byte)(body.Length >> 16);
		frame[2] = (byte)(body.Length >> 8);
		frame[3] = (byte)body.Length;
		Array.Copy(body, 0, frame, 4, body.Length);
		lock (sendLock)
		{
			socket.Send(frame);
		}
	}

	public override bool isActive()
	{
		return !disposed && socket.Connected;
	}

	/// <summary>
	/// Closes on purpose: no callback, and requests still waiting get no answer.
	/// </summary>
	public override void close()
	{
		disposed = true;
		DataAccessHandler.instance.forget(this);
		closeSocket();
	}

	private void closeSocket()
	{
		try
		{
			if (socket.Connected) socket.Shutdown(SocketShutdown.Both);
		}
		catch (Exception)
		{
		}
		socket.Close();
	}
}
