/*
 * Reads a castle-fight activity from the server stream. After the base fields it reads, in this
 * order, gift packages, conditions, host names, change conditions and per-gift claim flags, each
 * list led by a one-byte count. Every read advances the shared buffer, so this order must match
 * the sender exactly.
 */
using UnityEngine;

public class CastleFightOperatorActivity : OperatorActivity {

    private int[] giftTypes;

    private int[] giftIds;

    private int[] values;

    public  override object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        int len = data.readUnsignedByte();
        giftPackges = new GiftPackage[len];
        for (int i = 0; i < len; i++)
        {
            int sid = data.readUnsignedShort();
            // The package is created from its short sid via Prop.factory and then reads its own
            // payload from the same stream, so those bytes sit inline between sids.
            giftPackges[i] = (GiftPackage)Prop.factory.newSample(sid);
            giftPackges[i].bytesRead(data);
        }
        len = data.readUnsignedByte();
        conditions = new string[len];
        for (int i = 0; i < len; i++)
        {
            conditions[i] = data.readUTF();
        }
        len = data.readUnsignedByte();
        hostNames = new string[len];
        for (int i = 0; i < len; i++)
        {
            hostNames[i] = data.readUTF();
            Debug.Log("hostName is YYYYYYYYYYYYYYYYYYYYYYYYYYYYY !" + hostNames[i]);
        }
        len = data.readUnsignedByte();
        changeConditions = new string[len];
        for (int i = 0; i < len; i++)
        {
            changeConditions[i] = data.readUTF();
        }
        len = data.readUnsignedByte();
        giftPackMsgs = new GiftPackMsg[len];
        for (int i = 0; i < len; i++)
        {
            // Each entry is an index byte followed by a flag byte, and isget is true only when the
            // flag is 1.
            giftPackMsgs[i].index = data.readUnsignedByte();
            giftPackMsgs[i].isget = (data.readUnsignedByte() == 1) ? true : false;
        }

        return this;
    }
}
