/*
 * Models a barrier sample whose level sets the strength of the attribute effects it gives the
 * manor. combine keeps the higher of two levels and never lowers it. addEffect builds one effect
 * per sid in effectSids at the current level and passes each to the manor. Only the level is
 * serialized, as one byte after the base data, and it is read back as an unsigned byte (0 to 255).
 */
using System;

/// <summary>
/// 结界类，农场可以装配多个结界类增加对应的附魔效果。
/// </summary>
public class Guard : Sample
{

	/// <summary>
	/// 结界工厂对象.
	/// </summary>
	public static SampleFactory factory = new SampleFactory ();
	
	public static int ATTACK = 0;
	public static int LIFE = 1;

	//名字
	private String name;
	//描述
	private String describe;
	//结界等级
	private int level;
	//需要的道具（id）
	private int propSid;
	//需要的道具数量
	private int[] propNums;
	//附魔效果
	private int[] effectSids;
	//升级结界需要的其他结界
	private int needGuardSid;
	//升级需要得到结界的等级条件（只需要一个安魂就可以升级）
	private int[] needGuardLevels;
	//图标sprite路径
	private String icon;
	
	public int[] getEffectSids ()
	{
		return effectSids;
	}
	
	/////////	 get set/////////
	//返回等级
	public int getLevel ()
	{
		return level;
	}
	
	public String getName ()
	{
		return name;
	}

	/// <summary>
	/// The index is not range-checked, so an index past the end of the array throws
	/// IndexOutOfRangeException; getPropNum behaves the same.
	/// </summary>
	public int getNeedGuardLevels (int index)
	{
		return needGuardLevels [index];
	}

	public int getNeedGuardSid ()
	{
		return needGuardSid;
	}

	public int getPropNum (int index)
	{
		return propNums [index];
	}

	public int getPropSid ()
	{
		return propSid;
	}
	public String getDescribe ()
	{
		return describe;
	}
	
	//增加等级
	public void incrLevel ()
	{
		level ++;
	}
	
	//合成传入参数，等级，如果比当前等级高则自动提升。
	public void combine (Guard guard)
	{
		// For example, a level-3 barrier combined with a level-5 one becomes 5, but combined with
		// a level-2 one it stays at 3.
		if (level < guard.getLevel()) {
			level = guard.getLevel();
		}
	}
	
	/// <summary>
	/// 增加附魔效果到附魔列表，根据等级计算相应的值。
	/// </summary>
	/// <param name="manorBases">Manor bases.</param>
	public void addEffect (ManorBases manorBases)
	{
		ChangeAttributeEffect effect = null;
		// Each call builds new effect objects, so calling it twice hands the manor a second set.
		for(int i = 0 ; i < effectSids.Length ; i ++){
			// The cast throws InvalidCastException if the factory returns something that is not a
			// ChangeAttributeEffect.
			effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(effectSids[i]);
			effect.setLevel(level);
			manorBases.addEffect (effect);		
		}
	}
	
	public override void bytesWrite (ByteBuffer data)
	{
		base.bytesWrite (data);		
		data.writeByte (level);	
	}
	
	public override object bytesRead (ByteBuffer data)
	{
		level = data.readUnsignedByte ();
		return this;
	}

	//返回图片路径
	public String getIcon ()
	{
		return icon;
	}
	
	public String toString ()
	{
		return "[sid=" + getSid () + ",name=" + name + ",level=" + level + "]";
	}
}
