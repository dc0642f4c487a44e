/// <summary>
/// 玩家普通邮件
/// </summary>

public class NormalMail : Mail
{
    /// <summary>
    /// This field and its accessors hide Mail's members of the same name, so code holding the
    /// object as a Mail sees Mail's fromPlayerName, not this one.
    /// </summary>
    private string fromPlayerName;
    /// <summary>
    /// Set by init but not written by bytesWrite, so it is not restored by bytesRead.
    /// </summary>
    private long fromPlayerPid;
    private string mailText;

    public NormalMail()
    {
    }

    public string getFromPlayerName()
    {
        return fromPlayerName;
    }

    public void setFromPlayerName(string fromPlayerName)
    {
        this.fromPlayerName = fromPlayerName;
    }

    public long getFromPlayerPid()
    {
        return fromPlayerPid;
    }

    public void setFromPlayerPid(long fromPlayerPid)
    {
        this.fromPlayerPid = fromPlayerPid;
    }

    public string getMailText()
    {
        return mailText;
    }

    public void setMailText(string mailText)
    {
        this.mailText = mailText;
    }


    public void init(string subject, string toPlayerName, long toPlayerPid, string mailText,
        int type, string fromPlayerName, long fromPlayerPid)
    {
        // Calls Mail's four-argument init, which sets the header and stamps the time; the sender
        // and text are filled in afterwards.
        this.init(subject, toPlayerName, toPlayerPid, type);
        this.fromPlayerName = fromPlayerName;
        this.fromPlayerPid = fromPlayerPid;
        this.mailText = mailText;
    }

    /// <summary>
    /// Stream layout: Mail header, then fromPlayerName, then the text; bytesRead reads the same
    /// three parts in that order.
    /// </summary>
    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeUTF(fromPlayerName);
        bytesWriteMailText(data);
    }

    public override System.Object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        fromPlayerName = data.readUTF();
        bytesReadMailText(data);
        return this;
    }

    public void bytesWriteMailText(ByteBuffer data)
    {
        data.writeUTF(mailText);
    }

    public System.Object bytesReadMailText(ByteBuffer data)
    {
        mailText = data.readUTF();
        return mailText;
    }
}
