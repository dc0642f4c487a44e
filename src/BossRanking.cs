/// <summary>
/// Row of the boss-damage board; rankingIndex -1 means not ranked. Wire: int rankingIndex, utf name, ushort level, long hurt.
/// </summary>
public class BossRanking
{
	private int rankingIndex;
	private string name;
	private int level;
	private long hurt;

	public int getRankingIndex()
	{
		return rankingIndex;
	}

	public string getName()
	{
		return name;
	}

	public int getLevel()
	{
		return level;
	}

	/// <summary>
	/// Damage dealt, as the text the rank cell shows.
	/// </summary>
	public string getHurt()
	{
		return hurt.ToString();
	}

	public object bytesRead(ByteBuffer data)
	{
		rankingIndex = data.readInt();
		name = data.readUTF();
		level = data.readUnsignedShort();
		hurt = data.readLong();
		return this;
	}
}
