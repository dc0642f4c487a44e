/*
 * Handles union messages from the server. The first byte selects the command, and only JOIN_UNION
 * (50) is handled: it reads a Union from the remaining data, attaches it to the local player's
 * manor bases and shows an alert whose callback closes the three union windows. Other commands are
 * ignored.
 */
using UnityEngine;

public class UnionPort : TransmitHandler
{
 

    public const int JOIN_UNION = 50;

    public UnionPort()
    {

    }
    public void transmit(Connect connect, ByteBuffer data)
    {
        int command = data.readUnsignedByte();
        switch (command)
        {
            case JOIN_UNION:
                Union union = new Union();
                union.bytesRead(data);
                Player.self.getManorBases().setUnion(union, Player.self);
                Alert.show("@alert", "@JoinUnionOK", JoinUnionOK);
                break;
        }

    }

    private void JoinUnionOK()
    {
        WindowManager.closeWindow("WindowUnion", true);
        WindowManager.closeWindow("WindowUnion_Apply", true);
        WindowManager.closeWindow("WindowUnion_Create", true);
      
    }

   
}
