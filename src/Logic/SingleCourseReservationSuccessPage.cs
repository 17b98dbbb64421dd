/*
 * Shows the result of booking or cancelling a single course. Display blanks every text, rewires
 * Close and strips Submit's listeners. The caller then invokes UpdateReservationInfo or
 * CancleReservationSuccess with the course JSON, which sets the headline, icon, hint and close
 * label, hides Submit, and fills in the course name and start time. Because Display blanks the
 * texts, the fill call has to come after it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Core;
using Tool;
using ApplicationManager;

namespace Logic
{
    public class SingleCourseReservationSuccessPage : BaseUIForm
    {
        public Text InfoText, HintText, CourseName, CourseTime, CloseBtnText, SubmitBtnText;
        public Button CloseBtn, SubmitBtn;
        public Image SignIcon;
        public Sprite ResCancle, ResSuccess;
        int productId;
        public override void Display()
        {
            base.Display();
            InfoText.text = string.Empty;
            HintText.text = string.Empty;
            CourseName.text = string.Empty;
            CourseTime.text = string.Empty;
            CloseBtnText.text = string.Empty;
            SubmitBtnText.text = string.Empty;
            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(OnCloseBtnClicked);
            SubmitBtn.onClick.RemoveAllListeners();
        }

        public override void Hiding()
        {
            base.Hiding();
        }

        public void UpdateReservationInfo(JsonData json)
        {
            InfoText.text = "你已成功预约!";
            SignIcon.sprite = ResSuccess;
            HintText.text = "请于课程开始前2分钟进入教室准备";
            CloseBtnText.text = "我知道了";
            SubmitBtn.gameObject.SetActive(false);
            // Both fill methods read productName and class_start, and class_start is parsed by
            // DateHelper.GetDateFromString.
            CourseName.text = json["productName"].ToString();
            var startTimeSpan = json["class_start"].ToString();
            var startTime = DateHelper.GetDateFromString(startTimeSpan);
            // The weekday label is worked out relative to HttpWrapper's LastTimeSpan, and the date
            // uses a two-digit month and day with a 24-hour time.
            CourseTime.text = string.Format("{0}  {1}  开始", DateHelper.ConvertDateToCustomWeekDay(Singleton<HttpWrapper>.getSingleton().LastTimeSpan, startTime), startTime.ToString("MM月dd日  HH:mm"));
        }

        public void CancleReservationSuccess(JsonData json, bool isFixed)
        {
            InfoText.text = "你已成功取消!";
            SignIcon.sprite = ResCancle;
            // A fixed reservation gets a hint that the lesson is moved on automatically within the
            // current booking cycle; otherwise the hint says it can be booked again when needed.
            if (isFixed)
            {
                HintText.text = "我们会按照您目前的预约周期自动顺延该课时";
            }
            else
            {
                HintText.text = "您可以在需要时重新预约";
            }
            CloseBtnText.text = "我知道了";
            SubmitBtn.gameObject.SetActive(false);
            CourseName.text = json["productName"].ToString();
            var startTimeSpan = json["class_start"].ToString();
            var startTime = DateHelper.GetDateFromString(startTimeSpan);
            CourseTime.text = string.Format("{0}  {1}  开始", DateHelper.ConvertDateToCustomWeekDay(Singleton<HttpWrapper>.getSingleton().LastTimeSpan, startTime), startTime.ToString("MM月dd日  HH:mm"));
        }

        void OnCloseBtnClicked()
        {
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SingleCourseReservationSuccessPage);
        }

    }
}
