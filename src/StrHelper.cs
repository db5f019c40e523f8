using System;

public class StrHelper : SingletonObject<StrHelper>
{
	public StrHelper()
	{
	}

	public static string SecondTohms(double seconds)
	{
		int num = (int)(seconds / 86400.0);
		double num2 = (seconds - num * 3600 * 24) % 86400.0;
		int num3 = (int)(num2 / 3600.0);
		num2 -= num3 * 3600;
		int num4 = (int)(num2 / 60.0);
		num2 -= num4 * 60;
		if (num > 0)
		{
			num3 += num * 24;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", num3, num4, (int)num2);
	}

	public static string SecondToms(double seconds)
	{
		int num = (int)(seconds / 86400.0);
		double num2 = (seconds - num * 3600 * 24) % 86400.0;
		int num3 = (int)(num2 / 3600.0);
		num2 -= num3 * 3600;
		int num4 = (int)(num2 / 60.0);
		num2 -= num4 * 60;
		if (num == 0)
		{
			if (num3 == 0)
			{
				return string.Format("{0:00}:{1:00}", num4, (int)num2);
			}
			MyLog.LogError("Time Out of Range:hours has greater than 1");
		}
		else
		{
			MyLog.LogError("Time Out of Range:day has greater than 1");
		}
		return null;
	}

	public static string SecondTos(double seconds)
	{
		int num = (int)(seconds / 86400.0);
		double num2 = (seconds - num * 3600 * 24) % 86400.0;
		int num3 = (int)(num2 / 3600.0);
		num2 -= num3 * 3600;
		int num4 = (int)(num2 / 60.0);
		num2 -= num4 * 60;
		if (num == 0)
		{
			if (num3 == 0)
			{
				if (num4 == 0)
				{
					return string.Format("{0:00}", (int)num2);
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

	public static void SecondToDHMS(double seconds, ref int iday, ref int hour, ref int minute, ref int second)
	{
		int num = (int)(seconds / 86400.0);
		double num2 = (seconds - num * 3600 * 24) % 86400.0;
		int num3 = (int)(num2 / 3600.0);
		num2 -= num3 * 3600;
		int num4 = (int)(num2 / 60.0);
		num2 -= num4 * 60;
		iday = num;
		hour = num3;
		minute = num4;
		second = (int)num2;
	}

	public static string GetTime(long timeStamp)
	{
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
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
		DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		return (int)(time - d).TotalSeconds;
	}
}
