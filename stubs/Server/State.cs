// Stand-in for the app's servers (the local server, not the real service): its state, seeded from data/seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace StubServer
{
    public class User
    {
        public string Id, Nick = "", ImgUrl = "", Mobile = "", Email = "", Birth = "", Sex = "0";
        public string Country = "", Province = "", City = "";
        public string Passwd = "", Token = "", WxNick = "", WxImgUrl = "", UnionId = "";
        public long LoginTime;
        public bool Guest;
        // Lesson hours (a practice lesson uses one), lessons finished, bought products.
        public int Hours, ClassDone, PopShown;
        public HashSet<int> Products = new HashSet<int>();
        // The weekly timetable ("周一|09:00,周三|10:30") and the date it starts from.
        public string Rule = "";
        public DateTime RuleStart;
    }

    public class Product
    {
        public int Id, Minutes, Law, Creative, Hand;
        public string Name, Pic, PicHd, SmallPic, Lesson;
        public bool Practice;
    }

    public enum ClassState { Booked, Started, Finished, Cancelled }

    /// <summary>One lesson of a user: a booking, a practice lesson, then a past lesson once finished.</summary>
    public class ClassRecord
    {
        public int Id, Pid;
        public string Uid;
        public DateTime Start, End, FinishedAt;
        public bool Fixed;
        public ClassState State;
    }

    /// <summary>A report the app sent (monitors, device, logs, suggestions, patch results).</summary>
    public class Report
    {
        public string Path;
        public Dictionary<string, string> Fields;
        public DateTime Time;
    }

    public class State
    {
        public readonly string DataDir, Cdn, Web;
        public readonly List<User> Users = new List<User>();
        public readonly List<Product> Products = new List<Product>();
        public readonly List<ClassRecord> Classes = new List<ClassRecord>();
        public readonly List<Report> Reports = new List<Report>();
        // Files stored by uploads, keyed "bucket/key"; the CDN serves them.
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, KeyValuePair<string, DateTime>> Sms = new Dictionary<string, KeyValuePair<string, DateTime>>();
        // QR login codes: null while waiting for the scan, then the confirmed user's id.
        public readonly Dictionary<string, string> QrCodes = new Dictionary<string, string>();
        // App Store transactions a test has approved, and those already credited.
        public readonly HashSet<string> ApprovedTrans = new HashSet<string>(), UsedTrans = new HashSet<string>();
        public readonly JsonData Lessons, Banners, Home, HotFix, Packages, Robots;
        public readonly string QiniuAk, QiniuSk;
        public readonly HashSet<string> PublicBuckets = new HashSet<string>();
        int nextUser = 10001, nextClass = 5001;
        readonly Random random = new Random();

        public State(string dataDir)
        {
            DataDir = dataDir;
            var seed = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataDir, "seed.json"), Encoding.UTF8));
            Cdn = Str(seed, "cdn");
            Web = Str(seed, "web");
            Lessons = seed["lessons"];
            Banners = seed["banners"];
            Home = seed["home"];
            HotFix = seed["hotfix"];
            Packages = seed["packages"];
            Robots = seed["robots"];
            var q = seed["qiniu"];
            QiniuAk = Str(q, "accessKey");
            QiniuSk = Str(q, "secretKey");
            foreach (JsonData b in q["public"])
                PublicBuckets.Add(b.ToString());
            foreach (JsonData p in seed["products"])
            {
                Products.Add(new Product
                {
                    Id = Int(p, "id"), Name = Str(p, "name"), Pic = Url(Str(p, "pic")), PicHd = Url(Str(p, "pic")),
                    SmallPic = Url(Str(p, "small_pic")), Lesson = Str(p, "lesson"), Minutes = Int(p, "minutes"),
                    Practice = Str(p, "practice") == "True", Law = Int(p, "law"), Creative = Int(p, "creative"), Hand = Int(p, "hand")
                });
            }
            foreach (JsonData u in seed["users"])
            {
                var user = new User
                {
                    Id = Str(u, "id"), Nick = Str(u, "nick"), Mobile = Str(u, "mobile"), Passwd = Str(u, "passwd"),
                    Sex = Str(u, "sex") == "" ? "0" : Str(u, "sex"), Birth = Str(u, "birth"), Country = Str(u, "country"),
                    Province = Str(u, "province"), City = Str(u, "city"), UnionId = Str(u, "union_id"), WxNick = Str(u, "wxnick")
                };
                Users.Add(user);
                nextUser = Math.Max(nextUser, int.Parse(user.Id) + 1);
            }
        }

        public static string Str(JsonData d, string key)
        {
            return d.ContainsKey(key) && d[key] != null ? d[key].ToString() : "";
        }

        public static int Int(JsonData d, string key)
        {
            int.TryParse(Str(d, key), out int v);
            return v;
        }

        /// <summary>A path relative to the CDN becomes its full URL.</summary>
        public string Url(string s)
        {
            return s == "" || s.StartsWith("http") ? s : Cdn + "/" + s;
        }

        public User NewUser()
        {
            var u = new User { Id = (nextUser++).ToString() };
            Users.Add(u);
            return u;
        }

        public User FindUser(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            return Users.Find(u => u.Id == key) ?? Users.Find(u => u.Mobile == key) ?? Users.Find(u => u.UnionId == key);
        }

        /// <summary>A login gives a fresh access token and login time.</summary>
        public void Login(User u, DateTime now)
        {
            var b = new byte[16];
            lock (random)
                random.NextBytes(b);
            u.Token = string.Concat(b.Select(x => x.ToString("x2")));
            u.LoginTime = Unix(now);
        }

        public string NewCode(int digits)
        {
            lock (random)
                return string.Concat(Enumerable.Range(0, digits).Select(i => random.Next(10)));
        }

        public Product FindProduct(string pid)
        {
            int.TryParse(pid, out int id);
            return Products.Find(p => p.Id == id);
        }

        /// <summary>A bought product, or for the practice lesson at least one lesson hour.</summary>
        public bool Owns(User u, Product p)
        {
            return p.Practice ? u.Hours > 0 : u.Products.Contains(p.Id);
        }

        /// <summary>The user's lesson of this product that is booked or under way.</summary>
        public ClassRecord Active(User u, Product p)
        {
            return Classes.Find(c => c.Uid == u.Id && c.Pid == p.Id && (c.State == ClassState.Booked || c.State == ClassState.Started));
        }

        public ClassRecord NewClass(User u, Product p, DateTime start, bool isFixed)
        {
            var c = new ClassRecord { Id = nextClass++, Uid = u.Id, Pid = p.Id, Fixed = isFixed };
            SetStart(c, start);
            Classes.Add(c);
            return c;
        }

        public void SetStart(ClassRecord c, DateTime start)
        {
            c.Start = start;
            c.End = start.AddMinutes(Products.Find(p => p.Id == c.Pid).Minutes);
        }

        public static long Unix(DateTime local)
        {
            return (long)(local.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>The app's token rule: md5 of uid, time and the reversed access token, lower-case hex.</summary>
        public static string Md5(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(x => x.ToString("x2")));
        }

        static readonly string[] WeekDays = { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };

        /// <summary>Parses "周一|09:00|10:30,周三|14:00" into (weekday, time) slots; null when malformed.</summary>
        public static List<KeyValuePair<DayOfWeek, TimeSpan>> ParseRule(string rule)
        {
            var slots = new List<KeyValuePair<DayOfWeek, TimeSpan>>();
            foreach (var day in rule.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = day.Split('|');
                int d = Array.IndexOf(WeekDays, parts[0].Trim());
                if (d < 0 || parts.Length < 2)
                    return null;
                for (int i = 1; i < parts.Length; i++)
                {
                    var hm = parts[i].Split(':');
                    if (hm.Length != 2 || !int.TryParse(hm[0], out int h) || !int.TryParse(hm[1], out int m) || h > 23 || m > 59)
                        return null;
                    slots.Add(new KeyValuePair<DayOfWeek, TimeSpan>((DayOfWeek)d, new TimeSpan(h, m, 0)));
                }
            }
            return slots.Count == 0 ? null : slots;
        }

        /// <summary>The first slot of the timetable strictly after the given time.</summary>
        public static DateTime NextSlot(List<KeyValuePair<DayOfWeek, TimeSpan>> slots, DateTime after)
        {
            for (int d = 0; d <= 7; d++)
            {
                var date = after.Date.AddDays(d);
                var times = slots.Where(s => s.Key == date.DayOfWeek).Select(s => date + s.Value).Where(t => t > after).OrderBy(t => t);
                if (times.Any())
                    return times.First();
            }
            return after;
        }
    }
}
