/*
 * Lets the user pick a birthday and stores it on the logged-in user. Display seeds curYear,
 * curMonth and curDay from the stored birthday, then fills the year and month lists with those
 * values preselected. The year and month drop callbacks parse the picked label back into a number
 * and rebuild the day list, whose callback updates curDay. Submit builds a DateTime from the three
 * fields, and Hiding empties all three lists and unhooks Submit.
 */
using System;
using System.Collections.Generic;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Birthday picker built from three stepping scroll lists. The day list is rebuilt whenever the
/// year or the month changes.
/// </summary>
public class EditBirthdayPanel : BaseUIForm
{
    public StepScrollRect YearsRect, MonthRect, DayRect;
    public Button SubmitBtn;

    /// <summary>
    /// curYear starts at 0, which means no year is chosen; Submit needs a real year because
    /// DateTime rejects year 0.
    /// </summary>
    int curYear, curMonth = 1, curDay = 1;
    public void Submit()
    {
        Debug.Log(string.Format("{0}年{1}月{2}日", curYear, curMonth, curDay));
        Singleton<LoginUserManager>.getSingleton().User.SetBirthday(new DateTime(curYear, curMonth, curDay));
        Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditBirthdayPanel);
    }

    public override void Display()
    {
        base.Display();
        // A birthday equal to new DateTime(0) is treated as unset and leaves the current field
        // values, which start as no year, month 1 and day 1.
        if (Singleton<LoginUserManager>.getSingleton().User.GetBirthday() != new DateTime(0))
        {
            var curDate = Singleton<LoginUserManager>.getSingleton().User.GetBirthday();
            curYear = curDate.Year;
            curMonth = curDate.Month;
            curDay = curDate.Day;
        }
        SubmitBtn.onClick.AddListener(Submit);
        YearsRect.OnDropAction = yearDropCallback;
        // The preselected label must match an entry's text, so it is built in the same "<year> 年"
        // form; null is passed when no year is known.
        YearsRect.InputItemData(GetYearList(), (obj, data) =>
        {
            obj.GetComponent<Text>().text = data.ToString();
        }, curYear == 0 ? null : (curYear + " 年"));

        MonthRect.OnDropAction = monthDropCallback;
        MonthRect.InputItemData(GetMonthsList(), (obj, data) =>
        {
            obj.GetComponent<Text>().text = data.ToString();
        }, curMonth + " 月");
    }

    public override void Hiding()
    {
        base.Hiding();
        SubmitBtn.onClick.RemoveAllListeners();
        YearsRect.Clear();
        MonthRect.Clear();
        DayRect.Clear();
    }

    List<object> GetYearList()
    {
        var items = new List<object>();
        var nowDate = DateTime.Now;
        // Offers the current year and the 18 years before it, 19 entries in all.
        var year = nowDate.Year - 18;
        for (int i = year; i <= nowDate.Year; i++)
        {
            items.Add(i + " 年");
        }
        return items;
    }

    List<object> GetMonthsList()
    {
        var items = new List<object>();
        for (int i = 1; i < 13; i++)
        {
            items.Add(i + " 月");
        }
        return items;
    }

    List<object> GetDayList(int year, int month)
    {
        var items = new List<object>();
        var days = DateHelper.MouthDays(year, month);
        Debug.Log("MouthDays ==" + days);
        for (int i = 1; i < days + 1; i++)
        {
            items.Add(i + " 日");
        }
        return items;
    }

    void yearDropCallback(object o)
    {
        var value = o.ToString();
        // Labels are a four-digit year followed by " 年", so the first four characters are the
        // year.
        curYear = int.Parse(value.Substring(0, 4));
        // February has 29 days only in a leap year, so the day list follows the year as well.
        SetDayList();
    }
    void monthDropCallback(object o)
    {
        var value = o.ToString();
        // Takes two characters: "12 月" gives "12", and "3 月" gives "3 ", which int.Parse accepts
        // because trailing whitespace is allowed.
        curMonth = int.Parse(value.Substring(0, 2));
        SetDayList();
    }

    void SetDayList()
    {
        DayRect.OnDropAction = dayDropCallback;
        // The day list depends on both year and month so that leap Februaries get 29 days; a day
        // past the month's end selects its last day.
        DayRect.InputItemData(GetDayList(curYear, curMonth), (obj, data) =>
        {
            obj.GetComponent<Text>().text = data.ToString();
        }, curDay + " 日");
    }

    void dayDropCallback(object o)
    {
        var value = o.ToString();
        // Uses the same two-character parse as the month, so "7 日" reads as 7 and "25 日" reads as
        // 25.
        curDay = int.Parse(value.Substring(0, 2));
    }
}
