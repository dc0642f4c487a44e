/// <summary>
/// Extends Task with a progress count that is written after the base data as a short and read back
/// as an unsigned short.
/// </summary>
public class CountTask:Task
{
	private int num;
	private int maxNum;
	
	public int getNum(){
		return this.num;
	}
	public int getMaxNum(){
		return this.maxNum;
	}
	
	public override void bytesWrite (ByteBuffer bb)
	{
		base.bytesWrite (bb);
		bb.writeShort(this.num);
	}
	
	public override object bytesRead (ByteBuffer bb)
	{
		base.bytesRead (bb);
		this.num = bb.readUnsignedShort();
		return this;
	}
}
