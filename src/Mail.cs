/// <summary>
/// 邮件基本信息
/// </summary>

public class Mail
{
    /// <summary>
    /// setState stores any int, but bytesWrite sends only one byte, which is read back unsigned.
    /// </summary>
    private int state;
    private string subject;
    private string toPlayerName;
    private long toPlayerPid;
    /// <summary>
    /// init fills this from TimeKit.getSecondTime, and it travels as an int.
    /// </summary>
    private int time;
    private int type;
    private long uid;
    /// <summary>
    /// bytesWrite never writes this field; only bytesReadShow or setFromPlayerName fill it.
    /// </summary>
    private string fromPlayerName;
    /// <summary>
    /// Codes for the type field, which bytesWrite sends as a single byte.
    /// </summary>
    public static int type_normal = 1;
    public static int type_system = 2;
    public static int type_log_pillage1 = 3;
    public static int type_log_pillage2 = 4;
    public static int type_log_city1 = 5;
    public static int type_log_city2 = 6;
    public static int type_log_detect = 7;
    public static int type_log_resourceDetect = 8;
    public static int type_Union = 9;
    public Mail()
    {
    }

    /// <summary>
    /// Sets only the header fields that the subclass init overloads forward; uid, state and
    /// fromPlayerName keep their current values.
    /// </summary>
    public void init(string subject, string toPlayerName, long toPlayerPid, int type)
    {
        this.subject = subject;
        this.toPlayerName = toPlayerName;
        this.toPlayerPid = toPlayerPid;
        this.type = type;
        time = TimeKit.getSecondTime();
        Log.info("版本测试1");
    }

    public int getState()
    {
        return state;
    }

    public void setState(int bl)
    {
        this.state = bl;
    }

    public string getSubject()
    {
        return subject;
    }

    public string getToPlayerName()
    {
        return toPlayerName;
    }

    public int getTime()
    {
        return time;
    }

    public int getType()
    {
        return type;
    }

    public long getToPlayerPid()
    {
        return toPlayerPid;
    }

    public void setToPlayerPid(long toPlayerPid)
    {
        this.toPlayerPid = toPlayerPid;
    }

    public void setSubject(string subject)
    {
        this.subject = subject;
    }

    public void setTime(int time)
    {
        this.time = time;
    }

    public void setToPlayerName(string toPlayerName)
    {
        this.toPlayerName = toPlayerName;
    }

    public void setType(int type)
    {
        this.type = type;
    }

    public void setUid(long uid)
    {
        this.uid = uid;
    }

    public long getUid()
    {
        return uid;
    }

    public string getFromPlayerName()
    {
        return fromPlayerName;
    }

    public void setFromPlayerName(string fromPlayerName)
    {
        this.fromPlayerName = fromPlayerName;
    }

    /// <summary>
    /// Header shared by every mail class: uid, state, subject, toPlayerName, type, time. Each
    /// subclass override calls this first, so subclass fields follow the header in the stream.
    /// </summary>
    public virtual void bytesWrite(ByteBuffer data)
    {
        data.writeLong(uid);
        data.writeByte(state);
        data.writeUTF(subject);
        data.writeUTF(toPlayerName);
        data.writeByte(type);
        data.writeInt(time);
    }

    public virtual System.Object bytesRead(ByteBuffer data)
    {
        uid = data.readLong();
        state = data.readUnsignedByte();
        subject = data.readUTF();
        toPlayerName = data.readUTF();
        type = data.readUnsignedByte();
        time = data.readInt();
        return this;
    }

    /// <summary>
    /// Reads a shorter header than bytesRead: fromPlayerName takes toPlayerName's place and there
    /// is no type byte. Use it only on streams laid out that way, since no writer in this class
    /// produces that layout.
    /// </summary>
    public System.Object bytesReadShow(ByteBuffer data)
    {
        uid = data.readLong();
        state = data.readUnsignedByte();
        subject = data.readUTF();
        fromPlayerName = data.readUTF();
        time = data.readInt();
        return this;
    }
}
