/*
 * Drives WeChat login, user-info lookup and sharing through the ShareSDK component on the same
 * GameObject, turning each asynchronous result into a Notification post. Each public call first
 * assigns the matching handler on the component and then starts the request. The handler later
 * posts WECHAT_AUTOHORIZE_RESULT, WECHAT_GET_USER_INFO_RESULT or WECHAT_SHARE_RESULT with a
 * payload that depends on the outcome. _instance is set only by Init, and Release destroys the
 * GameObject and clears _instance and the cached component.
 */
using System.Collections;
using Core;
using static ApplicationManager.DataManager;
using UnityEngine;
using cn.sharesdk.unity3d;

namespace ApplicationManager
{
	/// <summary>
	/// Marked for XLua so Lua scripts can reach these members.
	/// </summary>
	[XLua.LuaCallCSharp]
	[XLua.CSharpCallLua]
	public class ShareSDKManager : MonoBehaviour
	{
		public static ShareSDKManager _instance;
		private ShareSDK sdk;
		
		/// <summary>
		/// Looks the component up on first use, so calls made before Init still find it.
		/// </summary>
		public ShareSDK ssdk {
			get{
				if(sdk == null) {
					sdk = GetComponent<ShareSDK>();
				}
				return sdk;
			}
		}
		
		public void Init(){
			_instance = this;
			sdk = GetComponent<ShareSDK>();
		}
		
		public void Release()
		{
			Destroy(gameObject);
			_instance = null;
			sdk = null;
		}
		

		public void Login()
		{
			ssdk.authHandler = this.AuthResultHandler;
			ssdk.Authorize(PlatformType.WeChat);
		}


		public void GetUserResult()
		{
			ssdk.showUserHandler = this.GetUserInfoResultHandler;
			ssdk.GetUserInfo(PlatformType.WeChat);
		}


		public void ShareWechat(ShareContent content)
		{
			ssdk.shareHandler = this.ShareResultHandler;
			ssdk.ShareContent(PlatformType.WeChat, content);
		}
		
		/// <summary>
		/// Same as ShareWechat but targets WeChatMoments; both methods assign the same shareHandler
		/// slot.
		/// </summary>
		public void ShareWechatMoment(ShareContent content)
		{
			ssdk.shareHandler = this.ShareResultHandler;
			ssdk.ShareContent(PlatformType.WeChatMoments, content);
		}
		
		#region 分享FreeForm弹窗
		public void ShareContent(string url)
		{
			ShareContent content = new ShareContent();
			content.SetUrl(url);
			ssdk.shareHandler = this.ShareResultHandler;
			ssdk.ShowShareContentEditor(PlatformType.WeChat, content);
		}
		#endregion

		/// <summary>
		/// Static builder sharing its name with the instance ShareContent(string); the parameter
		/// lists tell the two overloads apart, and ShareType is stored as given.
		/// </summary>
		public static ShareContent ShareContent(string msg, string imgUrl, string title, int ShareType)
		{
			ShareContent content = new ShareContent();
			content.SetText(msg);
			content.SetImageUrl(imgUrl);
			content.SetTitle(title);
			content.SetShareType(ShareType);
			return content;
		}
		
		/// <summary>
		/// Example: SetContent(2, t, u) sets title t, image URL u and share type 2.
		/// </summary>
		public static ShareContent SetContent(int contentType, string title, string url)
		{
			ShareContent content = new ShareContent();
			content.SetTitle(title);
			// contentType is also passed to SetShareType below; case 3 sets only the title, and
			// unknown values set no content field.
			switch (contentType)
			{
				case 1:
					content.SetText(url);
					break;
				case 2:
					content.SetImageUrl(url);
					break;
				case 3:
					break;
				case 4:					
					content.SetSite("Mob-ShareSDK");
					content.SetSiteUrl(url);
					break;  
				case 5:
                    content.SetMusicUrl(url);
					
					break;
				
				case 6:
					content.SetVideoPath(url);
					break;                
				case 7:
					content.SetUrl(url);
					break;
				case 8:
					content.SetFilePath(url);
					break; 
				case 9:
					content.SetEmotionPath(url);
					break;
				default:
					break;
			}
			content.SetShareType(contentType);
			return content;
		}
		
		#region LoginCallback
		void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
		{
			if (state == ResponseState.Success)
			{
				Debug.Log("authorize success !");
				// Success posts 1, Fail posts 2 and Cancel posts 0.
				Notification.getSingleton().Post(GameConstant.WECHAT_AUTOHORIZE_RESULT, 1);
			}
			else if (state == ResponseState.Fail)
			{
				Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
				Notification.getSingleton().Post(GameConstant.WECHAT_AUTOHORIZE_RESULT, 2);
			}
			else if (state == ResponseState.Cancel)
			{
				Debug.Log("cancel !");
				Notification.getSingleton().Post(GameConstant.WECHAT_AUTOHORIZE_RESULT, 0);
			}
			else
			{
				// States other than Success, Fail and Cancel are only logged, so no result is
				// posted for them.
				Debug.Log(state);
			}
		}
		#endregion


		#region 获取资料回调
		void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
		{
			if (state == ResponseState.Success)
			{
				var json = MiniJSON.jsonEncode(result);
				Debug.Log("get user info result :" + json);
				// The JSON is saved through LoginUserManager before the WechatUserInfo built from
				// it is posted.
				GotWeChatUserInfo(json);
			}
			else if (state == ResponseState.Fail)
			{
				Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
				// Fail and Cancel both post null, so listeners cannot tell them apart.
				Notification.getSingleton().Post(GameConstant.WECHAT_GET_USER_INFO_RESULT, null);
			}
			else if (state == ResponseState.Cancel)
			{
				Debug.Log("cancel !");
				Notification.getSingleton().Post(GameConstant.WECHAT_GET_USER_INFO_RESULT, null);
			}
		}
		
		
	    void GotWeChatUserInfo(string result)
		{
			Singleton<LoginUserManager>.getSingleton().SaveWeChatInfo(result);
			var info = new WechatUserInfo(result);
			Notification.getSingleton().Post(GameConstant.WECHAT_GET_USER_INFO_RESULT, info);
		}
		#endregion


		#region 分享回调
		void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
		{
			if (state == ResponseState.Success)
			{
				Debug.Log("share result :");
				Notification.getSingleton().Post(GameConstant.WECHAT_SHARE_RESULT, MiniJSON.jsonEncode(result));
			}
			else if (state == ResponseState.Fail)
			{
				Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
				Notification.getSingleton().Post(GameConstant.WECHAT_SHARE_RESULT, result["msg"]);
			}
			else if (state == ResponseState.Cancel)
			{
				Debug.Log("cancel !");
				// Cancel posts the literal string "Cancle", while Fail posts result["msg"] and
				// Success the JSON of result, so listeners must compare against that exact
				// spelling.
				Notification.getSingleton().Post(GameConstant.WECHAT_SHARE_RESULT, "Cancle");
			}
		}
		#endregion
	}
}
