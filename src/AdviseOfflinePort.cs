/*
 * Ignores the incoming payload and shows a disconnect alert instead.
 */
using UnityEngine;

public class AdviseOfflinePort : TransmitHandler
{

    public AdviseOfflinePort()
	{
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
        Alert.show("@alert", "@error disconnect2");
	}
}
