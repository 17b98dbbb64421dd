/*
 * Shows one past course in a list and reacts when it is clicked. UpdateItem stores the course
 * data, rebinds the button and shows the item. A click opens the web view page, sends the course
 * record request and posts a notification with a title and a URL built from the user account and
 * the course Id. When the record request succeeds, an action that opens the share panel with the
 * returned shared_url is handed on through SET_SHARE_BTN_EVENT. Hide stops any stored poster
 * coroutine and deactivates the item.
 */
using System;
using System.Runtime.CompilerServices;
using Core;
using ApplicationManager;
using static ApplicationManager.DataManager.PastCourseDatas;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    public class PastItem : MonoBehaviour
    {
        private PastCourseData curdata;
        public RawImage Poster;
        public Button PostBtn;
        private Coroutine posterCoroutine;

        public void UpdateItem(PastCourseData data)
        {
            curdata = data;
            // Items are reused with new data, so old listeners are removed first; otherwise one
            // click would fire once for each past update.
            PostBtn.onClick.RemoveAllListeners();
            PostBtn.onClick.AddListener(OnBtnClicked);
            gameObject.SetActive(true);
        }

        private void OnBtnClicked()
        {            
            Debug.Log(curdata.Id);
            UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
            RequestCourseRecord();
            Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL,
                new string[]
                {
                    "课程回顾",
                    string.Format(StringConstant.CourseRecord, Singleton<LoginUserManager>.getSingleton().GetUserAccount(), curdata.Id),
                    "BCEFFBFF",
                    "000000FF"
                });
        }

        void RequestCourseRecord()
        {
            // The response arrives asynchronously, after the notification below has been posted.
            // Success is matched on the string "200".
            Singleton<HttpWrapper>.getSingleton().GetUserCourseRecord(this.curdata.Id, msg =>
            {
                if (msg.code == "200")
                {
                    Debug.Log("GetUserCourseRecord:" + msg.result.ToJson());
                    // The panel isn't opened here; the receiver of SET_SHARE_BTN_EVENT decides
                    // when to run this action.
                    Action set = () =>
                       {
                           var sharePanel = UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SharePopPanel) as SharePopPanel;
                          
                           // Passes content type 2, the case that SharePopPanel logs.
                           sharePanel.SetShareContent(2, "分享课后单", msg.result["shared_url"].ToString());
                       };
                    Notification.getSingleton().Post(GameConstant.SET_SHARE_BTN_EVENT, set);
                }
                else
                {
                    Debug.LogError(msg.msg);
                }
            });
        }

        public void Hide()
        {            
            // Stops only a coroutine stored in posterCoroutine.
            if (this.posterCoroutine != null)
                base.StopCoroutine(this.posterCoroutine);
            
            this.gameObject.SetActive(false);
        }
    }
}
