/*
 * Turns a ping reply into a round-trip time stored on the connection, ignoring replies whose code
 * doesn't match the one sent.
 */
using UnityEngine;

public class PingPort : TransmitHandler
{

    public PingPort()
	{
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
		if (connect.getPingCode() != data.readInt()) {
			return;
		}
		// For example, a ping sent at 5000 ms and a reply handled at 5120 ms stores 120.
		connect.setPing((int) (TimeKit.getMillisTime() - connect.getPingTime()));
	}

}
