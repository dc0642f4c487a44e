/// <summary>
/// Time texts: lengths in seconds as hh:mm:ss, dates of TimeKit seconds, and "how long ago".
/// </summary>
public static class DateKit {

	/// <summary>A length in seconds as hh:mm:ss; below zero shows 00:00:00.</summary>
	public static string toString(long seconds) {
		if(seconds<0) seconds=0;
		return (seconds/3600).ToString("00")+":"+(seconds/60%60).ToString("00")+":"+(seconds%60).ToString("00");
	}

	/// <summary>The local date of a time in seconds, in a DateTime pattern such as StringKit.DATE_FORMAT1.</summary>
	public static string toString(long time,string format) {
		return TimeKit.getDateTime(time).ToString(format,System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>A length in seconds as mm:ss; below zero shows 00:00.</summary>
	public static string toMinuteString(long seconds) {
		if(seconds<0) seconds=0;
		return (seconds/60).ToString("00")+":"+(seconds%60).ToString("00");
	}

	public static bool isInSameDay(long time1,long time2) {
		return TimeKit.getDateTime(time1).Date==TimeKit.getDateTime(time2).Date;
	}

	/// <summary>How long ago, from the distance between two times in seconds (either order).</summary>
	public static string getLastTime(long time1,long time2) {
		long d=System.Math.Abs(time2-time1);
		if(d<60) return Translator.trans("lastTimeJust");
		if(d<3600) return Translator.trans("lastTimeMinutes",(d/60).ToString());
		if(d<86400) return Translator.trans("lastTimeHours",(d/3600).ToString());
		return Translator.trans("lastTimeDays",(d/86400).ToString());
	}
}
