using System;



/// <summary>
/// Targeting data for a fighter's skill: attack type, select type and target count.
/// </summary>
public class SkillEffect :Sample{
	private String name;
	private double effectValue;
	private int effectType;
	private String style;
	private String describe;
	private int attactType;
	private int selectType;
	private int tagerNum;
	private int level = 1;
	public SkillEffect() {
	}

	public static SampleFactory factory = new SampleFactory();
	
	
	public static int TYPE1 = 1;
	public static int TYPE2 = 2;
	public static int TYPE3 = 3;
	public static int SELECTTYPE1 = 1;
	public static int SELECTTYPE2 = 2;

	public double getEffectValue() {
		return effectValue;
	}

	public int getAttactType() {
		return attactType;
	}

	public int getTagerNum() {
		return tagerNum;
	}

	public int getSelectType() {
		return selectType;
	}

	/// <summary>
	/// Writes the base data, the level as one byte and a false flag; bytesRead skips the flag the
	/// same way.
	/// </summary>
	public void bytesWrite(ByteBuffer data){
		base.bytesWrite(data);
		data.writeByte(level);
		data.writeBoolean(false);
	}
	
	public object bytesRead(ByteBuffer data){
		level = data.readUnsignedByte();
		data.readBoolean();
		return this;
	}
}
