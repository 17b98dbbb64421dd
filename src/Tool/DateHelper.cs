/*
 * Calendar helpers for day counts, weekday names and relative date text. countWeekdays adds the
 * whole years since 1900 (daysYear), the whole months of the target year (daysMouth, built on
 * MouthDays and isRunNian) and the day of the month, then takes that count modulo 7, which makes 1
 * Monday and 0 Sunday. GetWeekdayWord and GetIndexOfWeekString map 0 to 6 to the Chinese short
 * weekday names and back, and ConvertDateToCustomWeekDay uses the former to build labels such as
 * today, tomorrow, this week or next week. The remaining methods parse a seconds timestamp or a
 * date-time string into a DateTime.
 */
using System;
using System.Linq;
using UnityEngine;
using XLua;

namespace Tool
{
    public class DateHelper : MonoBehaviour
    {
        /// <summary>
        /// 计算一个日期是星期几
        /// </summary>
        /// <param name="day">天</param>
        /// <param name="month">月</param>
        /// <param name="year">年</param>
        /// <returns>返回对应值，0-星期日 1-星期一</returns>
        public static int countWeekdays(int year,int month,int day)
        {
           // The first day of 1900 counts as 1, which yields Monday; the first day of 1901 gives
           // 365 + 0 + 1 = 366, and 366 % 7 = 2, which is Tuesday.
           int days=coutDays(year,month,day);
            int weekday = days % 7 % 7;
            return weekday;

        }


        /// <summary>
        /// 通过星期几值去获取周几的汉字
        /// </summary>
        /// <param name="day">代表星期的值</param>
        public static string GetWeekdayWord(int day)
        {
            switch (day)
            {
                case 0:
                    return "周日";
                case 1:
                    return "周一";
                case 2:
                    return "周二";
                case 3:
                    return "周三";
                case 4:
                    return "周四";
                case 5:
                    return "周五";
                case 6:
                    return "周六";
                default:
                    // Values outside 0..6 come back as their digits, so 7 gives "7".
                    return day+"";
     
            }
          
        }




        //计算从1900年1月1日到指定日期共有几天
        public static int coutDays(int _year,int _Mouth,int _day)
        {
            int days=0;
            //计算一共多少天
            days = daysYear(1900,_year) + daysMouth(_year, _Mouth) + _day;


            return days;
        }

        /// <summary>
        /// 计算开始年到开始年至间过几年多少天
        /// </summary>
        /// <param name="yearOne">开始年</param>
        /// <param name="yearTwo">结束年</param>
        //计算开始年到开始年至间过几年多少天
        public static int daysYear(int yearOne,int yearTwo)
        {
            int days = 0;
            //计算过了几年多少天
            for(int i = yearOne;i < yearTwo;i++)
            {
                if (isRunNian(i))
                    days += 366;
                else
                    days += 365;
            }
            return days;
        }
        /// <summary>
        /// 计算过了几月多少天
        /// </summary>
        /// <param name="_year">年</param>
        /// <param name="_mouth">月份</param>
        //计算过了几月多少天
        public static int daysMouth(int _year,int _mouth)
        {
            int days = 0;
            // Sums only the months before _mouth, so month 1 gives 0 and March in a leap year
            // gives 31 + 29 = 60.
            for(int i = 1;i < _mouth;i++)
            {
                days += MouthDays(_year,i);
            }
            return days;
        }
        /// <summary>
        /// 计算一个月是多少天
        /// </summary>
        /// <param name="_year">年份</param>
        /// <param name="_mouth">月份</param>
        //计算一个月是多少天
        public static int MouthDays(int _year, int _mouth)
        {
            switch(_mouth)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                case 4:
                case 6:
                case 9:
                case 11:
                    return 30;
                case 2:
                    if (isRunNian(_year))
                        return 29;
                    else
                        return 28;
            }
            // Months outside 1..12 count as 0 days.
            return 0;
        }
        /// <summary>
        /// 该年是否闰年
        /// </summary>
        /// <param name="_year">年份</param>
        //这年是否是闰年
        public static bool isRunNian(int _year)
        {
            // && binds tighter than ||, so this is the Gregorian rule: 2000 is a leap year
            // (divisible by 400), 1900 is not (divisible by 100 only), and 1996 is (divisible by
            // 4).
            if (_year % 4 == 0 && _year % 100 != 0 || _year % 400 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }



        }
        /// <summary>
        /// 把以秒表示的自1970年1月1日起的时间戳转换为本地时区的DateTime
        /// </summary>
        public static System.DateTime ConvertIntDateTime(string timeSpan)
        {
            // Throws a FormatException on text that is not a number.
            double stamp = double.Parse(timeSpan);
            DateTime dateStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0,0));
            DateTime dt = dateStart.AddSeconds(stamp);

            return dt;
        }
        /// <summary>
        /// 根据当前日期描述指定日期：今天、明天、本周几、下周几，超出两周范围的只返回周几
        /// </summary>
        public static string ConvertDateToCustomWeekDay(DateTime curDate, DateTime fromDate)
        {
            // ts.Days truncates toward zero, so an earlier fromDate gives zero or a negative
            // count.
            var ts =   fromDate - curDate;
            // Sunday is the last day of the week here, so it counts as 7 for today.
           int  cur= curDate.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)curDate.DayOfWeek;
           int  from = (int)fromDate.DayOfWeek;
            string str = string.Empty;
            // Both the day count and the day of month are checked. With curDate at 10:00 and
            // fromDate at 09:00 the next day, ts.Days is 0 but the days differ, so the next test
            // labels it 明天.
            if (ts.Days < 1 && fromDate.Day == curDate.Day)
            {
                str = "今天";
            }
            else if (ts.Days < 2 && fromDate.Day == curDate.AddDays(1).Day)
            {
                str = "明天";
            }
            else
            {
                //周日表示为0
                if (fromDate < curDate.AddDays(-cur + 14))//只能表示两周内的返回
                {
                   

                    // The enclosing test keeps dates before curDate's time of day on the Sunday
                    // that ends next week: going back cur days reaches the previous Sunday, and
                    // adding 14 reaches that end, which is 11 days ahead from a Wednesday and 7
                    // from a Sunday. Within that window, 7 or more days ahead is always next week.
                    if (ts.Days < 7)
                    {
                        // Sunday (0) counts as the last day of the current week. Example: from a
                        // Wednesday, a Monday 5 days ahead is 下周一, and a Sunday is 本周日; from a
                        // Sunday, every later day of the window is in the next week.
                        if (cur < from || from == 0 && cur < 7)
                        {
                            str = string.Format("{0}{1}", "本", GetWeekdayWord(from));
                        }
                        else str = string.Format("{0}{1}", "下", GetWeekdayWord(from));
                    }
                    else str = string.Format("{0}{1}", "下", GetWeekdayWord(from));
                }
                else str = GetWeekdayWord(from);

            }

            return str;
        }

        public static DateTime GetDateFromString(string dateString)
        {
            // Two shapes are accepted: the date, hour and minute separated by spaces with colons
            // stripped from the last two, or the date followed by H:M, where any seconds part is
            // ignored. Seconds are always 0.
            string[] parts = dateString.Split(' ');
            if (parts.Length == 3)
            {
                string[] dateParts = parts[0].Split('-');
                return new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]), int.Parse(parts[1].Replace(":", "")), int.Parse(parts[2].Replace(":", "")), 0);
            }
            else if (parts.Length == 2)
            {
                string[] dateParts = parts[0].Split('-');
                string[] timeParts = parts[1].Split(':');
                return new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]), int.Parse(timeParts[0]),int.Parse(timeParts[1]), 0);
            }
            else
            {
                UnityEngine.Debug.LogError("GetDateFromString the string form is wrong");
            }

            // Any other number of parts logs an error and returns DateTime(0), which is
            // DateTime.MinValue; int.Parse still throws on non-numeric pieces in the accepted
            // shapes.
            return new DateTime(0);
        }


        public static int GetIndexOfWeekString(string week)
        {
            int i = 0;
            // Inverse of GetWeekdayWord; any other text, digits included, returns 0, the same as
            // 周日.
            switch (week)
            {
                case "周日":
                    i = 0;
                    break;
                case "周一":
                    i = 1;
                    break;
                case "周二":
                    i = 2;
                    break;
                case "周三":
                    i = 3;
                    break;
                case "周四":
                    i = 4;
                    break;
                case "周五":
                    i = 5;
                    break;
                case "周六":
                    i = 6;
                    break;
            }
            return i;
        }

    }









}
