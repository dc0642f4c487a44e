/// <summary>
/// A connection to the game server. Every frame is an int byte length and then the bytes of a
/// ByteBuffer, whose first unsigned short is the port. Received frames go to the transmit handler
/// on the main thread.
/// </summary>
public abstract class Connect : ConnectService
{
	private TransmitHandler handler;

	private int pingCode;

	private long pingTime;

	private int ping = -1;

	public TransmitHandler getTransmitHandler()
	{
		return handler;
	}

	public void setTransmitHandler(TransmitHandler handler)
	{
		this.handler = handler;
	}

	/// <summary>
	/// Sends the whole content of data (from 0 to length()) as one frame.
	/// </summary>
	public abstract void send(ByteBuffer data);

	public abstract bool isActive();

	public abstract void close();

	public void Dispose()
	{
		close();
	}

	public int getPingCode()
	{
		return pingCode;
	}

	public long getPingTime()
	{
		return pingTime;
	}

	public void setPing(int ping)
	{
		this.ping = ping;
	}

	/// <summary>
	/// Hands one received frame to the transmit handler; called on the main thread.
	/// </summary>
	public void receive(byte[] frame)
	{
		if (handler != null) handler.transmit(this, new ByteBuffer(frame));
	}
}
