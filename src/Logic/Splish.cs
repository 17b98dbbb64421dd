/*
 * Starts the app from its first scene once a network connection is found. It then configures crash
 * reporting through BuglyAgent, sends a GetTimeSpan request, and keeps this object alive across
 * scene loads. Finally it loads the Main scene and shows the launcher form. Without a network it
 * shows a dialog whose button checks again, repeating until a connection is found. Each method
 * first hands off to its static hotfix bridge when one is set.
 */
using System;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;

namespace Logic
{
    public class Splish : MonoBehaviour
    {
        private const string IOSBuglyAPPID = "YOUR_IOS_BUGLY_APP_ID";

        /// <summary>
        /// App id passed to BuglyAgent.InitWithAppId in InitBugly.
        /// </summary>
        private const string AndroidBuglyAPPID = "YOUR_ANDROID_BUGLY_APP_ID";

        private static DelegateBridge _c__Hotfix0_ctor;

        private static DelegateBridge __Hotfix0_Start;

        private static DelegateBridge __Hotfix0_Init;

        private static DelegateBridge __Hotfix0_CheckNetwork;

        private static DelegateBridge __Hotfix0_Permission;

        private static DelegateBridge __Hotfix0_InitBugly;

        private static DelegateBridge __Hotfix0_FirstLoad;

        public Splish()
        {
            DelegateBridge _c__Hotfix0_ctor = Splish._c__Hotfix0_ctor;
            if (_c__Hotfix0_ctor != null)
            {
                _c__Hotfix0_ctor.__Gen_Delegate_Imp17(this);
            }
        }

        private void Start()
        {
            DelegateBridge _c__Hotfix0_Start = __Hotfix0_Start;
            if (_c__Hotfix0_Start != null)
            {
                _c__Hotfix0_Start.__Gen_Delegate_Imp17(this);
                return;
            }
            this.Init();
        }

        private void Init()
        {
            DelegateBridge _c__Hotfix0_Init = __Hotfix0_Init;
            if (_c__Hotfix0_Init != null)
            {
                _c__Hotfix0_Init.__Gen_Delegate_Imp17(this);
                return;
            }
            // The startup steps are bundled into one action so they can run at once or later from
            // CheckNetwork's retry dialog.
            Action startUp = delegate ()
            {
                this.InitBugly();
                this.FirstLoad();
                TouchScreenKeyboard.hideInput = true;
                Singleton<HttpWrapper>.getSingleton().GetTimeSpan(null, null);
                // Marked before LoadScene, so this object is not destroyed when Main replaces the
                // current scene.
                UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
                SceneManager.LoadScene("Main");
                UIManager.GetInstance().ShowUIForms(UIConstant.LauncherPage);
            };
            if (NetworkHelper.CheckNetwork())
            {
                if (startUp == null)
                {
                    return;
                }
                startUp();
                return;
            }
            else
            {
                this.CheckNetwork(startUp);
            }
        }

        /// <summary>
        /// Each press of the dialog button calls this method again, so the dialog reappears for as
        /// long as the check fails. The callback runs once, on the first successful check.
        /// </summary>
        private void CheckNetwork(Action callback)
        {
            DelegateBridge _c__Hotfix0_CheckNetwork = __Hotfix0_CheckNetwork;
            if (_c__Hotfix0_CheckNetwork != null)
            {
                _c__Hotfix0_CheckNetwork.__Gen_Delegate_Imp16(this, callback);
                return;
            }
            if (!NetworkHelper.CheckNetwork())
            {
                Singleton<MessageManager>.getSingleton().ShowMessageWindowWithBtns("网络出错,请检查网络!", "确定", false, delegate ()
                {
                    this.CheckNetwork(callback);
                }, null, true, null);
                return;
            }
            if (callback == null)
            {
                return;
            }
            callback();
        }

        /// <summary>
        /// Shows a dialog that opens the device settings when the network-state permission is not
        /// granted; if it is granted, nothing happens.
        /// </summary>
        private void Permission()
        {
            DelegateBridge _c__Hotfix0_Permission = __Hotfix0_Permission;
            if (_c__Hotfix0_Permission != null)
            {
                _c__Hotfix0_Permission.__Gen_Delegate_Imp17(this);
                return;
            }
            if (!PermissionHelper.ReturnAndroidPerMission(DevicePermission.ACCESS_NETWORK_STATE))
            {
                Singleton<MessageManager>.getSingleton().ShowMessageWindowWithBtns("请开启《大科学》网络数据权限!", "确定", true, delegate ()
                {
                    NativeGallery.OpenSettings();
                }, null, true, null);
            }
        }

        private void InitBugly()
        {
            DelegateBridge _c__Hotfix0_InitBugly = __Hotfix0_InitBugly;
            if (_c__Hotfix0_InitBugly != null)
            {
                _c__Hotfix0_InitBugly.__Gen_Delegate_Imp17(this);
                return;
            }
            // All settings are applied before InitWithAppId is called with the Android id, and the
            // exception handler is enabled after that. The auto-report level is LogError, and the
            // app is not quit automatically.
            BuglyAgent.ConfigDebugMode(false);
            BuglyAgent.ConfigDefault(null, null, null, 0L);
            BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogError);
            BuglyAgent.ConfigAutoQuitApplication(false);
            BuglyAgent.RegisterLogCallback(null);
            BuglyAgent.InitWithAppId(AndroidBuglyAPPID);
            BuglyAgent.EnableExceptionHandler();
        }

        /// <summary>
        /// Does nothing unless a hotfix bridge is set for it.
        /// </summary>
        private void FirstLoad()
        {
            DelegateBridge _c__Hotfix0_FirstLoad = __Hotfix0_FirstLoad;
            if (_c__Hotfix0_FirstLoad != null)
            {
                _c__Hotfix0_FirstLoad.__Gen_Delegate_Imp17(this);
            }
        }
    }
}
