/// <summary>
/// Holds one arena ranking entry and copies it to and from a ByteBuffer, with bytesRead taking
/// fields in the same order bytesWrite puts them.
/// </summary>
public class ArenaRanking
{
	public string name;
	public int level;
	public int ranking;
	public int fightCount;
	
	public ArenaRanking ():base (){
		
	}
	
	public string getName()
	{
		return name;
	}
	public int getLevel()
	{
		return level;
	}
	public int getRanking()
	{
		return ranking;
	}
	public int getFightCount()
	{
		return fightCount;
	}
	
	public virtual void bytesWrite(ByteBuffer data)
	{
		data.writeUTF(this.name);
		data.writeShort(this.level);
		data.writeShort(this.ranking);
		data.writeInt(this.fightCount);
	}
	
	/// <summary>
	/// Level reads back unsigned (0 to 65535) and ranking signed (-32768 to 32767); returns this
	/// same instance.
	/// </summary>
	public virtual object bytesRead(ByteBuffer data)
	{
		this.name = data.readUTF();
		this.level = data.readUnsignedShort();
		this.ranking = data.readShort();
		this.fightCount = data.readInt();
		return this;
	}

}
