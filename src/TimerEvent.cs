/// <summary>
/// A repeating timer: TimerCenter calls listener.onTimer every interval milliseconds until the
/// event is removed.
/// </summary>
public class TimerEvent {

	private TimerListener listener;
	private string action;
	private long interval;
	/// <summary>Timer-centre time (ms) at which the event fires next.</summary>
	internal long nextTime;

	public TimerEvent(TimerListener listener,string action,long interval) {
		this.listener=listener;
		this.action=action;
		this.interval=interval<1?1:interval;
	}

	public TimerListener getListener() {
		return listener;
	}

	public string getAction() {
		return action;
	}

	public long getInterval() {
		return interval;
	}
}
