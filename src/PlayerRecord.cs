/*
 * Holds one stored record: a type code, an int time and an opaque byte payload. The payload can be
 * read back as one or two leading strings. Two read/write pairs, one for the database and one for
 * general use, share the same field layout: type as one byte, then time, then the payload.
 */
using System;

public class PlayerRecord
{
    /// <summary>
    /// Eleven consecutive codes, 1 to 11; all of them fit in the single byte that the write methods
    /// use for type.
    /// </summary>
    public const int RECORD1 = 0x01;
    public const int RECORD2 = 0x02;
    public const int RECORD3 = 0x03;
    public const int RECORD4 = 0x04;
    public const int RECORD5 = 0x05;
    public const int RECORD6 = 0x06;
    public const int RECORD7 = 0x07;
    public const int RECORD8 = 0x08;
    public const int RECORD9 = 0x09;
    public const int RECORD10 = 0x0a;
    public const int RECORD11 = 0x0b;

    private int type;
    private int time;
    private byte[] cacheData;

    public PlayerRecord() { }

    public PlayerRecord(int type, int time)
    {
        this.type = type;
        this.time = time;
    }

    public int getType()
    {
        return type;
    }

    public int getTime()
    {
        return time;
    }

    public byte[] getCacheData()
    {
        return cacheData;
    }

    public void setCacheData(byte[] cacheData)
    {
        this.cacheData = cacheData;
    }

    public String getOneParameter()
    {
        // A new buffer is built over cacheData on each call, so the string comes from the start of
        // the payload every time.
        ByteBuffer data = new ByteBuffer(cacheData);
        String name = data.readUTF();
        return name;
    }

    public String[] getTwoParameters()
    {
        ByteBuffer data = new ByteBuffer(cacheData);
        // The strings are read in the order they were stored; a payload holding only one string
        // cannot supply name2.
        String name1 = data.readUTF();
        String name2 = data.readUTF();
        String[] strs = {name1,name2};
        return strs;
    }

    public object bytesDBRead(ByteBuffer data)
    {
        // The read order must match bytesDBWrite field for field, or time and the payload would be
        // taken from the wrong bytes.
        this.type = data.readUnsignedByte();
        this.time = data.readInt();
        this.cacheData = data.readData();
        return this;
    }

    public void bytesDBWrite(ByteBuffer data)
    {
        data.writeByte(type);
        data.writeInt(time);
        data.writeData(cacheData);
    }

    public object bytesRead(ByteBuffer data)
    {
        this.type = data.readUnsignedByte();
        this.time = data.readInt();
        this.cacheData = data.readData();
        return this;
    }

    public void bytesWrite(ByteBuffer data)
    {
        data.writeByte(type);
        data.writeInt(time);
        data.writeData(cacheData);
    }
} 
