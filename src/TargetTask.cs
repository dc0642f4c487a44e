/*
 * Target task sample with a claim state; the UI treats STATE1, STATE2 and STATE3 as not finished,
 * claimable and claimed. Only the state, as one unsigned byte, and the progress count, as an int,
 * are read from the stream. change is an empty hook for subclasses.
 */
using System;

public class TargetTask : Sample {
	public static SampleFactory factory = new SampleFactory();

	public static int STATE1 = 1;
	public static int STATE2 = 2;
	public static int STATE3 = 3;

	protected int type;
	private int awardSid;
	private String describe;
	private string name;
	private String style;
	private int num;
	private int maxNum;
	private string configStr;
	/// <summary>
	/// A new task starts in STATE1 until bytesRead or setGetState changes it.
	/// </summary>
	protected int getState = STATE1;
	
	public virtual void change(ManorBases manorBases, int type, int value1, int value2){
		
	}
	public int getAwardSid(){
		return this.awardSid;
	}
	
	public String getDescribe(){
		return this.describe;
	}
	
	
	public int getGetState(){
		return this.getState;
	}
	
	public string getName(){
		return this.name;
	} 
	
	public string getStyle(){
		return this.style;
	}
	
	public void setGetState(int getState) {
		this.getState = getState;
	}

	public int getMaxNum() {
		return this.maxNum;
	}

	public int getNum() {
		return this.num;
	}

	public int getType() {
		return this.type;
	}
	
	public override object bytesRead(ByteBuffer data)
	{
		this.getState = data.readUnsignedByte();
		this.num = data.readInt();
		return this;
	}
}
