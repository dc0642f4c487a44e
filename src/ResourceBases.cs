/// <summary>
/// A map base owned by a player, extending Bases. Output is looked up in the static OUTPUTS table
/// using the inherited type and level. Each of its two serialized forms first runs the Bases part
/// and then adds its own fields: the "show" form adds player name and id, and the "view" form adds
/// player, commander, union and combat details.
/// </summary>
public class ResourceBases : Bases {
	
    /// <summary>
    /// Must be filled before getOutput is called; its rows are indexed by base type, its columns by
    /// level.
    /// </summary>
    public static int[][] OUTPUTS;

	private int id;
	private int unitTime;
	private int startTime;
	
	private long playerPid;
	private long armyId;
		
	private string unionName;
	private string playerName;
	private int playerLevel;
	private int commanderLevel;
	private int comatValue;
	
	public ResourceBases() {}
	
	public int getId(){
		return id;
	}
	
	public long getPlayerPid(){
		return playerPid;
	}
	
	public long getArmyId(){
		return armyId;
	}
	
	public void setId(int id){
		this.id = id;
	}
	
	public int getOutput()
    {
	    // For example, a base with type 2 and level 3 returns OUTPUTS[2][3]; a type or level
	    // outside the table throws.
	    return OUTPUTS[type][level];
	}
	
	public override object bytesShowRead(ByteBuffer data)
    {
        base.bytesShowRead(data);
	    playerName = data.readUTF();
	    // The id follows the player name, matching the order written by bytesShowWrite.
	    id = data.readInt();
	    return this;
	}
	
	public override void bytesShowWrite(ByteBuffer data)
    {
		base.bytesShowWrite(data);
		data.writeUTF(playerName);
		data.writeInt(id);
	}
	
	public string getPlayerName(){
		return playerName;
	}
	
	public int getPlayerLevel(){
		return playerLevel;
	}
	public string getUnionName(){
	    return unionName;
	}
	
	public int getCommanderLevel(){
		return commanderLevel;
	}
	
	public int getComatValue(){
		return comatValue;
	}
	
	public override object bytesViewRead(ByteBuffer data)
    {
        base.bytesViewRead(data);
		// Fields follow the base-class data in exactly the order bytesViewWrite emits them, with
		// commander level as an unsigned byte and player level as one byte.
		this.playerName = data.readUTF();
		this.commanderLevel = data.readUnsignedByte();
        this.unionName = data.readUTF();
        this.comatValue = data.readInt();
        this.playerLevel = data.readByte();
        return this;
	}
	
	public override void bytesViewWrite(ByteBuffer data)
    {
		base.bytesViewWrite(data);
		data.writeUTF(playerName);
		data.writeByte(commanderLevel);
        data.writeUTF(unionName);
        data.writeInt(comatValue);
        data.writeByte(playerLevel);
	}
}
