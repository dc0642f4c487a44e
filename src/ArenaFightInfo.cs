/*
 * Holds one arena fight record parsed from a ByteBuffer. bytesRead reads the fixed header fields
 * first. It then passes the same buffer to helper readers for the award and for the two groups of
 * soldier names, wounded counts and quality values, marked by the suffixes 1 and 2. Each helper
 * consumes its own count prefix, so the order of calls in bytesRead must match the incoming byte
 * layout exactly. After parsing, the only change the class makes is setReadState.
 */
using System;

public class ArenaFightInfo {
    private string subject;// 主角名称
    private string fightPlayerName;// fighter名字 
    private string unionName;// 战士所属军团名
    private string placeName; // 发生地点
    private int result; // 成败
    private String[] soldierNames1;// 兵种
    private int[] woundedNums1;// 伤兵
    private int[] quality1;// 0,1,2 白，绿，蓝
    private String[] soldierNames2;// 兵种
    private int[] woundedNums2;// 伤兵
    private int[] quality2;// 0,1,2 白，绿，蓝
    private Award award;// 奖励 
    private long fightLogId;
    private int time;
    private int state;

    public ArenaFightInfo () {
    }

    /// <summary>
    /// Fields are read in wire order, not declaration order: fightPlayerName, unionName, result,
    /// fightLogId, time, state, placeName and subject. The variable-length parts follow, and moving
    /// any call shifts every later read. The method returns this so a caller can parse and use the
    /// record in one expression.
    /// </summary>
    public Object bytesRead(ByteBuffer data) {
        fightPlayerName = data.readUTF();
        unionName = data.readUTF();
        result = data.readUnsignedByte();

        fightLogId = data.readLong();
        time = data.readInt();
        state = data.readUnsignedByte();
        placeName = data.readUTF();
        subject = data.readUTF();

        bytesReadAward(data);
        bytesReadSoldierNames1(data);
        bytesReadWoundedNums1(data);
        bytesReadSoldierNames2(data);
        bytesReadWoundedNums2(data);
        // Both quality lists come after all four name and wounded lists, not beside their matching
        // group.
        bytesReadQuality1(data);
        bytesReadQuality2(data);

        return this;
    }
    public int getState () {
        return state;
    }

    /// <summary>
    /// Overwrites the state value that was read from the buffer with 1.
    /// </summary>
    public void setReadState () {
        state = 1;
    }
    public Award getAward() {
        return award;
    }
    public long getFightLogId () {
        return fightLogId;
    }

    public String getFightPlayerName () {
        return fightPlayerName;
    }

    public String getPlaceName () {
        return placeName;
    }

    public int[] getQuality1 () {
        return quality1;
    }
    public int[] getQuality2 () {
        return quality2;
    }

    public int getResult () {
        return result;
    }

    public String[] getSoldierNames1 () {
        return soldierNames1;
    }

    public String[] getSoldierNames2 () {
        return soldierNames2;
    }

    public String getUnionName () {
        return unionName;
    }

    public int[] getWoundedNums1 () {
        return woundedNums1;
    }

    public int[] getWoundedNums2 () {
        return woundedNums2;
    }

    public int getTime () {
        return time;
    }


    public String getSubject () {
        return subject;
    }

    /// <summary>
    /// The name and wounded lists start with a 4-byte int count, and a count of 0 yields an empty
    /// array. Names1 and wounded1 are separate lists with separate counts, so nothing here forces
    /// them to the same length.
    /// </summary>
    public Object bytesReadSoldierNames1(ByteBuffer data) {
        int length = data.readInt();
        soldierNames1 = new String[length];
        for (int i = 0; i < length; i++) {
            soldierNames1[i] = data.readUTF();
        }
        return soldierNames1;
    }


    public Object bytesReadSoldierNames2(ByteBuffer data) {
        int length = data.readInt();
        soldierNames2 = new String[length];
        for (int i = 0; i < length; i++) {
            soldierNames2[i] = data.readUTF();
        }
        return soldierNames2;
    }


    public Object bytesReadWoundedNums1(ByteBuffer data) {
        int length = data.readInt();
        woundedNums1 = new int[length];
        for (int i = 0; i < length; i++) {
            woundedNums1[i] = data.readInt();
        }
        return woundedNums1;
    }

    public Object bytesReadWoundedNums2(ByteBuffer data) {
        int length = data.readInt();
        woundedNums2 = new int[length];
        for (int i = 0; i < length; i++) {
            woundedNums2[i] = data.readInt();
        }
        return woundedNums2;
    }

    /// <summary>
    /// The award starts with a 2-byte unsigned id that Award.factory turns into an instance. If the
    /// factory returns null, no award payload is read, and the next bytes are taken as the first
    /// soldier-name count.
    /// </summary>
    public Object bytesReadAward(ByteBuffer data) {
        int id = data.readUnsignedShort();
        award = (Award) Award.factory.newSample(id);
        if(award != null) {
            award.bytesRead (data);
        }
        return award;
    }

    /// <summary>
    /// The quality lists use a one-byte unsigned count (0 to 255), unlike the int counts above.
    /// With a count of 0, no array is allocated and the field keeps whatever it held before, which
    /// is null on a new instance.
    /// </summary>
    public Object bytesReadQuality1(ByteBuffer data) {
        int len = data.readUnsignedByte();
        if (len > 0) {
            quality1 = new int[len];
            for (int i=0 ;i<len; i++) {
                quality1[i] = data.readInt();
            }
        }
        return quality1;
    }

    public Object bytesReadQuality2(ByteBuffer data) {
        int len = data.readUnsignedByte();
        if (len > 0) {
            quality2 = new int[len];
            for (int i=0 ;i<len; i++) {
                quality2[i] = data.readInt();
            }
        }
        return quality2;
    }
}
