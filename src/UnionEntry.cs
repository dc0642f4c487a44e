/// <summary>
/// A union taking part in a castle battle (CastleBases attack/defend lists, WindowBattleCityArmyParty).
/// </summary>
public class UnionEntry
{
	private long unionId;
	private string unionName;
	private int fightPower;
	private int armyNum;

	public long getUnionId() { return unionId; }
	public string getUnionName() { return unionName; }
	public int getFightPower() { return fightPower; }
	public int getArmyNum() { return armyNum; }

	/// <summary>
	/// long unionId, utf unionName (the castle lists).
	/// </summary>
	public object bytesRead(ByteBuffer data)
	{
		unionId = data.readLong();
		unionName = data.readUTF();
		return this;
	}

	public void bytesWrite(ByteBuffer data)
	{
		data.writeLong(unionId);
		data.writeUTF(unionName);
	}

	/// <summary>
	/// bytesRead's fields, then int fightPower and int armyNum (the battle party lists).
	/// </summary>
	public object bytesUnionRead(ByteBuffer data)
	{
		bytesRead(data);
		fightPower = data.readInt();
		armyNum = data.readInt();
		return this;
	}
}
