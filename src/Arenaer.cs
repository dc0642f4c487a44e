/*
 * Describes one ranked arena opponent. bytesRead reads pid, name, index, sex, level and fightCount
 * in that order. bytesWrite writes name, index, sex, level and fightCount and does not write pid.
 */
using System;

public class Arenaer {
    private long pid;
    private String name;
    private int index;//1 to 10 
    private int sex;
    private int level;
    private int fightCount;//目标每天能被挑战的次数
    private String awardString;
    private Award award;

    public Arenaer () {
    }

    /// <summary>
    /// setindex and getRank share the single index field.
    /// </summary>
    public void setindex (int index) {
        this.index = index;
    }

    public int getRank () {
        return index;
    }

    /// <summary>
    /// A property wrapper around award. No read or write method here fills it.
    /// </summary>
    public Award awardGood {
        get { return award; } 
        set { award = value;}
    }

    public void setSex (int sex) {
        this.sex = sex;
    }

    public int getSex () {
        return sex;
    }

    public void setLevel (int level) {
        this.level = level;
    }

    public int getLevel () {
        return level;
    }

    public int getFightCount () {
        return fightCount;
    }

    public void setFightCount (int fightCount) {
        this.fightCount = fightCount;
    }

    public long getPid () {
        return pid;
    }

    public void setAwardString (String awardString) {
        this.awardString = awardString;
    }

    public String getAwardString () {
        return awardString;
    }

    public Object bytesRead (ByteBuffer data) {
        pid = data.readLong ();
        name = data.readUTF ();
        index = data.readInt ();
        sex = data.readUnsignedByte ();
        // Level is read as a signed byte, while sex is read as an unsigned byte.
        level = data.readByte ();
        fightCount = data.readInt ();
        return this;
    }

    public void bytesWrite (ByteBuffer data) {
        data.writeUTF (name);
        data.writeInt (index);
        // Sex and level are written as single bytes, so only their low 8 bits are kept.
        data.writeByte (sex);
        data.writeByte (level);
        data.writeInt (fightCount);
    }

    public String getName () {
        return name;
    }

    public String toString () {
        return "name=" + name + ",level=" + level;
    }
}
