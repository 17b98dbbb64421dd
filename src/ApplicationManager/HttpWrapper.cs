/*
 * Wraps the BestHTTP client as a singleton that builds request URLs from a shared base, adds form
 * fields and an optional token header, and turns each JSON reply into an HttpMsg holding code,
 * result and msg. Every response passes through OnRequestFinished, which sorts it by request state
 * and then either runs the success handler or hands a text error to the error callback.
 * Token-authenticated calls first fetch the server time through GetTimeSpan, which also records
 * the round-trip ping, and only then send the real request, so each such call costs two round
 * trips. HttpRequest adds delayed retries driven by coroutines. Download and DownLoadAndSave add a
 * stall watchdog that restarts a download whose progress stops moving.
 */
using Core;
using static ApplicationManager.DataManager;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Tool;
using UnityEngine;
using UnityEngine.Networking;

namespace ApplicationManager
{
    /// <summary>
    /// Being a singleton, one instance holds the cached server time and the last ping for every
    /// caller, so any request that updates them changes what later calls read.
    /// </summary>
    public class HttpWrapper : Singleton<HttpWrapper>
    {
        public HttpWrapper()
        {
            // Both strings start equal, so LastTimeSpan returns the default DateTime until a
            // GetTimeSpan reply stores a different value.
            lastTimeSpan = string.Empty;
            lastTimeSpanCopy = string.Empty;
        }

        /// <summary>
        /// Round-trip time in milliseconds of the latest successful timespan request.
        /// GetNetworkPing and UpdateUserNetworkState read it, and it stays 0 until one such request
        /// completes.
        /// </summary>
        private double timeSpanPing;
        /// <summary>
        /// Raw server time text from the last reply with code 200. lastTimeSpanCopy and
        /// lastDateTime cache its parsed form for LastTimeSpan.
        /// </summary>
        private string lastTimeSpan;
        private string lastTimeSpanCopy;
        private DateTime lastDateTime;

        #region 基础函数

        public void MaxConnectionPerServer(string count)
        {
            // Uses byte.Parse, so the text must be a whole number from 0 to 255 or it throws. The
            // setting is global to BestHTTP and affects every request, not only those sent from
            // this class.
            BestHTTP.HTTPManager.MaxConnectionPerServer = byte.Parse(count);
        }

        public void RequestTimeout(string timeout)
        {
            // The text is read as seconds and may be fractional, e.g. "2.5" gives a 2.5 s limit. A
            // non-numeric value throws before the setting changes.
            BestHTTP.HTTPManager.RequestTimeout = TimeSpan.FromSeconds(double.Parse(timeout));
        }

        public void KeepAliveDefaultValue(bool value)
        {
            BestHTTP.HTTPManager.KeepAliveDefaultValue = value;
        }

        public void ConnectTimeout(string timeout)
        {
            // Takes the same seconds format as RequestTimeout, but limits only the connection
            // phase.
            BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds(double.Parse(timeout));
        }

        public void ClearCache()
        {
            // Only starts clearing BestHTTP's cache, so the method can return before the cache is
            // empty.
            BestHTTP.Caching.HTTPCacheService.BeginClear();
        }

        public string GetJsonData(JsonData data, string key)
        {
            // Returns the text form of the value stored under key.
            return data[key].ToString();
        }

        #endregion

        /// <summary>
        /// 云区服务器的时间
        /// </summary>
        public DateTime LastTimeSpan
        {
            get
            {
                // Converts only when the stored text has changed since the last read, so repeated
                // reads between timespan replies reuse lastDateTime instead of parsing again.
                if (lastTimeSpanCopy != lastTimeSpan)
                {
                    lastTimeSpanCopy = lastTimeSpan;
                    lastDateTime = DateHelper.ConvertIntDateTime(lastTimeSpan);
                }
                return lastDateTime;
            }
        }

        /// <summary>
        /// The ping covers the time from before the request object is built until the success
        /// handler starts. A transport or HTTP failure leaves the old ping in place. A reply with a
        /// code other than 200 still updates the ping, but it neither stores the time nor calls
        /// callback.
        /// </summary>
        public void GetTimeSpan(Action<string> callback, Action<string> errorCallback = null)
        {
            DateTime time = DateTime.Now;
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/serverinfo/timespan")), (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    TimeSpan span = DateTime.Now - time;
                    timeSpanPing = span.TotalMilliseconds;

                    var msg = GetHttpMsg(resp);
                    if (msg.code == "200")
                    {
                        // Only a code 200 reply updates lastTimeSpan, and LastTimeSpan converts it
                        // on its next read. GetToken relies on this callback to receive the time
                        // text.
                        this.lastTimeSpan = msg.result.ToString();
                        callback?.Invoke(msg.result.ToString());
                    }
                }, errorCallback);
            });
            request.Send();
        }

        public int GetNetworkPing()
        {
            // Truncates rather than rounds, e.g. 87.9 ms gives 87.
            return (int)timeSpanPing;
        }

        public void Check(Action<string> callback)
        {
            // Calls back synchronously with "0" and sends no request.
            callback("0");
        }


        /// <summary>
        /// 试看账号登录
        /// </summary>
        public void TrialLogin(string mobile, string password, Action<HttpMsg> Callback, Action errorCallback)
        {
            // Posts mobile and password without a token. Any reply that parses goes to Callback
            // whatever its code, while transport or HTTP errors are logged and reported through
            // the parameterless errorCallback.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/account/applogin")), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                }, err =>
                {
                    Debug.LogError(err);
                    errorCallback();
                });
            });
            request.AddField("mobile", mobile);
            request.AddField("passwd", password);
            request.Send();
        }

        /// <summary>
        /// 试看账号注册
        /// </summary>
        public void TrialRegist(string nick, string mobile, string password, Action<HttpMsg> Callback, Action erroCallback)
        {
            // Follows the TrialLogin pattern with a nick field added. The error text is dropped
            // and erroCallback is called without it.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/account/appbind")), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                }, s =>
                {
                    erroCallback();
                });
            });
            request.AddField("nick", nick);
            request.AddField("mobile", mobile);
            request.AddField("passwd", password);
            request.Send();
        }

        public void GuestInfo(Action<HttpMsg> Callback, Action erroCallback)
        {
            // A plain GET with no fields or token. The parsed reply goes to Callback whatever its
            // code.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/account/guest")), (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                }, s =>
                {
                    erroCallback();
                });
            });
            request.Send();
        }

        public void PostPhoneNumToGetCaptcha(string phoneNum, bool loginOrRegist = true, Action<HttpMsg> callback = null, Action<string> errCallback = null)
        {
            // true maps to type "1" and false maps to "2".
            string type = loginOrRegist ? "1" : "2";
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("mobile", phoneNum);
            param.Add("type", type);

            // Goes through HttpRequest as a POST without a token. A failed send is retried up to
            // three more times, 3 s apart, but only when errCallback is not null.
            HttpRequest(CombineUrl("/api/account/sendsms"), true, false, callback, errCallback, param,retry: 3);
        }

        public void LoginIn(string accout, string vcode, Action<HttpMsg> callback)
        {
            // No error callback is passed to OnRequestFinished, so a failed request reaches only
            // the log and callback never runs for it.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/account/login")), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    callback(msg);
                });
            });
            request.AddField("mobile", accout);
            request.AddField("vcode", vcode);
            request.Send();
        }

        public void PushWeChatUserInfo(WechatUserInfo info, Action<HttpMsg> Callback)
        {
            string url = CombineUrl("/api/account/wxlogin");
            // Posts the WeChat profile fields, with sex sent as its text form. As in LoginIn, only
            // a successful HTTP response reaches Callback.
            var request = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Debug.Log("GetUserResultmsg.code" + msg.code);
                    Callback(msg);
                });
            });
            request.AddField("wxnick", info.nickname);
            request.AddField("wxImgurl", info.headimgurl);
            request.AddField("unionId", info.unionid);
            request.AddField("sex", info.sex.ToString());
            request.AddField("country", info.country);
            request.AddField("province", info.province);
            request.AddField("city", info.city);
            request.Send();
        }

        public void BindMobile(string userNick, string mobile, string vcode, Action<HttpMsg> Callback, Action<string> ErrorCallback)
        {
            // The user account is read from LoginUserManager twice, once for this log and once for
            // the uid field. Both reads happen before the request is sent.
            Debug.Log("uid" + LoginUserManager.getSingleton().GetUserAccount() +
                " BindMobile" + userNick + " mobile" + mobile);

            string url = CombineUrl("/api/account/bindmobile");
            var request = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                }, ErrorCallback);
            });
            request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
            request.AddField("nick", userNick);
            request.AddField("mobile", mobile);
            request.AddField("vcode", vcode);
            request.Send();
        }

        public void GetWeChatCode(string regId, Action<string, string> callback)
        {
            // string.Format inserts regId into the query text as given, without URL encoding.
            var request = new BestHTTP.HTTPRequest(new Uri(string.Format(CombineUrl("/api/account/wxcode?regId={0}"), regId)), (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Debug.Log(msg.code);
                    // On code 200 the callback gets login_code and code_url. On any other code it
                    // gets null first and the server code second, so callers test the first
                    // argument to tell the cases apart.
                    if (msg.code == "200")
                    {
                        Debug.Log(msg.result["login_code"].ToString() + ":" + msg.result["code_url"].ToString());
                        callback(msg.result["login_code"].ToString(), msg.result["code_url"].ToString());
                    }
                    else
                    {
                        callback(null, msg.code);
                    }
                });
            });
            request.Send();
        }

        public void WeChatLoginCheck(string code, Action<HttpMsg> callback)
        {
            // The code is inserted into the query unencoded, as in GetWeChatCode.
            var request = new BestHTTP.HTTPRequest(new Uri(string.Format(CombineUrl("/api/account/wxloginask?code={0}"), code)), (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    // callback runs only when the code is 200 and the result text is not "no".
                    // Every other outcome is only logged, so the caller gets no signal for it.
                    if (msg.code == "200")
                    {
                        if (msg.result.ToString() != "no")
                        {
                            callback(msg);
                        }
                        else
                        {
                            Debug.Log("WeChatLoginCheck:" + msg.result);
                        }
                    }
                    else
                    {
                        Debug.Log(msg.msg);
                    }
                });
            });
            request.Send();
        }

        public void GetUserInfo(Action<HttpMsg> callback = null)
        {
            // GetToken first requests the server time, so this GET is sent only after that reply
            // arrives. If no user account or token is stored, nothing is sent and callback never
            // runs.
            GetToken(token =>
            {
                var url = CombineUrl(string.Format("/api/v1/user/get?id={0}", LoginUserManager.getSingleton().GetUserAccount()));
                var request = new BestHTTP.HTTPRequest(new Uri(url), (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        callback?.Invoke(msg);
                    });
                });
                request.AddHeader("token", token);
                request.Send();

            }, null);
        }

        public void GetWebVersion(Action<HotFixVersion> callback)
        {
            // The URL carries the user account and the local version constant. The call goes
            // through HttpRequest as a POST with a token, and a HotFixVersion is built from result
            // only on code 200.
            HttpRequest(CombineUrl(string.Format("/api/v1/user/version?uid={0}&version={1}",
                LoginUserManager.getSingleton().GetUserAccount(), StringConstant.Version)), true, true, msg =>
                {
                    if (msg.code == "200")
                    {
                        var config = new HotFixVersion(msg.result);
                        callback?.Invoke(config);
                    }
            });
        }

        public void UserPatchDone(int rid,int status)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("rid", rid.ToString());
            param.Add("status", status.ToString());

            // HttpRequest retries only when an error callback exists. With null here, a failure is
            // neither retried nor reported, whatever the retry count.
            HttpRequest(CombineUrl("/api/v1/user/patchDone"), true, true, null, null,param,3);
        }

        public void UpdateUserDeviceInfo(string MobPushRegId)
        {
            // The form is built inside the IP lookup callback, so nothing is sent until
            // DeviceHelper.GetIPAddress calls back.
            DeviceHelper.GetIPAddress(ip =>
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
                param.Add("ip", ip);

                Debug.Log("UpdateUserDeviceInfo1" + MobPushRegId);
                // Keeps the text between the first and second colon, then strips double quotes and
                // closing braces. For example, {"id":"abc"} becomes abc. Input without a colon
                // throws here, so the call is never sent.
                MobPushRegId = MobPushRegId.Split(':')[1].Replace("\"", string.Empty).Replace("}", string.Empty);
                Debug.Log("UpdateUserDeviceInfo2" + MobPushRegId);
                param.Add("registerId", MobPushRegId);
                
                // Sends Unity's device identifier and model, plus "pad" or "phone" as decided by
                // DeviceHelper.
                param.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
                param.Add("deviceType", DeviceHelper.CheckDeviceisPad() ? "pad" : "phone");
                param.Add("deviceInfo", SystemInfo.deviceModel);
                HttpRequest(CombineUrl("/api/v1/user/device"), true, true, null, null, param,3);
            });
        }

        public void WechatOncePush()
        {
            // Sends a token-authenticated GET and only logs the result JSON on code 200. No caller
            // is notified.
            GetToken(token => {

                string url = CombineUrl(string.Format("/api/v1/user/once", LoginUserManager.getSingleton().GetUserAccount()));

                var request = new BestHTTP.HTTPRequest(new Uri(url), (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        if (msg.code == "200")
                        {

                            string json = msg.result.ToJson();

                            Debug.Log("Url ==" + json);
                        }
                                     
                    });
                });

                request.AddHeader("token", token);
                request.Send();

            }, null);


        }

        public void UpdateUserCoursesRecord(string userPhone, Action Callback)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("phone", userPhone);
          

            // Callback runs for any parsed reply, whatever its code. Failures reach no one,
            // because no error callback is passed.
            HttpRequest(CombineUrl("/api/v1/user/hours"), true, true, msg =>
            {
                Callback();
            }, null, param,3);
        }

        public void GetHomePageCourse(Action<HttpMsg> callback, Action<string> errorCallback)
        {
            // These home-page GETs all carry a token and use HttpRequest's retry count of 3. The
            // retries apply because errorCallback is passed through, and passing a null
            // errorCallback turns retrying off.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/homepage?uid={0}", LoginUserManager.getSingleton().GetUserAccount())), false, true, callback, errorCallback, null,3);
        }

        public void GetPastCourse(Action<HttpMsg> callback, Action<string> errorCallback)
        {
            HttpRequest(CombineUrl(string.Format("/api/v1/course/past?uid={0}", LoginUserManager.getSingleton().GetUserAccount())), false, true, callback, errorCallback);
        }

        public void GetHomeBanner(Action<HttpMsg> callback, Action<string> errorCallback)
        {
            HttpRequest(CombineUrl(string.Format("/api/v1/course/banner?uid={0}", LoginUserManager.getSingleton().GetUserAccount())), false, true, callback, errorCallback);
        }

        public void GetHomeInfo(Action<HttpMsg> callback, Action<string> errorCallback)
        {
            HttpRequest(CombineUrl(string.Format("/api/v1/user/home?uid={0}", LoginUserManager.getSingleton().GetUserAccount())), false, true, callback, errorCallback);
        }

        public void UpdateUserIcon(Texture2D texture, Action<HttpMsg> Callback)
        {
            string savePath = "avatar/" + LoginUserManager.getSingleton().GetUserAccount() + "_UserHeadIconImg" + DateTime.Now.ToFileTime();
            Debug.Log("SavePath==" + savePath);

            // The texture is read only after the token arrives, so it must not be destroyed before
            // then. The reply goes to Callback whether or not the code is 200, while transport
            // errors are only logged.
            GetToken(token =>
                {
                    Debug.Log("Head Icon UploadData==" + savePath);

                    var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/user/avatar")), BestHTTP.HTTPMethods.Post, (q, p) =>
                          {
                              OnRequestFinished(q, p, resp =>
                                    {
                                        var msg = GetHttpMsg(resp);
                                        if (msg.code == "200")
                                        {
                                            Debug.Log(msg.result.ToJson());
                                            Callback(msg);
                                        }
                                        else
                                        {
                                            Callback(msg);
                                        }
                                    }, error =>
                                    {
                                    Debug.LogError(error);
                                    });
                          });
                    request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                    // The image is JPEG-encoded here and sent as a binary field named file.
                    request.AddBinaryData("file", texture.EncodeToJPG());
                    request.AddHeader("token", token);
                    request.Send();

                }, null);
        }

        public void UpdateUserBasicInfo()
        {
            // Every field comes from the cached user in LoginUserManager, so local edits must be
            // made there before this call. The target path is StringConstant.userUpdateUrl.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("nick", LoginUserManager.getSingleton().User.Nick);
            param.Add("sex", LoginUserManager.getSingleton().User.Sex);
            param.Add("birth", LoginUserManager.getSingleton().User.Birth);
            param.Add("country", LoginUserManager.getSingleton().User.Country);
            param.Add("province", LoginUserManager.getSingleton().User.Province);
            param.Add("city", LoginUserManager.getSingleton().User.City);

            HttpRequest(CombineUrl(StringConstant.userUpdateUrl), true, true, null, null, param,3);
        }

        public void GetBasicUserInfo(Action<HttpMsg> Callback = null)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            // post is false, so this is a GET that carries the uid both in the query and as a
            // field. On code 200 the cached user is updated before Callback sees the reply.
            HttpRequest(CombineUrl(string.Format("/api/v1/user/detail?uid={0}", LoginUserManager.getSingleton().GetUserAccount())), false, true, msg => {
                if (msg.code == "200")
                {
                    LoginUserManager.getSingleton().UpdateUserBasicInfo(msg.result);
                }

                Callback?.Invoke(msg);

            }, null,param,3);
        }

        public void GetClassHour(Action<HttpMsg> Callback = null)
        {
            // A token-authenticated GET. The parsed reply goes to Callback whatever its code, and
            // failures only reach the log.
            GetToken(token => {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl(string.Format("/api/v1/user/classhour?uid={0}", LoginUserManager.getSingleton().GetUserAccount()))), (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddHeader("token", token);
                request.Send();

            }, null);

        }

        public void SendSuggest(string suggest, Action<HttpMsg> Callback = null)
        {
            // Posts the uid and the suggestion text with a token. Only an HTTP-level success
            // reaches Callback.
            GetToken(token => {

                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/user/suggest")), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Debug.Log(msg.code);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                request.AddField("suggest", suggest);
                request.AddHeader("token", token);
                request.Send();

            }, null);
        }

        public void ReservationSingleCourse(int pid, DateTime startTime, Action<HttpMsg> Callback = null)
        {
            GetToken(token =>
            {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/course/bookclass")), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                request.AddField("pid", pid.ToString());
                // The start time is formatted to the minute in local device time. fixed bookings
                // (ReservationFixedCourse) send only the date.
                request.AddField("start", startTime.ToString("yyyy-MM-dd HH:mm"));
                request.AddHeader("token", token);

                request.Send();

            }, null);

        }

        public void ReservationFixedCourse(FixedCourseReservation resdata, Action<HttpMsg> Callback = null)
        {
            GetToken(token =>
            {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/course/bookfixed")), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                // Only the start date is sent. count and the rule text from resdata.GetRule
                // describe the repeated bookings.
                request.AddField("start", resdata.startTime.ToString("yyyy-MM-dd"));
                request.AddField("count", resdata.count.ToString());
                request.AddField("rule", resdata.GetRule());
                request.AddHeader("token", token);

                request.Send();
            }, null);
        }

        public void GetBookRule(Action<FixedCourseReservation> callback)
        {
            GetToken(token =>
            {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl(string.Format("/api/v1/course/getbookrule?uid={0}", LoginUserManager.getSingleton().GetUserAccount()))), (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        // A FixedCourseReservation is built from result only on code 200. Other
                        // codes are logged and callback is not called.
                        if (msg.code == "200")
                        {
                            callback?.Invoke(new FixedCourseReservation(msg.result));
                        }
                        else
                        {
                            Debug.LogError(msg.msg);
                        }
                    });
                });
                request.AddHeader("token", token);

                request.Send();

            }, null);
        }


        public void UpdateReservationCourse(int cid, int pid, DateTime startTime, Action<HttpMsg> Callback = null)
        {
            // Sends the same fields as ReservationSingleCourse plus cid, with the start time in
            // the same minute format.
            GetToken(token =>
            {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/course/bookupdate")), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                request.AddField("cid", cid.ToString());
                request.AddField("pid", pid.ToString());
                request.AddField("start", startTime.ToString("yyyy-MM-dd HH:mm"));
                request.AddHeader("token", token);

                request.Send();

            }, null);
        }

        public void CanelReservationCourse(int cid, int pid, Action<HttpMsg> Callback = null)
        {
            // Posts uid, cid and pid with a token, and Callback sees any parsed reply.
            GetToken(token =>
            {
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/course/bookcancel")), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                request.AddField("cid", cid.ToString());
                request.AddField("pid", pid.ToString());
                request.AddHeader("token", token);

                request.Send();

            }, null);
        }

        public void GetReservationCourseStartTime(int cid, Action<HttpMsg> Callback = null)
        {
            GetToken(token =>
            {
                var uid = LoginUserManager.getSingleton().GetUserAccount();
                // uid and cid fill the StringConstant.getBookTimeUrl template and are also added
                // as form fields.
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl(string.Format(StringConstant.getBookTimeUrl, uid, cid))), (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", uid);
                request.AddField("cid", cid.ToString());
                request.AddHeader("token", token);

                request.Send();

            }, null);
        }

        public void CourseStart(int cid, int pid)
        {
            string uid = LoginUserManager.getSingleton().GetUserAccount();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", uid);
            param.Add("cid", cid.ToString());
            param.Add("pid", pid.ToString());
            // Posted with a token and null callbacks, so, as with UserPatchDone, a failure is
            // neither retried nor reported.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/start", uid, cid)), true, true, null, null, param,3);
        }

        public void CourseFinished(int cid)
        {
            string uid = LoginUserManager.getSingleton().GetUserAccount();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", uid);
            param.Add("cid", cid.ToString());
            HttpRequest(CombineUrl(string.Format("/api/v1/course/finish", uid, cid)), true, true, null,null, param,3);
        }

        public void GetCourseModules(int pid, Action<HttpMsg> callback, Action<string> errorCallback)
        {
            // Posted with a token. The explicit retry count of 3 takes effect only when
            // errorCallback is not null.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/resource?pid={0}", pid)), true, true, callback, errorCallback, null,3);
        }

        public void GetCourseFakeUsers(int pid, Action<HttpMsg> callback)
        {
            // No error callback is passed, so failures are neither retried nor reported.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/robots?uid={0}&pid={1}", LoginUserManager.getSingleton().GetUserAccount(), pid)), false, true, callback, null, null,3);
        }

        public void GetUserCourseRecord(int recordId, Action<HttpMsg> Callback = null)
        {
            string uid = LoginUserManager.getSingleton().GetUserAccount();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", uid);
            param.Add("recordId", recordId.ToString());
            // Posted with a token, carrying uid and recordId both in the query and in the form.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/record?uid={0}&recordId={1}", uid, recordId)), true, true, Callback, null, param,3);
        }

        public void GetCoursePurchasePackage(Action<HttpMsg> Callback = null)
        {
            GetToken(token =>
            {
                string uid = LoginUserManager.getSingleton().GetUserAccount();
                // A POST that carries uid only in the query string and sends no form fields.
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl(string.Format("/api/v1/course/getpackage?uid={0}", uid))), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddHeader("token", token);

                request.Send();

            }, null);

        }

        public void UpdateCourseRecord(int packageId, string trans, Action<HttpMsg> Callback = null)
        {
            GetToken(token =>
            {
                // Posts packageId and the trans text with a token, and Callback sees any parsed
                // reply.
                var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl(string.Format("/api/v1/user/applehours"))), BestHTTP.HTTPMethods.Post, (q, p) =>
                {
                    OnRequestFinished(q, p, resp =>
                    {
                        var msg = GetHttpMsg(resp);
                        Callback?.Invoke(msg);
                    });
                });
                request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
                request.AddField("packageId", packageId.ToString());
                request.AddField("trans", trans);
                request.AddHeader("token", token);
                request.Send();
            }, null);
        }

        public void CourseClassHow(int cid, int pid, Action<HttpMsg> callback)
        {
            // A token-authenticated GET with the ids in the query. It has no error callback, so
            // failures are not retried.
            HttpRequest(CombineUrl(string.Format("/api/v1/course/classshow?uid={0}&cid={1}&pid={2}", LoginUserManager.getSingleton().GetUserAccount(), cid.ToString(), pid.ToString())), false, true, callback, null, null,3);
        }

        public void SendLogFile(string uid, string url, Action<HttpMsg> Callback)
        {
            // Sends without a token, taking the device field from DeviceHelper.GetDeviceUniqueId.
            // Only an HTTP success reaches Callback.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/v1/monitor/applogs")), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                });
            });
            request.AddField("uid", uid);
            request.AddField("device", DeviceHelper.GetDeviceUniqueId());
            request.AddField("url", url);
            request.Send();
        }

        public void SendAppLog(string level, string content, Action<HttpMsg> Callback)
        {
            // Posts level and content under the current account without a token. Only an HTTP
            // success reaches Callback, so a failed log post is dropped.
            var request = new BestHTTP.HTTPRequest(new Uri(CombineUrl("/api/account/applog")), BestHTTP.HTTPMethods.Post, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                {
                    var msg = GetHttpMsg(resp);
                    Callback(msg);
                });
            });
            request.AddField("uid", LoginUserManager.getSingleton().GetUserAccount());
            request.AddField("level", level);
            request.AddField("content", content);
            request.Send();
        }

        public void UpdateUserNetworkState(int from, int step)
        {
            string type = string.Empty;
            // Carrier data maps to "yidong", a local network to "wifi", and no connection leaves
            // type empty.
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    type = "yidong";
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    type = "wifi";
                    break;
                case NetworkReachability.NotReachable:
                    break;
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("type", type);
            // The "0" format rounds to a whole number, e.g. 123.6 ms is sent as "124". The value
            // is whatever the last timespan request measured, or 0 if none has completed.
            param.Add("ping", timeSpanPing.ToString("0"));
            param.Add("from", from.ToString());
            param.Add("step", step.ToString());
            HttpRequest(CombineUrl("/api/v1/monitor/network"), true, true, null, null, param,3);
        }

        public void CourseRecordPost(int cid, int pid, int type, int step)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("cid", cid.ToString());
            param.Add("pid", pid.ToString());
            param.Add("type", type.ToString());
            param.Add("step", step.ToString());

            Debug.Log("____CourseRecordPoststep:" + step);

            // Posted through HttpRequest with a token and no callbacks, so a failure is neither
            // retried nor reported.
            HttpRequest(CombineUrl("/api/v1/monitor/process"), true, true, null, null, param,3);
        }

        public void MonitorVideoInteract(
            int cid, int pid,
            int step, string name,
            string select, int result)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("cid", cid.ToString());
            param.Add("pid", pid.ToString());
            param.Add("step", step.ToString());
            // name and select are already strings. Their ToString calls return the same text and
            // throw if either is null.
            param.Add("name", name.ToString());
            param.Add("select", select.ToString());
            param.Add("result", result.ToString());
            HttpRequest(CombineUrl("/api/v1/monitor/videoInteract"), true, true, null, null, param,3);
        }

        public void MonitorLabInteract(int cid, int pid, int step, int result)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("cid", cid.ToString());
            param.Add("pid", pid.ToString());
            param.Add("step", step.ToString());
            param.Add("result", result.ToString());
            // Sent the same way as the other monitor posts, with a token, no callbacks and no
            // retry.
            HttpRequest(CombineUrl("/api/v1/monitor/labInteract"), true, true, null, null, param,3);
        }

        public void MonitorMatchInteract(int cid, int pid, int step, int select, int result, int total, int answerTime, int rank)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uid", LoginUserManager.getSingleton().GetUserAccount());
            param.Add("cid", cid.ToString());
            param.Add("pid", pid.ToString());
            param.Add("step", step.ToString());
            param.Add("select", select.ToString());
            param.Add("result", result.ToString());
            param.Add("total", total.ToString());
            // answerTime is sent under the key answer_time.
            param.Add("answer_time", answerTime.ToString());
            param.Add("rank", rank.ToString());
            HttpRequest(CombineUrl("/api/v1/monitor/matchInteract"), true, true, null, null, param,3);
        }

        public void DownloadTexture(string url, Action<Texture2D> finishCallback, int width = 512, int height = 512, Action<string> errorCallback = null, int TryCount = 3, float perprocessOverTime = 30)
        {
            // A null or empty url returns at once, without calling finishCallback or
            // errorCallback.
            if (string.IsNullOrEmpty(url))
                return;

            Debug.Log("DownloadTexture url is :" + url);
            System.Action<byte[]> downloadsuccess = data =>
            {
                Debug.Log("图片尺寸为" + width + "：" + height);
                // width and height only size the initial texture. LoadImage then resizes it to the
                // decoded image's own dimensions.
                Texture2D t = new Texture2D(width, height);
                t.LoadImage(data);
                finishCallback(t);
                Debug.Log("下载图片成功, 图片大小为：" + data.Length);
            };

            // No progress callback is passed. Retries and stall restarts come from Download.
            Download(url, null, downloadsuccess, errorCallback, TryCount, perprocessOverTime);
        }

        public BestHTTP.HTTPRequest Download(string url, Action<int, int> downloadProcess, Action<byte[]> finishCallback, Action<string> ErrorCallback = null, int TryCount = 3, float perprocessOverTime = 30)
        {
            // Each call, including each retry, gets its own errStr, watchdog and progress box. A
            // retry starts a whole new call with TryCount lowered by one.
            string errStr = string.Empty;

            Debug.Log("Download :" + url);
            // Single-element list used as a mutable box shared with the watchdog coroutine; the
            // request's progress writes into it, so only a download that stops moving is restarted.
            List<float> processValue = new List<float>() { 0.0f };
            //判断卡死重试的携程
            BestHTTP.HTTPRequest request = null;
            // The watchdog is created before the request so that the request's callbacks can
            // remove it. It starts running only after Send below.
            IEnumerator checkdownloadIe = DownloadingChecking(perprocessOverTime, processValue, () =>
            {
                Debug.Log("下载超时，重试");
                if (request != null)
                {
                    // The aborted request calls nothing back, so its error branch starts no
                    // second download beside the restart below.
                    request.Callback = null;
                    request.Abort();
                }
                // A stall restart passes the same TryCount, so stalls do not use up the retry
                // budget.
                Download(url, downloadProcess, finishCallback, ErrorCallback, TryCount, perprocessOverTime);
            });

            request = new BestHTTP.HTTPRequest(new Uri(url), (q, p) =>
            {
                // The response is disposed only after finishCallback returns, so finishCallback
                // must finish its work with the bytes before returning.
                OnRequestFinished(q, p, resp =>
                {
                    Debug.Log("下载完成");
                    finishCallback?.Invoke(resp.Data);
                    Singleton<FastCoroutine>.getSingleton().RemoveCoroutine(checkdownloadIe);
                    processValue = null;
                    resp.Dispose();
                }, err =>
                {
                    Singleton<FastCoroutine>.getSingleton().RemoveCoroutine(checkdownloadIe);
                    processValue = null;
                    // With TryCount 3, the request can run four times in all: the first try and
                    // three retries, each starting 3 s after the previous failure. ErrorCallback
                    // runs only once TryCount has reached 0.
                    if (TryCount > 0)
                    {
                        Debug.LogError("Download retry at " + TryCount);
                        errStr += "TryIndex = " + TryCount + "  :  " + err + "  ;";
                        TryCount--;
                        Singleton<FastCoroutine>.getSingleton().AddCoroutine(RetryWait(3, () =>
                        {
                            Download(url, downloadProcess, finishCallback, ErrorCallback, TryCount, perprocessOverTime);
                        }));
                    }
                    else
                    {
                        ErrorCallback?.Invoke(errStr);
                    }
                });
            });
            // Writes the fraction done into the shared box, e.g. 256 KB of 1024 KB gives 0.25. The
            // watchdog compares this value once a second.
            request.OnProgress = ((req, downloaded, length) =>
             {
                 processValue[0] = (float)downloaded / (float)length;
                 downloadProcess?.Invoke(downloaded, length);
             });
            // Caching is off, so every attempt fetches from the network.
            request.DisableCache = true;
            request.Send();

            // The watchdog is added after Send, so its first check runs with progress still at 0.
            Singleton<FastCoroutine>.getSingleton().AddCoroutine(checkdownloadIe);
            return request;
        }

        /// <summary>
        /// Streams the body to savePath in 1 MB fragments, appending as each fragment arrives.
        /// steamCallback gets the path only when streaming has finished. A stall restart and an
        /// error retry both delete the partial file first.
        /// </summary>
        public BestHTTP.HTTPRequest DownLoadAndSave(string url, string savePath, Action<int, int> downloadProcess, Action<string> steamCallback, Action<string> ErrorCallback = null, int TryCount = 3, float perprocessOverTime = 30)
        {
            Debug.Log("DownLoadAndSave" + url);
            string errStr = string.Empty;
            List<float> processValue = new List<float>() { 0.0f };
            BestHTTP.HTTPRequest request = null;
            // The watchdog is built before erroraction and the request because both refer to
            // checkdownloadIe to remove it.
            IEnumerator checkdownloadIe = DownloadingChecking(perprocessOverTime, processValue, () =>
            {
                if (request != null)
                {
                    // As in Download: the aborted request's error branch would start a second
                    // download appending to the same file.
                    request.Callback = null;
                    request.Abort();
                }
                Tool.FileHelper.RemoveFile(savePath);
                DownLoadAndSave(url, savePath, downloadProcess, steamCallback, ErrorCallback, TryCount, perprocessOverTime);
            });
                // Shared by the request's failure path and the catch block below. It removes the
                // watchdog, then either schedules a retry 3 s later with TryCount lowered, or
                // reports errStr through ErrorCallback once TryCount is 0.
                System.Action<string> erroraction = err =>
                {
                    Singleton<FastCoroutine>.getSingleton().RemoveCoroutine(checkdownloadIe);
                    processValue = null;
                    if (TryCount > 0)
                    {
                        Debug.LogError("下载报错:" + err + "重试倒数第" + TryCount + "次");
                        checkdownloadIe = null;
                        errStr += "TryIndex = " + TryCount + "  :  " + err + "  ;";
                        TryCount--;
                        Singleton<FastCoroutine>.getSingleton().AddCoroutine(RetryWait(3, () =>
                        {
                            // The retry appends too, so the part saved by the failed attempt goes.
                            Tool.FileHelper.RemoveFile(savePath);
                            DownLoadAndSave(url, savePath, downloadProcess, steamCallback, ErrorCallback, TryCount, perprocessOverTime);
                        }));

                    }
                    else
                    {
                        ErrorCallback?.Invoke(errStr);
                    }

                };
                // With streaming on, this callback can run once for each batch of fragments rather
                // than only at the end. Each batch is appended to savePath as it arrives, and
                // FileMode.Append creates the file when it does not yet exist.
                request = new BestHTTP.HTTPRequest(new Uri(url), (q, p) =>
                {
                    try
                    {
                        List<byte[]> fragments = p.GetStreamedFragments();
                        using (FileStream fs = new FileStream(savePath, FileMode.Append))
                        {
                            foreach (byte[] data in fragments)
                            {
                                fs.Write(data, 0, data.Length);
                            }
                        }

                        // Only the final callback goes through OnRequestFinished, so steamCallback
                        // runs once, after the last fragment is on disk.
                        if (p.IsStreamingFinished)
                        {
                            OnRequestFinished(q, p, resp =>
                            {
                                // Setting progress to 1 makes the watchdog's loop end on its next
                                // pass, even before the coroutine is removed.
                                processValue[0] = 1;
                                Debug.Log("Download finished!");
                                Debug.Log("下载后读取本地");
                                steamCallback?.Invoke(savePath);
                                Singleton<FastCoroutine>.getSingleton().RemoveCoroutine(checkdownloadIe);
                                processValue = null;
                            }, erroraction);
                        }
                    }
                    catch (Exception e)
                    {
                        // An IO error while writing, or any other exception here, goes through the
                        // same retry path as a network failure.
                        Debug.LogError(e);
                        erroraction?.Invoke(e.ToString());
                    }

                });

                request.OnProgress = ((req, downloaded, length) =>
                {
                    processValue[0] = (float)downloaded / (float)length;
                    downloadProcess?.Invoke(downloaded, length);
                });
                request.UseStreaming = true;
                request.StreamFragmentSize = 1 * 1024 * 1024;
                request.DisableCache = true;
                request.Send();

                Debug.Log("StartDownLoadAndSave" + url);
            Singleton<FastCoroutine>.getSingleton().AddCoroutine(checkdownloadIe);
            return request;
        }

        /// <summary>
        /// Wakes once a second. Each second without growth in processValue[0] adds one to
        /// currentNum, and any growth resets it to 0. With overTimeSecond 30, the action runs after
        /// the 31st stalled second, and checking then ends the loop on the next pass. The loop also
        /// ends when progress reaches 1 or the box is null or empty.
        /// </summary>
        IEnumerator DownloadingChecking(float overTimeSecond, List<float> processValue, Action overTimeAction)
        {
            float value = 0;

            int currentNum = 0;

            WaitForSeconds wait = new WaitForSeconds(1);
            bool checking = true;

            while (value < 1)
            {
                if (!checking || processValue == null || processValue.Count < 1)
                {
                    yield break;
                }

                if (value < processValue[0])
                {
                    value = processValue[0];
                    currentNum = 0;
                }
                else
                {
                    //卡死处理;
                    currentNum += 1;
                    Debug.Log("下载进度未更新 持续时间:" + currentNum + "秒,当前进度" + processValue[0] + "%");
                }

                yield return wait;

                if (currentNum > overTimeSecond)
                {
                    Debug.LogError("下载进度超时，执行超时回调");
                    overTimeAction?.Invoke();
                    checking = false;
                }
            }
        }

        #region option http

        /// <summary>
        /// argStr holds key:value pairs joined by underscores, e.g. "cid:5_pid:7" gives cid=5 and
        /// pid=7. A key or value cannot contain _ or :. Text after a second colon in a pair is
        /// dropped, a pair without a colon throws, and a repeated key throws from Dictionary.Add.
        /// </summary>
        public void HttpRequestWithArgs(string url, bool post,bool needToken = true, string callbackId = null, string errorCallbackId = null, string argStr = null,int retry =3)
        {
            Dictionary<string, string> fileds = null;
            Debug.Log("argStr" + argStr);
            if (argStr != null)
            {
                string[] args = argStr.Split('_');
                fileds = new Dictionary<string, string>();
                for (int i = 0; i < args.Length; i++)
                {
                    string[] pair = args[i].Split(':');
                    fileds.Add(pair[0], pair[1]);
                }
            }


            Action<HttpMsg> Callback = null;
            Action<string> ErrorCallback = null;
            // Results are posted through Notification under the hash of the id string, and the
            // observers for that hash are then removed. Each registered listener therefore hears
            // at most one reply.
            if (!string.IsNullOrEmpty(callbackId))
            {
                Callback = msg =>
                {
                    Notification.getSingleton().Post(callbackId.GetHashCode(), msg);
                    Notification.getSingleton().RemoveObservers(callbackId.GetHashCode());
                };
            }
            if (!string.IsNullOrEmpty(errorCallbackId))
            {
                ErrorCallback = err =>
                {
                    Notification.getSingleton().Post(errorCallbackId.GetHashCode(), err);
                    Notification.getSingleton().RemoveObservers(errorCallbackId.GetHashCode());
                };
            }

            // fileds stays null when argStr is null, so HttpRequest adds no fields.
            HttpRequest(url, post, needToken, Callback, ErrorCallback, fileds, retry);
        }

        #endregion

        //不开携程容易中断无法重试
        public void HttpRequest(string url, bool post,bool needToken = true, Action<HttpMsg> Callback = null, Action<string> ErrorCallback = null, Dictionary<string, string> fileds = null, int retry = 3)
        {
            // The request and its fields are built before the token is known, because GetToken
            // answers asynchronously. The token header is added, and the request sent, from inside
            // GetToken's callback.
            var request = new BestHTTP.HTTPRequest(new Uri(url), post ? BestHTTP.HTTPMethods.Post : BestHTTP.HTTPMethods.Get, (q, p) =>
            {
                OnRequestFinished(q, p, resp =>
                     {
                         var msg = GetHttpMsg(resp);
                         Callback?.Invoke(msg);
                     }, err =>
                     {
                         // A retry needs both a remaining count and an ErrorCallback. Each retry
                         // is a fresh call 3 s later with the lowered count, so retry 3 allows
                         // four attempts and the last error goes to ErrorCallback.
                         // OnRequestFinished also routes exceptions from Callback here, so a
                         // Callback that throws makes the request repeat.
                         if ((retry > 0) && (ErrorCallback != null))
                         {
                             retry--;
                             Singleton<FastCoroutine>.getSingleton().AddCoroutine(RetryWait(3, () =>
                            {
                                HttpRequest(url, post, needToken, Callback, ErrorCallback, fileds, retry);
                            }));
                         }
                         else
                         {
                             ErrorCallback?.Invoke(err);
                         }
                     });
            });

            if (fileds != null && fileds.Count > 0)
            {
                foreach (var line in fileds)
                    request.AddField(line.Key, line.Value);
            }
            
            if (needToken)
            {
                // If no account or token is stored, GetToken neither calls back nor reports, and
                // the request is never sent. A failure of the timespan request goes straight to
                // ErrorCallback, without the retry above.
                GetToken(token =>
                    {
                        request.AddHeader("token", token);
                        request.Send();

                    }, ErrorCallback);
            }
            else
            {
                request.Send();
            }
        }

        /// <summary>
        /// Waits with WaitForSeconds, which counts scaled game time, so Time.timeScale changes the
        /// real delay before retry runs.
        /// </summary>
        IEnumerator RetryWait(float second, Action retry)
        {
            yield return new WaitForSeconds(second);
            retry();
        }

        /// <summary>
        /// Maps the method name case-sensitively, so any other text, such as "get", falls back to
        /// GET. The request is returned unsent, and respCallback receives the response directly,
        /// without passing through OnRequestFinished.
        /// </summary>
        public BestHTTP.HTTPRequest GetHTTPRequest(Uri uri, string methodType, bool isKeepAlive, bool disableCache, Action<BestHTTP.HTTPResponse> respCallback)
        {
            var methodObj = BestHTTP.HTTPMethods.Get;
            switch (methodType)
            {
                case "Get":
                    methodObj = BestHTTP.HTTPMethods.Get;
                    break;
                case "Head":
                    methodObj = BestHTTP.HTTPMethods.Head;
                    break;
                case "Post":
                    methodObj = BestHTTP.HTTPMethods.Post;
                    break;
                case "Delete":
                    methodObj = BestHTTP.HTTPMethods.Delete;
                    break;
                case "Patch":
                    methodObj = BestHTTP.HTTPMethods.Patch;
                    break;
                case "Put":
                    methodObj = BestHTTP.HTTPMethods.Put;
                    break;
            }
            var request = new BestHTTP.HTTPRequest(uri, methodObj, isKeepAlive, disableCache, (q, p) =>
            {
                respCallback(p);
            });
            return request;
        }

        /// <summary>
        /// The HttpMsg constructor runs inside the try, so any exception from parsing the text or
        /// from building the message ends as the code "700" message rather than propagating.
        /// </summary>
        private HttpMsg GetHttpMsg(BestHTTP.HTTPResponse resp)
        {
            try
            {
                var respData = LitJson.JsonMapper.ToObject(resp.DataAsText);           
                return new HttpMsg(respData);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return new HttpMsg(null);
            }
        }

        /// <summary>
        /// A flat view of the server's JSON envelope. code is compared as text, e.g. "200", and
        /// resultStr holds result serialized back to JSON.
        /// </summary>
        public struct HttpMsg
        {
            public string code;         //code    
            public JsonData result;     //result    
            public string msg;        //msg
            public string resultStr;

            public HttpMsg(JsonData jsonData)
            {
                if (jsonData != null)
                {
                    code = jsonData["code"].ToString();
                    result = jsonData["result"];
                    resultStr = result.ToJson().ToString();
                    if (jsonData["msg"] != null)
                    {
                        msg = jsonData["msg"].ToString();
                    }
                    else
                    {
                        msg = string.Empty;
                    }
                }
                else
                {
                    // "700" is the code set for a reply that could not be read. Callers that check
                    // only for "200" treat it like any other failure.
                    code = "700";
                    result = null;
                    resultStr = "null";
                    msg = "Get HTTPMsg Error";
                }
            }
        }



        private string CombineUrl(string suburl)
        {
            // Joins the two strings with no slash handling, so every subpath in this class begins
            // with "/".
            return string.Format("{0}{1}", StringConstant.HeadUrl, suburl);
        }

        private void GetToken(Action<string> tokenCallback, Action<string> errorCallback = null)
        {
            // Every token starts with a fresh GetTimeSpan request, whose reply also updates the
            // ping and the cached server time. CodeHelper.GetToken combines the time text, user
            // account and stored token into the header value. If the timespan reply is not code
            // 200, or no login is stored, tokenCallback never runs and errorCallback is not told.
            GetTimeSpan(timespan =>
            {
                string uid = string.Empty;
                string token = string.Empty;
                if (LoginUserManager.getSingleton().CheckUserAccount() && LoginUserManager.getSingleton().CheckUserToken())
                {
                    uid = LoginUserManager.getSingleton().GetUserAccount();
                    token = LoginUserManager.getSingleton().GetUserToken();
                }

                if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(token))
                {
                    Debug.LogError("Not Exist User Info Please Login first" + uid + ":" + token);
                    return;
                }



                token = CodeHelper.GetToken(uid, timespan, token);
                tokenCallback(token);


            }, errorCallback);
        }

        private void OnRequestFinished(BestHTTP.HTTPRequest req, BestHTTP.HTTPResponse resp, Action<BestHTTP.HTTPResponse> successCallback, Action<string> errorCallback = null)
        {
            // Request states not listed here reach neither callback. An exception thrown by
            // successCallback is caught and passed as text to errorCallback, so the caller's
            // failure path also handles exceptions from its own success handler.
            switch (req.State)
            {
                case BestHTTP.HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        try
                        {
                            successCallback?.Invoke(resp);
                        }
                        catch (Exception e)
                        {
                            errorCallback?.Invoke(e.ToString());
                        }

                    }
                    else
                    {
                        // Any status outside BestHTTP's success range lands here. The error text
                        // includes the status code, the reason text and the body.
                        string err = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                            resp.StatusCode, resp.Message, resp.DataAsText);
                        Debug.Log(err);
                        errorCallback?.Invoke(err);
                    }
                    break;

                case BestHTTP.HTTPRequestStates.Error:
                    // Connection errors get a fixed user-facing message, while the exception
                    // details and URL go only to the log.
                    errorCallback?.Invoke("网络连接失败, 请检查你的网络");
                    Debug.LogError("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception") + "url =" + req.Uri);
                    break;

                case BestHTTP.HTTPRequestStates.Aborted:
                    Debug.LogError("Request Aborted!" + req.Uri);
                    // Aborted requests report the same text as connection errors. Download and
                    // DownLoadAndSave clear the request's callback before aborting, so a stall
                    // restart never reaches this branch.
                    errorCallback?.Invoke("网络连接失败, 请检查你的网络");
                    break;

                case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                    Debug.LogError("Connection Timed Out!:" + req.Uri);
                    // Connection timeouts and processing timeouts share one message. Only the log
                    // tells them apart.
                    errorCallback?.Invoke("网络连接超时, 请检查你的网络");
                    break;

                case BestHTTP.HTTPRequestStates.TimedOut:
                    Debug.LogError("Processing the request Timed Out! :" + req.Uri);
                    errorCallback?.Invoke("网络连接超时, 请检查你的网络");
                    break;
            }
        }


    }
}
