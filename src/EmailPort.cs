/*
 * Sends the received buffer back over the same connection, then shows the new-mail tip.
 */
using UnityEngine;

public class EmailPort : TransmitHandler
{

    public EmailPort()
	{
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
		connect.send(data);

		showTips();
    }

    private void showTips()
    {
        Tips.show("@window mail get");
    }
}
