/*
 * A sample for a stage monster that stores only the first-blood name. bytesWrite appends it after
 * the base fields, while bytesRead reads only that string, so the other fields come from the
 * factory that created the instance.
 */
using UnityEngine;

public class LongMonster : Sample {

	private string name;

	private int[] customFighters;
	
	private int quality;
	
	private int awardSid;
	
	private string str;
	
	private string fristBloodName;

	private string style;

	/// <summary>
	/// 长板坡的怪物工厂
	/// </summary>
	public static SampleFactory factory = new SampleFactory ();

	public string getName(){
		return name;
	}
	
	public int getAwardSid() {
		return awardSid;
	}
	
	public string getFristBloodName() {
		return fristBloodName;
	}
	
	public string getStyle() {
	    return style;
	}

	public string getDescribe() {
		return str;
	}
	
	public int getQuality() {
		return quality;
	}
	
	public void setFristBloodName(string fristBloodName){
		this.fristBloodName = fristBloodName;
	}

	/// <summary>
	/// 保存的方法。
	/// </summary>
	public override void bytesWrite(ByteBuffer data){
		base.bytesWrite (data);
		data.writeUTF (fristBloodName);

	}

	/// <summary>
	/// 读取的方法。只读自己特有的属性。
	/// </summary>
	public override object bytesRead(ByteBuffer data){
		// Reads nothing for the base class; the caller must already have consumed the sid and
		// created the instance.
		fristBloodName=data.readUTF();
		return this;
	}

	
}
