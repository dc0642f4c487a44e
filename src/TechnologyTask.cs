/// <summary>
/// Research of one effect (ChangeAttributeEffect sid), in a TechnologyBuild's or the union's queue.
/// </summary>
public class TechnologyTask : QueueTask
{
	private int effectSid;

	public int getEffectSid()
	{
		return effectSid;
	}

	public void init(int buildType, int typeIndex, int buildSid, int endTime, int effectSid)
	{
		base.init(buildType, typeIndex, buildSid, endTime);
		// Only a positive effect sid is accepted. The check runs after base.init, so the base
		// fields are already set when it throws.
		if (effectSid <= 0)
		{
			throw new System.ArgumentException("wrong params effectSid=" + effectSid);
		}
		this.effectSid = effectSid;
	}

	public override TaskTypeEnum getType()
	{
		return TaskTypeEnum.TECHNOLOGY_TYPE;
	}

	public override object bytesRead(ByteBuffer data)
	{
		base.bytesRead(data);
		// The field order must match bytesWrite: base fields first, then effectSid as a 16-bit
		// value read back unsigned, so sids from 1 to 65535 round-trip.
		effectSid = data.readUnsignedShort();
		return this;
	}

	public override void bytesWrite(ByteBuffer data)
	{
		base.bytesWrite(data);
		data.writeShort(effectSid);
	}
}
