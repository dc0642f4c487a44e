/// <summary>
/// Row of the fight-power board; ranking -1 means not ranked. Wire: int ranking, utf name, ushort level, int fightPower.
/// </summary>
public class FightPowerRanking
{
	private int ranking;
	private string name;
	private int level;
	private int fightPower;

	public int getRanking()
	{
		return ranking;
	}

	public string getName()
	{
		return name;
	}

	public int getLevel()
	{
		return level;
	}

	public int getFightPower()
	{
		return fightPower;
	}

	public object bytesRead(ByteBuffer data)
	{
		ranking = data.readInt();
		name = data.readUTF();
		level = data.readUnsignedShort();
		fightPower = data.readInt();
		return this;
	}
}
