/*
 * Turns timestamp strings in the fixed invariant "yyyy-MM-dd HH:mm:ss" format into short Japanese
 * labels for time elapsed since a past date or time left until an end date, and formats dates in
 * the Japanese era calendar. Labels use the largest whole unit among days, hours and minutes,
 * capped at 999 days.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Globalization;

public class TimeFromDate 
{
	///<summary>
	/// 指定された日時から現在までの経過時間を文字にして返す
	///</summary>
	public static string ElapsedTimeFromDate(string lastDate)
	{
		// The literal text "null" is treated the same as a missing date.
		if (string.IsNullOrEmpty(lastDate) || lastDate.Equals("null")) {
			return "現在";
		}
		// ParseExact throws on any string not matching this exact pattern.
		DateTime startDate = DateTime.ParseExact(lastDate, "yyyy'-'MM'-'dd HH':'mm':'ss", DateTimeFormatInfo.InvariantInfo);
		TimeSpan timeSpan = DateTime.Now - startDate;
		// Integer division truncates, so 47.5 hours gives 47 / 24 = 1 day.
		int day = (int)timeSpan.TotalHours / 24;
		if(day >= 999)
		{
			return "999日前";
		}
		else if(day > 0)
		{
			return day + "日前";
		}
		
		int hours = (int)timeSpan.TotalMinutes / 60;
		if (hours>0)
		{
			return hours.ToString()+"時間前";
		}
		return ((int)timeSpan.TotalMinutes).ToString()+"分前";
	}

	///<summary>
	///指定された日時から現在までの経過時間を文字にして返す(終了になる日付の場合の表示式)
	///</summary>
	public static string RamingTimeFromDate(string endDate)
	{
		if (string.IsNullOrEmpty(endDate)) {
			return "終了";
		}
		
		DateTime finishDate = DateTime.ParseExact(endDate, "yyyy'-'MM'-'dd HH':'mm':'ss", DateTimeFormatInfo.InvariantInfo);
		TimeSpan timeSpan = finishDate - DateTime.Now;
		// An end date already passed shows the finished label instead of a negative count.
		if (timeSpan < TimeSpan.Zero) {
			return "終了";
		}
		int day = (int)timeSpan.TotalHours / 24;
		if(day >= 999)
		{
			return "999日";
		}
		else if(day > 0)
		{
			return day + "日";
		}
		
		int hours = (int)timeSpan.TotalMinutes / 60;
		if (hours>0) {
			return hours.ToString()+"時間";
		}
		return ((int)timeSpan.TotalMinutes).ToString()+"分";
	}

	
	public static string ConvertWareki(DateTime seireki, string format)
	{		
		CultureInfo culture = new System.Globalization.CultureInfo("ja-JP", true);
	    // Switching the calendar makes the format string render years by Japanese era.
	    culture.DateTimeFormat.Calendar = new JapaneseCalendar();
		string str = seireki.ToString(format, culture);
		return str;
	}

}
