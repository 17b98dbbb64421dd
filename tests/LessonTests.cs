/*
 * Runs lessons from the home page to the end and back, and tests single course-scene parts on
 * their own. PracticeAtHome gives the user two hours, sets popType to 0 and the stub video length,
 * then logs in. Enter taps the ready card, confirms the one-hour cost and waits for the Course
 * scene. Steps reads the progress reports the server got as "type:step" strings. Other tests load
 * one prefab by zipping its file in memory and loading that as an asset bundle, or they post sound
 * events straight through Notification.
 */
using System;
using System.Linq;
using ApplicationManager;
using Core;
using Logic;
using Tool;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J11 taking a lesson, J12 its steps, J19 sounds.
    /// </summary>
    public class LessonTests
    {
        /// <summary>
        /// Returns an App the caller must dispose. STUB_VIDEO_SECONDS is set after construction and
        /// before login, and the resume test passes "3" in place of the default "1".
        /// </summary>
        private static App PracticeAtHome(string videoSeconds = "1")
        {
            var app = new App(boot: false);
            Environment.SetEnvironmentVariable("STUB_VIDEO_SECONDS", videoSeconds);
            app.Server.GiveHours("13900000000", 2);
            app.Server.State.Home["popType"] = 0;
            app.LogIn();
            return app;
        }

        private static void Enter(App app)
        {
            Assert.True(app.WaitFor("PosterInfo \"进入教室\""));
            app.Do("tap Card1/PosterBtn");
            // The confirmation dialog must name a cost of one lesson hour before the second button
            // confirms entry.
            Assert.True(app.WaitFor("会消耗 1 个课时"));
            app.Do("tap SelectionWarnningWindow/btn2");
            Assert.True(app.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Course"));
        }

        private static string[] Steps(App app)
        {
            // Joins each process report's type and step fields, so a report with type 1 and step 3
            // becomes "1:3". The order is the order Reports returns.
            return app.Server.Reports("/api/v1/monitor/process").Select(r => r.Fields["type"] + ":" + r.Fields["step"]).ToArray();
        }

        [Fact]
        public void TheSampleLessonRunsToTheEndAndReturnsHome()
        {
            using (var app = PracticeAtHome())
            {
                Enter(app);
                // "key A" answers the first prompt, which is what moves the lesson on to the
                // colouring step.
                Assert.True(app.WaitFor("tip1", 20));
                app.Do("key A");
                Assert.True(app.WaitFor("ChoseTexture", 20));
                Assert.True(app.WaitFor("QuitBtn", 30));
                Assert.True(app.WaitFor("userName \"小明\""));
                app.Do("tap QuitBtn");
                Assert.True(app.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 30));
                Assert.True(app.WaitFor("UserName", 10));
                // The first five reports must be steps 1 to 5 of type 1, in order.
                Assert.Equal(new[] { "1:1", "1:2", "1:3", "1:4", "1:5" }, Steps(app).Take(5));
                // The remaining reports are sorted before comparing, because only their set
                // matters: exactly "3:5" and "4:5".
                Assert.Equal(new[] { "3:5", "4:5" }, Steps(app).Skip(5).OrderBy(s => s));
                // Finishing the lesson must send exactly one finish report.
                Assert.Single(app.Server.Reports("/api/v1/course/finish"));
            }
        }

        [Fact]
        public void ALessonLeftMidwayResumesAtTheSavedStep()
        {
            using (var app = PracticeAtHome("3"))
            {
                Enter(app);
                Assert.True(app.WaitFor("tip1", 20));
                app.Do("key A");
                Assert.True(app.WaitFor("ChoseTexture", 20));
                // Leaving through ExitBtn and confirming returns home, and the server must have
                // been told of the step left at, "2:3".
                app.Do("tap ExitBtn");
                Assert.True(app.WaitFor("是否确认退出当前课程？"));
                app.Do("tap CourseVideoPage/MediaWarnningWindow/Btn1Panel/btn");
                Assert.True(app.WaitFor("UserName", 10));
                Assert.True(app.RunUntil(() => Steps(app).Contains("2:3")));
                Enter(app);
                Assert.True(app.WaitFor("ChoseTexture", 20));
                // Re-entry must skip the first prompt and resume at the saved colouring step,
                // reported as "1:3".
                Assert.DoesNotContain("tip1", app.Screen());
                Assert.Equal("1:3", Steps(app).Last());
            }
        }

        [Fact]
        public void ALessonEnteredBeforeItsStartCountsDownFirst()
        {
            // The App is created outside the using statement but still disposed by it.
            var app = new App(boot: false);
            using (app)
            {
                Environment.SetEnvironmentVariable("STUB_VIDEO_SECONDS", "1");
                app.Server.GiveProduct("13900000000", 101);
                app.Server.State.Home["popType"] = 0;
                lock (app.Server.Sync)
                {
                    var user = app.Server.FindUser("13900000000");
                    // The class starts 8 s from now, so entering at once lands before the start
                    // time.
                    app.Server.State.NewClass(user, app.Server.State.Products.First(p => p.Id == 101), DateTime.Now.AddSeconds(8), false);
                }
                app.LogIn();
                Assert.True(app.WaitFor("EnterBtn [button]"));
                app.Do("tap Card2/EnterBtn");
                // The TVtext countdown shows "00:0…" while the start is under ten seconds away.
                Assert.True(app.WaitFor("TVtext \"00:0", 15));
                // No first step may be reported while the countdown runs; it must arrive within 15
                // s, once the start time has passed.
                Assert.DoesNotContain(Steps(app), s => s == "1:1");
                Assert.True(app.RunUntil(() => Steps(app).Contains("1:1"), 15));
            }
        }

        [Fact]
        public void AFailedBundleDownloadOffersOnlyTheWayOut()
        {
            using (var app = PracticeAtHome())
            {
                // Pointing the sample lesson's second entry at the bundle "Missing" makes its
                // download fail after entry.
                app.Server.State.Lessons["sample"][1]["bundle"] = "Missing";
                Enter(app);
                Assert.True(app.WaitFor("网络加载出错，请退出重试", 40));
                // The error window's only button must take the user back to the Main scene.
                app.Do("tap WarnningWindow/Btn1Panel/btn");
                Assert.True(app.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 10));
            }
        }

        [Fact]
        public void TheStarsFollowTheAverageScore()
        {
            using (var app = new App(boot: false))
            {
                var zipped = new System.IO.MemoryStream();
                using (var zip = new System.IO.Compression.ZipArchive(zipped, System.IO.Compression.ZipArchiveMode.Create, true))
                {
                    // The prefab file is packed into a zip in memory, and
                    // AssetBundle.LoadFromMemory loads those bytes.
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, "data/bundles/CourseResultPage/CourseResultPage.prefab", "CourseResultPage.prefab");
                }
                var prefab = AssetBundle.LoadFromMemory(zipped.ToArray()).LoadAsset<GameObject>("CourseResultPage");
                var page = UnityEngine.Object.Instantiate(prefab, UIManager.GetInstance().mainCanvas.transform).GetComponent<CourseResultPage>();
                // The nick is set before InterfaceShow because the result page shows it in
                // userName.
                LoginUserManager.getSingleton().User = new LoginUserManager.UserInfo { Nick = "小明" };
                // Scores 94, 95 and 95 must settle at nine active stars within 8 s.
                page.InterfaceShow(94, 95, 95);
                Assert.True(app.RunUntil(() => page.starList.Count(s => s.activeSelf) == 9, 8));
                app.RunUntil(() => false, 0.5f);
                // Half a second later the count must still be nine, so the star display has
                // stopped changing.
                Assert.Equal(9, page.starList.Count(s => s.activeSelf));
                Assert.Equal("小明", page.userName.text);
            }
        }

        [Fact]
        public void ASoundPlaysOnceOrLoopsUntilStopped()
        {
            using (var app = new App(boot: false))
            {
                // Getting the singleton first makes the manager exist before sound events are
                // posted.
                var sounds = AudioClipManager.getSingleton();
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "start");
                // Playing once must create exactly one AudioSource, which does not loop and stops
                // within 0.8 s.
                var source = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single();
                Assert.True(source.isPlaying);
                Assert.False(source.loop);
                app.RunUntil(() => false, 0.8f);
                Assert.False(source.isPlaying);
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, "big");
                // The looping sound is found as the single source that is playing, since the
                // finished one-shot source may still exist.
                var loop = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying);
                Assert.True(loop.loop);
                app.RunUntil(() => false, 0.8f);
                Assert.True(loop.isPlaying);
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, "big");
                Assert.False(loop.isPlaying);
            }
        }

        [Fact]
        public void TheColouringModuleShownAgainRunsOneCleanRound()
        {
            using (var app = new App(boot: false))
            {
                var zipped = new System.IO.MemoryStream();
                using (var zip = new System.IO.Compression.ZipArchive(zipped, System.IO.Compression.ZipArchiveMode.Create, true))
                {
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, "data/bundles/BallChange/BallChange.prefab", "BallChange.prefab");
                }
                // The loaded prefab is registered under "BallChange" so UIManager can show it by
                // name.
                UIManager.GetInstance().AddFormToALLDic("BallChange", AssetBundle.LoadFromMemory(zipped.ToArray()).LoadAsset<GameObject>("BallChange"));
                var page = (BallChange)UIManager.GetInstance().ShowAndGetUIForm("BallChange");
                UIManager.GetInstance().CloseOrReturnUIForms("BallChange");
                // Showing the form a second time is the case under test, so it is closed and
                // reopened before the round starts.
                UIManager.GetInstance().ShowUIForms("BallChange");
                app.Do("tap Content/1");
                var buckets = page.transform.Find("Texture1/bucket");
                var time = page.transform.Find("Time").GetComponent<UnityEngine.UI.Text>();
                app.RunUntil(() => false, 0.5f);
                // After tapping the first colour the board must hold five buckets.
                Assert.Equal(5, buckets.childCount);

                // The board posts one painted part per colour; after the fifth the round is won.
                for (int i = 0; i < 5; i++)
                {
                    Notification.getSingleton().Post((int)Notification.Type.NOTIFY_BALL_GRAY_SHOW, null);
                }
                // The game-over panel must appear within 4 s of the fifth painted part.
                Assert.True(app.RunUntil(() => page.transform.Find("gameover").gameObject.activeSelf, 4));
                app.RunUntil(() => false, 1);
                // Two more close-and-show cycles follow, and the timer must then count down from a
                // fresh start to "299" with all five buckets back.
                for (int i = 0; i < 2; i++)
                {
                    UIManager.GetInstance().CloseOrReturnUIForms("BallChange");
                    UIManager.GetInstance().ShowUIForms("BallChange");
                }
                Assert.True(app.RunUntil(() => time.text == "299", 35));
                Assert.Equal(5, buckets.childCount);
            }
        }

        [Fact]
        public void ASoundStoppedEarlyGivesUpItsSourceOnce()
        {
            using (var app = new App(boot: false))
            {
                var sounds = AudioClipManager.getSingleton();
                // A one-shot "big" is stopped at once by the loop-end event, before it could
                // finish by itself.
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "big");
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, "big");
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, "big");
                // After the loop starts only one AudioSource exists, so stopping the one-shot
                // early left no second source behind.
                var loop = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single();
                Assert.True(loop.isPlaying && loop.loop);
                app.RunUntil(() => false, 0.8f);
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "start");
                // A new one-shot while the loop runs adds one source, and the loop must keep
                // playing until its own end event.
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<AudioSource>().Length);
                Assert.True(loop.isPlaying && loop.loop);
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, "big");
                Assert.False(loop.isPlaying);
            }
        }
    }
}
