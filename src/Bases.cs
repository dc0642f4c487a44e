/// <summary>
/// Map base model holding a type code, name, level, grid coordinates, style sprite name and
/// resource interval, with two serialization pairs for its show and view forms. Each read takes
/// level as an unsigned byte and x and y as unsigned shorts and returns this; each write first
/// calls Sample's bytesWrite and then writes the same three fields, so a write emits Sample's data
/// ahead of what the matching read consumes. type has no setter here and is compared against the
/// constants above, for example by ArmyTaskManager.attackBases; level starts at 1 and
/// addResourceTime at 60.
/// </summary>
public class Bases : Sample
{
    //类型
    public const int BASES_MONEY = 1;
    public const int BASES_IRON = 2;
    public const int BASES_WOOD = 3;
    public const int BASES_DEN = 4;
    public const int BASE_FOOD = 5;
    public const int BASE_MANOR = 6;
    public const int BASE_KINGCASTLE = 7;
    public const int BASE_CASTLE = 8;
    protected int type;
    public static SampleFactory factory = new SampleFactory();
    protected string name;
    protected int level = 1;
    protected int x;
    protected int y;
    protected string style;
    protected int addResourceTime = 60;

    public void setName(string name)
    {
        this.name = name;
    }

    public string getName()
    {
        return name;
    }

    public void setLevel(int level)
    {
        this.level = level;
    }

    public int getLevel()
    {
        return level;
    }

    public void setX(int x)
    {
        this.x = x;
    }

    public int getX()
    {
        return x;
    }

    public void setY(int y)
    {
        this.y = y;
    }

    public int getY()
    {
        return y;
    }

    public int getType()
    {
        return type;
    }

    public string getStyle()
    {
        return style;
    }

    public int getAddResourceTime()
    {
        return addResourceTime;
    }

    public virtual object bytesShowRead(ByteBuffer data)
    {
        this.level = data.readUnsignedByte();
        this.x = data.readUnsignedShort();
        this.y = data.readUnsignedShort();
        return this;
    }

    public virtual void bytesShowWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeByte(this.level);
        data.writeShort(this.x);
        data.writeShort(this.y);
    }

    public virtual object bytesViewRead(ByteBuffer data)
    {
        this.level = data.readUnsignedByte();
        this.x = data.readUnsignedShort();
        this.y = data.readUnsignedShort();
        return this;
    }

    public virtual void bytesViewWrite(ByteBuffer data)
    {
        base.bytesWrite(data);
        data.writeByte(this.level);
        data.writeShort(this.x);
        data.writeShort(this.y);
    }
}
