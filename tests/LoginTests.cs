/*
 * Covers the login flows from boot to home: WeChat login on phone and pad screens, binding a
 * mobile with an SMS code, the saved session and its expiry, trial login and registration, and the
 * hot-fix bundle fetched after login. Stub behaviour is chosen through environment variables such
 * as STUB_WECHAT_USER and STUB_SCREEN, set before app.Player.Boot, so those tests build the App
 * with boot: false. Server state such as TimeShift, QR codes and the hot-fix URL is changed
 * between Reboot calls to steer the next start.
 */
using System;
using System.Linq;
using ApplicationManager;
using Logic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J2–J6: WeChat login on a phone and a pad, binding a mobile, the saved session, trial login.
    /// </summary>
    public class LoginTests
    {
        /// <summary>
        /// Passed through STUB_WECHAT_USER as the stub WeChat sign-in result; its first field is
        /// the id later found with FindUser("wxu1").
        /// </summary>
        private const string WeChatUser = "wxu1,小明,1,中国,北京,北京";

        private static void OpenWeChatLogin(App app)
        {
            Assert.True(app.WaitFor("Page1"));
            // Two swipes with a half-second pause between them move past the intro pages, so the
            // first swipe settles before the second.
            app.Do("drag dragScroll -500 0");
            app.RunUntil(() => false, 0.5f);
            app.Do("drag dragScroll -500 0");
            Assert.True(app.WaitFor("WechatBtn [button]"));
        }

        private static bool AtHome(App app)
        {
            // Waits up to 15 s, since reaching home can include a reboot and the hot-fix check.
            return app.WaitFor("HomePage", 15);
        }

        [Fact]
        public void AWeChatUserWithoutAMobileBindsOneAndReachesHome()
        {
            using (var app = new App(boot: false))
            {
                Environment.SetEnvironmentVariable("STUB_WECHAT_USER", WeChatUser);
                // Boot is started by hand only after the environment variable is set, so the stub
                // reads the WeChat user.
                app.Player.Boot();
                OpenWeChatLogin(app);
                app.Do("tap WechatBtn");
                // This user has no mobile, so sign-in leads to the bind page instead of home.
                Assert.True(app.WaitFor("NickNameInput"));
                app.Do("type NickNameInput 小明");
                app.Do("type PhoneNumInput 13800000000");
                app.Do("tap GetCaptchaBtn");
                // The server must have issued a code, and the button then shows the resend
                // countdown.
                Assert.True(app.RunUntil(() => app.Server.LastSmsCode("13800000000") != null));
                Assert.Contains("再次获取(", app.Screen());
                // A made-up code is bound first and must be rejected with the wrong-or-expired
                // message before the real one is used.
                app.Do("type CaptchaInput 000000");
                app.Do("tap UserAgreement");
                app.Do("tap BindBtn");
                Assert.True(app.WaitFor("MsgText \"验证码错误或已过期\""));
                app.Do("type CaptchaInput " + app.Server.LastSmsCode("13800000000"));
                app.Do("tap BindBtn");
                Assert.True(AtHome(app));
                Assert.DoesNotContain("NickNameInput", app.Screen());
                // Binding stores the mobile on the WeChat user's server record.
                Assert.Equal("13800000000", app.Server.FindUser("wxu1").Mobile);
            }
        }

        [Fact]
        public void ACancelledWeChatSignInSaysSo()
        {
            // With default booting and no STUB_WECHAT_USER set in this test, the WeChat tap must
            // end with the login-failed message.
            using (var app = new App())
            {
                OpenWeChatLogin(app);
                app.Do("tap WechatBtn");
                Assert.True(app.WaitFor("登录失败,请稍后再试"));
            }
        }

        [Fact]
        public void APadLogsInByTheQrCodeOnceItIsScanned()
        {
            using (var app = new App(boot: false))
            {
                // A 1536x2048 screen makes the WeChat button show a QR code in place of app
                // sign-in.
                Environment.SetEnvironmentVariable("STUB_SCREEN", "1536x2048");
                app.Player.Boot();
                OpenWeChatLogin(app);
                app.Do("tap WechatBtn");
                Assert.True(app.WaitFor("QRCode"));
                // For 3.5 s without a scan the page must stay on the QR code.
                app.RunUntil(() => false, 3.5f);
                Assert.DoesNotContain("NickNameInput", app.Screen());
                // Confirming the only outstanding QR code on the server lets the pad continue to
                // the bind page.
                Assert.True(app.Server.ConfirmQrCode(app.Server.State.QrCodes.Keys.Single(), "wxpad", "平板"));
                Assert.True(app.WaitFor("NickNameInput"));
            }
        }

        [Fact]
        public void ASavedSessionGoesStraightHomeUntilItIsThirtyDaysOld()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                app.Reboot();
                // A reboot with a saved session must skip the intro pages and land at home.
                Assert.True(AtHome(app));
                Assert.DoesNotContain("Page1", app.Screen());
                // Shifting server time by 31 days makes the saved login older than thirty days, so
                // the next start returns to login.
                app.Server.TimeShift = TimeSpan.FromDays(31);
                app.Reboot();
                Assert.True(app.WaitFor("WechatBtn [button]"));
                Assert.DoesNotContain("HomePage", app.Screen());
            }
        }

        [Fact]
        public void TrialLoginShowsAWrongPasswordForThreeSecondsThenLogsIn()
        {
            using (var app = new App(boot: false))
            {
                app.OpenTrialLogin();
                app.Do("type MobileInput 13900000000");
                app.Do("type PasswordInput wrong");
                // LoginBtn stays not interactable until the user agreement is ticked.
                Assert.Contains("not interactable", app.Do("tap LoginBtn"));
                app.Do("tap UserAgreement");
                app.Do("tap LoginBtn");
                Assert.True(app.WaitFor("infoText"));
                // The wrong-password notice must disappear by itself within 4 s.
                Assert.True(app.RunUntil(() => !app.Screen().Contains("infoText"), 4));
                app.Do("type PasswordInput 123456");
                app.Do("tap LoginBtn");
                Assert.True(AtHome(app));
            }
        }

        [Fact]
        public void AGuestAndANewlyRegisteredUserReachHome()
        {
            // Guest entry and registration each use their own App, so neither sees the other's
            // session.
            using (var app = new App(boot: false))
            {
                app.OpenTrialLogin();
                app.Do("tap GuestBtn");
                Assert.True(AtHome(app));
            }
            using (var app = new App(boot: false))
            {
                app.OpenTrialLogin();
                app.Do("tap registBtn");
                Assert.True(app.WaitFor("RegistBtn"));
                app.Do("type TrialRegistPage/NickInput 小红");
                app.Do("type TrialRegistPage/MobileInput 13700000000");
                app.Do("type TrialRegistPage/PasswordInput abc123");
                app.Do("tap TrialRegistPage/UserAgreement");
                app.Do("tap RegistBtn");
                Assert.True(AtHome(app));
                // Registration creates the server user with the nick typed on the page.
                Assert.Equal("小红", app.Server.FindUser("13700000000").Nick);
            }
        }

        [Fact]
        public void TheHotFixBundleIsFetchedOncePatchesTheBindPageAndIsRemovedByItsDisposeScript()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                app.Reboot();
                Assert.True(AtHome(app));
                // The reboot after login fetches and applies the patch, and exactly one patchDone
                // report must reach the server.
                Assert.True(app.RunUntil(() => app.Server.Reports("/api/v1/user/patchDone").Count == 1));
                Assert.Equal("1.2.1", LoginUserManager.getSingleton().GetLocalVersion());
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                // The patched bind page shows the new version in its subtitle.
                Assert.Contains("绑定手机号后即可预约课程 (1.2.1)", app.Screen());
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SMSRegisterPage);

                app.Reboot();
                Assert.True(AtHome(app));
                // Over both reboots the hot-fix bundle must be requested exactly once.
                Assert.Single(app.Requests(), l => l.Contains("hotfix0611.assetbundle"));
                var errors = new System.Collections.Generic.List<string>();
                // Exceptions are only collected while ClearUserInfo runs, which is when the
                // dispose script removes the patch.
                Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) errors.Add(message); };
                Application.logMessageReceived += onLog;
                LoginUserManager.getSingleton().ClearUserInfo();
                Application.logMessageReceived -= onLog;
                Assert.Empty(errors);
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                // After removal the bind page no longer shows the patched version text.
                Assert.DoesNotContain("(1.2.1)", app.Screen());
            }
        }

        [Fact]
        public void ALoginExpiresAfterThirtyDaysOfServerTime()
        {
            using (var app = new App(boot: false))
            {
                bool done = false;
                // Server time is 40 days ahead, and GetTimeSpan must finish so the client uses
                // that offset.
                app.Server.TimeShift = TimeSpan.FromDays(40);
                HttpWrapper.getSingleton().GetTimeSpan(s => done = true);
                Assert.True(app.RunUntil(() => done));
                var now = DateTimeOffset.UtcNow.AddDays(40).ToUnixTimeSeconds();
                // now is the shifted server time, so 29 × 86400 = 2,505,600 s before it is still
                // valid and 31 days before it is expired.
                LoginUserManager.getSingleton().SaveLoginTime((now - 29 * 86400).ToString());
                Assert.False(LoginUserManager.getSingleton().CheckExpiried());
                LoginUserManager.getSingleton().SaveLoginTime((now - 31 * 86400).ToString());
                Assert.True(LoginUserManager.getSingleton().CheckExpiried());
            }
        }

        [Fact]
        public void TheBindPageChecksThePrefixTheLengthsAndTheAgreement()
        {
            using (var app = new App(boot: false))
            {
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                app.Do("type NickNameInput 小明");
                // A number starting with 120 must be rejected with the unsupported-prefix message.
                app.Do("type PhoneNumInput 12000000000");
                Assert.Contains("很抱歉，目前暂不支持您输入的手机号段", app.Screen());
                // Ten digits leave the captcha button disabled, and the eleven-digit number
                // enables it.
                app.Do("type PhoneNumInput 1380000000");
                Assert.Contains("GetCaptchaBtn [button, not interactable]", app.Screen());
                app.Do("type PhoneNumInput 13800000000");
                Assert.Contains("GetCaptchaBtn [button]", app.Screen());
                // A five-digit code keeps BindBtn disabled even with the agreement ticked, and six
                // digits enable it.
                app.Do("type CaptchaInput 12345");
                app.Do("tap UserAgreement");
                Assert.Contains("BindBtn [button, not interactable]", app.Screen());
                app.Do("type CaptchaInput 123456");
                Assert.Contains("BindBtn [button]", app.Screen());
                // Tapping the agreement again unticks it and disables BindBtn.
                app.Do("tap UserAgreement");
                Assert.Contains("BindBtn [button, not interactable]", app.Screen());
            }
        }

        [Fact]
        public void AHotFixBundleThatCannotBeFetchedIsAskedForOneTryAtATime()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                // Pointing the Android hot-fix URL at a missing bundle makes every fetch after
                // login fail.
                app.Server.State.HotFix["android_url"] = "http://test001.assetcdn.example/AssetBundles/Android/missing.assetbundle";
                Func<int> asked = () => app.Requests().Count(l => l.Contains("missing.assetbundle"));
                app.Reboot();
                Assert.True(app.RunUntil(() => asked() > 0, 15));
                app.RunUntil(() => false, 6);
                // In 6 s the failing fetch must be retried between 4 and 10 times, one request
                // after another, and home is never reached.
                Assert.InRange(asked(), 4, 10);
                Assert.DoesNotContain("HomePage", app.Screen());
            }
        }

        [Fact]
        public void AHotFixBundleThatDoesNotLoadIsSaidAndFetchedAgainOnTheNextLogin()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                app.Reboot();
                Assert.True(AtHome(app));
                string url = (string)app.Server.State.HotFix["android_url"];
                // The cached bundle path is HotFixAssetBundlePath formatted with the URL's hash
                // code, the same way the app names its download.
                string bundle = string.Format(StringConstant.HotFixAssetBundlePath, url.GetHashCode());
                // The cache is overwritten with text that cannot load as a bundle.
                System.IO.File.WriteAllText(bundle, "no bundle");
                app.Reboot();
                Assert.True(app.WaitFor("登录失败,请稍后再试", 15));
                Assert.True(app.WaitFor("WechatBtn [button]"));
                // After the failed load the login page shows the error and the bad cache file is
                // deleted.
                Assert.False(System.IO.File.Exists(bundle));
                app.Reboot();
                Assert.True(AtHome(app));
                // The next start fetches the bundle again, so the server sees two requests in
                // total.
                Assert.Equal(2, app.Requests().Count(l => l.Contains("hotfix0611.assetbundle")));
            }
        }
    }
}
