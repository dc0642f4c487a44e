/*
 * A loading indicator driven by static state and checked by a timer. OpenLoading,
 * ImmediatelyOpenLoading and CloseLoading only set isOpen and the timestamps. The timer callback,
 * which runs only after initTimer has been called on the singleton, opens the WindowLoading window
 * once INTERVAL_TIME seconds have passed. If OUT_TIME seconds pass after that, it treats the
 * connection as lost, and it closes the window once isOpen is false.
 */
using UnityEngine;

public class WindowLoadingManager : ChangeListener, TimerListener
{
	private TimerEvent timeEvent;


	//消失事件
	public const int OPEN_WINDOWLOADING = 1898998;
	public const int CLOSE_WINDOWLOADING = 1898999;

	/// <summary>
	/// Listeners are added to and removed from this static list through the static methods below.
	/// </summary>
	public static ChangeListenerList listenerList = new ChangeListenerList();
	public static bool isOpen = false;


	//loading的间隔时间
	public static int INTERVAL_TIME = 2;
	public static int OUT_TIME = 20;
	public static int LAST_SEND_TIME = 0; //上次发送的时间
	public static int CUR_RECEIVE_TIME = 0;//当前收到的返回时间
	public static bool Immediately = false; //立即执行loading
	//单例
	private static readonly WindowLoadingManager init = new WindowLoadingManager();



	/// <summary>
	/// 添加改变大小监听
	/// </summary>
	public static void addChangeListener(ChangeListener listener)
	{
		listenerList.addListener(listener);
	}
	
	public static void removeChangeListener(ChangeListener listener)
	{
		listenerList.removeListener(listener);
	}
	
	public static void clearListener()
	{
		listenerList.removeListeners();
	}



	/// <summary>
	/// 获取单例模式
	/// </summary>
	/// <returns></returns>
	public static WindowLoadingManager getInstance()
	{
		return init;
	}	
	/// <summary>
	/// 计时器单个事件回调
	/// </summary>
	/// <param name="e"></param>
	public void onTimer(TimerEvent e)
	{
		// Only this manager's own timer event triggers the check.
		if (e == this.timeEvent)
		{
			TimingDetectionMsg();
			return;
		}
	}
	
	/// <summary>
	/// 启动计时器
	/// </summary>
	public void initTimer()
	{
		// Registers the repeating "checkLoading" event with the timer center. Nothing is checked
		// until this has run.
		timeEvent = new TimerEvent(this, "checkLoading",50);
		TimerCenter.timerCenter.addEvent(timeEvent);
	}

	/// <summary>
	/// 存在等待状态消息返回时间小于 loading间隔时间则不发送消息
	///				（Note：添加方法一定强制发送 ， 必须统一操作方式，保证服务器 无Loading消息的状态发送消息） 
	/// 否则直接发送消息关闭负载页面（lt 3240）
	/// </summary>
	private void TimingDetectionMsg()
	{
		//打开状态
		if (isOpen)
		{
			// For example, OpenLoading at second 100 opens the window at 102 and resets
			// LAST_SEND_TIME to 102. If the indicator is still open at 122, the timeout branch
			// runs.
			CUR_RECEIVE_TIME = TimeKit.getSecondTime();
			
			//切换服务器log
			if (CUR_RECEIVE_TIME - LAST_SEND_TIME >= INTERVAL_TIME && WindowManager.getWindow("WindowLoading") == null)
			{
				WindowManager.openWindow("WindowLoading");
				LAST_SEND_TIME = CUR_RECEIVE_TIME;	
			}
			
			//连接超时
			if (CUR_RECEIVE_TIME - LAST_SEND_TIME >= OUT_TIME && WindowManager.getWindow("WindowLoading") != null && SceneManager.instance.compareScene("SceneLogin") == false)
			{
				//尝试修复游戏是否能正常连接
				if(TcpManager.connect!=null && TcpManager.connect.isActive())
				{
					GameRoot.showTips("isactive");
					NetErrorManager.Instance.reLink();
				}
				else
				{
					GameRoot.showTips("!isactive");
					Alert.show("@error", DataAccessHandler.err3, YesFun, "@ok");
				}

				// Restarting the clock here makes the timeout wait another OUT_TIME seconds
				// before it can fire again; the window stays open for the alert.
				LAST_SEND_TIME = CUR_RECEIVE_TIME;
			}	
		}
		else
		{
			if (WindowManager.getWindow("WindowLoading") != null)
			{
				// The interval goes back to 2 only when a window was actually closed, which undoes
				// ImmediatelyOpenLoading's 0.
				WindowManager.closeWindow("WindowLoading",true);
				INTERVAL_TIME = 2;
			}
		}
	}

	/// <summary>
	/// 重新登陆游戏
	/// </summary>
	private void YesFun()
	{
		// isOpen is cleared first so that the timer does not reopen the window. Then the login and
		// TCP state is disposed before logging in again.
		isOpen = false;
		LoginManager.instance.dispose();
		TcpManager.instance.Dispose();
		if (TcpManager.connect != null) TcpManager.connect.Dispose();
		LoginManager.instance.reLogin();
		WindowManager.closeWindow("WindowLoading",true);
	}

	/// <summary>
	/// 打开loading界面
	/// </summary>
	public static void OpenLoading()
	{
		// A second open while already open keeps the first timestamps, so the waiting time is not
		// restarted.
		if (isOpen)
		{
			return;
		}
		
		LAST_SEND_TIME = TimeKit.getSecondTime();
		CUR_RECEIVE_TIME = LAST_SEND_TIME;
		INTERVAL_TIME = 2;
		isOpen = true;
	}

	/// <summary>
	/// 打开loading界面,实时打开
	/// </summary>
	public static void ImmediatelyOpenLoading()
	{
		if(isOpen)
		{
			return;
		}
		
		LAST_SEND_TIME = TimeKit.getSecondTime();
		CUR_RECEIVE_TIME = LAST_SEND_TIME;
		// An interval of 0 makes the window open on the very next timer check.
		INTERVAL_TIME = 0;
		isOpen = true;
	}

	/// <summary>
	/// 关闭loading界面
	/// </summary>
	public static void CloseLoading()
	{
		// The window itself closes on the next timer check, not in this call.
		isOpen = false;
	}
	#region 回调区
	public void change(object source, int type)
	{
	}
	
	public void change(object source, int type, int value)
	{
	}
	
	public void change(object source, int type, int v1, int v2)
	{
	}
	
	public void change(object source, int type, int v1, int v2, int v3)
	{
	}
	
	public void change(object source, int type, int v1, long v2, int v3)
	{
	}
	
	public void change(object source, int type, object value)
	{
	}		
	
	public void change(object source, int type, object v1, object v2)
	{
	}
	
	public void change(object source, int type, object v1, object v2, object v3)
	{
	}
	#endregion
}
