/*
 * Checks the rules that the Core and Tool helpers must keep: observer registration on the shared
 * notification hub, singleton teardown, token and MD5 strings, name filtering, calendar
 * arithmetic, the fixed-reservation rule text and the HTTP reply envelope. Each test builds its
 * input inline and compares against values worked out by hand, so the expected strings double as
 * examples of each format.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ApplicationManager;
using Core;
using LitJson;
using Tool;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules in Core/ and Tool/ that the jobs rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Private notification key, so observers from other tests on the shared hub never receive
        /// these posts; the string hash only needs to stay stable within one run.
        /// </summary>
        private static readonly int Code = "RulesTests.Code".GetHashCode();

        [Fact]
        public void NotificationFiresAnObserverAddedTwiceOnceAndStopsAfterRemove()
        {
            var notification = Notification.getSingleton();
            int calls = 0;
            Action<object> observer = o => calls += (int)o;
            // The same delegate is added twice, yet one post of 2 leaves calls at 2, so a
            // duplicate add must not register a second call.
            notification.AddObserver(Code, observer);
            notification.AddObserver(Code, observer);
            notification.Post(Code, 2);
            Assert.Equal(2, calls);
            notification.RemoveObserver(Code, observer);
            notification.Post(Code, 2);
            Assert.Equal(2, calls);
            // Posting a key that has no observers must simply do nothing and not throw.
            notification.Post("nobody listens".GetHashCode(), 1);
        }

        [Fact]
        public void SingletonDestroyGivesANewInstance()
        {
            var first = Notification.getSingleton();
            Assert.Same(first, Singleton<Notification>.getSingleton());
            // Destroy drops the stored instance, so the next getSingleton builds a fresh one.
            first.Destroy();
            Assert.NotSame(first, Notification.getSingleton());
        }

        [Fact]
        public void TokenIsUidTimeAndMd5OfUidTimeAndReversedToken()
        {
            string hash;
            using (var md5 = MD5.Create())
            {
                // Expected digest input is uid + time + token reversed: "12" + "1600000000" +
                // "edcba" gives "121600000000edcba", hashed to lower-case hex without dashes.
                hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes("121600000000edcba"))).Replace("-", "").ToLower();
            }
            Assert.Equal("12.1600000000." + hash, CodeHelper.GetToken("12", "1600000000", "abcde"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Helper.Md5("abc"));
            // Empty input yields an empty string rather than the digest of nothing.
            Assert.Equal(string.Empty, Md5Helper.Md5(string.Empty));
        }

        [Fact]
        public void NameChecksAllowCjkLettersDigitsAndHyphenAndCountCjkAsTwo()
        {
            // Hyphens, digits, upper and lower letters and CJK characters are legal; a space is
            // not.
            Assert.False(CodeHelper.CheckExistIllegalLetter("ab-中1Z"));
            Assert.True(CodeHelper.CheckExistIllegalLetter("a b"));
            // Illegal characters are dropped and CJK weighs two. A character is still kept while
            // the weight so far is under the limit, so "ab中文" weighs 6 at limit 5 and stays whole,
            // while at limit 4 "a!b中文x" keeps a, b and 中 (weight 4) and stops.
            Assert.Equal("ab中文", CodeHelper.CheckInputNameString("ab中文", 5));
            Assert.Equal("ab中", CodeHelper.CheckInputNameString("a!b中文x", 4));
        }

        [Fact]
        public void DateHelperCountsWeekdaysAndMonthDays()
        {
            // The result is a weekday index with Sunday as 0: 1 January 2024 is a Monday (1) and
            // 29 February 2024 a Thursday (4).
            Assert.Equal(1, DateHelper.countWeekdays(2024, 1, 1));
            Assert.Equal(4, DateHelper.countWeekdays(2024, 2, 29));
            Assert.Equal(29, DateHelper.MouthDays(2024, 2));
            // Century years are leap only when divisible by 400, so 2000 has 29 days in February
            // and 1900 has 28.
            Assert.Equal(29, DateHelper.MouthDays(2000, 2));
            Assert.Equal(28, DateHelper.MouthDays(1900, 2));
            Assert.Equal("周日", DateHelper.GetWeekdayWord(0));
            Assert.Equal("周六", DateHelper.GetWeekdayWord(6));
            // The argument is Unix seconds; 1600000000 is 12:26:40 UTC on that day, returned in
            // local time.
            var expected = new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc).ToLocalTime();
            Assert.Equal(expected, DateHelper.ConvertIntDateTime("1600000000"));
        }

        [Fact]
        public void FixedReservationRuleListsTheChosenWeekdaysWithoutSpaces()
        {
            var days = new Dictionary<int, List<string>>();
            for (int i = 0; i < 7; i++)
            {
                days[i] = new List<string>();
            }
            // The space after the colon is in the input on purpose; the rule text must strip it.
            days[1].Add("09: 00");
            days[1].Add("10: 30");
            days[3].Add("19: 00");
            var reservation = new DataManager.FixedCourseReservation(3, DateTime.Today, days);
            // Days appear in weekday order, each as its word followed by its times joined by "|",
            // days are joined by ",", and days with no times are left out.
            Assert.Equal("周一|09:00|10:30,周三|19:00", reservation.GetRule());
        }

        [Fact]
        public void HttpMsgReadsTheEnvelopeOrFallsBackWithoutJson()
        {
            var msg = new HttpWrapper.HttpMsg(JsonMapper.ToObject("{\"code\":\"200\",\"result\":{\"a\":1},\"msg\":\"ok\"}"));
            Assert.Equal("200", msg.code);
            Assert.Equal("1", msg.result["a"].ToString());
            Assert.Equal("ok", msg.msg);
            // With no JSON the message falls back to code "700" and a null result.
            var none = new HttpWrapper.HttpMsg(null);
            Assert.Equal("700", none.code);
            Assert.Null(none.result);
        }
    }
}
