using System;
using System.Collections.Generic;

// The game's clock: local and UTC time, days from now, and whether a saved time is not in the future.
public static class DateTimeController
{
	public static DateTime GetCurrentTime()
	{
		return DateTime.Now;
	}

	public static DateTime GetCurrentUTCTime()
	{
		return DateTime.UtcNow;
	}

	// Today and the six days after it.
	public static List<DateTime> GetWeekListFromNow()
	{
		List<DateTime> week = new List<DateTime>();
		for (int i = 0; i < 7; i++)
		{
			week.Add(GetCurrentTime().Date.AddDays(i));
		}
		return week;
	}

	public static DayOfWeek ConverDateToDayOfWeek(DateTime _date)
	{
		return _date.DayOfWeek;
	}

	public static DateTime ConvertDateToLocal(DateTime _date)
	{
		return _date.ToLocalTime();
	}

	public static DateTime ConvertDateToUTC(DateTime _date)
	{
		return _date.ToUniversalTime();
	}

	public static DateTime GetTimeFromNowByDay(int _days)
	{
		return GetCurrentTime().AddDays(_days);
	}

	public static DateTime GetUTCTimeFromNowByDay(int _days)
	{
		return GetCurrentUTCTime().AddDays(_days);
	}

	public static DateTime GetTimeFromNowByTimeSpan(TimeSpan _span)
	{
		return GetCurrentTime().Add(_span);
	}

	public static DateTime GetUTCTimeFromNowByTimeSpan(TimeSpan _span)
	{
		return GetCurrentUTCTime().Add(_span);
	}

	// Less than 0: the date is before now; 0: now; more than 0: after now.
	public static int CompareDateWithLocalTime(DateTime _date)
	{
		return DateTime.Compare(_date, GetCurrentTime());
	}

	public static bool IsValidPeriod(DateTime _date)
	{
		return _date <= GetCurrentTime();
	}

	public static bool IsValidUTCPeriod(DateTime _date)
	{
		return _date <= GetCurrentUTCTime();
	}
}
