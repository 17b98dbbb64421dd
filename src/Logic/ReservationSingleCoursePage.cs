/*
 * Lets the user pick a day within the next DaysLength days and a half-hour slot from 9:00 to
 * 21:30, then book one course or move an existing booking. Display builds the slot items and day
 * buttons once, when their containers are empty, and then selects today. Slot taps arrive as
 * notifications; OnTimeSelected matches each to an item and records the day it was tapped on. On
 * submit, that day's offset from TodayDate is combined with the hour and minute parsed from the
 * slot label. ReservationDate or ResetReservationDate picks which request the submit button sends;
 * both need the day buttons that Display builds.
 */
using System.Collections.Generic;
using ApplicationManager;
using static ApplicationManager.DataManager;
using static ApplicationManager.DataManager.CourseDatas;
using Core;
using UnityEngine;
using UnityEngine.UI;
using Tool;
using System;
using DG.Tweening;

namespace Logic
{
    public class ReservationSingleCoursePage : BaseUIForm
    {
        public Transform TimeSelectionContent;
        public ScrollRect DaysScroll;
        public Button SubmitBtn;
        public Button CloseBtn;
        public ReservationTimeItem TimeItemPre;
        public Button DayItemPre;
        public int DaysLength =  14;
        public Text ReservationInfo;
        public Text Title;

        private CourseData curData;
        private List<Button> DayItems = new List<Button>();
        /// <summary>
        /// Slot items keyed by their label, such as "9: 00". timesList holds the same labels in
        /// time order so OnDayChoiced can disable slots by index.
        /// </summary>
        private Dictionary<string, ReservationTimeItem> TimeItems = new Dictionary<string, ReservationTimeItem>();
        private List<string> timesList = new List<string>();

        /// <summary>
        /// Slot items are shared by all days, so a selection is the item plus
        /// curSelectTimeDayIndex, the day it was made on; -1 means none.
        /// </summary>
        private ReservationTimeItem curItem = null;
        private int curDayIndex = -1;
        public int curSelectTimeDayIndex = -1;

        private DateTime CurSelectedTime;

        /// <summary>
        /// Setting the selection also sets whether submit can be pressed: null disables it, any
        /// item enables it.
        /// </summary>
        private ReservationTimeItem curSelectedTimeItem {

            get {
                return curItem;
            }
            set {
                curItem = value;
                if(curItem == null)
                {
                    SubmitBtn.interactable = false;
                    return;
                }
                SubmitBtn.interactable = true;
            }
        }

        /// <summary>
        /// Taken from the prefab before the instances are painted white; the highlighted day uses
        /// them.
        /// </summary>
        private Color DayItemBgColor;
        private Color DayItemTextColor;

        /// <summary>
        /// Taken at each display. Day labels and the submitted date are both offsets from it, so a
        /// page opened before midnight still books from that day.
        /// </summary>
        private DateTime TodayDate;

        /// <summary>
        /// InitDaysItems runs first because InitWeekItems ends in OnDayChoiced, which walks the
        /// slot lists.
        /// </summary>
        public override void Display()
        {
            base.Display();
            InitDaysItems();
            InitWeekItems();
            ReservationInfo.text = string.Empty;
            SubmitBtn.interactable = false;
            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(OnCloseBtnClicked);

            Singleton<Core.Notification>.getSingleton().AddObserver(GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED, OnTimeSelected);
        }

        /// <summary>
        /// Clearing the selection through the property also disables submit for the next display.
        /// </summary>
        public override void Hiding()
        {
            base.Hiding();
            if(curSelectedTimeItem != null)
            {
                curSelectedTimeItem.SetTimeItem(false);
                curSelectedTimeItem = null;
            }
            CurSelectedTime = new DateTime();

            Singleton<Core.Notification>.getSingleton().RemoveObserver(GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED, OnTimeSelected);
        }

        public void ReservationDate(ApplicationManager.DataManager.CourseDatas.CourseData data)
        {
            curData = data;
            Title.text = "请选择课程预约时间";
            SubmitBtn.onClick.RemoveAllListeners();
            SubmitBtn.onClick.AddListener(ReservationSingleCourse);
            // Day 0 was already chosen during Display, so this call normally returns at once.
            OnDayChoiced(0);
        }

        public void ResetReservationDate(ApplicationManager.DataManager.CourseDatas.CourseData data)
        {
            curData = data;
            Title.text = "请重新选择课程预约时间";
            // The current booking time, taken from the course's integer start time.
            ReservationInfo.text = string.Format("您当前已预约\n{0}", Tool.DateHelper.ConvertIntDateTime(curData.StartTime).ToString("yyyy.MM.dd  HH:mm"));
            SubmitBtn.onClick.RemoveAllListeners();
            SubmitBtn.onClick.AddListener(UpdateReservationCourse);
            OnDayChoiced(0);
        }

        /// <summary>
        /// With TodayDate the 10th, day index 2 and slot "14: 30", this books the 12th at 14:30:00.
        /// The split gives "14" and " 30", and int.Parse accepts the leading space. Submit is
        /// disabled until any response arrives.
        /// </summary>
        void ReservationSingleCourse() {
            SubmitBtn.interactable = false;
            DateTime resDate = TodayDate.AddDays(curSelectTimeDayIndex);
            string[] times = curSelectedTimeItem.Time.text.Trim().Split(new char[] { ':' });
            int hour = int.Parse(times[0]);
            int minute = int.Parse(times[1]);
            DateTime startTime = new DateTime(resDate.Year, resDate.Month, resDate.Day, hour, minute, 0);
            Singleton<HttpWrapper>.getSingleton().ReservationSingleCourse(
                curData.ProductID ,
                startTime , 
                (HttpWrapper.HttpMsg msg)=>{
                if(msg.code == "200")
                {
                    Debug.Log("HOME_PAGE_REFRESH");
                    Singleton<Core.Notification>.getSingleton().Post(Core.GameConstant.HOME_PAGE_REFRESH, 1);
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationSingleCoursePage);
                    SingleCourseReservationSuccessPage page = (SingleCourseReservationSuccessPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SingleCourseReservationSuccessPage);
                    page.UpdateReservationInfo(msg.result);
                }
                else
                {
                    // The error text reaches the warning window through a notification rather than
                    // a direct call.
                    UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
                    Singleton<Core.Notification>.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, new WarnningMessage(msg.msg, 3, null, true, null, null, true, null));
                }
                SubmitBtn.interactable = true;
            });
        }

        /// <summary>
        /// Same date building as ReservationSingleCourse, but it also sends the course id so the
        /// existing booking is moved.
        /// </summary>
        void UpdateReservationCourse()
        {
            SubmitBtn.interactable = false;
            DateTime resDate = TodayDate.AddDays(curSelectTimeDayIndex);
            string[] times = curSelectedTimeItem.Time.text.Trim().Split(new char[] { ':' });
            int hour = int.Parse(times[0]);
            int minute = int.Parse(times[1]);
            DateTime startTime = new DateTime(resDate.Year, resDate.Month, resDate.Day, hour, minute, 0);
            Singleton<HttpWrapper>.getSingleton().UpdateReservationCourse(
                curData.CourseId,
                curData.ProductID,
                startTime ,
                (HttpWrapper.HttpMsg msg)=>{
                if(msg.code == "200")
                {
                    Debug.Log("HOME_PAGE_REFRESH");
                    Singleton<Core.Notification>.getSingleton().Post(Core.GameConstant.HOME_PAGE_REFRESH,1);
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationSingleCoursePage);
                    SingleCourseReservationSuccessPage page = (SingleCourseReservationSuccessPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SingleCourseReservationSuccessPage);
                    page.UpdateReservationInfo(msg.result);
                }
                else
                {
                    UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
                    Singleton<Core.Notification>.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, new WarnningMessage(msg.msg, 3, null, true, null, null, true, null));
                }
                SubmitBtn.interactable = true;
            });
        }

        void InitWeekItems()
        {
            // Day buttons and the highlight colours are made once, at first display; TodayDate and
            // the day labels follow the time of each open.
            TodayDate = DateTime.Now;
            // The child count guards the build, so buttons are made only on first display.
            if (DaysScroll.content.childCount == 0)
            {
                DayItemBgColor = DayItemPre.image.color;
                DayItemTextColor = DayItemPre.GetComponentInChildren<Text>().color;

                for(int i = 0; i < DaysLength; i++)
                {
                    Button item = Instantiate(DayItemPre, DaysScroll.content);
                    // White marks a day that is not chosen.
                    item.image.color = Color.white;

                    DayItems.Add(item);
                    // Copied per pass so each closure keeps its own day index instead of the loop
                    // variable.
                    int index = i;
                    item.onClick.AddListener(() =>
                    {
                        OnDayChoiced(index);
                    });
                }
            }
            for(int i = 0; i < DayItems.Count; i++)
            {
                DateTime date = TodayDate.AddDays(i);
                // The button's own Text gets a fixed word for index 0 and a weekday word from
                // DayOfWeek for the other days; the child Text shows the day of the month.
                DayItems[i].GetComponent<Text>().text = i == 0 ? "今天":Tool.DateHelper.GetWeekdayWord((int)date.DayOfWeek);
                DayItems[i].image.GetComponentInChildren<Text>().text = date.Day.ToString();
            }
            // Day 0 is chosen afresh, past the early return in OnDayChoiced, so today's slots are
            // set by the time of this open.
            if (curDayIndex == 0)
            {
                curDayIndex = -1;
            }
            OnDayChoiced(0);
        }

        /// <summary>
        /// Re-choosing the current day does nothing. Otherwise the old day is restored to white
        /// with its prefab text colour, the new one is highlighted, and slot availability is
        /// recomputed.
        /// </summary>
        void OnDayChoiced(int index)
        {
            if(index == curDayIndex)
            {
                return;
            }
            Button bg = null;
            if(curDayIndex > -1)
            {
                bg = DayItems[curDayIndex];
                bg.image.color = Color.white;
                bg.image.GetComponentInChildren<Text>().color = DayItemTextColor;
            }
            curDayIndex = index;
            bg = DayItems[curDayIndex];
            bg.image.color = DayItemBgColor;
            bg.image.GetComponentInChildren<Text>().color = Color.white;

            // time is the number of leading slots to disable on today. Slot k starts at 9:00 plus
            // k half hours, so at 14:10 it is (14-9)*2+1 = 11, disabling up to 14:00; from 14:30 it
            // is 12, disabling 14:30 as well. After 21:59 every slot is disabled, and before 9:00
            // none are.
            int time = 0;
            if(curDayIndex == 0)
            {
                int todayHour = TodayDate.Hour;
                if(todayHour > 21)
                {
                    time = timesList.Count;
                }else if(todayHour >= 9)
                {
                    time = (todayHour - 9) * 2 + 1;
                    if(TodayDate.Minute >= 30)
                    {
                        time++;
                    }
                }
            }
            for (int i = 0; i < timesList.Count; i++)
            {
                if (i < time)
                {
                    TimeItems[timesList[i]].SetItemAble(false);
                }
                else
                {
                    TimeItems[timesList[i]].SetItemAble(true);
                }
            }
            // The selected slot is marked only on the day it was picked. On other days it is
            // unmarked but still selected, so submit stays enabled and uses the picked day, not
            // the day shown.
            if (curSelectedTimeItem != null)
            {
                if (curSelectTimeDayIndex == curDayIndex)
                {
                    curSelectedTimeItem.SetTimeItem(true);
                }
                else if (curSelectedTimeItem != null)
                {
                    curSelectedTimeItem.SetTimeItem(false);
                }
            }
        }

        /// <summary>
        /// Hours 9 to 21, each with :00 and :30, give 26 slots, the last at 21:30. The minute is
        /// padded to two digits. Built only when the content is empty.
        /// </summary>
        void InitDaysItems() {
            if (TimeSelectionContent.childCount == 0)
            {
                for (int i = 9; i <= 21; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int minute = j * 30;
                        ReservationTimeItem timeItem = Instantiate(TimeItemPre, TimeSelectionContent);
                        string timeStr = string.Format("{0}: {1}", i, minute.ToString("00"));
                        timeItem.UpdateItem(timeStr);
                        TimeItems.Add( timeStr , timeItem);
                        timesList.Add(timeStr);
                    }
                }
            }
        }

        /// <summary>
        /// o is a slot label; labels not in TimeItems are ignored.
        /// </summary>
        void OnTimeSelected(object o) {
            string timeStr = (string)o;
            // Tapping the selected slot again clears it; tapping another slot, or the same slot on
            // another day, moves the selection and records the current day for it.
            if (TimeItems.ContainsKey(timeStr))
            {
                if (curSelectedTimeItem != null)
                {
                    if (curSelectedTimeItem != TimeItems[timeStr])
                    {
                        curSelectedTimeItem.SetTimeItem(false);
                        curSelectedTimeItem = TimeItems[timeStr];
                        curSelectTimeDayIndex = curDayIndex;
                    }
                    else if (curSelectTimeDayIndex != curDayIndex)
                    {
                        curSelectTimeDayIndex = curDayIndex;
                    }
                    else
                    {
                        curSelectedTimeItem.SetTimeItem(false);
                        curSelectedTimeItem = null;
                        curSelectTimeDayIndex = -1;
                    }
                }
                else
                {
                    curSelectedTimeItem = TimeItems[timeStr];
                    curSelectTimeDayIndex = curDayIndex;
                }
            }
        }

        void OnCloseBtnClicked() {
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationSingleCoursePage);
        }
    }
}
