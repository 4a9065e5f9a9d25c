/*
 * Converts between seconds since the Unix epoch and DateTime values, and formats such times as
 * Japanese or English text. GetNowUnixTime reads the current UTC time, while GetTime and
 * GetLocalTime turn a seconds count back into a DateTime. ToCustomLocalTimeString passes the
 * local-time fields to GetTimeString, which builds the text with the weekday and month helpers.
 */
using System;

/// <summary>
/// OBMEREX ユーティリティ関数群
/// </summary>
#region ========class==========

public class OBMEREX_Utility_DateTime
{
  #region ========field==========
  // unix時間
  private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

  #endregion

  #region ========method==========
  /// <summary>
  /// 現在のUNIX時間を取得
  /// </summary>
  /// <returns>現在のUNIX時間</returns>
  public static int GetNowUnixTime()
  {
    // 現在時刻の取得（GMT+0） 
    DateTime dtUTC = DateTime.Now.ToUniversalTime();

    // UNIXエポックからの経過時間を取得 
    TimeSpan timeSpan = dtUTC.Subtract(UNIX_EPOCH);

    // 経過秒数に変換 
    int unix = (int)timeSpan.TotalSeconds;

    // The cast drops the fractional part of TotalSeconds, so the value is whole seconds rounded
    // toward zero.
    return unix;
  }

  /// <summary>
  /// UNIXエポックから経過した秒数から、DateTimeを作る。
  /// </summary>
  /// <param name="_unix_time"></param>
  /// <returns>DateTime</returns>
  public static DateTime GetTime(int _unix_time)
  {
    // UNIX_EPOCH is built without a DateTimeKind, so the result is Unspecified; negative input
    // gives times before the epoch.
    DateTime ret = UNIX_EPOCH.AddSeconds(_unix_time);

    return ret;
  }

  /// <summary>
  /// UNIXエポックから経過した秒数から、ローカルタイムで
  ///  DateTimeを作る。
  /// </summary>
  /// <param name="_unix_time"></param>
  /// <returns>ローカルタイムのDateTime</returns>
  public static DateTime GetLocalTime(int _unix_time)
  {
    // ToLocalTime treats an Unspecified value as UTC, so the result is shifted by the machine's
    // time-zone offset; for example, 0 in a UTC+9 zone becomes 09:00 on the epoch day.
    DateTime ret = GetTime(_unix_time).ToLocalTime();

    return ret;
  }

  /// <summary>
  /// ローカルタイムからの比較した時間文字列を取得する
  /// </summary>
  /// <param name="unixTime">unix時間</param>
  /// <param name="jpn">日本語フラグ</param>
  /// <param name="b_year">年を含むか</param>
  /// <param name="b_week">曜日を含むか</param>
  /// <returns>整形された時間の文字列</returns>
  public static string ToCustomLocalTimeString(int unixTime, bool jpn = true, bool b_year = true, bool b_week = true)
  {
    // ローカルタイムを生成
    var d_local_time = GetLocalTime(unixTime);

    // 年
    var year = d_local_time.Year;
    if(!b_year)
    {
      // Zero tells GetTimeString to leave the year out, since both of its branches print the year
      // only when it is greater than zero.
      year = 0;
    }

    // 時間文字列を取得
    return GetTimeString(jpn,
       year,
       d_local_time.Month,
       d_local_time.Day, d_local_time.DayOfWeek,
       d_local_time.Hour, d_local_time.Minute, b_week);
  }

  /// <summary>
  /// 時間文字列を取得する
  /// </summary>
  /// <param name="jpn">日本語文字列にするか？</param>
  /// <param name="year">年</param>
  /// <param name="month">月</param>
  /// <param name="day">日</param>
  /// <param name="week">曜日</param>
  /// <param name="hour">時</param>
  /// <param name="minuts">分</param>
  /// <param name="b_week">曜日を含むか?</param>
  /// <returns>整形された時間の文字列</returns>
  public static string GetTimeString(bool jpn, int year, int month, int day, DayOfWeek week, int hour, int minuts, bool b_week)
  {
    string ret = string.Empty;

    // Japanese output pads only the minute: month 3, day 4, Wednesday and 9:05 with no year give
    // "3月4日(水) 9:05".
    if(jpn)
    {
      string s_week = b_week ? GetWeekString_JPG(week) : string.Empty;
      if(year > 0 ) ret += year.ToString() + "年";
      ret += month.ToString() + "月" + day.ToString() + "日" + s_week;
      ret += " " + hour.ToString() + ":" + minuts.ToString("00");
    }else{
      // English output pads the hour too and puts the weekday first when b_week is set: the same
      // values give "Wed.,Mar.4 09:05".
      string s_week = GetWeekString_ENG(week);
      string m_month = GetMonthString_ENG(month);
      if(b_week) ret += s_week + ",";
      ret += m_month + day.ToString();
      if(year > 0) ret += "," + year.ToString();
      ret += " " + hour.ToString("00") + ":" + minuts.ToString("00");
    }

    return ret;
  }

  /// <summary>
  /// 曜日の日本語文字列を取得する
  /// </summary>
  /// <param name="week">曜日</param>
  /// <returns>曜日日本語文字列</returns>
  private static string GetWeekString_JPG(DayOfWeek week)
  {
    string ret = string.Empty;
    // A DayOfWeek value outside the seven named days matches no case and yields an empty string;
    // GetWeekString_ENG does the same.
    switch (week)
    {
      case  DayOfWeek.Monday:   ret = "(月)"; break;
      case  DayOfWeek.Tuesday:  ret = "(火)"; break;
      case  DayOfWeek.Wednesday:ret = "(水)"; break;
      case  DayOfWeek.Thursday: ret = "(木)"; break;
      case  DayOfWeek.Friday:   ret = "(金)"; break;
      case  DayOfWeek.Saturday: ret = "(土)"; break;
      case  DayOfWeek.Sunday:   ret = "(日)"; break;
    }

    return ret;
  }

  /// <summary>
  /// 曜日の英文字列を取得する
  /// </summary>
  /// <param name="week">曜日</param>
  /// <returns>曜日英文字列</returns>
  private static string GetWeekString_ENG(DayOfWeek week)
  {
    string ret = string.Empty;
    switch (week)
    {
      case  DayOfWeek.Monday:   ret = "Mon."; break;
      case  DayOfWeek.Tuesday:  ret = "Tue."; break;
      case  DayOfWeek.Wednesday:ret = "Wed."; break;
      case  DayOfWeek.Thursday: ret = "Thu."; break;
      case  DayOfWeek.Friday:   ret = "Fri."; break;
      case  DayOfWeek.Saturday: ret = "Sat."; break;
      case  DayOfWeek.Sunday:   ret = "Sun."; break;
    }

    return ret;
  }

  /// <summary>
  /// 月の英文字列を取得する
  /// </summary>
  /// <param name="month">月</param>
  /// <returns>月英文字列</returns>
  public static string GetMonthString_ENG(int month)
  {
    string ret = string.Empty;
    // A month outside 1 to 12 yields an empty string, so the English text then runs straight into
    // the day number.
    switch (month)
    {
      case 1:    ret = "Jan."; break;
      case 2:    ret = "Feb."; break;
      case 3:    ret = "Mar."; break;
      case 4:    ret = "Apr."; break;
      case 5:    ret = "May."; break;
      case 6:    ret = "June."; break;
      case 7:    ret = "July."; break;
      case 8:    ret = "Aug."; break;
      case 9:    ret = "Sep."; break;
      case 10:   ret = "Oct."; break;
      case 11:   ret = "Nov."; break;
      case 12:   ret = "Dec."; break;
    }
    return ret;
  }
  #endregion method
}

#endregion class
