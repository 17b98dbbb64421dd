/*
 * Keeps the logged-in user's profile in memory and mirrors the login fields (id, token, mobile,
 * login time) into PlayerPrefs, so a later launch can check for a saved account, token and login
 * time. UpdateUserInfo copies server JSON into the nested UserInfo and, only when some compared
 * field changed, calls SaveUserInfo, which writes through the Save* helpers. CheckExpiried
 * compares the stored login time with HttpWrapper's LastTimeSpan against ExpiryDays. The same
 * PlayerPrefs store also holds the local version, the installed-package version and per-key hotfix
 * download progress, while the WeChat profile goes to a file. ClearUserInfo drops the in-memory
 * user, deletes the stored login keys and calls Destroy or Release on several other managers.
 */
using System;
using UnityEngine;
using Tool;
using Core;
using LitJson;
using UnityEngine.Video;
using Logic;

namespace ApplicationManager
{
    /// <summary>
    /// One shared instance, reached through getSingleton() as the code here does. The in-memory
    /// User and the PlayerPrefs keys below are its state.
    /// </summary>
    public class LoginUserManager : Singleton<LoginUserManager>
    {
        /// <summary>
        /// 是否 是ios审核状态 开启才允许 使用微信授权登陆
        /// </summary>
        public bool iosFakeVersion;
      
        /// <summary>
        /// Plain pass-through to the user field. It stays null until UpdateUserInfo runs or a
        /// caller assigns it, and ClearUserInfo sets it back to null.
        /// </summary>
        public UserInfo User
        {
            get
            {
                return this.user;
            }
            set
            {  
                this.user = value;
            }
        }
        private UserInfo user;

        /// <summary>
        /// Reads every listed key without checking, so the JSON must carry all eleven of them. Each
        /// field is compared as text, and isUpdate records whether any differed. Sex, Country,
        /// Province, City and Open_id are not touched here.
        /// </summary>
        public void UpdateUserInfo(JsonData jsonData)
        {
            bool isUpdate = false;
            if (User == null)
            {
                // A fresh UserInfo has every field null, so on the first call each comparison
                // reports a change and the profile is saved.
                User = new UserInfo();
            }
            if (User.ID != jsonData["id"].ToString())
            {
                User.ID = jsonData["id"].ToString();
                isUpdate = true;
            }
            if (User.Nick != jsonData["nick"].ToString())
            {
                User.Nick = jsonData["nick"].ToString();
                isUpdate = true;
            }
            if (User.Imgurl != jsonData["imgurl"].ToString())
            {
                // Goes through SetImgUrl rather than the property so the cached Avatar is dropped
                // and a new download starts. That happens only when the URL actually changed.
                User.SetImgUrl(jsonData["imgurl"].ToString());
                isUpdate = true;
            }
            if (User.Mobile != jsonData["mobile"].ToString())
            {
                User.Mobile = jsonData["mobile"].ToString();
                isUpdate = true;
            }
            if (User.Email != jsonData["email"].ToString())
            {
                User.Email = jsonData["email"].ToString();
                isUpdate = true;
            }
            if (User.Birth != jsonData["birth"].ToString())
            {
                User.Birth = jsonData["birth"].ToString();
                isUpdate = true;
            }
            if (User.Access_token != jsonData["access_token"].ToString())
            {
                User.Access_token = jsonData["access_token"].ToString();
                isUpdate = true;
            }
            if (User.WXnick != jsonData["wxnick"].ToString())
            {
                User.WXnick = jsonData["wxnick"].ToString();
                isUpdate = true;
            }
            if (User.WXImgUrl != jsonData["wx_imgurl"].ToString())
            {
                User.WXImgUrl = jsonData["wx_imgurl"].ToString();
                isUpdate = true;
            }
            if (User.Union_id != jsonData["union_id"].ToString())
            {
                User.Union_id = jsonData["union_id"].ToString();
                isUpdate = true;
            }
            if (User.LoginTime != jsonData["login_time"].ToString())
            {
                User.LoginTime = jsonData["login_time"].ToString();
                isUpdate = true;
            }
            // Any changed field, even the nickname, triggers SaveUserInfo. That persists only ID,
            // token, mobile and login time.
            if (isUpdate)
                SaveUserInfo();
        }

        /// <summary>
        /// Does nothing while User is null. When set, it overwrites the six fields unconditionally
        /// and does not save to PlayerPrefs or post any notification.
        /// </summary>
        public void UpdateUserBasicInfo(JsonData jsonData)
        {
            if (User != null)
            {
                User.Nick = jsonData["nick"].ToString();
                User.Sex = jsonData["sex"].ToString();
                User.Birth = jsonData["birth"].ToString();
                User.Country = jsonData["country"].ToString();
                User.Province = jsonData["province"].ToString();
                User.City = jsonData["city"].ToString();
            }
        }

        /// <summary>
        /// Passes nothing from this class. The call is delegated whole to HttpWrapper.
        /// </summary>
        public void PostUserBasicInfo()
        {
            HttpWrapper.getSingleton().UpdateUserBasicInfo();
        }

        /// <summary>
        /// 上次登录时间是否存在
        /// </summary>
        /// <returns></returns>
        bool CheckLastLoginTime()
        {
            // Only checks that the key exists. An empty stored string still counts as present.
            return PlayerPrefs.HasKey("LastLoginTime");
        }

        /// <summary>
        /// 保存登录时间
        /// </summary>
        /// <param name="loginTime">Login time.</param>
        public void SaveLoginTime(string loginTime)
        {
            PlayerPrefs.SetString("LastLoginTime", loginTime);
        }

        /// <summary>
        /// 获取最后一次保存的登录时间
        /// </summary>
        /// <returns>The last login time.</returns>
        private System.DateTime GetLastTime()
        {
            // When no login time was saved, the result is default(DateTime), the earliest
            // representable value. Otherwise the stored string is handed to
            // DateHelper.ConvertIntDateTime as is.
            System.DateTime lastLoginTime = new DateTime();
            if (CheckLastLoginTime())
            {
                lastLoginTime = DateHelper.ConvertIntDateTime(PlayerPrefs.GetString("LastLoginTime"));
            }
            return lastLoginTime;
        }

        /// <summary>
        /// 检测时间是否过期
        /// </summary>
        /// <returns>The expiried.</returns>
        public bool CheckExpiried()
        {
            // With no saved login time, the session is reported as not expired rather than
            // expired.
            if (!CheckLastLoginTime())
            {
                return false;
            }

            Debug.Log("LastTimeSpan ==" + HttpWrapper.getSingleton().LastTimeSpan);
            Debug.Log("GetLastTime ==" + GetLastTime());
      
            // The comparison is strictly greater than. If LastTimeSpan is 31 days and 1 hour after
            // the saved time, TotalDays is about 31.04 and the result is true. Exactly 30 days
            // gives 30.0 and the result is false.
            TimeSpan dateDiff = HttpWrapper.getSingleton().LastTimeSpan - GetLastTime();
            return dateDiff.TotalDays > ExpiryDays;
        }

        /// <summary>
        /// Public, so the 30-day default can be changed per instance. It is read only by
        /// CheckExpiried.
        /// </summary>
        public int ExpiryDays=30;

        /// <summary>
        /// 检测是否保存过用户账户id
        /// </summary>
        /// <returns><c>true</c>, if user account was checked, <c>false</c> otherwise.</returns>
        public bool CheckUserAccount()
        {
            // PlayerPrefs.GetString returns an empty string for a missing key. Both tests together
            // mean an id saved as an empty string also counts as no account.
            if (PlayerPrefs.HasKey("UID") && !String.IsNullOrEmpty(GetUserAccount()))
                return true;
            return false;
        }

        /// <summary>
        /// 保存用户账户id
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void SaveUserAccout(string id)
        {
            // Skips the write when the value is unchanged.
            if (id != GetUserAccount())
                PlayerPrefs.SetString("UID", id);
        }

        /// <summary>
        /// 本地库获取用户account
        /// </summary>
        /// <returns>The user account.</returns>
        public string GetUserAccount()
        {
            // Returns an empty string when nothing was saved.
            return PlayerPrefs.GetString("UID");
        }

        /// <summary>
        /// 检测是否保存过用户权限
        /// </summary>
        /// <returns><c>true</c>, if user token was checked, <c>false</c> otherwise.</returns>
        public bool CheckUserToken()
        {
            // Same rule as CheckUserAccount: the key must exist and hold a non-empty token.
            if (PlayerPrefs.HasKey("UserToken") && !String.IsNullOrEmpty(GetUserToken()))
                return true;
            return false;
        }

        /// <summary>
        /// 保存用户权限
        /// </summary>
        /// <param name="token">Token.</param>
        public void SaveUserToken(string token)
        {
            // Skips the write when the stored token already matches.
            if (token != GetUserToken())
                PlayerPrefs.SetString("UserToken", token);
        }

        /// <summary>
        /// 获取本地保存的用户权限
        /// </summary>
        /// <returns>The user token.</returns>
        public string GetUserToken()
        {
            return PlayerPrefs.GetString("UserToken");
        }

        /// <summary>
        /// 保存用户的手机账号
        /// </summary>
        /// <param name="mobile">Mobile.</param>
        public void SaveUserMobile(string mobile)
        {
            // Unlike the account and token savers, this one writes every time without comparing
            // first.
            PlayerPrefs.SetString("UserMobile", mobile);
        }

        /// <summary>
        /// 检测是否之前保存过用户手机
        /// </summary>
        /// <returns><c>true</c>, if user mobile was checked, <c>false</c> otherwise.</returns>
        public bool CheckUserMobile()
        {
            // Requires both the key and a non-empty value.
            if (PlayerPrefs.HasKey("UserMobile") && !String.IsNullOrEmpty(GetUserMobile()))
                return true;
            return false;
        }

        /// <summary>
        /// 获取本地保存过的用户手机账号
        /// </summary>
        /// <returns>The user mobile.</returns>
        public string GetUserMobile()
        {
            return PlayerPrefs.GetString("UserMobile");
        }

        /// <summary>
        /// 清除所有用户本地登录信息
        /// </summary>
        public void ClearUserLocalInfo()
        {
            // Removes only the four login keys. The version keys, hotfix progress values and the
            // WeChat info file are left in place.
            PlayerPrefs.DeleteKey("UserMobile");
            PlayerPrefs.DeleteKey("UserToken");
            PlayerPrefs.DeleteKey("UID");
            PlayerPrefs.DeleteKey("LastLoginTime");
        }

        /// <summary>
        /// 保存微信授权的用户信息
        /// </summary>
        public void SaveWeChatInfo(string res)
        {
            // Writes the raw response text to the file at StringConstant.WechatUserInfoPath.
            FileHelper.CreateFile(StringConstant.WechatUserInfoPath,res,false);
        }

        /// <summary>
        /// 判断本地是否保存该账户的微信信息
        /// </summary>
        /// <returns><c>true</c>, if chat info was checked, <c>false</c> otherwise.</returns>
        public bool CheckWeChatInfo()
        {
            // Builds the path from persistentDataPath, the current User.Mobile and a fixed file
            // name, so User must be non-null here or a NullReferenceException follows.
            return FileHelper.isFileExists(string.Format("{0}/{1}/{2}", Application.persistentDataPath, User.Mobile, "WeChatUserInfo.ini"));
        }

        /// <summary>
        /// 资取账户本地保存的微信用户信息
        /// </summary>
        /// <returns>The chat info.</returns>
        public string GetWeChatInfo()
        {
            // Returns whatever FileHelper.LoadFile gives for StringConstant.WechatUserInfoPath.
            return FileHelper.LoadFile(StringConstant.WechatUserInfoPath);
        }
             
        /// <summary>
        /// 检测本地是否缓存了版本。
        /// </summary>
        /// <returns><c>true</c>, if local version was checked, <c>false</c> otherwise.</returns>
        public bool CheckLocalVersion()
        {
            // Only checks that the LocalVersion key exists.
            return PlayerPrefs.HasKey("LocalVersion");
        }

        /// <summary>
        /// 获取本地版本
        /// </summary>
        /// <returns>The local version.</returns>
        public string GetLocalVersion()
        {
            // On the first call, the running Application.version is stored as LocalVersion. From
            // then on the stored value is returned, even after the app itself changes version,
            // until SetLocalVersion writes a new one.
            if (LoginUserManager.getSingleton().CheckLocalVersion())
            {
                return PlayerPrefs.GetString("LocalVersion");
            }
            else
            {
                string appVersion = Application.version;
                LoginUserManager.getSingleton().SetLocalVersion(appVersion);
                return appVersion;
            }
        }

        /// <summary>
        /// 检测整包是否更新
        /// </summary>
        /// <returns></returns>
        public bool CheckIdentificationVersionDifferent()
        {
            // Reports a change on the first run (no key yet) or when the stored value differs from
            // Application.version. It then always records the current version, so a second call in
            // the same run returns false. Callers get one true per package change.
            var isDifferent=false;
            var key = "IdentificationVersion";
            if (PlayerPrefs.HasKey(key))
            {
                if (PlayerPrefs.GetString(key) != Application.version)
                    isDifferent = true;
            }
            else
            {
                isDifferent = true;
            }
            PlayerPrefs.SetString(key, Application.version);
            return isDifferent;
        }

        /// <summary>
        /// 设置版本号
        /// </summary>
        /// <returns>The local version.</returns>
        /// <param name="version">Version.</param>
        public void SetLocalVersion(string version)
        {
            // Overwrites unconditionally. GetLocalVersion reads this key.
            PlayerPrefs.SetString("LocalVersion", version);
        }

        /// <summary>
        /// 设置本地热更新文件下载量
        /// </summary>
        /// <returns>The local hotfix file percent.</returns>
        public void SetLocalHotfixFilePercent(string key, float percent)
        {
            // The caller chooses the key, so each hotfix file can keep its own progress value.
            PlayerPrefs.SetFloat(key, percent); 
        }

        /// <summary>
        /// Pairs with SetLocalHotfixFilePercent under the same key.
        /// </summary>
        public float GetLocalHotfixFilePercent(string key)
        {
            // A key that was never written yields 0, meaning no progress recorded.
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetFloat(key);
            }
            return 0f;
        }

        /// <summary>
        /// Requires a non-null User. The account and token helpers write only when the value
        /// differs, while the mobile and login time are written every time.
        /// </summary>
        public void SaveUserInfo()
        {
            SaveUserAccout(User.ID);
            SaveUserToken(User.Access_token);
            SaveUserMobile(User.Mobile);
            SaveLoginTime(User.LoginTime);
        }

        /// <summary>
        /// Plain holder of profile fields. The Set* methods below update a field and then post a
        /// Notification event, whereas assigning the properties directly posts nothing.
        /// </summary>
        public class UserInfo
        {
            #region Property
            public string ID  //用户id
            {
                get
                {
                    return this.id;
                }
                set
                {
                    this.id = value;  
                }
            }
            string id;
            public string Nick  //用户昵称
            {
                get
                {
                    return this.nickname;
                }
                set
                {
                    this.nickname = value;
                }
            }
            string nickname;
            public string Imgurl  //用户头像
            {
                get
                {
                    return this.imgurl;
                }
                set
                {
                    this.imgurl = value;
                }
            }
            string imgurl;
            public string Mobile  //用户手机
            {
                get
                {
                    return this.mobile;
                }
                set
                {
                    this.mobile = value;
                }
            }
            string mobile;
           
            public string Email  //邮箱
            {
                get
                {
                    return this.email;
                }
                set
                {
                    this.email = value;
                }
            }
            string email;
            public string Birth  //出生日期
            {
                get
                {
                    return this.birth;
                }
                set
                {
                    this.birth = value;    
                }
            }
            string birth;
            public string Sex  //性别
            {
                get
                {
                    return this.sex;
                }
                set
                {
                    this.sex = value;
                }
            }
            string sex;
            public string Access_token  //权限
            {
                get
                {
                    return this.access_token;
                }
                set
                {
                    this.access_token = value;
                }
            }
            string access_token;
            public string WXnick  //微信昵称
            {
                get
                {
                    return this.wxnick;    
                }
                set
                {
                    this.wxnick = value;
                }
            }
            string wxnick;
            public string WXImgUrl //微信头像地址
            {
                get
                {
                    return this.wx_imgurl; 
                }
                set
                {
                    this.wx_imgurl = value;
                }
            }
            string wx_imgurl;
            public string Open_id  //微信授权码
            {
                get
                {
                    return this.open_id;
                }
                set
                {
                    this.open_id = value;
                }
            }
            string open_id;
            public string Union_id //微信联合id
            {
                get
                {
                    return this.union_id;
                }
                set
                {
                    this.union_id = value;
                }
            }
            string union_id;
            public string LoginTime  //登录时间
            {
                get
                {
                    return this.login_time;
                }
                set
                {
                    this.login_time = value;
                }
            }
            string login_time;
            public string Country    //国家
            {
                get
                {
                    return this.country;
                }
                set
                {
                    this.country = value;
                }
            }
            string country;
            public string Province   //省份
            {
                get
                {
                    return this.province;
                }
                set
                {
                    this.province = value;
                }
            }
            string province;
            public string City    //市
            {
                get
                {
                    return this.city;
                }
                set
                {
                    this.city = value;
                }
            }
            string city;
            public int ClassDone //完成进度
            {
                get
                {
                    return this.classDone;
                }
                set
                {
                    this.classDone = value;
                    
                }
            }
            int classDone;
            public int ClassLeft  //总进度
            {
                get
                {
                    return this.classLeft;
                }
                set
                {
                    this.classLeft = value;
                }
            }
            int classLeft;
            /// <summary>
            /// Cached avatar texture. SetImgUrl clears it, and the download callbacks fill it.
            /// </summary>
            public Texture2D Avatar { get; set; }
            #endregion

            /// <summary>
            /// Falls back to the WeChat nickname when the account nickname is null or empty.
            /// </summary>
            public string GetNickName()
            {
                if (string.IsNullOrEmpty(Nick))
                {
                    return WXnick;
                }
                return Nick;
            }

            public void SetNickName(string nickname)
            {
                Nick = nickname;
                // Posted after the assignment, so the payload is the new nickname.
                Notification.getSingleton().Post(GameConstant.USER_NICK_CHANGED, Nick);
            }

            /// <summary>
            /// Same fallback as GetNickName: the WeChat image URL is used when Imgurl is null or
            /// empty.
            /// </summary>
            public string GetImgurl()
            {
                if (string.IsNullOrEmpty(Imgurl))
                {
                    return WXImgUrl;
                }
                return Imgurl;
            }
            /// <summary>
            /// With a cached Avatar, the callback runs at once on the caller's path. Otherwise it
            /// downloads GetImgurl(), caches the texture and calls back when done. Calls made
            /// before a download finishes each start their own download.
            /// </summary>
            public void GetUserImg(Action<Texture2D> action)
            {
                if (Avatar != null){
                    Debug.Log("Avatar not null");
                    action(Avatar);
                } 
                else{
                    Debug.Log("Avatar is null");
                    HttpWrapper.getSingleton().DownloadTexture(GetImgurl(), (Texture2D tex) =>
                    {
                        Avatar = tex;
                        action(tex);
                    }, 512, 512, null, 3, 30f);
                }
            }

            /// <summary>
            /// Clears Avatar first, so until this download completes GetUserImg starts its own
            /// fetch. Here Imgurl is downloaded directly, without the WeChat fallback that
            /// GetImgurl applies.
            /// </summary>
            public void SetImgUrl(string url)
            {
                Imgurl = url;
                Avatar = null;
                Debug.Log("SetImgUrl"+url);
                HttpWrapper.getSingleton().DownloadTexture(Imgurl, (Texture2D tex) =>
                {
                    Debug.Log("Avatar get tex");
                    Avatar = tex;
                }, 512, 512, null, 3, 30f);
            }

            /// <summary>
            /// Null means unset and yields 0. Any other value goes to int.Parse, so an empty or
            /// non-numeric string throws FormatException.
            /// </summary>
            public int GetSex()
            {
                if (Sex == null)
                {
                    return 0;
                }
                else
                {
                    return int.Parse(Sex);
                }
            }

            public void SetSex(int sex)
            {
                // Stored as text so that GetSex can parse it back. The notification carries the
                // int value.
                Sex = sex.ToString();
                Notification.getSingleton().Post(GameConstant.USER_SEX_CHANGED, sex);
            }

            public DateTime GetBirthday()
            {
                // Birth is expected as year-month-day separated by '-'. Empty or "0" means unset
                // and gives default(DateTime). Fewer than three parts throws
                // IndexOutOfRangeException, and non-numeric parts throw FormatException.
                if (!string.IsNullOrEmpty(Birth) && Birth!="0")
                {
                    Debug.Log(Birth);
                    string[] s = Birth.Split('-');
                    return new DateTime(int.Parse(s[0]), int.Parse(s[1]), int.Parse(s[2]));                    
                }
                else
                {
                    return new DateTime();
                }
            }

            public void SetBirthday(DateTime birth)
            {
                // Numbers are not zero-padded. GetBirthday parses them back with int.Parse, so the
                // round trip still works.
                Birth = string.Format("{0}-{1}-{2}", birth.Year, birth.Month, birth.Day);
                Notification.getSingleton().Post(GameConstant.USER_BIRTHDAY_CHANGED, birth);
            }

            public string GetCountry()
            {
                // Turns a null country into an empty string.
                if (string.IsNullOrEmpty(Country))
                {
                    return string.Empty;
                }
                else
                {
                    return Country;
                }

            }

            public void SetCountry(string country)
            {
                Country = country;
                Notification.getSingleton().Post(GameConstant.USER_COUNTRY_CHANGED, country);
            }

            public string GetRegion()
            {
                // A null Province or City formats as empty, so an unset region returns a single
                // space.
                return string.Format("{0} {1}", Province, City);
            }

            /// <summary>
            /// Needs at least three elements. The optional third one is appended to City with a
            /// space. For {"A","B","C"}, Province becomes "A", City becomes "B C", and the posted
            /// param is "A B C " (every element followed by a space). For {"A","B",""}, City is
            /// just "B".
            /// </summary>
            public void SetRegion(string[] region)
            {
                Province = region[0];
                City = region[1] + (string.IsNullOrEmpty(region[2]) ? string.Empty :" "+ region[2]);
                string param= string.Empty;
                for(int i=0;i<region.Length;i++)
                {
                    param = param + region[i]+" ";
                }
                Notification.getSingleton().Post(GameConstant.USER_REGION_CHANGED, param);
            }
        }

        public void UploadLogFile()
        {
            // The upload name is the part after the last '/'. With no '/', LastIndexOf returns -1
            // and Substring(0) keeps the whole path. Nothing is uploaded when the file is absent.
            string url = StringConstant.LogFilePath;

            if (FileHelper.CheckFileExist(url))
                QiniuWrapper.UploadFile(url.Substring(url.LastIndexOf("/") + 1), url,
                    QiniuWrapper.Bucket.TestBucket, true, 0);
        }

        public void PostUserDevice()
        {
            // Asynchronous: the device info is sent only when the registration id comes back in
            // the callback.
            MobPushManager._instance.GetRegistrationId(regId =>
            {
                HttpWrapper.getSingleton().UpdateUserDeviceInfo(regId);
            });
        }

        public void EnterHomePage()
        {
            // Reports the device and network state before the home page opens, then posts a
            // refresh notification once the form is shown.
            Debug.Log("已登录 进入首页->");
            PostUserDevice();
            HttpWrapper.getSingleton().UpdateUserNetworkState(0, 0);
            UIManager.GetInstance().ShowUIForms(UIConstant.HomePage);
            Notification.getSingleton().Post(GameConstant.HOME_PAGE_REFRESH, 3);
        }

        public void ClearUserInfo()
        {
            // After this, User is null, so SaveUserInfo and CheckWeChatInfo throw until a new
            // profile is set. The two SDK managers are released only if their instances exist.
            // UnloadUnusedAssets and GC.Collect run last, after the managers have been destroyed.
            User = null;
            ClearUserLocalInfo();

            if (ShareSDKManager._instance != null)
            {
                ShareSDKManager._instance.Release();
            }
            if (MobPushManager._instance != null)
            {
                MobPushManager._instance.Release();
            }
            CacheManager.getSingleton().Destroy();
            LuaHelper.getSingleton().Destroy();
            Notification.getSingleton().Destroy();
            AudioClipManager.getSingleton().Destroy();
            FastCoroutine.getSingleton().Destroy();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
