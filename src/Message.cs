/// <summary>
/// 消息.
/// </summary>
public class Message {
	
	/// <summary>
	/// 单带消息类型 . 
	/// </summary>
	public const int ANNOUNCE = 1;
	/// <summary>
	/// FIGHT_LOG has the same value as ANNOUNCE, but it is a flag inside the extension data, not a
	/// message type.
	/// </summary>
	public const int SYSTEM = 2;
	/// <summary>
	/// 世界消息. 
	/// </summary>
	public const int WORLD = 3;
	/// <summary>
	/// 个人消息. 
	/// </summary>
	public const int PERSONAL = 4;
	/// <summary>
	/// 联盟消息. 
	/// </summary>
	public const int UNION_TYPE = 5;
	/// <summary>
	/// 战斗日志. 
	/// </summary>
	public const int FIGHT_LOG = 1;

	private int type;

	private string src;

	private long srcId;

	private string desc;

	private long descId;

	private string text;

	private long fightLogID;

	/// <summary>
	/// The extension buffer is sent as a length-prefixed blob after the fixed fields. Right now it
	/// holds at most an optional fight-log id.
	/// </summary>
	private ByteBuffer data = new ByteBuffer();

	/// <summary>
	/// Initializes a new instance of the <see cref="Message"/> class.
	/// </summary>
	public Message() {
	}
	
	/// <summary>
	/// Createps the2s message. 创建个人消息.
	/// 
	/// </summary>
	/// <returns>The2s message.</returns>
	/// <param name="src">Source.来源者名称</param>
	/// <param name="srcId">Source identifier.来源者ID</param>
	/// <param name="des">Des.接受者玩家昵称.</param>
	/// <param name="desId">Des identifier.接受者ID.</param>
	/// <param name="msg">Message.消息体.</param>
	public static Message createP2PMessage(string src,long srcId,string des,long desId,string msg) {
		Message message = new Message();
		
		// The receiver nickname goes into desc and the receiver id into descId. Neither is part of
		// bytesWrite, so they stay on the client.
		message.init(PERSONAL, src, srcId, msg, des);
		message.setDescId(desId);
		return message;
	}
	
	/// <summary>
	/// Creates the world message. 创建世界消息
	/// </summary>
	/// <returns>返回创建的世界消息对象</returns>
	/// <param name="src">Source.来源者名称</param>
	/// <param name="srcId">Source identifier.来源者ID</param>
	/// <param name="msg">Message.消息体.</param>
	public static Message createWorldMessage(string src,long srcId,string msg) {
		Message message = new Message();
		message.init(WORLD, src, srcId, msg, null);
		return message;
	}
	
	/// <summary>
	/// 创建联盟消息.
	/// 
	/// </summary>
	/// <returns>联盟消息.</returns>
	/// <param name="src">Source.来源者名称</param>
	/// <param name="srcId">Source identifier.</param>
	/// <param name="text">消息体.</param>
	public static Message createUnionMessage(string src,long srcId,string text) {
         

            Message message = new Message();

            message.init(UNION_TYPE, src, srcId, text, null);
            return message;
        
	}

	/// <summary>
	/// 获取玩家的目标ID.
	/// </summary>
	/// <returns>数据.</returns>
	public long getDescId()
	{
		return descId;
	}
	/// <summary>
	/// 设置玩家的目标ID.
	/// </summary>
	/// <param name="descId">数据.</param>
	public void setDescId(long descId)
	{
		this.descId = descId;
	}
	/// <summary>
	/// 获取扩展数据.
	/// 
	/// </summary>
	/// <returns>The data.</returns>
	public ByteBuffer getData()
	{
		return data;
	}
	
	/// <summary>
	/// 读取战斗日志
	/// </summary>
	public void readFightLogId()
	{		
		// If the first extension byte is not FIGHT_LOG, the offset is reset so other readers can
		// still see that byte. An empty buffer leaves fightLogID at 0.
		if (data.length() > 0)
		{
			int startpos = data.offset();
			
			int flag= data.readUnsignedByte();
			
			if (flag == FIGHT_LOG)
			{
				fightLogID = data.readLong();
			}
			else
			{
				data.setOffset (startpos);
			}
		}
	}
	
	/// <summary>
	/// Gets the fight log identifier.
	/// </summary>
	/// <returns>The fight log identifier.</returns>
	public long getFightLogId()
	{
		return fightLogID;
	}
	
	/// <summary>
	/// Adds the fight log identifier.
	/// </summary>
	/// <param name="fightLogId">Fight log identifier.</param>
	public void addFightLogId(long fightLogId) 
	{
		// Writes the FIGHT_LOG flag followed by the id, the same layout that readFightLogId reads
		// back.
		data.writeByte (FIGHT_LOG);
		data.writeLong(fightLogId);
		fightLogID = fightLogId;
	}
	

	/// <summary>
	/// Bytes the read. bytebuff转换为消息类.
	/// </summary>
	/// <returns>考虑到效率问题,返回this消息类.</returns>
	/// <param name="data">Data.</param>
	public object bytesRead (ByteBuffer data)
	{
		// Read order must mirror bytesWrite: unsigned short type, src, srcId, text, then the
		// extension blob. desc and descId are not carried on the wire.
		type = data.readUnsignedShort ();
		src = data.readUTF ();
		srcId = data.readLong ();
		text = data.readUTF();
		//extend attribute
		this.data = new ByteBuffer (data.readData());

		// Parses the fight-log id from the new extension buffer right away, so getFightLogId is
		// valid once bytesRead returns.
		readFightLogId();
		return this;
	}
	
	/// <summary>
	/// Bytes the write. 消息类转换为bytebuff.
	/// </summary>
	/// <param name="data">Data.</param>
	public void bytesWrite (ByteBuffer data)
	{
		data.writeShort (type);
		data.writeUTF (src);
		data.writeLong (srcId);
		data.writeUTF (text);
		
		// Sends the whole extension buffer as one data block.
		data.writeData(this.data.toArray ());
	}
	
	/// <summary>
	/// 获取描述.
	/// </summary>
	/// <returns>描述.</returns>
	public string getDesc () {
		return desc;
	}
	
	/// <summary>
	/// Gets the src. 获取本对象的来源字段.
	/// </summary>
	/// <returns>来源源.</returns>
	public string getSrc () {
		return src;
	}
	
	/// <summary>
	/// 获取来源者的对象的ID.
	/// </summary>
	/// <returns>来源者的对象的ID.</returns>
	public long getSrcId () {
		return srcId;
	}
	
	/// <summary>
	/// 获取消息体.
	/// </summary>
	/// <returns>消息体.</returns>
	public string getText () {
		return text;
	}
	
	/// <summary>
	/// 获取消息类型.
	/// </summary>
	/// <returns>消息类型.</returns>
	public int getType () {
		return type;
	}
	
	/// <summary>
	/// 初始化所有数据数据.
	/// </summary>
	/// <param name="type">类型.可选参考Message中的常量</param>
	/// <param name="src">来源者名称.</param>
	/// <param name="srcId">来源者ID.</param>
	/// <param name="text">消息体.</param>
	/// <param name="desc">聊天框描述信息,可以为NULL</param>
	public void init(int type,string src,long srcId,string text,string desc) {
		this.type = type;
		this.src = src;
		this.srcId = srcId;
		this.text = text;
		this.desc = desc;
	}

	/// <summary>
	/// 设置描述.
	/// </summary>
	/// <param name="desc">Desc.</param>
	public void setDesc (string desc) {
		this.desc = desc;
	}
	
	/// <summary>
	/// 设置来源.
	/// </summary>
	/// <param name="src">来源字段.</param>
	public void setSrc (string src) {
		this.src = src;
	}
	
	/// <summary>
	/// 设置消息体.
	/// </summary>
	/// <param name="text">消息体.</param>
	public void setText (string text) {
		this.text = text;
	}
	
	/// <summary>
	/// 设置消息类型.
	/// </summary>
	/// <param name="type">消息类型</param>
	public void setType (int type) {
		this.type = type;
	}

	/// <summary>
	/// ToString the specified obj.
	/// </summary>
	/// <returns>描述.</returns>
	public override string ToString(){
		return base.ToString() +", type=" + type +", src=" + src +",srcId=" + srcId +",desc=" + desc +",text=" + text;
	}
}
