// Stand-in for the app's servers (the local server, not the real service): accounts, sign-in and the user endpoints.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;

namespace StubServer
{
    public partial class Server
    {
        void MapAccount()
        {
            Map("/api/serverinfo/timespan", false, r => State.Unix(Now).ToString());
            Map("/api/account/sendsms", false, SendSms);
            Map("/api/account/login", false, SmsLogin);
            Map("/api/account/wxlogin", false, WxLogin);
            Map("/api/account/bindmobile", false, BindMobile);
            Map("/api/account/wxcode", false, WxCode);
            Map("/api/account/wxloginask", false, WxLoginAsk);
            Map("/api/account/applogin", false, AppLogin);
            Map("/api/account/appbind", false, AppBind);
            Map("/api/account/guest", false, Guest);
            Map("/api/account/applog", false, Record);
            Map("/api/v1/user/get", true, r =>
            {
                if (r["id"] != "" && r["id"] != r.User.Id)
                    throw Fail("403", "无权查看该用户");
                return UserJson(r.User);
            });
            Map("/api/v1/user/detail", true, r => UserJson(r.User));
            Map("/api/v1/user/update", true, UpdateUser);
            Map("/api/v1/user/hours", true, r => HoursJson(r.User));
            Map("/api/v1/user/classhour", true, r => HoursJson(r.User));
            Map("/api/v1/user/avatar", true, Avatar);
            Map("/api/v1/user/suggest", true, Suggest);
            Map("/api/v1/user/version", true, r => State.HotFix);
            Map("/api/v1/user/patchDone", true, Record);
            Map("/api/v1/user/device", true, Record);
            Map("/api/v1/user/once", true, Record);
            Map("/api/v1/user/applehours", true, AppleHours);
        }

        /// <summary>The user object the app reads (LoginUserManager.UpdateUserInfo indexes every key).</summary>
        static JsonData UserJson(User u)
        {
            return Obj("id", u.Id, "nick", u.Nick, "imgurl", u.ImgUrl, "mobile", u.Mobile, "email", u.Email, "birth", u.Birth,
                "access_token", u.Token, "wxnick", u.WxNick, "wx_imgurl", u.WxImgUrl, "union_id", u.UnionId,
                "login_time", u.LoginTime.ToString(), "sex", u.Sex, "country", u.Country, "province", u.Province, "city", u.City);
        }

        static JsonData HoursJson(User u)
        {
            return Obj("class_done", u.ClassDone, "class_left", u.Hours);
        }

        static void CheckMobile(string mobile)
        {
            if (!Regex.IsMatch(mobile, "^1[0-9]{10}$"))
                throw Fail("400", "手机号码格式不正确");
        }

        /// <summary>A code is good for ten minutes and for one use.</summary>
        void CheckSmsCode(string mobile, string code)
        {
            if (!State.Sms.TryGetValue(mobile, out var sent) || sent.Key != code || Now - sent.Value > TimeSpan.FromMinutes(10))
                throw Fail("400", "验证码错误或已过期");
            State.Sms.Remove(mobile);
        }

        JsonData LoggedIn(User u)
        {
            State.Login(u, Now);
            return UserJson(u);
        }

        JsonData SendSms(Req r)
        {
            string mobile = r["mobile"];
            CheckMobile(mobile);
            string code = State.NewCode(6);
            State.Sms[mobile] = new System.Collections.Generic.KeyValuePair<string, DateTime>(code, Now);
            // Stands in for the SMS gateway.
            Log?.WriteLine("SMS code for " + mobile + ": " + code);
            return "";
        }

        JsonData SmsLogin(Req r)
        {
            string mobile = r["mobile"];
            CheckMobile(mobile);
            CheckSmsCode(mobile, r["vcode"]);
            var u = State.Users.Find(x => x.Mobile == mobile);
            if (u == null)
            {
                u = State.NewUser();
                u.Mobile = mobile;
            }
            return LoggedIn(u);
        }

        /// <summary>Finds or makes the WeChat account of a unionid and signs it in.</summary>
        User WeChatUser(string unionid, string nick, string img, string sex, string country, string province, string city)
        {
            var u = State.Users.Find(x => x.UnionId == unionid);
            if (u == null)
            {
                u = State.NewUser();
                u.UnionId = unionid;
                u.Sex = int.TryParse(sex, out _) ? sex : "0";
                u.Country = country;
                u.Province = province;
                u.City = city;
            }
            u.WxNick = nick;
            if (img != "")
                u.WxImgUrl = img;
            State.Login(u, Now);
            return u;
        }

        JsonData WxLogin(Req r)
        {
            if (r["unionId"] == "")
                throw Fail("400", "微信授权信息有误,请重试");
            return UserJson(WeChatUser(r["unionId"], r["wxnick"], r["wxImgurl"], r["sex"], r["country"], r["province"], r["city"]));
        }

        JsonData BindMobile(Req r)
        {
            var u = State.Users.Find(x => x.Id == r["uid"]) ?? throw Fail("404", "用户不存在,请重新登录");
            string mobile = r["mobile"];
            CheckMobile(mobile);
            if (State.Users.Any(x => x.Mobile == mobile && x != u))
                throw Fail("409", "该手机号已绑定其他账号");
            CheckSmsCode(mobile, r["vcode"]);
            u.Mobile = mobile;
            if (r["nick"] != "")
                u.Nick = r["nick"];
            return UserJson(u);
        }

        JsonData WxCode(Req r)
        {
            string code = State.NewCode(8);
            State.QrCodes[code] = null;
            Log?.WriteLine("QR login code " + code + ": confirm with GET https://" + WebHost + "/wxscan?code=" + code + "&unionid=UNIONID&nickname=NAME");
            return Obj("login_code", code, "code_url", State.Cdn + "/qrcode/" + code + ".png");
        }

        /// <summary>"no" until the code is confirmed by the scan page, then the user once.</summary>
        JsonData WxLoginAsk(Req r)
        {
            if (!State.QrCodes.TryGetValue(r["code"], out var uid))
                throw Fail("404", "二维码已失效,请重新获取");
            if (uid == null)
                return "no";
            State.QrCodes.Remove(r["code"]);
            return UserJson(State.FindUser(uid));
        }

        JsonData AppLogin(Req r)
        {
            var u = State.Users.Find(x => x.Mobile == r["mobile"] && x.Passwd != "" && x.Passwd == r["passwd"])
                ?? throw Fail("401", "手机号或密码错误");
            return LoggedIn(u);
        }

        JsonData AppBind(Req r)
        {
            string mobile = r["mobile"];
            if (r["nick"].Trim() == "")
                throw Fail("400", "请输入昵称");
            CheckMobile(mobile);
            if (r["passwd"].Length < 6)
                throw Fail("400", "密码至少6位");
            if (State.Users.Any(x => x.Mobile == mobile))
                throw Fail("409", "该手机号已注册");
            var u = State.NewUser();
            u.Nick = r["nick"].Trim();
            u.Mobile = mobile;
            u.Passwd = r["passwd"];
            return LoggedIn(u);
        }

        JsonData Guest(Req r)
        {
            var u = State.NewUser();
            u.Guest = true;
            u.Nick = "游客" + u.Id;
            return LoggedIn(u);
        }

        JsonData UpdateUser(Req r)
        {
            var u = r.User;
            if (r.F.ContainsKey("sex") && !int.TryParse(r["sex"], out _))
                throw Fail("400", "性别有误");
            string birth = r["birth"];
            if (birth != "" && birth != "0")
            {
                if (!DateTime.TryParseExact(birth, "yyyy-M-d", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _))
                    throw Fail("400", "生日格式有误");
            }
            if (r.F.ContainsKey("nick"))
                u.Nick = r["nick"];
            if (r.F.ContainsKey("sex"))
                u.Sex = r["sex"];
            if (r.F.ContainsKey("birth"))
                u.Birth = birth;
            if (r.F.ContainsKey("country"))
                u.Country = r["country"];
            if (r.F.ContainsKey("province"))
                u.Province = r["province"];
            if (r.F.ContainsKey("city"))
                u.City = r["city"];
            return UserJson(u);
        }

        /// <summary>Stores the uploaded photo on the CDN and makes it the user's avatar.</summary>
        JsonData Avatar(Req r)
        {
            if (!r.Files.TryGetValue("file", out var data) || data.Length == 0)
                throw Fail("400", "请选择头像");
            string key = "avatar/" + r.User.Id + "_" + Now.Ticks + ".jpg";
            State.Files["test001/" + key] = data;
            r.User.ImgUrl = State.Cdn + "/" + key;
            return Obj("avatar", r.User.ImgUrl);
        }

        JsonData Suggest(Req r)
        {
            if (r["suggest"].Trim() == "")
                throw Fail("400", "反馈内容不能为空");
            return Record(r);
        }

        /// <summary>An App Store purchase: unpaid unless a test approved the transaction.</summary>
        JsonData AppleHours(Req r)
        {
            string trans = r["trans"];
            if (!State.ApprovedTrans.Contains(trans) || State.UsedTrans.Contains(trans))
                throw Fail("402", "未查询到支付记录,课时未增加");
            JsonData package = null;
            foreach (JsonData p in State.Packages)
                if (State.Str(p, "id") == r["packageId"])
                    package = p;
            if (package == null)
                throw Fail("404", "套餐不存在");
            State.UsedTrans.Add(trans);
            r.User.Hours += State.Int(package, "class_num") + State.Int(package, "gift_num");
            foreach (var pid in State.Str(package, "product_ids").Split(','))
                if (int.TryParse(pid, out int id))
                    r.User.Products.Add(id);
            Record(r);
            return HoursJson(r.User);
        }
    }
}
