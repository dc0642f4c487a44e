/// <summary>
/// Keeps an activity's name, description, type and value on top of Sample, with virtual
/// startService, checkOver and update hooks that do nothing or return false here. Equals accepts
/// another ActivityService when base equality holds or the sids match. bytesRead lets Sample
/// consume its fields first, then reads value as an unsigned short.
/// </summary>
public class ActivityService : Sample {
	
	public static int TYPE_VIP = 1;  // VIP福利

	private string name;
	private string description;
	private int type;
	
	public static SampleFactory factory=new SampleFactory();
	private int value; // 值

	public string getName() {
		return name;
	}

	public string getDescription() {
		return description;
	}

	public int getType() {
		return type;
	}

	public int getValue()
	{
		return value;
	}

	public void setValue(int value)
	{
		this.value = value;
	}
	
	public virtual bool startService() {
		return false;
	}

	/**
	 * 是否结束
	 * @return
	 */
	public virtual bool checkOver() {
		return false;
	}
	public virtual void update(ActivityService server) {

	}
	
	public override bool Equals(object obj) {
		if(obj == null || !(obj is ActivityService)) {
			return false;
		}
		if(base.Equals(obj))
		{
			return true;
		}

		ActivityService temp = (ActivityService)obj;
		
		if(this.getSid() != temp.getSid()) {
			return false;
		}
		return true;
	}
	
	public virtual object bytesRead( ByteBuffer data) {
		base.bytesRead(data);
		value = data.readUnsignedShort();

		return this;
	}


}
