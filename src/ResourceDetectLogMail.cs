/// <summary>
/// 侦查资源
/// </summary>

public class ResourceDetectLogMail : DetectLogMail
{
    // 侦查战力
    private int fightPower;
    /// <summary>
    /// Like fightPower, these ints are each sent with writeInt, in field order.
    /// </summary>
    private int resource;
    private int pillageResource;
    private int collectTime;
    private int residueTime;
    /// <summary>
    /// The last item in the stream, written with writeUTF.
    /// </summary>
    private string capturePlayer;

    public ResourceDetectLogMail()
    {
    }


    public string getCapturePlayer()
    {
        return capturePlayer;
    }

    public void setCapturePlayer(string capturePlayer)
    {
        this.capturePlayer = capturePlayer;
    }


    public int getCollectTime()
    {
        return collectTime;
    }

    public void setCollectTime(int collectTime)
    {
        this.collectTime = collectTime;
    }


    public int getFightPower()
    {
        return fightPower;
    }

    public void setFightPower(int fightPower)
    {
        this.fightPower = fightPower;
    }


    public int getPillageResource()
    {
        return pillageResource;
    }

    public void setPillageResource(int pillageResource)
    {
        this.pillageResource = pillageResource;
    }


    public int getResidueTime()
    {
        return residueTime;
    }

    public void setResidueTime(int residueTime)
    {
        this.residueTime = residueTime;
    }


    public int getResource()
    {
        return resource;
    }

    public void setResource(int resource)
    {
        this.resource = resource;
    }

    public override void bytesWrite(ByteBuffer data)
    {

        // The base call writes Mail's header and all of DetectLogMail's fields and lists first, so
        // these six fields sit at the very end of the stream.
        base.bytesWrite(data);
        data.writeInt(fightPower);
        data.writeInt(resource);
        data.writeInt(pillageResource);
        data.writeInt(collectTime);
        data.writeInt(residueTime);
        data.writeUTF(capturePlayer);
    }

    public override System.Object bytesRead(ByteBuffer data)
    {

        // Reads the six fields in the order bytesWrite sent them, after DetectLogMail has consumed
        // its own lists.
        base.bytesRead(data);
        fightPower = data.readInt();
        resource = data.readInt();
        pillageResource = data.readInt();
        collectTime = data.readInt();
        residueTime = data.readInt();
        capturePlayer = data.readUTF();
        return this;
    }
}
