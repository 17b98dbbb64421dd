/*
 * Binds one banner entry to a clickable poster. UpdateItem stores the data and wires the button,
 * and a click opens either the web view page or the UI form named by the data.
 */
using ApplicationManager;
using static ApplicationManager.DataManager.CourseBanner;
using Core;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace Logic
{
    public class BannerItem : MonoBehaviour
    {
        BannerData curdata;

        public RawImage Poster;
        public Button PostBtn;
        Coroutine posterCoroutine;

        public void UpdateItem(BannerData data)
        {
            curdata = data;
            this.gameObject.SetActive(true);
            // Listeners are cleared first so a reused item does not also fire handlers for earlier
            // data.
            PostBtn.onClick.RemoveAllListeners();
            PostBtn.onClick.AddListener(OnBtnClicked);
        }

        void OnBtnClicked()
        {
            Debug.Log(curdata.Id);
            // Type 1 opens the web view page, then posts a title, the URL and two fixed strings;
            // any other type opens curdata.UIFormKey.
            if (curdata.type == 1)
            {
                UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
                Singleton<Notification>.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL, new string[] { "大科学", curdata.webUrl, "120653FF", "FFFFFFFF" });
            }
            else
            {
                UIManager.GetInstance().ShowUIForms(curdata.UIFormKey);
            }
        }
        public void Hide()
        {
            if (posterCoroutine != null)
            {
                StopCoroutine(posterCoroutine);
            }
            this.gameObject.SetActive(false);
        }
    }
}
