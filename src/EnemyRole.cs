/*
 * Holds one enemy player's data as read from the server by one of four bytesRead variants. Each
 * variant reads a different subset of fields in its own fixed order, so the read order must match
 * the server layout for that message. Renown and the consumed amount are not stored but looked up
 * from the static tables by level.
 */
using UnityEngine;


public class EnemyRole
{
	/**玩家ID*/
    private long id;
	/**玩家名称*/
	private string name;
	/**玩家战力*/
	private int fightCount;
	/**等级*/
	private int level;
	/**玩家家族名称*/
	private string unionName;
	/**此玩家关押时间*/
	private int stalagEndTime;
	/**此玩家的被购买后的时间*/
	private int enslaveEndTime;
	/**奴隶主ID*/
	private long masterID;
	/**事件sid*/
	private int enslaveSid;
	/**军衔*/
    public static int[] renowns = new int[] { 50, 100, 200, 400, 800, 1200, 1800, 2600, 3500, 4600, 7000, 9000, 12000, 15000, 18000, 25000, 30000, 35000, 40000, 50000, 60000 };
	/**甲虫*/
	public static int[] consumeSlivers = new int[] { 100, 200, 500, 1000, 2000, 5000, 8000, 10000, 15000, 20000, 30000, 50000, 80000, 100000, 120000, 150000, 200000, 250000, 300000, 350000, 500000 };
    private int sex;

	public EnemyRole()
	{
	}
	
	public int getStalagEndTime()
	{
		return stalagEndTime;
	}
	
	public int getEnslaveEndTime()
	{
		return enslaveEndTime;
	}

	public int getRenown(){
		// level is a 1-based index into the 21-entry tables, so it must be 1 to 21: level 1 gives
		// renown 50 and consume 100.
		return renowns[level-1];
	}
	
	public int getConsume(){
		return consumeSlivers[level-1];
	}

    public int getSex()
    {
        return sex;
    }

	public void setEnslaveEndTime(int time)
	{
		// The argument is a duration, but the stored value is absolute: 600 at second time 1000
		// stores 1600.
		enslaveEndTime = time + TimeKit.getSecondTime();
	}
	
    public long getId()
	{
		return id;
	}
	
	public long getMasterId()
	{
		return masterID;
	}
	
	public string getName()
	{
		return name;
	}
	
	
	public int getFightCount()
	{
		return fightCount;
	}
	
	public int getLevel()
	{
		return level;
	}
	
	public string getUnionName()
	{
		return unionName;
	}
	
	public int getEnslaveSid()
	{
		return enslaveSid;
	}
	
	public object bytesRead(ByteBuffer data)
	{
        id = data.readLong();
		name = data.readUTF();
		fightCount = data.readInt();
		level = data.readUnsignedShort();
		unionName= data.readUTF();
		masterID =  data.readLong();
        sex = data.readUnsignedByte();
		return this;
	}
	
	public object bytesReadForUnion(ByteBuffer data)
	{
        id = data.readLong();
		name = data.readUTF();
		fightCount = data.readInt();
		level = data.readUnsignedShort();
        sex = data.readUnsignedByte();
		return this;
	}
	
	public object bytesReadMaster(ByteBuffer data)
	{
        id = data.readLong();
		stalagEndTime = data.readInt();
		enslaveEndTime = data.readInt();
        sex = data.readUnsignedByte();
		name = data.readUTF();
		enslaveSid = data.readUnsignedShort();
		return this;
	}
	
	public object bytesReadStalag(ByteBuffer data)
	{
        id = data.readLong();
		name = data.readUTF();
		stalagEndTime = data.readInt();
		enslaveEndTime = data.readInt();
        sex = data.readUnsignedByte();
		// Unlike the other readers this returns null, so callers must use the instance itself
		// rather than the return value.
		return null;
	}
}
