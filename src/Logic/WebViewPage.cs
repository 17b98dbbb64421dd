/*
 * Drives a UI page that embeds a UniWebView below a header bar, with a back button, an optional
 * share button and an inset test field. Display attaches or reuses the component, wires the
 * buttons and subscribes three notifications: show a URL, set the share action, and resize. Hiding
 * unsubscribes them and tears the view down, so the two must be paired. A show notification
 * carries a title, a URL and header colors, then loads the page and shows it on success. The
 * view's insets are computed from the screen rectangle of a RectTransform.
 */
using Core;
using System;
using Tool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    /// UniWebVeiw 展示界面
    /// </summary>
    public class WebViewPage : BaseUIForm
    {
        /// <summary>
        /// Held between Display and HideWebView; the button and notification handlers assume it is
        /// set.
        /// </summary>
        protected UniWebView webView;

        public string Url;
        public Button BackBtn;                  //返回按钮
        public RectTransform HeadRect;
        public Text Title;
        public InputField inputfield;
        public Button resetBtn;
        public Button ShareBtn;
        public RectTransform ShowRect;

        /// <summary>
        /// Reset in Display and set by SetShareBtn; read when a load completes to decide whether
        /// the share button is visible.
        /// </summary>
        private bool couldShare;

        #region SHOW_WEBVIEW_OF_URL 打开网页

        /// <summary>
        /// SHOW_WEBVIEW_OF_URL 界面激活的时候调用的初始化和重置方法
        /// </summary>
        public override void Display()
        {
            base.Display();

            // Drops any reference kept from an earlier display so the component is looked up
            // again, because HideWebView destroys it on close.
            webView = null;

            if (webView == null)
            {
                webView = gameObject.GetComponent<UniWebView>();
            }

            if (webView == null)
            {
                webView = gameObject.AddComponent<UniWebView>();
            }


            if (BackBtn == null)
            {
                // Falls back to the first Button found among the children, so the result depends
                // on hierarchy order.
                BackBtn = GetComponentInChildren<Button>();
            }
            // Hiding removes every BackBtn listener, which keeps one click handler per open and
            // close cycle.
            BackBtn.onClick.AddListener(OnBackBtnClicked);


            if (ShareBtn != null)
            {
                ShareBtn.onClick.RemoveAllListeners();
                // The share button starts hidden each time the page opens and reappears only once
                // a share action is set.
                ShareBtn.gameObject.SetActive(false);
            }
            couldShare = false;


            //注册事件
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.SHOW_WEB_VIEW_OF_URL, ShowWebView);
            //设置Web页面分享功能
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.SET_SHARE_BTN_EVENT, SetShareBtn);
            //外界改变webView大小的监听
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.WEBVIEW_RESIZE, ResizeView);


            //设置webView的位置
            if (inputfield != null)
            {
                inputfield.onValueChanged.RemoveAllListeners();
                inputfield.onValueChanged.AddListener((string s) =>
                {
                });
            }

            if (resetBtn != null)
            {
                resetBtn.onClick.RemoveAllListeners();
                resetBtn.onClick.AddListener(() =>
                {
                    string s = inputfield.text;
                    Debug.Log(s);
                    // The field text must parse as an integer, which becomes the top inset with
                    // zero on the other sides; for example "120" gives insets (120, 0, 0, 0).
                    webView.insets = new UniWebViewEdgeInsets(int.Parse(s), 0, 0, 0);
                });
            }

        }

        /// <summary>
        /// SHOW_WEBVIEW_OF_URL 界面关闭时候调用的接口
        /// </summary>
        public override void Hiding()
        {
            // Must mirror the three AddObserver calls in Display, with the same keys and handlers.
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.SHOW_WEB_VIEW_OF_URL, ShowWebView);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.SET_SHARE_BTN_EVENT, SetShareBtn);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.WEBVIEW_RESIZE, ResizeView);

            base.Hiding();
            if (BackBtn != null)
            {
                BackBtn.onClick.RemoveAllListeners();
            }
            // Destroys the web view component, so the next Display adds a new one.
            HideWebView();
        }


        public void ShowWebView(string title, string url, string Imagecolor, string textcolor)
        {
            // "1" works as a default marker for either color and is replaced by a fixed
            // eight-digit hex string; any other value goes straight to HexToColor.
            if (Imagecolor == "1")
            {
                Imagecolor = "FFFFFFFF";
            }
            if (textcolor == "1")
            {
                textcolor = "000000FF";

            }
            HeadRect.GetComponent<Image>().color = TextureHelper.HexToColor(Imagecolor);
            Title.color = TextureHelper.HexToColor(textcolor);
            // The back button's first child image takes the text color, so the icon matches the
            // title.
            BackBtn.transform.GetChild(0).GetComponent<Image>().color = TextureHelper.HexToColor(textcolor);

            // The cache is cleared before every load, so earlier visits are not reused.
            webView.CleanCache();
            Title.text = title;

            Url = url;
            // One load-complete handler, added below, however often the page is shown.
            webView.OnLoadComplete -= OnLoadComplete;

            // Insets follow ShowRect and are recomputed from its current screen position whenever
            // the plugin asks for them.
            webView.InsetsForScreenOreitation += (view, orition) =>
            {
                return InsetsForScreenOreitation(ShowRect);
            };
            webView.SetShowSpinnerWhenLoading(false);

            webView.SetVerticalScrollBarShow(false);
            webView.LoadWithOverviewMode(false);
            webView.backButtonEnable = false;
            webView.SetHorizontalScrollBarShow(true);
            webView.url = Url;
            // Subscribed after the URL is set and before Load, so the completion of this load is
            // caught.
            webView.OnLoadComplete += OnLoadComplete;
            webView.Load();
        }

        /// <summary>
        /// 外界改变webView大小的监听
        /// </summary>
        /// <param name="o"></param>
        public void ResizeView(object o)
        {
            // A RectTransform argument fits the view to that rectangle, makes it half transparent
            // and turns input off; null restores ShowRect, full opacity and input.
            if (o != null)
            {
                RectTransform rect = (RectTransform)o;
                webView.InsetsForScreenOreitation += (view, orition) =>
                {
                    return InsetsForScreenOreitation(rect);
                };
                webView.alpha = 0.5f;
                webView.inputEnable = false;
            }
            else
            {
                webView.InsetsForScreenOreitation += (view, orition) =>
                {
                    return InsetsForScreenOreitation(ShowRect);
                };
                webView.alpha = 1f;
                webView.inputEnable = true;
            }
            // Reassigns the stored URL and then shows the view with the new settings.
            webView.url = Url;
            webView.Show();
        }

        /// <summary>
        /// SHOW_WEBVIEW_OF_URL可以使用的接口
        /// </summary>
        /// <param name="o"></param>
        protected void ShowWebView(object o)
        {
            // The payload must be a string array of at least four items: title, URL, header color
            // and text color.
            string[] args = (string[])o;
            ShowWebView(args[0], args[1], args[2], args[3]);
        }
        #endregion

        #region 分享

        /// <summary>
        /// 设置分享按钮的点击预留接口
        /// </summary>
        /// <param name="o"></param>
        protected void SetShareBtn(object o)
        {
            // The payload must be an Action; it is captured by the click listener and runs on each
            // share tap.
            Action ShareAction = (Action)o;
            // Sharing is offered only when ShareBtn exists and the account is neither "1" nor "2";
            // otherwise couldShare becomes false and the button is left as it is.
            if (ShareBtn != null && Singleton<ApplicationManager.LoginUserManager>.getSingleton().GetUserAccount() != "1" && Singleton<ApplicationManager.LoginUserManager>.getSingleton().GetUserAccount() != "2")
            {
                Debug.Log("SetShareBtn");
                ShareBtn.onClick.RemoveAllListeners();
                ShareBtn.onClick.AddListener(() =>
                {
                    ShareAction();
                });

                couldShare = true;
                // The record may come back after the page has loaded, so the button is shown here
                // as well as on load complete.
                ShareBtn.gameObject.SetActive(true);

                return;

            }

            couldShare = false;
        }

        #endregion


        #region 关闭

        /// <summary>
        /// 点击回退按钮
        /// </summary>
        protected virtual void OnBackBtnClicked()
        {
            // Back first steps through the page's own history and closes the page only when no
            // earlier page is left.
            if (webView.CanGoBack())
            {
                webView.GoBack();
            }
            else
            {
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.WebViewPage);
            }
        }

        /// <summary>
        /// 关闭Web界面
        /// </summary>
        protected virtual void HideWebView()
        {
            Debug.Log("HideWebView");
            if (webView == null)
            {
                webView = GetComponent<UniWebView>();
            }
            if (webView != null)
            {
                // Clears the URL and reloads before hiding, clearing the cache and stopping, then
                // drops the reference; the component is destroyed below even when the field was
                // already null.
                webView.url = string.Empty;
                webView.Reload();

                webView.Hide();
                webView.CleanCache();
                webView.Stop();

                webView = null;
            }

            Destroy(gameObject.GetComponent<UniWebView>());

        }


        #endregion


        #region WebView的加载完成

        /// <summary>
        /// WebView的加载完成
        /// </summary>
        /// <param name="webView">WebView</param>
        /// <param name="success">success</param>
        /// <param name="errorMessage">errorMessage</param>
        protected virtual void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            if (success)
            {
                webView.Show();
                // Applies couldShare now that the page is visible.
                OnLoadComplete();
            }
            else
            {
                Debug.LogError("Something wrong in webview loading: " + errorMessage);
            }
        }

        protected void OnLoadComplete()
        {
            // Shows or hides the share button from the flag; this expects ShareBtn to be assigned.
            ShareBtn.gameObject.SetActive(couldShare);
        }
        #endregion

        #region 转屏幕部分


        /// <summary>
        /// 转屏幕部分
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        protected virtual UniWebViewEdgeInsets InsetsForScreenOreitation(RectTransform rect)
        {
            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that
            // order, so indices 0 and 2 are opposite corners.
            Vector3[] v3s = new Vector3[4];
            rect.GetWorldCorners(v3s);

            for (int i = 0; i < v3s.Length; i++)
            {
                Debug.Log(v3s[i]);
            }

            Canvas canvas = UIManager.GetInstance().mainCanvas;

            // Screen points start at the bottom-left, so the top inset is measured down from
            // Screen.height. For example, on a 1080x1920 screen with corners at (40, 100) and
            // (1040, 1770), the insets are top 150, left 40, bottom 100 and right 40 pixels.
            Vector2 leftbottom = UIManager.GetInstance().mainCamera.WorldToScreenPoint(v3s[0]);

            Vector2 righttop = UIManager.GetInstance().mainCamera.WorldToScreenPoint(v3s[2]);

            //上
            float deltaTop = Screen.height - righttop.y;
            //左
            float deltaLeft = leftbottom.x;
            //下
            float deltaBottom = leftbottom.y;
            //右
            float deltaRight = Screen.width - righttop.x;


            // The four pixel distances are converted to points below, with true for the horizontal
            // left and right values and false for the vertical top and bottom ones.
            Debug.Log(deltaTop + ":" + deltaLeft + ":" + deltaBottom + ":" + deltaRight);

            //创建一个webview边距对象返回
            return new UniWebViewEdgeInsets(UniWebViewHelper.ConvertPixelToPoint(deltaTop, false), UniWebViewHelper.ConvertPixelToPoint(deltaLeft, true), UniWebViewHelper.ConvertPixelToPoint(deltaBottom, false), UniWebViewHelper.ConvertPixelToPoint(deltaRight, true));

        }

        /// <summary>
        /// Scales the header's canvas height to screen pixels and truncates the result. For
        /// example, a 100-unit header on a 1334-unit canvas with a 2668-pixel screen gives
        /// (100/1334) × 2668 = 200.
        /// </summary>
        public int ConvertPixelToPoint()
        {
            float h_pixel = Screen.height;
            Debug.Log("h_pixel" + h_pixel);
            float canvasHeight = UIManager.GetInstance().mainCanvas.GetComponent<RectTransform>().rect.height;
            Debug.Log("canvasHeight" + canvasHeight);
            float headHeight = HeadRect.rect.height;
            Debug.Log("headHeight" + headHeight);
            float scale = 1.0f * headHeight / canvasHeight;
            Debug.Log("scale" + scale);
            int deltaTop = (int)(scale * h_pixel);
            Debug.Log("deltaTop" + deltaTop);
            return deltaTop;
        }

        #endregion


        #region 生命周期方法



        /// <summary>
        /// 生命周期方法，当程序暂停的时候或者恢复时调用
        /// 主要修复现在Unity的打包UniWevView重置的问题
        /// </summary>
        /// <param name="pause">pause</param>
        private void OnApplicationPause(bool pause)
        {
            // The component is looked up again because HideWebView clears the field.
            if (webView == null)
            {
                webView = GetComponent<UniWebView>();
            }

            //修复webview的弹出也是那边的
            if (webView != null && gameObject.activeSelf)
            {
                Debug.Log("Show web view__________________________________________");
                // Applies only while the page object is active: the view is hidden on pause and
                // shown again on resume.
                if (pause)
                {
                    webView.Hide();
                }
                else
                {
                    webView.Show();
                }
            }
        }

        #endregion
    }
}
