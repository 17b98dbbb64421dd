using UnityEngine;
using UnityEngine.UI;
using System.IO;
using cn.sharesdk.unity3d;
using Core;

namespace ApplicationManager
{
    [XLua.LuaCallCSharp]
    [XLua.CSharpCallLua]
    public class ShareSDKManager
    {
        /// <summary>
        /// Public static slot that scripts read and write. The constructor does not assign it.
        /// </summary>
        public static ShareSDKManager _instance = null;
        public readonly ShareSDK ssdk = null;

        public ShareSDKManager()
        {
            ssdk = ShareSDK.GetInstance();
        }

        public void Init()
        {

        }

        public void Release()
        {
        }

        public void Login()
        {
            ssdk.AuthorizeImmediately(PlatformType.WeChat);
        }

        public void GetUserResult()
        {

        }

        public void ShareWechat(cn.sharesdk.unity3d.ShareContent shareContent)
        {
            ssdk.ShareContent(PlatformType.WeChat, shareContent);
        }

        public void ShareWechatMoment(cn.sharesdk.unity3d.ShareContent shareContent)
        {
            ssdk.ShareContent(PlatformType.WeChatMoments, shareContent);
        }

        public static cn.sharesdk.unity3d.ShareContent ShareContent(string url,
            string title, string text, int shareType)
        {
            // The image is always Share.png from the data directory, read as whatever file is
            // there when sharing happens.
            var path = Path.Combine(AssetConfig.GetDataDirPath(), "Share.png");
            var shareContent = new cn.sharesdk.unity3d.ShareContent();
            shareContent.SetText(text);
            // shareType is cast straight to ContentType with no range check.
            shareContent.SetShareType((ContentType)shareType);
            shareContent.SetImagePath(path);
            shareContent.SetTitle(title);
            return shareContent;
        }

        public static cn.sharesdk.unity3d.ShareContent SetContent(int mediaType, string url, string text)
        {
            var shareContent = new cn.sharesdk.unity3d.ShareContent();
            shareContent.SetURL(url);
            shareContent.SetText(text);
            shareContent.SetShareType((ContentType)mediaType);
            return shareContent;
        }

        public void ShareContent(string message)
        {
            // Only logs whether the file exists; the share proceeds either way.
            if (File.Exists(Path.Combine(AssetConfig.GetDataDirPath(), "Share.png")))
            {
                Debug.LogFormat("Save QR successful :{0}", Path.Combine(AssetConfig.GetDataDirPath(), "Share.png"));
            }
            else
            {
                Debug.LogFormat("Save QR false :{0}", Path.Combine(AssetConfig.GetDataDirPath(), "Share.png"));
            }
            // message goes in as the url argument of the static ShareContent.
            cn.sharesdk.unity3d.ShareContent shareContent = ShareContent(message,
                "分享一个有趣画作吧",
                "我调皮的画作也很有趣呢，你可不要错过啦",
                (int)ContentType.Webpage);

            ssdk.ShowPlatformList(null, shareContent, 100, 100);
        }
    }
}
