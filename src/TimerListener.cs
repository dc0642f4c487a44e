/**
 * 接口：定时器监听接口
 */
public interface TimerListener {
	
	/**
	 *  监听方法
	 */
	void onTimer(TimerEvent timerEvent);
}
