/*
 * Reads a first-charge activity: base fields, then gift packages, conditions, skipped host names,
 * change conditions and claim flags, each led by a one-byte count. The layout matches the charge
 * reader, and hostNames is not assigned here.
 */
using UnityEngine;

public class FirstChargeOperatorActivity : OperatorActivity {

    private int[] giftTypes;

    private int[] giftIds;

    private int[] values;

    public override object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);

        int len = data.readUnsignedByte();
        giftPackges = new GiftPackage[len];
        for (int i = 0; i < len; i++)
        {
            int sid = data.readUnsignedShort();
            // The factory builds the package from its sid, and the package then consumes its own
            // inline data.
            giftPackges[i] = (GiftPackage)Prop.factory.newSample(sid);
            giftPackges[i].bytesRead(data);
        }
        len = data.readUnsignedByte();
        conditions = new string[len];
        for (int i = 0; i < len; i++)
        {
            conditions[i] = data.readUTF();
        }

        // Host-name count; the names are read and discarded before the next field.
        len = data.readUnsignedByte();
        for (int i = 0; i < len; i++)
        {
            data.readUTF();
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
            // An index byte, then a byte where only 1 marks the gift as got.
            giftPackMsgs[i].index = data.readUnsignedByte();
            giftPackMsgs[i].isget = (data.readUnsignedByte() == 1) ? true : false;
        }
        return this;
    }
}
