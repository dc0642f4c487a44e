using System;

/// <summary>
/// Number and time texts for labels.
/// </summary>
public static class StringKit {

	/// <summary>Date pattern for DateKit.toString(time, format).</summary>
	public const string DATE_FORMAT1="yyyy-MM-dd HH:mm";
	/// <summary>float.ToString pattern: 0.456 gives "46%".</summary>
	public const string PERCENT_FORMAT="0%";
	public const string PERCENT_FORMAT1="0.##%";

	/// <summary>The text after the last separator, or the whole text when there is none.</summary>
	public static string getLastWord(string str,string separator) {
		int i=str.LastIndexOf(separator,StringComparison.Ordinal);
		return i<0?str:str.Substring(i+separator.Length);
	}

	/// <summary>1234567 gives "1,234,567".</summary>
	public static string intToThousand(long value) {
		return value.ToString("#,0",System.Globalization.CultureInfo.InvariantCulture);
	}

	public static bool isNumber(string text,int index) {
		return text[index]>='0'&&text[index]<='9';
	}

	/// <summary>The unread mail count as shown on the badge, at most "99+".</summary>
	public static string showMailNum(int num) {
		return num>99?"99+":num.ToString();
	}

	public static string toLevel(int level) {
		return "Lv."+level;
	}

	/// <summary>A length in seconds as hh:mm:ss.</summary>
	public static string toShowTime(int seconds) {
		return DateKit.toString(seconds);
	}

	/// <summary>The time left until an end time (TimeKit seconds) as hh:mm:ss.</summary>
	public static string toShowTimeFormat(int endTime) {
		return DateKit.toString(endTime-TimeKit.getSecondTime());
	}
}
