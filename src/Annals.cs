/*
 * Holds one chronicle entry: a numeric type code, a category string, a name, a time string and an
 * opaque block of cached bytes. bytesRead fills the fields from a ByteBuffer and bytesWrite writes
 * them, both in the order int, three UTF strings, then a data block. The two methods must stay in
 * step with each other and with the peer's format.
 */
using System;

public class Annals {

    //顶部全服通知
    public static int TYPE_1 = 100;
    //聊天框
    public static int TYPE_2 = 200;
    //飘红提示
    public static int TYPE_3 = 300;
    //魔军要塞
    public static int TYPE_4 = 400;
    //世界boss
    public static int TYPE_5 = 500;
    //事件
    public static int TYPE_6 = 600;
    //远征
    public static int TYPE_7 = 700;
    //奖励
    public static int TYPE_8 = 800;
    //爬塔奖励预览
    public static int TYPE_9= 900;

    /// <summary>
    /// These category strings match the cases and sprite names used in ChronicleMessage.setDataAll.
    /// </summary>
    public static string ANNALTYPE1 = "zhanji";
    public static string ANNALTYPE2 = "zhengtu";
    public static string ANNALTYPE3 = "benji";

    private int type;
    private string annaltype;
    private string name;
    private string time;

    private byte[] cacheData;

    public Annals() { }

    public Annals(int type, string annaltype, string name, string time)
    {
        this.type = type;
        this.annaltype = annaltype;
        this.name = name;
        this.time = time;
    }

    public byte[] getCacheData()
    {
        return cacheData;
    }

    public void setCacheData(byte[] cacheData)
    {
        this.cacheData = cacheData;
    }

    public string getannalNameType()
    {
        return annaltype;
    }

    public int getType()
    {
        return type;
    }

    public string getTime()
    {
        return time;
    }

    public string getName()
    {
        return name;
    }

    public Object bytesRead(ByteBuffer data)
    {
        type = data.readInt();
        annaltype = data.readUTF();
        name = data.readUTF();
        time = data.readUTF();
        cacheData = data.readData();
        return this;
    }

    public void bytesWrite(ByteBuffer data)
    {
        data.writeInt(type);
        data.writeUTF(annaltype);
        data.writeUTF(name);
        data.writeUTF(time);
        data.writeData(cacheData);
    }
}
