/*
 * Sends every received buffer straight back over the connection it arrived on.
 */
using UnityEngine;

public class EchoPort : TransmitHandler
{

    public EchoPort()
	{
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
		connect.send(data);
	}
}
