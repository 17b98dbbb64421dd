/*
 * Shows a weekly fixed-course schedule for confirmation and sends it to the server. UpdateTimes
 * fills the list from the reservation's weekday dictionary, reusing group and time rows that
 * Hiding returns to two pools. It also sets the bottom button: either back to the course selection
 * page (reset) or open the final submit panel. While the page is displayed it listens for a
 * start-date notification; ReservationFixedCourse then writes that date into the reservation held
 * since UpdateTimes, sends it, and on success shows when the first class starts. UpdateTimes must
 * run before that notification arrives, since the handler writes into ResData.
 */
using System;
using System.Collections.Generic;
using ApplicationManager;
using static ApplicationManager.DataManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    public class ReservationFixedCoursesSubmitPage : BaseUIForm
    {
        public VerticalLayoutGroup TimesListPanel;
        public Button BottomBtn1;
        public Button BottomBtn2;
        public Button BackBtn;
        public Text InfoMsgText;
        public ReservationFinalSubmitPanel SubmitPanel;
        public ContentSizeFitter ItemSetPre;
        public Text TimeItemPre;
        public Text Titletext;

        /// <summary>
        /// Reservation from the last UpdateTimes call; ReservationFixedCourse sets its startTime
        /// and sends it as is.
        /// </summary>
        private FixedCourseReservation ResData;
        /// <summary>
        /// Rows shown now. Hiding moves them into the stacks below, and later UpdateTimes calls pop
        /// from those stacks before instantiating new rows.
        /// </summary>
        private List<ContentSizeFitter> groupSetList = new List<ContentSizeFitter>();
        private List<Text> timeList = new List<Text>();
        private Stack<ContentSizeFitter> setsPool = new Stack<ContentSizeFitter>();
        private Stack<Text> timePool = new Stack<Text>();

        /// <summary>
        /// Listeners are removed before adding so repeated displays do not stack handlers. The
        /// observer added here is removed in Hiding, so the start-date notification is handled only
        /// while the page is shown.
        /// </summary>
        public override void Display()
        {
            base.Display();
            BackBtn.onClick.RemoveAllListeners();
            BackBtn.onClick.AddListener(OnBackBtnClicked);
            BackBtn.gameObject.SetActive(true);
            SubmitPanel.Hide();
            InfoMsgText.transform.parent.gameObject.SetActive(false);

            Singleton<Core.Notification>.getSingleton().AddObserver(Core.GameConstant.FIXED_RESERVATION_START_DATE_SUBMITED,ReservationFixedCourse);
        }

        /// <summary>
        /// Deactivates every shown row and pushes it onto its pool. Time texts stay parented to
        /// their old group until UpdateTimes reuses and reparents them.
        /// </summary>
        public override void Hiding()
        {
            base.Hiding();
            for (int i = 0; i < timeList.Count; i++)
            {
                timeList[i].gameObject.SetActive(false);
                timePool.Push(timeList[i]);
            }
            timeList.Clear();
            for (int i = 0; i < groupSetList.Count; i++)
            {
                groupSetList[i].gameObject.SetActive(false);
                setsPool.Push(groupSetList[i]);
            }
            groupSetList.Clear();
            Singleton<Core.Notification>.getSingleton().RemoveObserver(Core.GameConstant.FIXED_RESERVATION_START_DATE_SUBMITED, ReservationFixedCourse);
        }

        /// <summary>
        /// Builds one group per weekday index 0 to 6 that has a non-null, non-empty list, with one
        /// text row per time string under it. Keys that are missing, null or empty are skipped, so
        /// an empty dictionary leaves an empty list. For example, entries only for 1 and 3 give two
        /// groups, each with its own times in list order.
        /// </summary>
        public void UpdateTimes(FixedCourseReservation reservationData, bool reset)
        {
            // Kept off while filling and switched back on below, so the layout is rebuilt once
            // after all rows are placed.
            TimesListPanel.enabled = false;
            TimesListPanel.gameObject.SetActive(false);
            ResData = reservationData;

            for (int i = 0; i < 7; i++)
            {
                if (reservationData.ReservationDic.ContainsKey(i) && reservationData.ReservationDic[i] != null && reservationData.ReservationDic[i].Count > 0)
                {
                    ContentSizeFitter setEle = null;
                    if (setsPool.Count > 0) {
                        setEle = setsPool.Pop();
                        setEle.gameObject.SetActive(true);
                        setEle.SetLayoutVertical();
                    }
                    else {
                        setEle = Instantiate(ItemSetPre, TimesListPanel.transform);
                    }
                    // A pooled group keeps its old sibling position; moving it last keeps groups
                    // in weekday order.
                    setEle.transform.SetAsLastSibling();
                    // The list is switched off while it is filled, so inactive children are searched too.
                    setEle.GetComponentInChildren<Text>(true).text = "\u6bcf" + Tool.DateHelper.GetWeekdayWord(i);
                    setEle.SetLayoutVertical();
                    groupSetList.Add(setEle);
                    for (int j = 0; j < reservationData.ReservationDic[i].Count; j++)
                    {
                        Text textEle = null;
                        if (timePool.Count > 0) {
                            textEle = timePool.Pop();
                            textEle.gameObject.SetActive(true);
                            // A pooled text may come from another group, so it is reparented to
                            // the current one before being moved last.
                            textEle.transform.parent = setEle.transform;
                        }
                        else {
                            textEle = Instantiate(TimeItemPre, setEle.transform);
                        }
                        textEle.transform.SetAsLastSibling();
                        timeList.Add(textEle);
                        textEle.text = reservationData.ReservationDic[i][j];
                    }
                }
            }
            TimesListPanel.enabled = true;
            TimesListPanel.gameObject.SetActive(true);
            Titletext.text = "预约时间确认";
            // Reset shows an existing schedule whose only action leads back to the selection page.
            // Otherwise the button opens the submit panel.
            if (reset)
            {
                BottomBtn1.gameObject.SetActive(false);
                BottomBtn2.gameObject.SetActive(true);
                BottomBtn2.GetComponentInChildren<Text>().text = "重新预约";
                Titletext.text = "当前课表";
                BottomBtn2.onClick.RemoveAllListeners();
                BottomBtn2.onClick.AddListener(() => {
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationFixedCoursesSubmitPage);
                    UIManager.GetInstance().ShowUIForms(UIConstant.ReservationFixedCoursesPage);
                });
            }
            else
            {
                Titletext.text = "预约时间确认";
                BottomBtn1.gameObject.SetActive(false);
                // The lambda added in the success callback is cleared here before the next
                // confirm.
                BottomBtn1.onClick.RemoveAllListeners();
                // The button may still be switched off from an earlier submit, so inactive children are searched too.
                BottomBtn2.GetComponentInChildren<Text>(true).text = "确认预约";
                BottomBtn2.interactable = true;
                BottomBtn2.gameObject.SetActive(true);
                BottomBtn2.onClick.RemoveAllListeners();
                BottomBtn2.onClick.AddListener(OnSubmitBtnClicked);
            }
        }

        void OnSubmitBtnClicked()
        {
            SubmitPanel.Show();
        }

        void OnBackBtnClicked()
        {
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationFixedCoursesSubmitPage);
        }

        /// <summary>
        /// o must be a DateTime, or the cast throws. A loading window is shown until the server
        /// answers; on failure the same window is reused with the server message.
        /// </summary>
        void ReservationFixedCourse(object o)
        {
            DateTime dateTime = (DateTime)o;
            ResData.startTime = dateTime;
            WarnningWindow warnningWindow = (WarnningWindow)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.WarnningWindow);
            warnningWindow.ShowWarningPanel(new WarnningMessage("Loading ...", 0, null, true, null, null, true, null));
            Singleton<HttpWrapper>.getSingleton().ReservationFixedCourse(ResData, (HttpWrapper.HttpMsg msg) =>
            {
                if(msg.code == "200")
                {
                    Titletext.text = "预约时间确认";

                    Singleton<Core.Notification>.getSingleton().Post(Core.GameConstant.HOME_PAGE_REFRESH, 1);
                    // Any value other than "0" counts as subscribed.
                    bool isSubscribe = msg.result["isSubscribe"].ToString() == "0" ? false : true;
                    Debug.Log(msg.result.ToJson());
                    string firstClass = msg.result["firstClass"].ToString();
                    Debug.Log(firstClass);
                    // The server's first class time becomes the info line: a custom weekday word
                    // built from HttpWrapper.LastTimeSpan, then month, day and time.
                    DateTime firstDateTime = Tool.DateHelper.GetDateFromString(firstClass);
                    InfoMsgText.transform.parent.gameObject.SetActive(true);
                    InfoMsgText.text = string.Format("{0}  {1}  开始", Tool.DateHelper.ConvertDateToCustomWeekDay(Singleton<HttpWrapper>.getSingleton().LastTimeSpan, firstDateTime), firstDateTime.ToString("MM月dd日  HH:mm"));
                    BottomBtn1.GetComponentInChildren<Text>(true).text = "我知道了";
                    BottomBtn1.gameObject.SetActive(true);
                    BackBtn.gameObject.SetActive(false);
                    BottomBtn2.gameObject.SetActive(false);
                    // After success, this single button closes both this page and the selection
                    // page.
                    BottomBtn1.onClick.AddListener(() => {
                        UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationFixedCoursesSubmitPage);
                        UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationFixedCoursesPage);
                    });
                    Debug.Log("isSubscribe ==" + isSubscribe);
                    // When subscribed, the submit button also loses its handlers.
                    if(isSubscribe)
                    {
                        BottomBtn2.onClick.RemoveAllListeners();
                        BottomBtn2.gameObject.SetActive(false);
                    }   
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.WarnningWindow);
                }
                else
                {
                    Debug.Log(msg.msg);
                    warnningWindow = (WarnningWindow)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.WarnningWindow);
                    warnningWindow.ShowWarningPanel(new WarnningMessage(msg.msg, 3, null, true, null, null, true, null));
                }
            });
        }

        void SetCustomRemind()
        {
            // Shows a fixed text through MessageManager with 2 and no callback.
            Singleton<MessageManager>.getSingleton().ShowMessageWindow("课程提醒未上线,敬请期待", 2, null);
        }
    }
}
