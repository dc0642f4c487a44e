/*
 * Queue task that produces a magic book; it appends the book sid to the base serialized fields and
 * turns it into a MagicBook sample once endTime is reached.
 */
using System;
using UnityEngine;

public class ManaTask : QueueTask
{
	private int magicBookSid;

	public override object bytesRead (ByteBuffer data)
	{
		base.bytesRead (data);		
		// Read right after the base fields, the same order bytesWrite uses, so both methods must
		// change together.
		magicBookSid = data.readUnsignedShort ();
		return this;
	}
	
	public override void bytesWrite (ByteBuffer data)
	{
		base.bytesWrite (data);
		data.writeShort (magicBookSid);
	}
	
	public int getMagicBookSid ()
	{
		return magicBookSid;
	}

	public void setMagicBookSid (int magicBookSid)
	{
		this.magicBookSid = magicBookSid;
	}

	public MagicBook getProduceBook (ManorBases manorBases, int time, Player player)
	{
		if (endTime <= time) {
			MagicBook book = Prop.factory.newSample (magicBookSid) as MagicBook;
			return book;
		}
		return null;
	}
	
	public override  TaskTypeEnum getType ()
	{
		return TaskTypeEnum.MANABOOK_TYPE;
	}
	
	public void init(int buildType, int typeIndex, int buildSid, int produceEndTime,int magicBookSid){
		base.init(buildType,typeIndex,buildSid,produceEndTime);
		// Zero or negative sids are rejected, but only after base.init has already stored the
		// other values.
		if(magicBookSid<=0){
			throw new System.ArgumentException("wrong params magicBookSid="+magicBookSid);	
		}
		this.magicBookSid = magicBookSid;
	}
}
