/*
 * Holds a system mail with a text body and an optional award, and moves it through a ByteBuffer.
 * The stream carries Mail's header, then the text, then the award block, and bytesRead reads the
 * three in that order. init fills the header through Mail.init and then stores the text and award.
 */
using System;

/// <summary>
/// 系统邮件
/// </summary>

public class SystemMail : Mail
{
    /// <summary>
    /// A null award is sent as a zero short instead of an award block.
    /// </summary>
    private Award award;
    private string mailText;

    public SystemMail()
    {
    }
    public Award getAward()
    {
        return award;
    }
    public void setAward(Award award)
    {
       this.award = award;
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
        int type, Award award)
    {
        // Mail's four-argument init sets the header and the time before the text and award are
        // stored.
        this.init(subject, toPlayerName, toPlayerPid, type);
        this.award = award;
        this.mailText = mailText;
    }
    public override void bytesWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        bytesWriteMailText(data);
        bytesWriteAward(data);
    }

    public override System.Object bytesRead(ByteBuffer data)
    {
        base.bytesRead(data);
        bytesReadMailText(data);
        bytesReadAward(data);
        return this;
    }

    public void bytesWriteAward(ByteBuffer data)
    {
        if (award != null)
        {
            award.bytesWrite(data);
        }
        else
        {
            data.writeShort(0);
        }
    }

    public System.Object bytesReadAward(ByteBuffer data)
    {
        // The short is the key for Award.factory.newSample; when the factory gives null, no
        // further award bytes are read.
        int num = data.readUnsignedShort();
        award = (Award)Award.factory.newSample(num);
        if (award != null)
        {
            award.bytesRead(data);
        }
        return award;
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
