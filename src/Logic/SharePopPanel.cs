/*
 * Popup for sharing a link to WeChat friends or Moments. Display hides the image and rebinds the
 * share and back buttons, skipping any button left unassigned. SetShareContent builds the share
 * content and posts WEBVIEW_RESIZE with resizeRect. Hiding clears the content and posts the same
 * event with null. The share buttons do nothing until SetShareContent has run since the panel was
 * last hidden.
 */
using Core;
using ApplicationManager;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Logic
{
    public class SharePopPanel : BaseUIForm
    {
        public Button ShareWechatFriendBtn;
        public Button ShareWechatMomentBtn;
        /// <summary>
        /// Stays null until SetShareContent is called, and is cleared again on Hiding.
        /// </summary>
        private ShareContent shareContent = null;
        public RawImage Image;
        public RectTransform resizeRect;
        public Button BackBtn;

        public override void Display()
        {
            base.Display();
            Image.gameObject.SetActive(false);

            if (this.ShareWechatFriendBtn != null)
            {
                // Display runs on every opening, so old listeners are removed to avoid calling a
                // handler twice.
                this.ShareWechatFriendBtn.onClick.RemoveAllListeners();
                this.ShareWechatFriendBtn.onClick.AddListener(this.ShareWechatFriend);
            }

            if (this.ShareWechatMomentBtn != null)
            {
                this.ShareWechatMomentBtn.onClick.RemoveAllListeners();
                this.ShareWechatMomentBtn.onClick.AddListener(this.ShareWechatMoment);
            }

            if (this.BackBtn != null)
            {
                this.BackBtn.onClick.RemoveAllListeners();
                this.BackBtn.onClick.AddListener(() =>
                {
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SharePopPanel);
                });
            }
        }

        public override void Hiding()
        {
            base.Hiding();
            // Clearing it keeps a reopened panel from sharing the previous link.
            shareContent = null;
            // A null payload is paired with the resizeRect sent in SetShareContent.
            Notification.getSingleton().Post(GameConstant.WEBVIEW_RESIZE, null);
        }

        public void SetShareContent(int contentType, string title, string url)
        {
            shareContent = ShareSDKManager.SetContent(contentType, title, url);
            Notification.getSingleton().Post(GameConstant.WEBVIEW_RESIZE, resizeRect);

            if (contentType == 2)
            {
                Debug.Log(url);
            }
        }

        // 分享链接到微信好友
        private void ShareWechatFriend()
        {
            // Does nothing when no content has been set.
            if (shareContent != null)
                ShareSDKManager._instance.ShareWechat(shareContent);
        }

        //分享链接到朋友圈
        private void ShareWechatMoment()
        {
            if (shareContent != null)
                ShareSDKManager._instance.ShareWechatMoment(shareContent);
        }
    }
}
