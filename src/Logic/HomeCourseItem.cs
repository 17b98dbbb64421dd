/*
 * Drives one course card in a scrolling row. UpdateItem resets the card and picks a CourseState
 * and poster text from the purchase flag, ProductID and BookType. UpdateTime refines the state
 * from the gap between the last server time and the course start. A poster click routes the
 * current state to the purchase, booking, change-or-cancel or enter-classroom flow.
 * CalculateDistance resizes the card by its offset from mainPos, using the base size stored by
 * UpdateItem, so UpdateItem must run first.
 */
using ApplicationManager;
using Core;
using System;
using System.Collections.Generic;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    public class HomeCourseItem : MonoBehaviour
    {
        /// <summary>
        /// Reference point for the row's centre; CalculateDistance measures the card's x position
        /// against this transform.
        /// </summary>
        public RectTransform mainPos;
        /// <summary>
        /// Set again in Start from this object's own RectTransform; CalculateDistance rewrites its
        /// sizeDelta.
        /// </summary>
        public RectTransform rectTran;
        public RawImage Poster;
        public Button PosterBtn;
        public Text PosterInfo;

        public GameObject Timebar;
        public Text TimeHour;
        public Text TimeMinute;
        public Button EnterBtn;

        public Image HourImg;
        public Image MinuteImg;
        public Image BottomBg;

        public List<Sprite> TimeBgSpriteList = new List<Sprite>();
        /// <summary>
        /// UpdateItem indexes this list with index % 3, so it needs at least three sprites.
        /// </summary>
        public List<Sprite> BottomBgSpriteList = new List<Sprite>();
        public List<Sprite> CoursingBgSpriteList = new List<Sprite>();

        private ApplicationManager.DataManager.CourseDatas.CourseData curData;

        private Coroutine coroutine;
        /// <summary>
        /// Whole seconds left before the start, set only inside the final two-minute window.
        /// </summary>
        private int LastSeconds;

        private enum CourseState
        {
            None,
            NeedPurchase,               //未购买
            NeedUnlock,                 //未解锁
            CourseNotAvailable,         //课程未解锁
            ContinuePurchase,           //需要续购
            NeedBook,                   //未预约
            AvailableChangeTime,        //可修改时间
            CountingDown,               //上课倒计时
            EnterAvailable              //进入教室
        }

        /// <summary>
        /// Written by UpdateItem and UpdateTime and read by OnPosterBtnClicked; after Hide it is
        /// None, so a poster click does nothing.
        /// </summary>
        private CourseState courseState;

        private Coroutine posterCoroutine;

        /// <summary>
        /// Last absolute offset seen; a repeated equal offset returns early without resizing.
        /// </summary>
        float lastDis;
        /// <summary>
        /// Base card size, captured by UpdateItem; it stays zero until the first UpdateItem call.
        /// </summary>
        float width;
        float height;
        /// <summary>
        /// Size at full zoom, for example a 200x300 base at MaxSize 1.5 gives 300x450.
        /// </summary>
        public Vector2 GetMaxSize()
        {
            return new Vector2(width, height) * MaxSize;
        }

        /// <summary>
        /// Scale factor reached at the centre; UpdateItem overwrites it with its maxSize argument.
        /// </summary>
        float MaxSize = 1.5f;

        private void Start()
        {
            PosterBtn.onClick.AddListener(OnPosterBtnClicked);

            rectTran = GetComponent<RectTransform>();
        }

        /// <summary>
        /// 与中心位置的水平距离，0代表正居中
        /// </summary>
        public float CalculateDistance()
        {
            // Signed offset: negative when the card is left of mainPos. The caller gets it even
            // when no resize happens.
            float dis = rectTran.position.x - mainPos.position.x;
            float absdis = Mathf.Abs(dis);
            if (lastDis == absdis)
            {
                return dis;
            }
            lastDis = absdis;
            // Scale falls linearly from MaxSize at the centre to 1 at one card width away. For
            // width 200 and absdis 50, rate is 0.75 and scale is 0.75 × 0.5 + 1 = 1.375, giving
            // 275x412.5. An offset of exactly 0 leaves the size as it was.
            if (absdis < width)
            {
                if (absdis > 0)
                {
                    float rate = 1 - absdis / (width);
                    float scale = rate * (MaxSize - 1) + 1;
                    rectTran.sizeDelta = new Vector2(width, height) * scale;
                }
            }
            else
            {
                // At one card width or more away, the card returns to its base size.
                rectTran.sizeDelta = new Vector2(width, height);
            }

            return dis;
        }

        public void UpdateItem(ApplicationManager.DataManager.CourseDatas.CourseData courseData,
                                                int index, bool purchaseRequire = true, float maxSize = 1.5f)
        {
            // The base size is taken from the rect as it is at this moment.
            width = rectTran.rect.width;
            height = rectTran.rect.height;
            MaxSize = maxSize;
            curData = courseData;

            //UI表现重置修改
            PosterBtn.interactable = true;
            Timebar.SetActive(false);
            EnterBtn.gameObject.SetActive(false);
            // The button is reused across calls, so old listeners are cleared first; otherwise
            // each call would add another EnterCourse handler.
            EnterBtn.onClick.RemoveAllListeners();
            EnterBtn.onClick.AddListener(EnterCourse);

            // Backgrounds cycle every three cards, for example index 4 uses sprite 1.
            int tempIndex = index % 3;
            BottomBg.sprite = BottomBgSpriteList[tempIndex];

            //课程UI界面分析
            if (purchaseRequire)
            {
                //需要购买
                PosterInfo.text = "立即购买";
                courseState = CourseState.NeedPurchase;
            }
            else if (courseData.ProductID == 0)
            {
                // With no product, BookType 0 shows a booking label but sets CourseNotAvailable,
                // so a click only shows the wait message. Other BookType values leave the state
                // and text from the previous call, because neither is reset above.
                switch (courseData.BookType)
                {
                    case 0:
                        PosterInfo.text = "立即预约";
                        courseState = CourseState.CourseNotAvailable;
                        break;
                    case 1:
                        //进入教室的倒计时
                        UpdateTime(false);
                        // These lines run after UpdateTime, so they override whatever state and
                        // button it set.
                        EnterBtn.interactable = false;
                        courseState = CourseState.CourseNotAvailable;
                        break;
                    case 2:
                        PosterInfo.text = "去购买";
                        courseState = CourseState.ContinuePurchase;
                        break;
                }
            }
            else if (courseData.ProductID > 0)
            {
                // BookType 1 and 100 take their state only from UpdateTime. A negative ProductID
                // with the flag off matches no branch.
                switch (courseData.BookType)
                {
                    case 0:
                        PosterInfo.text = "立即预约";
                        courseState = CourseState.NeedBook;
                        break;
                    case 1:
                    case 100:
                        //进入教室的倒计时
                        UpdateTime(false);
                        break;
                    case 2:
                        PosterInfo.text = "去购买";
                        courseState = CourseState.ContinuePurchase;
                        break;
                }
            }

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Stops any running coroutines before deactivating. It also clears the text and state, so
        /// a later fast UpdateTime treats the card as unlabelled.
        /// </summary>
        public void Hide()
        {
            if (coroutine!=null)
            {
                StopCoroutine(coroutine);
            }
            if (posterCoroutine!=null)
            {
                StopCoroutine(posterCoroutine);
            }
            PosterBtn.interactable = true;

            PosterInfo.text = string.Empty;
            courseState = CourseState.None;

            gameObject.SetActive(false);
        }

        //UpdateTime
        DateTime curwebTime;
        DateTime courseTime;
        TimeSpan deltaTime;

        DateTime endTime;
        /// <summary>
        /// Three windows based on deltaTime: more than two minutes ahead shows a date label; the
        /// last two minutes show a countdown; after the start the card offers the classroom.
        /// fastCheck skips rewriting a label that is already set.
        /// </summary>
        public void UpdateTime(bool fastCheck = true)
        {
            curwebTime = HttpWrapper.getSingleton().LastTimeSpan;
            if (curData.CourseId > 0 && curData.BookType==1)
            {
                courseTime = DateHelper.ConvertIntDateTime(curData.StartTime);
                deltaTime = courseTime - curwebTime;
                // For example, a 10:00 start at server time 09:50 gives 10 minutes, which takes
                // this branch.
                if (deltaTime.TotalMinutes > 2)
                {
                    if (fastCheck && !string.IsNullOrEmpty(PosterInfo.text))
                    {
                        return;
                    }
                    string week = DateHelper.ConvertDateToCustomWeekDay(curwebTime, courseTime);
                    endTime = DateHelper.ConvertIntDateTime(curData.EndTime);
                    Debug.Log(endTime);
                    // For the "今天" label the date is dropped; otherwise it reads like "<week> |
                    // 03月05日 14:30".
                    PosterInfo.text = $"{week} | {(week == "今天" ? string.Empty : courseTime.ToString("MM月dd日"))} {courseTime.ToString("HH:mm")}";
                    courseState = CourseState.AvailableChangeTime;
                }
                else if (deltaTime.TotalSeconds > 0)
                {
                    // Here deltaTime is at most 120 seconds. TimeHour shows minutes and TimeMinute
                    // shows seconds, so 95 seconds becomes "01" and "35".
                    LastSeconds = (int)deltaTime.TotalSeconds;
                    Timebar.SetActive(true);
                    EnterBtn.gameObject.SetActive(true);
                    if (LastSeconds > 0)
                    {
                        TimeHour.text = (LastSeconds / 60).ToString("00");
                        TimeMinute.text = (LastSeconds % 60).ToString("00");
                    }
                    courseState = CourseState.CountingDown;
                }
                else
                {
                    // Once the start time has passed, a fast check stops early when the text already
                    // reads "进入教室", the text set below.
                    if (fastCheck && PosterInfo.text == "进入教室" && curData.BookType!=100)
                    {
                        return;
                    }
                    EnterBtn.gameObject.SetActive(true);
                    EnterBtn.interactable = true;
                    courseState = CourseState.EnterAvailable;
                    PosterInfo.text = "进入教室";
                }
            }
            else if (curData.BookType==100)
            {
                //今日练习
                EnterBtn.gameObject.SetActive(true);
                EnterBtn.interactable = true;
                courseState = CourseState.EnterAvailable;
                PosterInfo.text = "进入教室";
            }
        }

        /// <summary>
        /// CountingDown and EnterAvailable both lead to EnterCourse. NeedUnlock and None do
        /// nothing.
        /// </summary>
        private void OnPosterBtnClicked()
        {
            Debug.Log(courseState);
            switch (courseState)
            {
                case CourseState.NeedPurchase:
                    PurchaseProcess();
                    break;
                case CourseState.NeedUnlock:

                    break;
                case CourseState.CourseNotAvailable:
                    MessageManager.getSingleton().ShowMessageWindow("请等待课程解锁", 2, null);
                    break;
                case CourseState.ContinuePurchase:
                    PurchaseProcess();
                    break;
                case CourseState.NeedBook:
                    ReservationCourseProcess();
                    break;
                case CourseState.AvailableChangeTime:
                    ChangeReservationTime();
                    break;
                case CourseState.CountingDown:
                    EnterCourse();
                    break;
                case CourseState.EnterAvailable:
                    EnterCourse();
                    break;
                default:
                    break;
            }
        }

        #region 流程
        /// <summary>
        /// 购买流程
        /// </summary>
        private void PurchaseProcess()
        {
            //打开购买界面
            UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
            // The web page is opened first. The notification then passes it a title, a purchase
            // URL built from the user account, a colour string and a flag.
            Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL, new string[]{
                "购买课程", StringConstant.PurchaseURL(LoginUserManager.getSingleton().GetUserAccount()), "BCEFFBFF", "1"});
        }

        /// <summary>
        /// 预约流程
        /// </summary>
        private void ReservationCourseProcess()
        {
            //打开预约界面
            ((ReservationSingleCoursePage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.ReservationSingleCoursePage)).ReservationDate(curData);
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        private void ChangeReservationTime()
        {
            MessageManager.getSingleton().ShowSelectionMessageWindow("<size=40>\n请选择你要进行的操作</size>",
                "取消当前预约",
                false,
                () => {
                    //取消预约数据
                    if (!curData.IsFixed)
                    {
                        MessageManager.getSingleton().ShowSelectionMessageWindow("<size=52>请您确认</size><size=36>\n\n您正在取消本次课程预约\n取消后您需要重新发起预约才能使用本课程</size>",
                        "保持预约",
                        true,
                        () => {

                        },
                        "确认取消",
                        true,
                        () => {
                            HttpWrapper.getSingleton().CanelReservationCourse(curData.CourseId, curData.ProductID, (m) => {
                                // A refused cancel keeps the booking: only its message is shown.
                                if (m.code != "200")
                                {
                                    MessageManager.getSingleton().ShowMessageWindow(m.msg, 3);
                                    return;
                                }
                                Notification.getSingleton().Post(GameConstant.HOME_PAGE_REFRESH, 1);
                                ((SingleCourseReservationSuccessPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SingleCourseReservationSuccessPage)).CancleReservationSuccess(m.result, curData.IsFixed);
                            });
                        }, true);
                    }
                    else
                    {
                        // curwebTime and courseTime come from the last UpdateTime call, not from
                        // the moment of the click.
                        string week = DateHelper.ConvertDateToCustomWeekDay(curwebTime, courseTime);
                        string datetime = string.Format($"{week} {courseTime.ToString("MM月dd日 HH:mm")}");
                        MessageManager.getSingleton().ShowSelectionMessageWindow($"\n\n\n<size=52><color=#80C2FC>您正在取消</color></size>\n\n<size=36>{datetime}的课程</size>\n\n<size=30>我们会按照您目前的预约\n周期自动顺延该课时</size>",
                        "保持预约",
                        true,
                        () => {

                        },
                        "继续取消",
                        true,
                        () => {
                            HttpWrapper.getSingleton().CanelReservationCourse(curData.CourseId, curData.ProductID, (m) => {
                                if (m.code != "200")
                                {
                                    MessageManager.getSingleton().ShowMessageWindow(m.msg, 3);
                                    return;
                                }
                                // The refresh notification is posted before the success page
                                // opens.
                                Notification.getSingleton().Post(GameConstant.HOME_PAGE_REFRESH, 1);
                                ((SingleCourseReservationSuccessPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SingleCourseReservationSuccessPage)).CancleReservationSuccess(m.result, curData.IsFixed);
                            });
                        }, true);
                    }
                },
                "修改当前预约",
                true,
                () => {
                    ((ReservationSingleCoursePage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.ReservationSingleCoursePage)).ResetReservationDate(curData);
                }, true);
        }
        
        /// <summary>
        /// 进入教室
        /// </summary>
        private void EnterCourse()
        {
            Debug.Log("进入教室");
            if (curData.BookType == 100)
            {
                MessageManager.getSingleton().ShowSelectionMessageWindow("<size=40>\n本次课程上完之后\n会消耗 1 个课时，是否继续？</size>", "返回", true,
                    () => {
                        return;
                    }, "确定", true, () => {
                        StartCoroutine(SceneHelper.LoadScene("Course", null,
                            () => {
                                CourseManager.GetInstance().Init(curData);
                            }));
                    },false);
            }
            else
            {
                Debug.Log("进入教室");
                StartCoroutine(SceneHelper.LoadScene("Course", null,
                    () => {
                        CourseManager.GetInstance().Init(curData);
                    }));
            }
        }
        #endregion
    }
}
