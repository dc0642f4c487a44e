using System;

/// <summary>
/// The game clock that is compared with the server's times: the machine's clock plus the offset
/// that resetTime takes from the server's time (milliseconds since 1970-01-01 UTC).
/// </summary>
public static class TimeKit {

	private static long offset;
	private static float idleTime;
	private static long idleEnd;
	private static bool run=true;

	/// <summary>
	/// Setting it starts an idle span of that many seconds on the machine's clock (a new server time
	/// does not move it), unless one is still running; IsRun says whether the last setting started
	/// one, so a second action within the span is refused.
	/// </summary>
	public static float IDLE_TIME {
		get { return idleTime; }
		set {
			long now=DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			run=now>=idleEnd;
			if(run) idleEnd=now+(long)(value*1000);
			idleTime=value;
		}
	}

	public static bool IsRun {
		get { return run; }
	}

	public static void resetTime(long serverTime) {
		offset=serverTime-DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public static long getMillisTime() {
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()+offset;
	}

	public static int getSecondTime() {
		return timeSecond(getMillisTime());
	}

	public static int timeSecond(long millis) {
		return (int)(millis/1000);
	}

	/// <summary>Local date and time of a time in seconds.</summary>
	public static DateTime getDateTime(long seconds) {
		return DateTimeOffset.FromUnixTimeSeconds(seconds).ToLocalTime().DateTime;
	}

	/// <summary>Milliseconds since 1970 of a local date and time.</summary>
	public static long currentTimeMillis(DateTime localTime) {
		return new DateTimeOffset(DateTime.SpecifyKind(localTime,DateTimeKind.Local)).ToUnixTimeMilliseconds();
	}
}
