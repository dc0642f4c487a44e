/*
 * Read-only description of an enslave event, covering name, quality, source type and value, award
 * sid, duration and text, exposed through getters, with a static SampleFactory for creating
 * instances.
 */
using UnityEngine;

public class EnslaveEvent:Sample{
	
	public static SampleFactory factory=new SampleFactory();
	
	private string name;
	private int sourceType;
	private float sourceValve;
	private int quality;
	/**奖励sid*/
	private int awardSid;
	/**维持时间*/
	private int time;
	private string describe;
	
	public EnslaveEvent()
	{
	}
	
	public int getAwardSid()
	{
		return awardSid;
	}
	
	public string getName()
	{
		return name;
	}
	
	public int getQuality()
	{
		return quality;
	}
	
	public int getSourceType()
	{
		return sourceType;
	}
	
	public float getSourceValve()
	{
		return sourceValve;
	}
	
	public int getTime()
	{
		return time;
	}

	public string getDescribe(){
		return describe;
	}
}
