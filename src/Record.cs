/*
 * One union log entry: a one-byte type code (the RECORD constants run from 1 to 24), a name, a
 * time and a cache byte block read whole. The helper methods parse the cache of the record passed
 * in, in two different layouts.
 */
using UnityEngine;

public class Record  
{
	public const int RECORD1 = 1;
	public const int RECORD2 = 2;
	public const int RECORD3 = 3;
	public const int RECORD4 = 4;
	public const int RECORD5 = 5;
	public const int RECORD6 = 6;
	public const int RECORD7 = 7;
	public const int RECORD8 = 8;
	public const int RECORD9 = 9;
	public const int RECORD10 = 10;
	public const int RECORD11 = 11;
	public const int RECORD12 = 12;
	public const int RECORD13 = 13;
	public const int RECORD14 = 14;
	public const int RECORD15 = 15;
	public const int RECORD16 = 16;
	public const int RECORD17 = 17;
	public const int RECORD18 = 18;
	public const int RECORD19 = 19;
	public const int RECORD20 = 20;
	public const int RECORD21 = 21;
	public const int RECORD22 = 22;
	public const int RECORD23 = 23;
	public const int RECORD24 = 24;

	public int type;
	public string name;
	public int time;
	// 缓存将来可能会用的数据。
	public byte[] cacheData;
		
	public Record(){}
	public Record(int type, string name, int time){
		this.type = type;
		this.name = name;
		this.time = time;
	}
	
	public byte[] getCacheData() {
		return cacheData;
	}
	
	public void setCacheData(byte[] cacheData) {
		this.cacheData = cacheData;
	}

	/// <summary>
	/// 获取缓存的数据里的对应贡献值。
	/// </summary>
	public int[] getDevote(Record record) {
		// Parses the argument's cache, not this record's: one unsigned byte and then an int, e.g.
		// bytes that give 3 and 500 return {3, 500}.
		byte[] data = (byte[])record.getCacheData();
		ByteBuffer bb = new ByteBuffer(data);
		int effectNumber=bb.readUnsignedByte();
		int devoteNumber = bb.readInt();
		return new int[]{effectNumber,devoteNumber};
	}
	
	/// <summary>
	/// 获取缓存数据里的效果编号
	/// </summary>
	public int getEffectSid( Record record) {
		// Reads only the leading unsigned short of the argument's cache and ignores the rest.
		byte[] data = (byte[])record.getCacheData();
		ByteBuffer bb = new ByteBuffer(data);
		int effectType=bb.readUnsignedShort();
		return effectType;
	}

	/// <summary>
	/// 读取的方法。
	/// </summary>
	public object bytesRead(ByteBuffer data){
		type = data.readUnsignedByte ();
		name = data.readUTF ();
		time = data.readInt ();
		// The cache is kept unparsed until getDevote or getEffectSid reads it.
		cacheData = data.readData ();
		return this;
	}

}
