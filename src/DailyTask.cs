/// <summary>
/// Daily task sample with accept and finish flags and a count toward maxNum. incrNum advances the
/// count and sets the finish flag when it reaches maxNum. Only the flags and the count are
/// serialized after the base sample data.
/// </summary>
public class DailyTask:Sample
{
	public static SampleFactory factory = new SampleFactory();
	private bool isAccept;
	private bool isFinish;
	private int startLevel;
	private int type;
	
	private int[] awardSids;
	private string name;
	private string description;
	private int num;
	private int maxNum;
	
	private string taskSprite;
	
	public string getName(){
		return this.name;
	}

	public string getTaskSprite(){
		return this.taskSprite;
	}
	public void setTaskSprite(string tasksprite){
		taskSprite = tasksprite;
	}
	
	public int getStarLevel(){
		return this.startLevel;
	}
	
	public string getDescription(){
		return this.description;
	}
	
	public void setIsAccept(bool bl){
		this.isAccept = bl;
	}
	
	public bool getIsAccept(){
		return this.isAccept;
	}
	
	public void setIsFinish(bool bl){
		this.isFinish = bl;
	}
	
	public bool getIsFinish(){
		return this.isFinish;
	}
	
	public int getType(){
		return this.type;
	}
	
	/// <summary>
	/// Levels past the end reuse the last award; e.g. with three sids, level 5 returns
	/// awardSids[2].
	/// </summary>
	public int getAwardSid(int level){
		if (level >= awardSids.Length) {
			return awardSids[awardSids.Length-1];
		}
		return this.awardSids[level];
	}
	public int getNum(){
		return this.num;
	}
	
	/// <summary>
	/// Returns false and changes nothing once the task is finished or at maxNum; e.g. with maxNum 3
	/// and num 2, it sets num to 3, marks the task finished and returns true.
	/// </summary>
	public bool incrNum(){
		if (isFinish) {
			// 已完成
			return false;
		}
		if(num>=maxNum){
			return false;
		}
		num++;
		if (num >= maxNum) {
			this.isFinish = true;
		}
		return true;
	}
	
	public int getMaxNum(){
		return  this.maxNum;
	}
	public override void bytesWrite(ByteBuffer bb)
	{
		base.bytesWrite(bb);
		bb.writeBoolean(isAccept);
		bb.writeBoolean(isFinish);
		bb.writeShort(num);
	}
	
	public override object bytesRead(ByteBuffer bb)
	{
		isAccept = bb.readBoolean();
		isFinish = bb.readBoolean();
		num = bb.readUnsignedShort();
		return this;
	}
}
