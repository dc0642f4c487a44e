/// <summary>
/// Identifies one army by the id of its queue and its slot index within that queue. It offers a
/// check that matches both values and a byte form.
/// </summary>
public class ArmyEntry  
{
	private long armyQueueId;

	private int armyId;
	
	public ArmyEntry(){
	}
	

	public ArmyEntry(long armyQueueId,int armyId)
	{
		this.armyQueueId = armyQueueId;
		this.armyId = armyId;
	}

	public long getArmyQueueId()
	{
		return armyQueueId;
	}

	public int getArmyId()
	{
		return armyId;
	}

	public bool isArmy(long armyQueueId,int armyId)
	{
		return (this.armyQueueId == armyQueueId) 
			&& (this.armyId == armyId);
	}
	
	/// <summary>
	/// The army id goes out as one byte and is read back unsigned, so only values 0 to 255 survive
	/// the round trip.
	/// </summary>
	public void  bytesWrite(ByteBuffer data){
		data.writeLong(armyQueueId);
		data.writeByte(armyId);
	}

	public System.Object  bytesRead(ByteBuffer data){
		armyQueueId = data.readLong();
		armyId = data.readUnsignedByte();

		return this;
	}
}
