/*
 * Drives the WeChat login screen and the steps after it, up to the home page. Display shows a
 * loading bar and first tries a cached account and token: if the session has not expired, it
 * refreshes user info, updates the course record, checks for a hot-fix asset bundle and enters the
 * home page; otherwise it reveals the WeChat button. Tapping that button logs in through the SDK,
 * whose results arrive as notifications, or on a tablet shows a QR code that a coroutine polls
 * for. Both paths continue in GetWeChatInfoSuccess, which sends users without a mobile number to
 * SMS registration. Downloading and loading the bundle fill the bar in three equal steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ApplicationManager;
using Tool;
using UnityEngine;
using UnityEngine.UI;
using Core;
using Logic;
using UnityEngine.AI;

namespace Logic
{
    public class WeChatLoginPage : BaseUIForm
    {
        public Button WechatBtn;
        public RawImage QRCode;
        /// <summary>
        /// Set true once a QR poll reply or an SDK user-info result arrives; CheckQRCodeLogin keeps
        /// polling while it is false.
        /// </summary>
        public bool Login;
        public Image LoadingValueBar;
        public GameObject LoadingBar;
        /// <summary>
        /// Holds the QR polling coroutine so that both a successful poll and Hiding can stop it.
        /// </summary>
        private Coroutine coroutine;

        private const int stepCount = 3;
        private int curStep;// 当前执行到第几步 1,2,3
        private float fullstepvalue;// 每步的大小 总共可以拆分成3步
        /// <summary>
        /// Kept so each new progress value can kill the running tween before starting the next,
        /// instead of two tweens driving fillAmount at once.
        /// </summary>
        private Tweener loadingTweener;

 

        public override void Display()
        {
            base.Display();

            // Starts in the loading state with the QR code and the WeChat button hidden;
            // CheckUserExist decides which of them to reveal.
            LoadingBar.gameObject.SetActive(true);
            QRCode.gameObject.SetActive(false);
            WechatBtn.gameObject.SetActive(false);
            CheckUserExist();
            LoadingValueBar.fillAmount = 0f;
            curStep = 0;
            // With three steps this is 1/3, so in ProcessUpdate each step fills one third of the
            // bar.
            fullstepvalue = 1 / (float)stepCount;


        }
        public override void Redisplay()
        {
            base.Redisplay();
            // Repeats the cached-session check when the page is redisplayed, without resetting the
            // bar or the step size.
            CheckUserExist();
        }

        public override void Hiding()
        {
            base.Hiding();
            if (WechatBtn != null)
            {
                WechatBtn.onClick.RemoveAllListeners();
            }
            // Removes the observers that WeChatLogIn registered, so SDK results that arrive after
            // the page is hidden no longer reach it.
            Notification.getSingleton().RemoveObserver(GameConstant.WECHAT_AUTOHORIZE_RESULT, WechatLoginResult);
            Notification.getSingleton().RemoveObserver(GameConstant.WECHAT_GET_USER_INFO_RESULT, WechatGetUserInfoResult);
            // Stops the QR polling that GetQRCode started, if there is any.
            if (coroutine != null)
                StopCoroutine(coroutine);
        }

        public override void Freeze()
        {
            base.Freeze();
            QRCode.gameObject.SetActive(false);
            WechatBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// start：检查微信登陆状态
        /// </summary>
        // 检查本地是否有缓存用户
        private void CheckUserExist()
        {
            QRCode.gameObject.SetActive(false);
            // The cached session is tried only when both a stored account and a stored token
            // exist; if either is missing, the flow goes straight to the WeChat button.
            if (LoginUserManager.getSingleton().CheckUserAccount() && LoginUserManager.getSingleton().CheckUserToken())
            {
                Debug.Log("User Exist, goto get user info" + LoginUserManager.getSingleton().GetUserAccount());
                // The expiry is measured against the server time, so that time is fetched first.
                HttpWrapper.getSingleton().GetTimeSpan(timeSpan =>
                {
                    // A failed time request is handled like an expired session and shows the
                    // WeChat button.
                    if (!LoginUserManager.getSingleton().CheckExpiried())
                    {
                        Debug.Log("UserData Exist& not Expiried");
                        UpdateLocalUserInfo();
                    }
                    else
                    {
                        Debug.Log("User Expiried");
                        GoToLoginWeChat();
                    }
                }, err => GoToLoginWeChat());
            }
            else
            {
                Debug.Log("Going to LogIn Wechat");
                GoToLoginWeChat();
            }
        }

        private void UpdateLocalUserInfo()
        {
            // Hidden because the flow continues on its own from here; it returns only through
            // GoToLoginWeChat.
            WechatBtn.gameObject.SetActive(false);
            HttpWrapper.getSingleton().GetUserInfo((msg) =>
            {
                if (msg.code == "200")
                {
                    Debug.Log("GotUserInfo" + LitJson.JsonMapper.ToJson(msg.result));
                    LoginUserManager.getSingleton().UpdateUserInfo(msg.result);

                    // With a mobile number the chain runs course record update, then the hot-fix
                    // check, then the home page, each started from the previous callback; without
                    // one, the SMS registration page opens instead.
                    if (LoginUserManager.getSingleton().CheckUserMobile())
                    {
                        HttpWrapper.getSingleton().UpdateUserCoursesRecord(LoginUserManager.getSingleton().GetUserMobile(), () =>
                        {
                            Debug.Log("Check Hotfix Version");
                            CheckHotFixVersion(() =>
                            {
                                LoginUserManager.getSingleton().EnterHomePage();
                            });
                        });
                    }
                    else
                    {
                        UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                    }
                }
                else
                {
                    Debug.Log("Get User info error" + msg.msg);
                    // On failure the bar runs the Loading animation for about two seconds before
                    // the WeChat button is shown.
                    StartCoroutine(Loading(GoToLoginWeChat));
                }
            });
        }

        private void GoToLoginWeChat()
        {
            if (WechatBtn != null)
            {
                // Hides the loading bar and shows the button. Old listeners are removed first
                // because this runs from several paths (expiry, errors, redisplay) and would
                // otherwise stack WeChatLogIn handlers.
                LoadingBar.SetActive(false);
                WechatBtn.gameObject.SetActive(true);
                WechatBtn.onClick.RemoveAllListeners();
                WechatBtn.onClick.AddListener(WeChatLogIn);
            }
        }

        /// <summary>
        /// end： 检查微信登陆状态
        /// </summary>

        /// <summary>
        /// WeChat login
        /// </summary>


        public void WeChatLogIn()
        {

            // The no-touch message blocks input until a later step closes it, for example when the
            // QR image arrives or when the server answers the pushed user info.
            MessageManager.getSingleton().ShowMessageWindow("loading ...", TipType.NoTouch);
            //平板不能登录 显示二维码
            if (DeviceHelper.CheckDeviceisPad())
            {
                Debug.Log("平板显示二维码");
                // Tablets skip the SDK login and use the QR flow instead.
                GetQRCode();
                return;
            }

            // The observers stay registered until Hiding; the SDK reports the login result first
            // and, after GetUserResult, the user info.
            Notification.getSingleton().AddObserver(GameConstant.WECHAT_AUTOHORIZE_RESULT, WechatLoginResult);
            Notification.getSingleton().AddObserver(GameConstant.WECHAT_GET_USER_INFO_RESULT, WechatGetUserInfoResult);
            ShareSDKManager._instance.Login();
        }


        #region 申请获取二维码 等待手机微信扫描
        void GetQRCode()
        {
            HttpWrapper.getSingleton().GetWeChatCode(DeviceHelper.GetDeviceUniqueId(), (loginCode, QRUrl) =>
            {
                // A null code means the server gave no login code, so no polling starts.
                if (loginCode == null)
                {
                    MessageManager.getSingleton().ShowMessageWindow("登录失败,请稍后再试");
                    return;
                }
                // Polling starts before the image has downloaded; the loading message closes only
                // once the texture is shown.
                coroutine = StartCoroutine(CheckQRCodeLogin(loginCode));
                HttpTextureHelper.DownloadImages(QRUrl, QRCode.rectTransform.rect.size, (tex) =>
                {
                    QRCode.texture = tex;
                    QRCode.gameObject.SetActive(true);
                    MessageManager.getSingleton().CloseMessageWindow();
                });
            });
        }

        /// <summary>
        /// Every yiledSecond seconds (3 by default) sends a login check for the code; the loop ends
        /// once a reply callback sets Login, and that callback also stops this coroutine through
        /// the stored handle.
        /// </summary>
        IEnumerator CheckQRCodeLogin(string code, int yiledSecond = 3)
        {
            Login = false;
            while (Login == false)
            {
                yield return new WaitForSeconds(yiledSecond);
                HttpWrapper.getSingleton().WeChatLoginCheck(code, (msg) =>
                {
                    Login = true;
                    LoginUserManager.getSingleton().UpdateUserInfo(msg.result);
                    // The mobile number in the reply decides between SMS registration and
                    // continuing with the stored session.
                    GetWeChatInfoSuccess(msg.result["mobile"].ToString());

                    if (coroutine != null)
                        StopCoroutine(coroutine);
                });
            }

        }
        #endregion

        #region SDK监听
        private void WechatLoginResult(object o)
        {
            // SDK results arrive as object and are cast to LoginResultState. Success asks the SDK
            // for user info, which arrives at WechatGetUserInfoResult; Fail and Cancel show the
            // same error; any other state does nothing.
            switch ((LoginResultState)o)
            {
                case LoginResultState.Success:
                    Debug.Log("LoginSuccess");
                    ShareSDKManager._instance.GetUserResult();
                    break;
                case LoginResultState.Fail:
                case LoginResultState.Cancel:
                    Debug.Log("LoginFail");
                    MessageManager.getSingleton().ShowMessageWindow("登录失败,请稍后再试");
                    break;
            }
        }
        private void WechatGetUserInfoResult(object o)
        {
            ApplicationManager.DataManager.WechatUserInfo result = (ApplicationManager.DataManager.WechatUserInfo)o;
            Debug.Log("GetWechatResult");
            // A null result means authorization gave no user info, so Login is reset and an error
            // is shown.
            if (result != null)
            {
                Login = true;
                HttpWrapper.getSingleton().PushWeChatUserInfo(result, (msg) =>
                {
                    // The blocking loading message from WeChatLogIn is closed whatever the reply
                    // code is.
                    MessageManager.getSingleton().CloseMessageWindow();
                    if (msg.code == "200")
                    {
                        LoginUserManager.getSingleton().UpdateUserInfo(msg.result);
                        GetWeChatInfoSuccess(msg.result["mobile"].ToString());
                    }
                    else
                    {
                        MessageManager.getSingleton().ShowMessageWindow(msg.msg, TipType.NoTouch);
                    }
                });
            }
            else
            {
                Login = false;
                MessageManager.getSingleton().ShowMessageWindow("微信授权出错,请稍后再试");
            }
        }
        #endregion

        private void GetWeChatInfoSuccess(string mobile)
        {
            Debug.Log("mobile" + mobile);
            // Null or empty counts as an unregistered user; otherwise user info is fetched again
            // through UpdateLocalUserInfo, which continues on to the home page.
            if (string.IsNullOrEmpty(mobile))// 未注册用户
            {
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
            }
            else
            {
                UpdateLocalUserInfo();
            }
        }


        #region 热更新
        public void CheckHotFixVersion(Action callback)
        {
            HttpWrapper.getSingleton().GetWebVersion((webVersion) =>
            {
                Debug.Log("Get hotfix version" + webVersion.GetVersion());
                string url = webVersion.GetUrl();
                // The save file name comes from the URL's hash code, so a different bundle URL
                // gives a different local file.
                string name = url.GetHashCode().ToString();
                Debug.Log("webVersion" + url + "abName:" + name);

                string savePath = string.Format(StringConstant.HotFixAssetBundlePath, name);
                // Only URLs ending in "assetbundle" are downloaded and loaded; any other URL just
                // plays the Loading animation and then runs the callback.
                if (url.EndsWith("assetbundle"))
                {
                    GetHotfixAb(url, savePath, () =>
                    {
                        //监测热更新

                        if (LoginUserManager.getSingleton().GetLocalVersion() != webVersion.GetVersion())
                        {
                            // Reported only when the stored version differs; storing the web
                            // version afterwards means a later login with the same version does
                            // not report again.
                            HttpWrapper.getSingleton().UserPatchDone(webVersion.rid, 1);
                        }
                        LoginUserManager.getSingleton().SetLocalVersion(webVersion.GetVersion());
                        if (callback != null)
                        {
                            callback();
                        }

                    });
                }
                else
                {
                    StartCoroutine(Loading(callback));
                }
            });
        }

        /// <summary>
        /// 获取热更新资源
        /// </summary>
        private void GetHotfixAb(string downloadUrl, string assetbundleSavePath, Action callback)
        {
            {
                Debug.Log("GetHotfixAb");
                // A new data object is created and cached under the URL on every call, including
                // each retry.
                ApplicationManager.DataManager.AssetbundleData abData = new ApplicationManager.DataManager.AssetbundleData();
                CacheManager.getSingleton().AddCacheofObject(downloadUrl, abData);

                //本地有更新文件并且已经下载完整  并且没有更新
                if (FileHelper.CheckFileExist(assetbundleSavePath) && LoginUserManager.getSingleton().GetLocalHotfixFilePercent(downloadUrl) == 1)
                {
                    // The local file is reused only if it exists and the recorded download percent
                    // for the URL is exactly 1; otherwise the bundle is downloaded again.
                    LoadLocalAssetbundle(abData, assetbundleSavePath, callback);/*直接加载*/
                }
                else
                {
                    abData.DownloadToLocalwww(downloadUrl, assetbundleSavePath, () =>
                        {
                            LoadLocalAssetbundle(abData, assetbundleSavePath, callback);/*下载结束加载*/
                        },
                        //--下载进度
                        (value) =>
                        {
                            // Download progress fills the first third of the bar.
                            ProcessUpdate(value, 1);
                        },
                        (err) =>
                        {
                            Debug.Log("下载报错重试");
                            // A download error starts GetHotfixAb over with the same arguments.
                            GetHotfixAb(downloadUrl, assetbundleSavePath, callback);
                        });
                }
            }
        }

        /// <summary>
        /// 从本地加载资源
        /// </summary>
        private void LoadLocalAssetbundle(ApplicationManager.DataManager.AssetbundleData abData, string savePath, Action callback)
        {
            // A bundle that does not load is removed, so the next login downloads it again, and the
            // user is told and may log in again.
            Action<string> loadError = (err) =>
            {
                FileHelper.RemoveFile(savePath);
                MessageManager.getSingleton().ShowMessageWindow("登录失败,请稍后再试");
                GoToLoginWeChat();
            };
            // Opening the file is step 2 of the bar, and its errors go to loadError.
            abData.LoadLocalAssetBundle(savePath, (ab) =>
            {
                // A file that is no bundle loads as null.
                if (ab == null)
                {
                    loadError(null);
                    return;
                }
                // Loading the bundle's contents is step 3, and the callback runs once they are
                // loaded.
                abData.LoadAssetBundle(
               (objs) =>
               {
                   if (callback != null)
                   {
                       callback();
                   }
               },
               //加载进度
               (value) =>
               {
                   ProcessUpdate(value, 3);
               });
            },
                (f) =>
                {
                    ProcessUpdate(f, 2);
                },
                loadError);
        }


        /// <summary>
        /// 加载进度
        /// </summary>
        private void ProcessUpdate(float value, int step)
        {
            if (loadingTweener != null)
            {
                // Kill(false) stops the running tween where it is, without jumping to its end
                // value, so the new tween starts from the current fill.
                loadingTweener.Kill(false);
            }
            // If the bar was hidden, for example by GoToLoginWeChat, it restarts from empty.
            if (!LoadingBar.activeSelf)
            {
                LoadingValueBar.fillAmount = 0f;
                LoadingBar.SetActive(true);
            }
            //每步的大小 * 步骤 +
            float fillValue = value * fullstepvalue + (step - 1) * fullstepvalue;

            // fillValue maps a step's progress into that step's third of the bar: step 2 at value
            // 0.5 gives 0.5 × 1/3 + 1 × 1/3 = 0.5. The bar then tweens there linearly over 0.3
            // seconds.
            loadingTweener = DOTween.To(() => { return LoadingValueBar.fillAmount; }, x => LoadingValueBar.fillAmount = x, fillValue, 0.3f).SetEase(Ease.Linear);
        }
        #endregion

        /// <summary>
        /// Plays a fixed animation rather than real progress. With count 1 the loop runs for
        /// percent 0 and then 1, tweening to empty and then to full over one second each, so the
        /// callback runs after about two seconds.
        /// </summary>
        IEnumerator Loading(Action callback)
        {
            LoadingValueBar.fillAmount = 0f;
            LoadingBar.gameObject.SetActive(true);
            int count = 1;
            float percent = 0f;
            while (percent <= count)
            {
                Debug.Log("percent" + (percent / count));


                DOTween.To(() => { return LoadingValueBar.fillAmount; }, x => LoadingValueBar.fillAmount = x, percent / count, 1).SetEase(Ease.Linear);
                yield return new WaitForSeconds(1f);
                percent += 1;
            }
            callback();
        }
    }

}
