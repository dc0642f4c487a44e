/*
 * Reads one UTF string from the payload, shows it as a tip and plays the build-complete sound.
 */
using UnityEngine;

public class MoveTipPort : TransmitHandler
{

    public MoveTipPort()
	{
	}

	public void transmit(Connect connect, ByteBuffer data)
	{
		string msg = data.readUTF();
		Tips.show(msg);
        AudioManager.instance.play("sounds/build_complete");		
	}
}
