/*
 * An activity service that expires at an absolute second: startService sets the end to now plus
 * the configured duration, and checkOver compares the current second with it.
 */
using UnityEngine;

public class TimeActivityService:ActivityService{
	/**结束时间*/
	private int endTime;

	/**持续时间*/
	private int time;

	public TimeActivityService(){
		
	}

	/**
	 * 获得结束时间
	 * @return 
	 */
	public int getEndTime(){
		return endTime;
	}
	
	/**
	 * 设置结束时间
	 * @param endTime
	 */
	public void setEndTime(int endTime){
		this.endTime = endTime;
	}
	
	/**
	 * 支持服务器开始服务
	 * @return 
	 * 
	 */
	public override bool startService(){
		int endTime = TimeKit.getSecondTime() + time;
		setEndTime(endTime);
		// Reports false, meaning already over, when the duration is zero or negative.
		return !checkOver();
	}
	
	/**
	 * 检查服务器是否结束
	 * @return 
	 */
	public override bool checkOver(){
		int nowTime=TimeKit.getSecondTime();
		if(nowTime >= endTime){
			// Zeroing the end time keeps the service expired on every later check.
			endTime = 0;
			return true;
		}

		return false;
	}
	
	/**
	 * 更新当前对象
	 * @param server
	 */
	public override void  update(ActivityService server){
		if(server is TimeActivityService){
			endTime = ((TimeActivityService)server).getEndTime();
		}
	}

	override
	public object bytesRead(ByteBuffer data){
		base.bytesRead(data);
		endTime = data.readInt();
		Log.info("------->bytesRead endTime="+endTime);
		return this;
	}

	/**
	 * 是否相等
	 * @param obj
	 * @return 相等返回为真
	 */
	public override bool Equals(object obj){
		Log.info("--------->666");
		return base.Equals(obj);
	}

}
