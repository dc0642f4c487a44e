/// <summary>
/// Row of the castle-kill board; ranking -1 means not ranked. Wire: int ranking, utf name, int dailyKill, int hostryKill (all-time).
/// </summary>
public class CastleKillRanking
{
	private int ranking;
	private string name;
	private int dailyKill;
	private int hostryKill;

	public int getRanking()
	{
		return ranking;
	}

	public string getName()
	{
		return name;
	}

	public int getDailyKill()
	{
		return dailyKill;
	}

	public int getHostryKill()
	{
		return hostryKill;
	}

	public object bytesRead(ByteBuffer data)
	{
		ranking = data.readInt();
		name = data.readUTF();
		dailyKill = data.readInt();
		hostryKill = data.readInt();
		return this;
	}
}
