/*
 * Runs the booking pages end to end through App, each test with a fresh data folder and in-process
 * server, and checks both the screen text and what the server recorded (the user's classes or
 * weekly rule). Most tests start from OwnerAtHome, where user 13900000000 owns product 101 and is
 * logged in on the home page. Day, week and slot buttons are clicked by invoking their onClick,
 * found through the page component in the scene; other controls go through the Player's tap
 * command. Disposing each App stops its server and resets the engine. The week-label test calls
 * DateHelper alone, with no app.
 */
using System;
using System.Linq;
using ApplicationManager;
using Logic;
using Tool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J9 booking one lesson (book, change, cancel) and J10 a weekly timetable.
    /// </summary>
    public class BookingTests
    {
        /// <summary>
        /// Looks the page up again on each call, so after a page is reopened the test must fetch it
        /// anew, as the first test does after changing a booking.
        /// </summary>
        private static T Page<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// The day is a child index of the day strip: index 1 is tomorrow, as the first test shows
        /// by expecting a booking at Today+1.
        /// </summary>
        private static void PickDay(ReservationSingleCoursePage page, int day)
        {
            page.DaysScroll.content.GetChild(day).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// Matches the label exactly, with the space after the colon ("10: 00"); First throws when
        /// no slot matches, which fails the test.
        /// </summary>
        private static void PickSlot(Transform slots, string time)
        {
            slots.GetComponentsInChildren<ReservationTimeItem>().First(t => t.Time.text == time).SelectBtn.onClick.Invoke();
        }

        /// <summary>
        /// Built with boot off because LogIn sets the trial-login switch before booting; the
        /// product and the home state must also be on the server before that boot.
        /// </summary>
        private static App OwnerAtHome()
        {
            var app = new App(boot: false);
            app.Server.GiveProduct("13900000000", 101);
            app.Server.State.Home["popType"] = 0;
            app.LogIn();
            Assert.True(app.WaitFor("PosterInfo \"立即预约\""));
            return app;
        }

        [Fact]
        public void ALessonIsBookedMovedAndCancelled()
        {
            using (var app = OwnerAtHome())
            {
                app.Do("tap Card2/PosterBtn");
                var page = Page<ReservationSingleCoursePage>();
                // Submit stays disabled until a slot is picked.
                Assert.Contains("SubmitBtn [button, not interactable]", app.Screen());
                PickDay(page, 1);
                PickSlot(page.TimeSelectionContent, "10: 00");
                app.Do("tap SubmitBtn");
                Assert.True(app.WaitFor("你已成功预约!"));
                // Day 1 with "10: 00" gives Today+1 at 10:00, shown with two spaces before the
                // time and before 开始.
                var tomorrow = DateTime.Today.AddDays(1).AddHours(10);
                Assert.Contains(tomorrow.ToString("MM月dd日  HH:mm") + "  开始", app.Screen());
                Assert.Contains("彩色小球的秘密", app.Screen());
                Assert.Equal(tomorrow, app.Server.ClassesOf("10001").Single().Start);
                app.Do("tap SingleCourseReservationSuccessPage/CloseBtn");
                Assert.True(app.WaitFor("PosterInfo \"明天 | "));

                // Tapping a booked card opens a warning window instead of the page; closing it
                // must leave no window behind.
                app.Do("tap Card2/PosterBtn");
                Assert.True(app.WaitFor("修改当前预约"));
                app.Do("tap SelectionWarnningWindow/CloseBtn");
                Assert.DoesNotContain("修改当前预约", app.Screen());
                app.Do("tap Card2/PosterBtn");
                Assert.True(app.WaitFor("修改当前预约"));
                app.Do("tap SelectionWarnningWindow/btn2");
                page = Page<ReservationSingleCoursePage>();
                PickDay(page, 2);
                PickSlot(page.TimeSelectionContent, "11: 30");
                app.Do("tap SubmitBtn");
                Assert.True(app.WaitFor("你已成功预约!"));
                // Day 2 at "11: 30" gives Today+2 plus 11.5 hours; only booked classes count, and
                // exactly one must be left.
                Assert.Equal(DateTime.Today.AddDays(2).AddHours(11.5), app.Server.ClassesOf("10001").Single(c => c.State == StubServer.ClassState.Booked).Start);
                app.Do("tap SingleCourseReservationSuccessPage/CloseBtn");
                Assert.True(app.WaitFor("11:30\""));

                app.Do("tap Card2/PosterBtn");
                Assert.True(app.WaitFor("取消当前预约"));
                // Cancelling takes two steps: the cancel button, then btn2 in the confirmation.
                app.Do("tap SelectionWarnningWindow/Btn1Panel/btn");
                Assert.True(app.WaitFor("确认取消"));
                app.Do("tap SelectionWarnningWindow/btn2");
                Assert.True(app.WaitFor("你已成功取消!"));
                Assert.DoesNotContain(app.Server.ClassesOf("10001"), c => c.State == StubServer.ClassState.Booked);
            }
        }

        [Fact]
        public void AWeeklyTimetableIsBookedFromTheHomePopUp()
        {
            // This test leaves the home state as the server seeds it, and expects the weekly
            // pop-up on login.
            var app = new App(boot: false);
            using (app)
            {
                app.Server.GiveProduct("13900000000", 101);
                app.LogIn();
                Assert.True(app.WaitFor("预约固定时间"));
                app.Do("tap HomePopWindow/SubmitBtn");
                Assert.True(app.WaitFor("SelectCountText \"0\""));
                var page = Page<ReservationFixedCoursesPage>();
                // Week child 1 is Monday and child 3 Wednesday, as the saved rule shows.
                page.WeeksScroll.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
                PickSlot(page.TimeSelectionContent, "19: 00");
                PickSlot(page.TimeSelectionContent, "09: 00");
                page.WeeksScroll.content.GetChild(3).GetComponent<Button>().onClick.Invoke();
                PickSlot(page.TimeSelectionContent, "10: 30");
                app.Do("tap SelectedBtn");
                Assert.Contains("每周一", app.Screen());
                app.Do("tap ReservationFixedCoursesPage/SubmitBtn");
                Assert.True(app.WaitFor("确认预约"));
                app.Do("tap BottomBtn2");
                // The condition is never true, so this only runs frames for 0.2 s before the
                // submit panel is tapped.
                app.RunUntil(() => false, 0.2f);
                app.Do("tap SubmitPanel/SubmitBtn");
                Assert.True(app.WaitFor("我知道了"));
                Assert.Contains("开始", app.Screen());
                // The rule joins days with commas and each day's times with bars, with no space in
                // the times. Monday's picks were made 19:00 first, yet the rule lists 09:00 first,
                // so times come out sorted.
                Assert.Equal("周一|09:00|19:00,周三|10:30", app.Server.FindUser("13900000000").Rule);
                app.Do("tap BottomBtn1");
                Assert.True(app.RunUntil(() => !app.Screen().Contains("SelectCountText")));
            }
        }

        [Fact]
        public void AWeekTakesAtMostSevenPicksAndTodaysPastSlotsAreOff()
        {
            using (var app = OwnerAtHome())
            {
                // Opens the week page straight from the UI manager, with no card tap.
                UIManager.GetInstance().ShowUIForms(UIConstant.ReservationFixedCoursesPage);
                app.RunUntil(() => false, 0.2f);
                var page = Page<ReservationFixedCoursesPage>();
                foreach (var time in new[] { "09: 00", "09: 30", "10: 00", "10: 30", "11: 00", "11: 30", "12: 00" })
                {
                    PickSlot(page.TimeSelectionContent, time);
                }
                Assert.Contains("SelectCountText \"7\"", app.Screen());
                // An eighth pick is refused with a warning, and the count stays at 7.
                PickSlot(page.TimeSelectionContent, "12: 30");
                Assert.Contains("我们建议孩子一周上课时间不超过7次", app.Screen());
                Assert.Contains("SelectCountText \"7\"", app.Screen());
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.ReservationFixedCoursesPage);

                // opened and now bracket the page opening. A slot that has started by opened must
                // block clicks, one after now must not, and a slot with no CanvasGroup counts as
                // open.
                var opened = DateTime.Now;
                var single = (ReservationSingleCoursePage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.ReservationSingleCoursePage);
                var now = DateTime.Now;
                foreach (var slot in single.TimeSelectionContent.GetComponentsInChildren<ReservationTimeItem>())
                {
                    // "10: 00" splits into "10" and " 00"; int.Parse accepts the leading space,
                    // giving 10 hours and 0 minutes.
                    var parts = slot.Time.text.Split(':');
                    var start = DateTime.Today.AddHours(int.Parse(parts[0])).AddMinutes(int.Parse(parts[1]));
                    // A slot that starts while the page opens is the boundary, so it is not checked.
                    if (start > opened && start <= now)
                    {
                        continue;
                    }
                    var group = slot.GetComponent<CanvasGroup>();
                    Assert.Equal(start > now, group == null || group.blocksRaycasts);
                }
            }
        }

        [Fact]
        public void ChoosingTheSameSlotOnAnotherDayMovesTheSelection()
        {
            using (var app = OwnerAtHome())
            {
                app.Do("tap Card2/PosterBtn");
                var page = Page<ReservationSingleCoursePage>();
                PickDay(page, 1);
                PickSlot(page.TimeSelectionContent, "15: 00");
                PickDay(page, 3);
                PickSlot(page.TimeSelectionContent, "15: 00");
                // The second day's 15:00 takes the selection from day 1 rather than adding to it,
                // and submit is enabled.
                Assert.Equal(3, page.curSelectTimeDayIndex);
                Assert.Contains("SubmitBtn [button]", app.Screen());
            }
        }

        [Fact]
        public void ARefusedBookingShowsTheServersMessage()
        {
            using (var app = OwnerAtHome())
            {
                app.Do("tap Card2/PosterBtn");
                // The server runs alongside the engine, so its user data is changed under its Sync
                // lock, as App.Requests reads it.
                lock (app.Server.Sync)
                {
                    // Products are removed after the page opened, so the booking is refused only
                    // on submit; the page must stay open and show the server's message.
                    app.Server.FindUser("13900000000").Products.Clear();
                }
                var page = Page<ReservationSingleCoursePage>();
                PickDay(page, 1);
                PickSlot(page.TimeSelectionContent, "10: 00");
                app.Do("tap SubmitBtn");
                Assert.True(app.WaitFor("infoText \""));
                Assert.Contains("TimeSelectionContent", app.Screen());
            }
        }

        [Fact]
        public void FromASundayEveryLaterDayIsNextWeek()
        {
            // A Sunday at 10:00. Weeks run Monday to Sunday: two days later is next week's
            // Tuesday, six days and 23 hours later is next Sunday, and eight days later falls
            // outside next week and gets no prefix.
            var sunday = new DateTime(2026, 12, 13, 10, 0, 0);
            Assert.Equal("下周二", DateHelper.ConvertDateToCustomWeekDay(sunday, sunday.AddDays(2)));
            Assert.Equal("下周日", DateHelper.ConvertDateToCustomWeekDay(sunday, sunday.AddDays(7).AddHours(-1)));
            Assert.Equal("周一", DateHelper.ConvertDateToCustomWeekDay(sunday, sunday.AddDays(8)));
            var wednesday = sunday.AddDays(3);
            // From Wednesday, four days later is this week's Sunday, and five days later is next
            // week's Monday.
            Assert.Equal("本周日", DateHelper.ConvertDateToCustomWeekDay(wednesday, wednesday.AddDays(4)));
            Assert.Equal("下周一", DateHelper.ConvertDateToCustomWeekDay(wednesday, wednesday.AddDays(5)));
        }

        [Fact]
        public void AReopenedWeekPageSumsUpOnlyItsNewPicks()
        {
            using (var app = OwnerAtHome())
            {
                Assert.True(app.WaitFor("Banner2"));
                app.Do("tap Banner2/PostBtn");
                Assert.True(app.WaitFor("SelectCountText \"0\""));
                var page = Page<ReservationFixedCoursesPage>();
                page.WeeksScroll.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
                PickSlot(page.TimeSelectionContent, "09: 00");
                app.Do("tap SelectedBtn");
                Assert.Contains("每周一", app.Screen());
                app.Do("tap ReservationFixedCoursesPage/CloseBtn");
                app.Do("tap Banner2/PostBtn");
                // The page fetched before closing is used again after reopening, so the clicks
                // reach the shown page only if reopening shows that same object. The summary must
                // then list Wednesday alone.
                page.WeeksScroll.content.GetChild(3).GetComponent<Button>().onClick.Invoke();
                PickSlot(page.TimeSelectionContent, "10: 30");
                app.Do("tap SelectedBtn");
                Assert.Contains("每周三", app.Screen());
                Assert.DoesNotContain("每周一", app.Screen());
            }
        }
    }
}
