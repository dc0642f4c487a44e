/*
 * Base record for a timed operator activity. It reads id, name, content and begin and end times
 * from a server stream, and holds the gift, condition and host-name arrays that subclasses fill in
 * their own bytesRead. isOpen tests a time against the activity window, and update copies display
 * fields from another instance. Several getters return the same field under two names.
 */
using UnityEngine;

public class OperatorActivity : Sample  {

    private int actid;

    private int beginTime;

    private int endTime;

    private int giftid;

    private int gifttype;

    private string actName;

    private string actcontent;

    private string acttype;

    private bool visible;

    private string changemsg;

    private string limitmsg;

    protected string[] conditions;

    protected string[] changeConditions;

    /// <summary>
    /// These arrays are filled only by subclass readers and stay null on a plain instance.
    /// </summary>
    protected GiftPackage[] giftPackges;

    protected GiftPackMsg[] giftPackMsgs;

    protected string[] hostNames;

    public static string TYPE_LOGIN = "login";

    public static string TYPE_CHARGE = "charge";

    public static string TYPE_DWARFBLESS = "dwarfbless";

    public static string TYPE_ARWSBLESS = "arwsbless";

    public static string TYPE_GENERAL = "generalacting";

    public static SampleFactory factory = new SampleFactory();

    public string[] getHostNames()
    {
        return hostNames;
    }

    public string getChangeMsg()
    {
        return changemsg;
    }

    public string getLimitMsg()
    {
        return limitmsg;
    }

    public GiftPackMsg[] getGiftPacksMsg()
    {
        return giftPackMsgs;
    }

    public GiftPackage[] getGiftPacks()
    {
        return giftPackges;
    }

    public string[] getConditions()
    {
        return conditions;
    }

    public string[] getChangeConditions()
    {
        return changeConditions;
    }

    public string getActType()
    {
        return acttype;
    }

    public int getBeginActivTime()
    {
        return beginTime;
    }

    public int getEndActivTime()
    {
        return endTime;
    }

    public string actionName()
    {
        return actName;
    }

    public string actionContent()
    {
        return actcontent;
    }

    /// <summary>
    /// Reads id, name, content, begin and end in that order. giftid, gifttype, visible, acttype and
    /// the two messages are left untouched.
    /// </summary>
    public override object bytesRead(ByteBuffer data)
    {
        this.actid = data.readInt();
        this.actName = data.readUTF();
        this.actcontent = data.readUTF();
        this.beginTime = data.readInt();
        this.endTime = data.readInt();
        return this;
    }

    /// <summary>
    /// Performs the same five reads as bytesRead but returns nothing, and subclasses do not
    /// override it.
    /// </summary>
    public void bytesViewRead(ByteBuffer data)
    {
        this.actid = data.readInt();
        this.actName = data.readUTF();
        this.actcontent = data.readUTF();
        this.beginTime = data.readInt();
        this.endTime = data.readInt();
    }

    public string getActcontent()
    {
        return actcontent;
    }

    public int getActid()
    {
        return actid;
    }

    public string getActName()
    {
        return actName;
    }

    public string getActtype()
    {
        return acttype;
    }

    public int getBeginTime()
    {
        return beginTime;
    }

    public int getEndTime()
    {
        return endTime;
    }

    public int getGiftid()
    {
        return giftid;
    }

    public int getGifttype()
    {
        return gifttype;
    }

    public bool isVisible()
    {
        return visible;
    }

    /// <summary>
    /// An endTime of 0 or less means there is no end, so the activity is open from beginTime
    /// onward. Otherwise the window includes the start and excludes the end: with begin 100 and end
    /// 200, time 100 is open and time 200 is closed.
    /// </summary>
    public bool isOpen(int time)
    {
        if (endTime <= 0)
        {
            return time >= beginTime;
        }
        else
        {
            return time >= beginTime && time < endTime;
        }
    }

    /// <summary>
    /// Leaves actid, acttype, the two messages and all arrays as they were on this instance.
    /// </summary>
    public void update(OperatorActivity activity)
    {
        this.beginTime = activity.beginTime;
        this.endTime = activity.endTime;
        this.giftid = activity.giftid;
        this.gifttype = activity.gifttype;
        this.actName = activity.actName;
        this.actcontent = activity.actcontent;
        this.visible = activity.visible;
    }

    /// <summary>
    /// A plain method, not an override of ToString.
    /// </summary>
    public string toString()
    {
        return "actid=" + actid + ",beginTime=" + beginTime + ",endTime=" + endTime + ",beginTime=" + beginTime + ",giftid=" + giftid + ",gifttype=" + gifttype + ",actName=" + actName + ",actcontent=" + actcontent + ",acttype=" + acttype;
    }

}
