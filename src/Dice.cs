/*
 * Stores a die point (MIN 1, MAX 6) and sends it as one unsigned byte; toString renders 4 as
 * "[4]".
 */
using UnityEngine;

public class Dice {
    public static readonly int MIN = 1;
    public static readonly int MAX = 6;
    private int point;

    public void setPoint(int point)
    {
        this.point = point;
    }

    public int getPoint()
    {
        return this.point;
    }

    public void bytesWrite(ByteBuffer data)
    {
        data.writeByte(point);
    }

    public object bytesRead(ByteBuffer data)
    {
        point = data.readUnsignedByte();
        return this;
    }

    public string toString()
    {
        return "[" + this.point + "]";
    }
}
