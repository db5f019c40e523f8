/*
 * Static helpers that turn a count of seconds into clock strings and convert between Unix
 * timestamps and local DateTime values. The three formatters share SecondToDHMS for the split and
 * differ only in which larger units they allow.
 */
using System;

public class StrHelper : SingletonObject<StrHelper>
{
	public StrHelper()
	{
	}

	/// <summary>
	/// Days fold into hours, so 90061 seconds (1 day, 1 h, 1 min, 1 s) gives 25:01:01.
	/// </summary>
	public static string SecondTohms(double seconds)
	{
		int days = 0, hours = 0, minutes = 0, secs = 0;
		SecondToDHMS(seconds, ref days, ref hours, ref minutes, ref secs);
		if (days > 0)
		{
			hours += days * 24;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
	}

	/// <summary>
	/// Only for values under an hour: 3599 gives 59:59, while 3600 or more logs an error and
	/// returns null.
	/// </summary>
	public static string SecondToms(double seconds)
	{
		int days = 0, hours = 0, minutes = 0, secs = 0;
		SecondToDHMS(seconds, ref days, ref hours, ref minutes, ref secs);
		if (days == 0)
		{
			if (hours == 0)
			{
				return string.Format("{0:00}:{1:00}", minutes, secs);
			}
			MyLog.LogError("Time Out of Range:hours has greater than 1");
		}
		else
		{
			MyLog.LogError("Time Out of Range:day has greater than 1");
		}
		return null;
	}

	/// <summary>
	/// Only for values under a minute: 59 gives 59, while 60 or more logs an error and returns
	/// null.
	/// </summary>
	public static string SecondTos(double seconds)
	{
		int days = 0, hours = 0, minutes = 0, secs = 0;
		SecondToDHMS(seconds, ref days, ref hours, ref minutes, ref secs);
		if (days == 0)
		{
			if (hours == 0)
			{
				if (minutes == 0)
				{
					return string.Format("{0:00}", secs);
				}
				MyLog.LogError("Time ouot of Range: mins has greater than 1");
			}
			else
			{
				MyLog.LogError("Time Out of Range:hours has greater than 1");
			}
		}
		else
		{
			MyLog.LogError("Time Out of Range:day has greater than 1");
		}
		return null;
	}

	/// <summary>
	/// Each unit is truncated, so 3725.9 gives 0 days, 1 h, 2 min, 5 s, and the fraction of a
	/// second is dropped.
	/// </summary>
	public static void SecondToDHMS(double seconds, ref int iday, ref int hour, ref int minute, ref int second)
	{
		int days = (int)(seconds / 86400.0);
		double remainder = (seconds - days * 3600 * 24) % 86400.0;
		int hours = (int)(remainder / 3600.0);
		remainder -= hours * 3600;
		int minutes = (int)(remainder / 60.0);
		remainder -= minutes * 60;
		iday = days;
		hour = hours;
		minute = minutes;
		second = (int)remainder;
	}

	public static string GetTime(long timeStamp)
	{
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		// Appending seven zeros multiplies the seconds by 10,000,000, the number of TimeSpan ticks
		// per second, so 60 becomes 600000000 ticks, one minute.
		long ticks = long.Parse(timeStamp + "0000000");
		TimeSpan value = new TimeSpan(ticks);
		return d.Add(value).ToString("g");
	}

	public static DateTime UnixTimeToDateTime(long timeStamp)
	{
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long ticks = long.Parse(timeStamp + "0000000");
		TimeSpan value = new TimeSpan(ticks);
		return d.Add(value);
	}

	public static int ConvertDateTimeInt(DateTime time)
	{
		// Inverse of UnixTimeToDateTime to the whole second; the int cast truncates any fraction.
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		return (int)(time - d).TotalSeconds;
	}
}
