// Stand-in for the ShareSDK plugin's cn.sharesdk.unity3d.ShareSDK component (WeChat sign-in and sharing): the WeChat user comes from STUB_WECHAT_USER; answers arrive next frame.
using System;
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat = 22,
        WeChatMoments = 23
    }

    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK : MonoBehaviour
    {
        public EventHandler authHandler;
        public EventHandler showUserHandler;
        public EventHandler shareHandler;

        int lastReqID;

        /// <summary>WeChat sign-in: Success when STUB_WECHAT_USER names a user, else the user cancels.</summary>
        public int Authorize(PlatformType platform)
        {
            Hashtable user = WeChatUser();
            Hashtable data = new Hashtable();
            if (user != null)
            {
                data["openid"] = user["openid"];
                data["unionid"] = user["unionid"];
            }
            return Answer(() => authHandler, platform, user != null ? ResponseState.Success : ResponseState.Cancel, data);
        }

        /// <summary>The signed-in WeChat user's profile, with WeChat's field names.</summary>
        public int GetUserInfo(PlatformType platform)
        {
            Hashtable user = WeChatUser();
            return Answer(() => showUserHandler, platform, user != null ? ResponseState.Success : ResponseState.Cancel, user ?? new Hashtable());
        }

        /// <summary>Sharing to WeChat friends or moments succeeds and answers with the shared content.</summary>
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            Debug.Log("[ShareSDK] share to " + platform + ": " + MiniJSON.jsonEncode(content.Fields));
            return Answer(() => shareHandler, platform, ResponseState.Success, new Hashtable(content.Fields));
        }

        /// <summary>The share editor: the user sends the content as it is.</summary>
        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            return ShareContent(platform, content);
        }

        int Answer(Func<EventHandler> handler, PlatformType platform, ResponseState state, Hashtable data)
        {
            int reqID = ++lastReqID;
            // The handler is read when the answer arrives, as the SDK calls whatever is set then;
            // a destroyed component answers nothing.
            StubMainThread.Post(() =>
            {
                if (this != null)
                {
                    handler()?.Invoke(reqID, state, platform, data);
                }
            });
            return reqID;
        }

        /// <summary>STUB_WECHAT_USER = unionid,nickname[,sex,country,province,city]; null when unset.</summary>
        static Hashtable WeChatUser()
        {
            string setting = Environment.GetEnvironmentVariable("STUB_WECHAT_USER");
            if (string.IsNullOrEmpty(setting))
            {
                return null;
            }
            string[] parts = setting.Split(',');
            Func<int, string> part = i => i < parts.Length ? parts[i].Trim() : string.Empty;
            int sex;
            int.TryParse(part(2), out sex);
            string unionid = part(0);
            Hashtable user = new Hashtable();
            user["unionid"] = unionid;
            user["openid"] = "o" + unionid;
            user["nickname"] = part(1);
            user["sex"] = sex;
            user["country"] = part(3);
            user["province"] = part(4);
            user["city"] = part(5);
            user["language"] = "zh_CN";
            user["headimgurl"] = "http://test001.assetcdn.example/avatar/wx_" + Uri.EscapeDataString(unionid) + ".png";
            user["privilege"] = new ArrayList();
            return user;
        }
    }

    /// <summary>What to share; each setter fills the field WeChat is sent.</summary>
    public class ShareContent
    {
        internal readonly Hashtable Fields = new Hashtable();

        public void SetTitle(string title)
        {
            Fields["title"] = title;
        }

        public void SetText(string text)
        {
            Fields["text"] = text;
        }

        public void SetUrl(string url)
        {
            Fields["url"] = url;
        }

        public void SetImageUrl(string imageUrl)
        {
            Fields["imageUrl"] = imageUrl;
        }

        public void SetSite(string site)
        {
            Fields["site"] = site;
        }

        public void SetSiteUrl(string siteUrl)
        {
            Fields["siteUrl"] = siteUrl;
        }

        public void SetMusicUrl(string musicUrl)
        {
            Fields["musicUrl"] = musicUrl;
        }

        public void SetVideoPath(string videoPath)
        {
            Fields["videoPath"] = videoPath;
        }

        public void SetFilePath(string filePath)
        {
            Fields["filePath"] = filePath;
        }

        public void SetEmotionPath(string emotionPath)
        {
            Fields["emotionPath"] = emotionPath;
        }

        public void SetShareType(int shareType)
        {
            Fields["shareType"] = shareType;
        }
    }
}
