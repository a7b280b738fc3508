/*
 * Tracks play time: a start moment taken at construction, a running total stored in PlayerPrefs as
 * TimeSpan text, and the last save moment stored as a twelve-digit year-month-day-hour-minute
 * string. UpdateTotalPlayedTime adds the time since the start and then moves the start to now, so
 * repeated calls never count the same stretch twice.
 */
using UnityEngine;
using System;


public class TimeConfiguration
{
    private DateTime _InitGameTime;

	public TimeConfiguration ()
	{		
		// Made when the game starts, so played time counts from here.
		_InitGameTime = DateTime.Now;
	}

    public DateTime InitGameTime 
    {
        get { return _InitGameTime; }
        set { _InitGameTime = value; }
    }

    public TimeSpan PlayedTime()
    {
        TimeSpan timePlayed = DateTime.Now - InitGameTime;
        return timePlayed;
    }

	public DateTime DateTimeParse(string sTime)
	{
		// Only a twelve-character string is parsed, read as four, two, two, two and two digits
		// with seconds set to 0. Anything else, including the empty default, returns
		// DateTime.MinValue, and non-digits make int.Parse throw.
		if (sTime.Length == 12)
		{
			return new DateTime(int.Parse(sTime.Substring(0, 4)), int.Parse(sTime.Substring(4, 2)),
			                    int.Parse(sTime.Substring(6, 2)), int.Parse(sTime.Substring(8, 2)),
			                    int.Parse(sTime.Substring(10, 2)), 0);
		}

		return DateTime.MinValue;
	}

	public string DateTimeUnParse(DateTime date)
	{
		return date.Year.ToString("d4") + date.Month.ToString("d2") + date.Day.ToString("d2") +
			date.Hour.ToString("d2") + date.Minute.ToString("d2");
	}
	
	public DateTime getGPSLastSaveTime()
	{
		string sDate = PlayerPrefs.GetString(Common.keyLastGGPSSave, string.Empty);

		DateTime date = DateTimeParse(sDate);

		return date;
	}

	public void setGPSLastSaveTime(DateTime date)
	{
		string sDate = DateTimeUnParse(date);

		PlayerPrefs.SetString(Common.keyLastGGPSSave, sDate);
	}

	public TimeSpan getTotalPlayedTime()
	{
		// TimeSpan.ToString without a format writes text TimeSpan.Parse reads back, such as
		// "01:30:00"; with nothing stored, the total is a zero span.
		string sDate = PlayerPrefs.GetString(Common.keyPlayedTime, (new TimeSpan(0,0,0).ToString()));

		TimeSpan time = TimeSpan.Parse(sDate);

		return time;
	}

	public void UpdateTotalPlayedTime()
	{
		TimeSpan time = DateTime.Now - InitGameTime;
		// The start moves to now right after the elapsed time is taken, so the next call adds only
		// time after this point.
		InitGameTime = DateTime.Now;

		string sTimeSpan = getTotalPlayedTime().Add(time).ToString();

        PlayerPrefs.SetString(Common.keyPlayedTime, sTimeSpan);
    }

	public void setTotalPlayedTime(TimeSpan time)
	{
		// Restarting the clock here keeps time played before this call from being added on top of
		// the new total.
		InitGameTime = DateTime.Now;
		string sTimeSpan = time.ToString();
		
		PlayerPrefs.SetString(Common.keyPlayedTime, sTimeSpan);
	}

}
