/*
 * Parses a date/time pattern of the form "Y-M-D h:m:s" in which any field may be "*". Fields
 * absent from the string stay -1, and "*" is stored as 0. getSecondTime fills each -1 field from
 * the current time, builds a DateTime and converts it to seconds through TimeKit.
 */
using System;

public class Date {
    private System.DateTime dateTime;
    private int year = -1;// 年，取值0-9999
    private int month = -1;// 月，取值1-12
    private int day = -1;// 日期，取值1-28/29/30/31
    private int hour = -1;// 时，取值0-23
    private int minute = -1;// 分，取值0-59
    private int second = -1;// 秒，取值0-59

    public Date () {
    }

    /// <summary>
    /// Null or empty input leaves every field at -1. For example, "10:30:00" has no dash, so the
    /// date part is skipped. The same token is then checked for ':', which gives hour 10, minute 30
    /// and second 0, while year, month and day stay -1.
    /// </summary>
    public void init (String str) {
        if (!TextKit.isNullOrEmpty (str)) {
            String[] strs = TextKit.split (str, " ");
            String strYear = strs [0];
            // IndexOf must be greater than 0, so a dash in the first position does not count as a
            // date separator.
            if (strYear.IndexOf ("-") > 0) {
                String[] dates = TextKit.split (strYear, "-");
                // Fewer than three parts throws an exception, and any parts after the third are
                // ignored. The time part below follows the same rule.
                if (dates.Length < 3) {
                    throw new Exception (this.GetType ().ToString () + ",'-' must 3");
                }
                if ("*".Equals (dates [0])) {
                    this.year = 0;
                } else {
                    this.year = int.Parse (dates [0]);
                }
                if ("*".Equals (dates [1])) {
                    this.month = 0;
                } else {
                    this.month = int.Parse (dates [1]);
                }
                if ("*".Equals (dates [2])) {
                    this.day = 0;
                } else {
                    this.day = int.Parse (dates [2]);
                }
            }
            // When a second token contains ':', it is used as the time. Otherwise the first token
            // is checked, which lets a time-only string work.
            if (strs.Length > 1 && strs [1].IndexOf (":") > 0) {
                strYear = strs [1];
            }
            if (strYear.IndexOf (":") > 0) {
                String[] times = TextKit.split (strYear, ":");
                if (times.Length < 3) {
                    throw new Exception (this.GetType ().ToString () + ",':' must 3");
                }
                if ("*".Equals (times [0])) {
                    this.hour = 0;
                } else {
                    this.hour = int.Parse (times [0]);
                }
                if ("*".Equals (times [1])) {
                    this.minute = 0;
                } else {
                    this.minute = int.Parse (times [1]);
                }
                if ("*".Equals (times [2])) {
                    this.second = 0;
                } else {
                    this.second = int.Parse (times [2]);
                }
            }
        }
    }
    /// <summary>
    /// 返回unix时间戳
    /// </summary>
    /// <returns>The second time.</returns>
    public int getSecondTime () {
        // Each field still at -1 takes its value from the current time, so a pattern that sets
        // only the time resolves to that time on the current day.
        DateTime now = TimeKit.getDateTime (TimeKit.getSecondTime ());
        int year = (this.year == -1 ? now.Year : this.year);
        int month = (this.month == -1 ? now.Month : this.month);
        int day = (this.day == -1 ? now.Day : this.day);
        int hour = (this.hour == -1 ? now.Hour : this.hour);
        int minute = (this.minute == -1 ? now.Minute : this.minute);
        int second = (this.second == -1 ? now.Second : this.second);
        dateTime = new System.DateTime (year, month, day, hour, minute, second);
        return TimeKit.timeSecond (TimeKit.currentTimeMillis (this.dateTime));
    }

    public String tostring () {
        return this.GetType ().ToString () + "[year=" + year
        + ",month=" + month + ",day=" + day + ",hour="
        + hour + ",minute=" + minute + ",second="
        + second + "]";
    }
}
