/// <summary>
/// Row of the mission (stars) board; ranking -1 means not ranked. Wire: int ranking, utf name, ushort level, int starLevel.
/// </summary>
public class MissionRanking
{
	private int ranking;
	private string name;
	private int level;
	private int starLevel;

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

	public int getStarLevel()
	{
		return starLevel;
	}

	public object bytesRead(ByteBuffer data)
	{
		ranking = data.readInt();
		name = data.readUTF();
		level = data.readUnsignedShort();
		starLevel = data.readInt();
		return this;
	}
}
