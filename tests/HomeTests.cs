/*
 * Drives the home page, the banner and lesson web pages, the pop-up window and the share panel
 * through the App harness. Each test builds an App, logs in or opens a form directly, sends tap
 * and drag commands, and then polls the rendered screen text with WaitFor and RunUntil. Server
 * data is seeded on app.Server before login so the home page loads it, and State.NewClass is
 * called while holding Server.Sync. Share results are caught by an observer on
 * WECHAT_SHARE_RESULT, which receives the shared text as a string.
 */
using System;
using System.Linq;
using ApplicationManager;
using Core;
using Logic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J8 the home page, J16 web pages, J17 sharing a lesson record.
    /// </summary>
    public class HomeTests
    {
        [Fact]
        public void TheHomePageGreetsTheUserShowsTheCardsAndRefreshesOnAPull()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                Assert.True(app.WaitFor("PosterInfo \"立即购买\""));
                Assert.True(app.WaitFor("Banner2"));
                // The greeting comes from the logged-in user's nick, and a card with a purchase
                // poster is expected before anything has been bought.
                Assert.Contains("UserName \"小明,  你好\"", app.Screen());
                // With no finished lesson record on the server there is no past-lesson card; the
                // sharing test seeds a finished class to make Past1 appear.
                Assert.DoesNotContain("Past1", app.Screen());

                // Giving the product only changes server state, so the screen keeps the old cards
                // until a pull refreshes the list.
                app.Server.GiveProduct("13900000000", 101);
                app.Do("drag MainScrollRect 0 -50");
                // RunUntil with a condition that is never true just lets one second of frames pass
                // before the next check.
                app.RunUntil(() => false, 1);
                // A 50-point drag must not trigger the refresh, so the booking poster for the new
                // product is still absent.
                Assert.DoesNotContain("立即预约", app.Screen());
                // The longer 300-point pull does refresh, and the reloaded list shows the booking
                // card next to a purchase card.
                app.Do("drag MainScrollRect 0 -300");
                Assert.True(app.WaitFor("PosterInfo \"立即预约\""));
                Assert.Contains("PosterInfo \"去购买\"", app.Screen());
                // The waiting popup shown while refreshing must close by itself once the reload is
                // done.
                Assert.True(app.RunUntil(() => !app.Screen().Contains("WaitingPopPanel")));
            }
        }

        [Fact]
        public void ABannerOpensItsWebPageAndBackReturnsHome()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                Assert.True(app.WaitFor("Banner1"));
                app.Do("tap Banner1/PostBtn");
                // "[web \"" appears in the screen text only while a web view page is open.
                Assert.True(app.WaitFor("[web \""));
                Assert.Contains("Title \"大科学\"", app.Screen());
                app.Do("tap BackBtn");
                // Back must close the web view, and the home header with UserName must be visible
                // again.
                Assert.True(app.RunUntil(() => !app.Screen().Contains("[web")));
                Assert.Contains("UserName", app.Screen());

                // The poster button opens a second web page, titled as the course purchase page.
                app.Do("tap PosterBtn");
                Assert.True(app.WaitFor("Title \"购买课程\""));
            }
        }

        [Fact]
        public void ALessonRecordSharesToWeChat()
        {
            using (var app = new App(boot: false))
            {
                var user = app.Server.FindUser("13900000000");
                lock (app.Server.Sync)
                {
                    // A class for product 101 dated one day ago and marked Finished becomes the
                    // past-lesson record shown as Past1.
                    var record = app.Server.State.NewClass(user, app.Server.State.Products.First(p => p.Id == 101), DateTime.Now.AddDays(-1), false);
                    record.State = StubServer.ClassState.Finished;
                }
                string shared = null;
                app.LogIn();
                // The observer is added before the share tap so the result string is caught as
                // soon as it is posted.
                Notification.getSingleton().AddObserver(GameConstant.WECHAT_SHARE_RESULT, o => shared = (string)o);
                Assert.True(app.WaitFor("Past1"));
                app.Do("tap Past1/PostBtn");
                Assert.True(app.WaitFor("ShareBtn [button]"));
                app.Do("tap ShareBtn");
                Assert.True(app.WaitFor("ShareWechatFriendBtn"));
                app.Do("tap ShareWechatFriendBtn");
                Assert.True(app.RunUntil(() => shared != null));
                // The shared content for a lesson record carries the course page address.
                Assert.Contains("course.html", shared);
                app.Do("tap SharePopPanel/BackBtn");
                app.Do("tap WebViewPage/HeadRect/BackBtn");
                Assert.True(app.WaitFor("PostBtn [button]"));
                app.Do("tap Banner1/PostBtn");
                Assert.True(app.WaitFor("[web \""));
                // A banner page opened after the record page has no share button, so the button is
                // not carried over from the previous web page.
                Assert.DoesNotContain("ShareBtn", app.Screen());
            }
        }

        [Fact]
        public void ACardsStateFollowsItsProductBookingAndTime()
        {
            using (var app = new App(boot: false))
            {
                bool timed = false;
                // GetTimeSpan must complete before the card is driven, since the card states below
                // are compared against the current time.
                HttpWrapper.getSingleton().GetTimeSpan(t => timed = true);
                Assert.True(app.RunUntil(() => timed));
                var card = UIManager.GetInstance().ShowAndGetUIForm(UIConstant.HomePage).GetComponentInChildren<HomeScrollRect>(true).itemsList[0];
                // Builds a course starting startInSeconds from now with a 1800 s window, hides the
                // card and refills it so each case starts from a fresh item. For example, -60
                // gives a start 60 s ago and an end 1740 s ahead, which lies inside the window.
                Func<int, int, double, string> state = (productId, bookType, startInSeconds) =>
                {
                    long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)startInSeconds;
                    var data = new DataManager.CourseDatas.CourseData { ProductID = productId, BookType = bookType, CourseId = 7, StartTime = start.ToString(), EndTime = (start + 1800).ToString() };
                    card.Hide();
                    card.UpdateItem(data, 0, false);
                    return card.PosterInfo.text;
                };
                // Filled with only ProductID 101 and the third argument true, the card shows the
                // purchase poster.
                card.UpdateItem(new DataManager.CourseDatas.CourseData { ProductID = 101 }, 0, true);
                Assert.Equal("立即购买", card.PosterInfo.text);
                Assert.Equal("立即预约", state(101, 0, 0));
                // Product 0 with BookType 2 gives the purchase label instead of the booking label.
                Assert.Equal("去购买", state(0, 2, 0));
                // A class three days ahead shows its date in MM月dd日 form instead of a button
                // label.
                Assert.Contains(DateTime.Now.AddDays(3).ToString("MM月dd日"), state(101, 1, 3 * 86400));
                // A class starting in 95 s switches the card to the timebar countdown.
                state(101, 1, 95);
                Assert.True(card.Timebar.activeSelf);
                Assert.Equal("01", card.TimeHour.text);
                Assert.Equal("进入教室", state(101, 1, -60));
                // Product 100 with BookType 100 also opens the classroom at once, even with no
                // time offset.
                Assert.Equal("进入教室", state(100, 100, 0));
                // UpdateTime(true) must leave the card's label unchanged once the classroom is
                // open.
                card.UpdateTime(true);
                Assert.Equal("进入教室", card.PosterInfo.text);
            }
        }

        [Fact]
        public void ThePopUpTextFollowsItsTypeAndTimes()
        {
            using (var app = new App(boot: false))
            {
                var pop = (HomePopWindow)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.HomePopWindow);
                // The arguments pick the message and button text; (2, 1) gives the daily-lesson
                // offer and (3, 2) the absence notice.
                pop.ShowNSwitchMsg(2, 1);
                Assert.Contains("每天一节课", pop.MsgText.text);
                Assert.Equal("预约固定时间", pop.SubmitText.text);
                // Display runs between the two calls so the second message replaces the first on a
                // window that is already shown.
                pop.Display();
                pop.ShowNSwitchMsg(3, 2);
                Assert.Contains("你居然又缺席了", pop.MsgText.text);
                Assert.Equal("我知道了", pop.SubmitText.text);
                app.Do("tap SubmitBtn");
                Assert.DoesNotContain("SubmitBtn", app.Screen());
            }
        }

        [Fact]
        public void TheShareButtonIsOfferedToEveryAccountButTheTestAccounts()
        {
            using (var app = new App(boot: false))
            {
                foreach (var account in new[] { "1", "10001" })
                {
                    // The UID preference is read when the web view decides whether to offer
                    // sharing, so it is set before the page opens.
                    PlayerPrefs.SetString("UID", account);
                    UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
                    // A no-op action is posted on SET_SHARE_BTN_EVENT so the page has a share
                    // handler before the URL is shown.
                    Notification.getSingleton().Post(GameConstant.SET_SHARE_BTN_EVENT, (Action)(() => { }));
                    Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL, new[] { "课程回顾", "https://app.sciencecourse.example/course.html", "1", "1" });
                    Assert.True(app.WaitFor("[web \""));
                    // The share button must be present for every UID except "1".
                    Assert.Equal(account != "1", app.Screen().Contains("ShareBtn"));
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.WebViewPage);
                    // The page is closed and 0.2 s passes before the next UID, so the next loop
                    // does not see the old web view.
                    app.RunUntil(() => false, 0.2f);
                }
            }
        }

        [Fact]
        public void ASharedSongCarriesItsOwnUrl()
        {
            using (var app = new App())
            {
                // Uses a booted App and waits for the ShareSDKManager instance to exist before
                // sharing anything.
                Assert.True(app.RunUntil(() => ShareSDKManager._instance != null));
                string shared = null;
                Notification.getSingleton().AddObserver(GameConstant.WECHAT_SHARE_RESULT, o => shared = (string)o);
                var panel = (SharePopPanel)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SharePopPanel);
                // The panel is given its own song URL, and the shared result must carry that URL.
                panel.SetShareContent(5, "小球之歌", "http://test001.assetcdn.example/music/ball.mp3");
                app.Do("tap ShareWechatFriendBtn");
                Assert.True(app.RunUntil(() => shared != null));
                Assert.Contains("test001.assetcdn.example/music/ball.mp3", shared);
            }
        }
    }
}
