/*
 * Profile screens are driven here as a user would drive them. app.Do sends 'tap' and 'type'
 * commands by object name or path, app.Screen and app.WaitFor read the rendered text, and the
 * server's copy of the user shows what was saved. AtUserCentre gives each test a logged-in App
 * that is already on the user centre, and the test disposes it. Pick turns a picker wheel by a
 * number of items, and avatar photos come from a PNG whose path is put in STUB_PICK_IMAGE.
 */
using System;
using System.Linq;
using ApplicationManager;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J13 the user centre, J14 editing the profile, J15 suggestions.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// popType is set to 0 in the server's home data before LogIn. The quote in 'ClassLeft "'
        /// makes the wait last until the label shows a text value. The caller owns the returned
        /// App.
        /// </summary>
        private static App AtUserCentre()
        {
            var app = new App(boot: false);
            app.Server.State.Home["popType"] = 0;
            app.LogIn();
            app.Do("tap UserIconBtn");
            Assert.True(app.WaitFor("ClassLeft \""));
            return app;
        }

        private static void Pick(string scroll, int items)
        {
            // A wheel moves one item for each cell of 100 that the finger drags up.
            var wheel = GameObject.Find(scroll).GetComponent<Tool.StepScrollRect>();
            // A positive items count raises the content and a negative one lowers it; OnDrop(null)
            // then lets the wheel settle as on release.
            wheel.curContent.anchoredPosition += new Vector2(0, items * 100);
            wheel.OnDrop(null);
        }

        /// <summary>
        /// Each page opened from the user centre is recognised by its title or a field and is left
        /// by its back button. Quitting returns to Page1, clears the account and removes the user
        /// name.
        /// </summary>
        [Fact]
        public void TheUserCentreShowsTheHoursOpensItsPagesAndLogsOut()
        {
            using (var app = AtUserCentre())
            {
                Assert.Contains("UserName \"小明\"", app.Screen());
                Assert.Contains("ClassDown \"0\"", app.Screen());
                app.Do("tap MyPurchaseOrdersBtn");
                Assert.True(app.WaitFor("Title \"我的订单\""));
                app.Do("tap WebViewPage/HeadRect/BackBtn");
                app.Do("tap AboutUsBtn");
                Assert.True(app.WaitFor("Title \"关于我们\""));
                app.Do("tap WebViewPage/HeadRect/BackBtn");
                app.Do("tap SuggestBtn");
                Assert.True(app.WaitFor("currentText \"0\""));
                app.Do("tap SettingComplaintSuggestionPage/BackBtn");
                app.Do("tap EditUserInfoBtn");
                Assert.True(app.WaitFor("NickText \"小明\""));
                app.Do("tap UserBasicInfoPage/BackBtn");
                app.Do("tap quitBtn");
                Assert.True(app.WaitFor("Page1"));
                Assert.False(LoginUserManager.getSingleton().CheckUserAccount());
                Assert.DoesNotContain("UserName", app.Screen());
            }
        }

        [Fact]
        public void EveryProfileFieldIsSavedAndTheAvatarCroppedAndUploaded()
        {
            using (var app = AtUserCentre())
            {
                var photo = System.IO.Path.Combine(app.DataDir, "photo.png");
                System.IO.Directory.CreateDirectory(app.DataDir);
                System.IO.File.WriteAllBytes(photo, new Texture2D(800, 600).EncodeToPNG());
                Environment.SetEnvironmentVariable("STUB_PICK_IMAGE", photo);
                app.Do("tap EditUserInfoBtn");
                Assert.True(app.WaitFor("NickText \"小明\""));

                app.Do("tap NickNameBtn");
                // The typed nick contains a space and a '!', and both are left out of the field.
                app.Do("type NickInput 小 明!同学");
                Assert.Contains("NickInput [input \"小明同学\"]", app.Screen());
                app.Do("tap FinishBtn");
                Assert.Contains("NickText \"小明同学\"", app.Screen());

                app.Do("tap SexBtn");
                app.Do("tap Female");
                Assert.Contains("SexText \"女\"", app.Screen());

                app.Do("tap BirthdayBtn");
                Pick("YearsRect", 4);
                Pick("MonthRect", -3);
                Pick("DayRect", 30);
                // The year wheel moves up 4, the month wheel down 3 and the day wheel up 30, and
                // the day shown stops at 29, the last day of that month. After one more year the
                // saved date is 2017-02-28, so the picked month is February and day 29 fell to 28
                // in a year without 29 February.
                Assert.Contains("\"29 日\"", app.Screen());
                Pick("YearsRect", 1);
                app.Do("tap EditBirthdayPanel/SubmitBtn");
                var birth = new DateTime(2017, 2, 28);
                Assert.Contains("BirthdayText \"" + birth.ToString("yyyy-MM-dd") + "\"", app.Screen());

                app.Do("tap CountryBtn");
                // The country list has no fixed name to tap, so the ItemPre button whose label
                // reads 日本 is clicked directly.
                UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name.StartsWith("ItemPre") && b.GetComponentInChildren<Text>().text == "日本").onClick.Invoke();
                app.Do("tap EditCountryPanel/FinishBtn");
                Assert.Contains("CountryText \"日本\"", app.Screen());
                app.Do("tap RegionBtn");
                app.Do("tap EditRegionPanel/SubmitBtn");
                // The region is submitted as the wheels stand, and the result is read back to
                // compare with the server.
                var region = LoginUserManager.getSingleton().User.GetRegion();

                app.Do("tap UserBasicInfoPage/UserIconBtn");
                Assert.True(app.WaitFor("PhotoResizePanel"));
                // Cropping the 800x600 photo uploads one file and sets Imgurl to a URL that
                // contains 'avatar'.
                app.Do("tap PhotoResizePanel/SubmitBtn");
                Assert.True(app.RunUntil(() => app.Server.StoredFiles().Count == 1));
                Assert.True(app.RunUntil(() => LoginUserManager.getSingleton().User.Imgurl.Contains("avatar")));

                // Leaving the page sends the profile. The test waits for the server's nick to
                // change before it reads the other fields.
                app.Do("tap UserBasicInfoPage/BackBtn");
                var user = app.Server.FindUser("13900000000");
                Assert.True(app.RunUntil(() => { lock (app.Server.Sync) { return user.Nick == "小明同学"; } }));
                lock (app.Server.Sync)
                {
                    // The server keeps sex as '2' for 女, the birthday as yyyy-M-d without leading
                    // zeros, and the region as province and city joined by a space.
                    Assert.Equal("2", user.Sex);
                    Assert.Equal(birth.ToString("yyyy-M-d"), user.Birth);
                    Assert.Equal("日本", user.Country);
                    Assert.Equal(region, user.Province + " " + user.City);
                    Assert.NotEqual("", user.ImgUrl);
                }
            }
        }

        /// <summary>
        /// Submit is not interactable while the box is empty. The eight characters typed show as
        /// 8/200, and the 提交成功 notice leaves the screen within 5 seconds.
        /// </summary>
        [Fact]
        public void ASuggestionIsSentAndAnEmptyOneCannotBe()
        {
            using (var app = AtUserCentre())
            {
                app.Do("tap SuggestBtn");
                Assert.Contains("not interactable", app.Do("tap SettingComplaintSuggestionPage/SubmitBtn"));
                app.Do("type SettingComplaintSuggestionPage/InputField 希望多一些实验课");
                Assert.Contains("currentText \"8/200\"", app.Screen());
                app.Do("tap SettingComplaintSuggestionPage/SubmitBtn");
                Assert.True(app.WaitFor("提交成功"));
                Assert.Equal("希望多一些实验课", app.Server.Reports("/api/v1/user/suggest").Single().Fields["suggest"]);
                Assert.True(app.RunUntil(() => !app.Screen().Contains("提交成功"), 5));
            }
        }

        [Fact]
        public void TheRegionWheelsCascadeAndAProvinceWithoutCitiesSavesNoCity()
        {
            using (var app = AtUserCentre())
            {
                LoginUserManager.getSingleton().User.SetCountry("新加坡");
                // The region set here has three parts. After a submit from the region panel,
                // GetRegion holds neither the second part nor the third.
                LoginUserManager.getSingleton().User.SetRegion(new[] { "北京市", "海淀区", "中关村" });
                UIManager.GetInstance().ShowUIForms(UIConstant.EditRegionPanel);
                app.Do("tap EditRegionPanel/SubmitBtn");
                Assert.DoesNotContain("中关村", LoginUserManager.getSingleton().User.GetRegion());
                Assert.DoesNotContain("海淀区", LoginUserManager.getSingleton().User.GetRegion());
            }
        }

        [Fact]
        public void TheAgeCountsOnlyBirthdaysAlreadyPassed()
        {
            using (var app = AtUserCentre())
            {
                // The birth date is ten years ago plus one day, so the tenth birthday is tomorrow
                // and the age shown is 9.
                var birth = DateTime.Today.AddYears(-10).AddDays(1);
                LoginUserManager.getSingleton().User.SetBirthday(birth);
                app.Do("tap EditUserInfoBtn");
                Assert.True(app.WaitFor("AgeText \"9\""));
            }
        }

        [Fact]
        public void TheCropSquareShrinksWithTheZoom()
        {
            using (var app = AtUserCentre())
            {
                var panel = (PhotoResizePanel)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.PhotoResizePanel);
                var texture = new Texture2D(1200, 900);
                // Posting the texture through the notification hands it to the panel. Two fingers
                // then move apart by 20 px a frame for 25 frames, going from 120 px apart to 600.
                Core.Notification.getSingleton().Post(Core.GameConstant.USER_INPORT_PHOTO_TO_RESIZE_PANEL, texture);
                for (int i = 1; i <= 25; i++)
                {
                    // s_Touches is cleared every frame so that only the two current touches are
                    // read; fingerId 0 and 1 tell them apart.
                    Input.s_Touches.Clear();
                    Input.s_Touches.Add(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = new Vector2(500 - i * 10, 900) });
                    Input.s_Touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(600 + i * 10, 900) });
                    StubEngine.RunFrame();
                }
                Input.s_Touches.Clear();
                // The photo ends at 1.5 times its 1200 px width, checked to one decimal, and the
                // uploaded crop is about 400 px wide.
                Assert.Equal(1.5f, panel.Photo.rectTransform.sizeDelta.x / 1200f, 1);
                app.Do("tap PhotoResizePanel/SubmitBtn");
                Assert.True(app.RunUntil(() => app.Server.StoredFiles().Count == 1));
                var uploaded = new Texture2D(2, 2);
                uploaded.LoadImage(app.Server.StoredFiles().Values.Single());
                Assert.InRange(uploaded.width, 395, 405);
            }
        }

        /// <summary>
        /// A cancelled 300x200 pick followed by a 1600x1200 pick must give a 600 px upload, so the
        /// crop follows the photo that is now picked.
        /// </summary>
        [Fact]
        public void ALargePhotoPickedAfterASmallOneIsCroppedAtItsOwnScale()
        {
            using (var app = AtUserCentre())
            {
                var photo = System.IO.Path.Combine(app.DataDir, "photo.png");
                System.IO.Directory.CreateDirectory(app.DataDir);
                System.IO.File.WriteAllBytes(photo, new Texture2D(300, 200).EncodeToPNG());
                Environment.SetEnvironmentVariable("STUB_PICK_IMAGE", photo);
                app.Do("tap EditUserInfoBtn");
                Assert.True(app.WaitFor("NickText \"小明\""));
                app.Do("tap UserBasicInfoPage/UserIconBtn");
                Assert.True(app.WaitFor("PhotoResizePanel"));
                app.Do("tap PhotoResizePanel/CancelBtn");
                System.IO.File.WriteAllBytes(photo, new Texture2D(1600, 1200).EncodeToPNG());
                app.Do("tap UserBasicInfoPage/UserIconBtn");
                Assert.True(app.WaitFor("PhotoResizePanel"));
                app.Do("tap PhotoResizePanel/SubmitBtn");
                Assert.True(app.RunUntil(() => app.Server.StoredFiles().Count == 1));
                var uploaded = new Texture2D(2, 2);
                uploaded.LoadImage(app.Server.StoredFiles().Values.Single());
                Assert.Equal(600, uploaded.width);
            }
        }
    }
}
