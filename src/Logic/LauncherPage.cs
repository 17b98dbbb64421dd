/*
 * Drives the launch screen: each time it is displayed it hides the paging scroll, pings the server
 * and checks the network. On success it runs its setup only once, creating the share and push
 * managers and building an action that opens a login page. That action runs at once if the stored
 * account check passes, or else when the user pages to the last guide page. Without a network it
 * shows a message and starts a coroutine that retries every 5 seconds. The flags InitComplete and
 * isCheckingNetwork stop setup from running twice and stop a second retry loop from starting.
 */
namespace Logic
{
    using Core;
    using ApplicationManager;
    using DG.Tweening;
    using System;
    using System.Collections;
    using Tool;
    using UnityEngine;

    public class LauncherPage : BaseUIForm
    {
        /// <summary>
        /// Guide pager. Its OnPageChanged callback is set in Initialized and launches when the last
        /// child of its content is reached.
        /// </summary>
        public OneStepDragScrollRect dragScroll;
        /// <summary>
        /// Set true on the first successful network check and reset on failure. It ends the retry
        /// loop and keeps the SDK prefabs from being created again.
        /// </summary>
        private bool InitComplete;
        /// <summary>
        /// Lets only one LoopCheckNetwork coroutine run; the loop clears it when it exits.
        /// </summary>
        private bool isCheckingNetwork;

        public override void Display()
        {
            base.Display();
            this.InitComplete = false;
            this.isCheckingNetwork = false;
            this.dragScroll.gameObject.SetActive(false);
            this.Init();
        }
        
        private void Init()
        {
            this.Initialized();
        }

        private void Initialized()
        {
            Debug.Log("Initialized");

            UIManager.GetInstance().SetCanvasModel(RenderMode.ScreenSpaceCamera);
            // The ping is sent on every call, including each retry.
            Singleton<HttpWrapper>.getSingleton().GetNetworkPing();
            Action launchAction = null;
            if (NetworkHelper.CheckNetwork())
            {
                if (!this.InitComplete)
                {
                    this.InitComplete = true;
                    Singleton<MessageManager>.getSingleton().CloseMessageWindow();
                    this.InitShareSDK();
                    this.InitMobPushSDK();
                    launchAction = () =>
                    {
                        // The iOS review version logs in on the trial page instead of WeChat.
                        UIManager.GetInstance().ShowUIForms(Singleton<LoginUserManager>.getSingleton().iosFakeVersion ? UIConstant.TrialLoginPage : UIConstant.WeChatLoginPage);
                    };
                    // A passing account check skips the guide pages and launches straight away.
                    if(Singleton<LoginUserManager>.getSingleton().CheckUserAccount())
                    {
                        launchAction?.Invoke();
                        return;
                    }

                    this.dragScroll.Init(0);
                    this.dragScroll.OnPageChanged = (index) =>
                    {
                        // With 3 pages, index 2 launches; returning to the last page launches
                        // again.
                        if (index == this.dragScroll.content.childCount - 1)
                        {
                            launchAction?.Invoke();
                        }
                    };
                }
            }
            else
            {
                // Kept false so the retry loop keeps going.
                this.InitComplete = false;
                Debug.Log("Network Unable");
                Singleton<MessageManager>.getSingleton().ShowMessageWindow("Network Unable", MessageWindow.EType.CONFIRM, null);
                if (!this.isCheckingNetwork)
                {
                    this.isCheckingNetwork = true;
                    // StartCoroutine runs the body up to its first yield right away, so the first
                    // retry calls Initialized again inside this call; the flag set above stops it
                    // from starting another loop.
                    base.StartCoroutine(this.LoopCheckNetwork());
                }
            }
        }

        private void InitShareSDK()
        {
            // Each manager prefab is loaded from Resources and kept across scene loads by
            // DontDestroyOnLoad.
            var shareSDK = Instantiate(Resources.Load("Prefabs/ShareSDKManager")) as GameObject;
            DontDestroyOnLoad(shareSDK);
            var shareMgr = shareSDK.GetComponent<ShareSDKManager>();
            shareMgr.Init();
        }

        private void InitMobPushSDK()
        {
            var mobPush = Instantiate(Resources.Load("Prefabs/MobPushManager")) as GameObject;
            DontDestroyOnLoad(mobPush);
            var mobPushMgr = mobPush.GetComponent<MobPushManager>();
            mobPushMgr.Init();
        }

        private IEnumerator LoopCheckNetwork()
        {
            // If the network comes back after 7 seconds, the attempts at 0 and 5 seconds fail and
            // the one at 10 seconds succeeds. The loop then exits after that wait.
            while (!this.InitComplete)
            {
                this.Initialized();
                yield return new WaitForSeconds(5f);
            }
            this.isCheckingNetwork = false;
        }
    }
}
