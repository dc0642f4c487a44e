using System.Collections.Generic;

/// <summary>
/// The game's own clock for timers. GameRoot calls onTimer once per fixed step, and each call moves
/// the clock on by the step given to init, so its time is frames × step and simulated frames drive
/// it. Events added or removed while firing take effect from the next step.
/// </summary>
public class TimerCenter {

	public static readonly TimerCenter timerCenter=new TimerCenter();

	private List<TimerEvent> events=new List<TimerEvent>();
	private long step=20;
	private long time;
	private long frames;

	public void init(float fixedDeltaTime) {
		step=(long)System.Math.Round(fixedDeltaTime*1000);
		if(step<1) step=1;
	}

	/// <summary>Milliseconds of one fixed step, the shortest useful interval.</summary>
	public long getFrame64() {
		return step;
	}

	public long getTime() {
		return time;
	}

	public long getFrames() {
		return frames;
	}

	public void addEvent(TimerEvent e) {
		if(e==null||events.Contains(e)) return;
		e.nextTime=time+e.getInterval();
		events.Add(e);
	}

	public void removeEvent(TimerEvent e) {
		if(e!=null) events.Remove(e);
	}

	public void onTimer() {
		frames++;
		time+=step;
		TimerEvent[] due=events.ToArray();
		for(int i=0;i<due.Length;i++) {
			TimerEvent e=due[i];
			if(e.nextTime>time||!events.Contains(e)) continue;
			e.nextTime+=e.getInterval();
			if(e.nextTime<=time) e.nextTime=time+e.getInterval();
			try {
				e.getListener().onTimer(e);
			} catch(System.Exception ex) {
				Log.error("timer "+e.getAction()+" failed",ex);
			}
		}
	}

	public void Dispose() {
		events.Clear();
	}
}
