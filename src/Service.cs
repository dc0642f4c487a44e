/// <summary>
/// A timed magic-book buff. It holds a book sid plus start and end seconds, and reads its type and
/// increase percent from the sample factory. mix extends an existing buff of the same type. It
/// serialises as a short sid, an int end and an int start.
/// </summary>
public class Service
{
    /// <summary>
    /// getType, getIncrPer and reset each look this sid up in Prop.factory and cast the result to
    /// MagicBook, which throws if it is another sample type.
    /// </summary>
    private int magicBookSid;
    private int endTime;
    private int startTime;

    public static readonly int MAGIC_TIME = 14400;//4小时

    public Service()
    {

    }

    public Service(int magicBookSid ,int buffValueSecond)
    {
        this.magicBookSid = magicBookSid;
        this.startTime = TimeKit.getSecondTime();
        // The end is now plus the duration. For example, now 1000 with 3600 seconds gives 4600.
        this.endTime = startTime + buffValueSecond;
    }

    public int getType()
    {
        MagicBook magicBook = (MagicBook)Prop.factory.getSample(magicBookSid);
        return magicBook.getIncrType();
    }

    public double getIncrPer()
    {
        MagicBook magicBook = (MagicBook)Prop.factory.getSample(magicBookSid);
        return magicBook.getIncrPer();
    }

    // 获取结束时间
    public int getEndTime()
    {
        return this.endTime;
    }

    public int getStartTime()
    {
        return this.startTime;
    }

    // 判断是否过期
    public bool isOver()
    {
        return endTime < TimeKit.getSecondTime();
    }

    public void reset(ManorBases manorBases)
    {
        MagicBook magicBook = (MagicBook)Prop.factory.getSample(magicBookSid);
        if (magicBook is EffectMagicBook)
        {
            EffectMagicBook effectMagicBook = (EffectMagicBook)magicBook;
            manorBases.removeEffect(effectMagicBook.getEffectSid());
        }
    }

    // 混合
    public bool mix(Service service)
    {
        // On a type match, this adds the other buff's duration to this end. An expired buff is
        // first restarted at now, so with end 900, now 1000 and a 3600-second other, start and end
        // become 1000 and then end becomes 4600. A non-positive duration adds nothing but still
        // returns true. A type mismatch returns false and leaves this buff unchanged.
        if (service.getType() == this.getType())
        {
            // 只能续加，不能倒加
            if (isOver())
            {
                startTime = endTime = TimeKit.getSecondTime();
            }

            if (service.endTime - service.startTime > 0)
            {
                endTime += service.endTime - service.startTime;
            }
            return true;
        }
        return false;
    }

    public int getMagicBookSid()
    {
        return magicBookSid;
    }

    public void setEndTime(int endTime)
    {
        this.endTime = endTime;
    }

    public void setStartTime(int startTime)
    {
        this.startTime = startTime;
    }

    public void setMagicBookSid(int magicBookSid)
    {
        this.magicBookSid = magicBookSid;
    }




    #region  序列化


    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <param name="data"></param>
    public void bytesWrite(ByteBuffer data)
    {
        // The write order must match bytesRead: short sid, int end, int start. The sid is read
        // back unsigned.
        data.writeShort(magicBookSid);
        data.writeInt(endTime);
        data.writeInt(startTime); 
    }

    /// <summary>
    /// 反序列化对象
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public object bytesRead(ByteBuffer data)
    {
        this.magicBookSid = (int)data.readUnsignedShort();
        this.endTime = data.readInt(); 
        this.startTime = data.readInt();
        return this;
    }

    #endregion

}
