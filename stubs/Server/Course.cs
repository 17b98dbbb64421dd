// Stand-in for the app's servers (the local server, not the real service): home data, bookings, lessons and monitors.
using System;
using System.Globalization;
using System.Linq;
using LitJson;

namespace StubServer
{
    public partial class Server
    {
        void MapCourse()
        {
            Map("/api/v1/course/homepage", true, HomePage);
            Map("/api/v1/course/past", true, Past);
            Map("/api/v1/course/banner", true, Banners);
            Map("/api/v1/user/home", true, HomeInfo);
            Map("/api/v1/course/bookclass", true, BookClass);
            Map("/api/v1/course/bookupdate", true, BookUpdate);
            Map("/api/v1/course/bookcancel", true, BookCancel);
            Map("/api/v1/course/bookfixed", true, BookFixed);
            Map("/api/v1/course/getbookrule", true, GetBookRule);
            Map("/api/v1/course/getbooked", true, r => BookingJson(MyClass(r)));
            Map("/api/v1/course/start", true, CourseStart);
            Map("/api/v1/course/finish", true, CourseFinish);
            Map("/api/v1/course/resource", true, Resource);
            Map("/api/v1/course/robots", true, Robots);
            Map("/api/v1/course/record", true, CourseRecord);
            Map("/api/v1/course/classshow", true, ClassShow);
            Map("/api/v1/course/getpackage", true, r => State.Packages);
            foreach (var m in new[] { "process", "network", "videoInteract", "labInteract", "matchInteract" })
                Map("/api/v1/monitor/" + m, true, Record);
            Map("/api/v1/monitor/applogs", false, Record);
        }

        static string Minute(DateTime t)
        {
            return t.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One card a product. Not owned: product_id 0, book_type 2 and buy_url (the purchase page);
        /// owned: product_id, book_type 0 (to book), 1 (booked, times in unix seconds) or 100 (practice).
        /// </summary>
        JsonData HomePage(Req r)
        {
            var u = r.User;
            var list = Arr();
            foreach (var p in State.Products)
            {
                bool owns = State.Owns(u, p);
                var c = owns ? State.Active(u, p) : null;
                if (owns && p.Practice && c == null)
                    c = State.NewClass(u, p, Now, false);
                int bookType = !owns ? 2 : p.Practice ? 100 : c != null ? 1 : 0;
                list.Add(Obj("product_id", owns ? p.Id : 0, "product_name", p.Name, "big_picurl", p.Pic, "big_hd_picurl", p.PicHd,
                    "book_type", bookType, "class_id", c == null ? 0 : c.Id,
                    "class_start", c == null ? "0" : State.Unix(c.Start).ToString(), "class_end", c == null ? "0" : State.Unix(c.End).ToString(),
                    "class_start_date", c == null ? "" : c.Start.ToString("yyyy-MM-dd"), "class_end_date", c == null ? "" : c.End.ToString("yyyy-MM-dd"),
                    "class_fix", c != null && c.Fixed ? 1 : 0,
                    "buy_url", owns ? "" : State.Web + "/purchase.html?uid=" + u.Id + "&pid=" + p.Id));
            }
            // class_count: the lessons the user owns (0 asks a new user to buy every card).
            return Obj("class_count", State.Products.Count(p => State.Owns(u, p)), "show_count", list.Count, "class_list", list);
        }

        JsonData Past(Req r)
        {
            var list = Arr();
            foreach (var c in State.Classes.Where(x => x.Uid == r.User.Id && x.State == ClassState.Finished).OrderByDescending(x => x.FinishedAt).Take(10))
            {
                var p = State.Products.Find(x => x.Id == c.Pid);
                list.Add(Obj("id", c.Id, "product_id", p.Id, "product_name", p.Name, "small_picurl", p.SmallPic, "class_start", State.Unix(c.Start).ToString()));
            }
            return Obj("past_count", list.Count, "record_url", State.Web + "/course.html", "class_past", list);
        }

        JsonData Banners(Req r)
        {
            var list = Arr();
            foreach (JsonData b in State.Banners)
                list.Add(Obj("id", State.Int(b, "id"), "pic_url", State.Url(State.Str(b, "pic_url")), "is_web", State.Int(b, "is_web"),
                    "web_url", State.Str(b, "web_url"), "app_key", State.Str(b, "app_key"), "app_params", b["app_params"]));
            return Obj("banner_count", list.Count, "banner_list", list);
        }

        /// <summary>
        /// The home pop-up: the seed's popType, except that type 2 (book a weekly timetable) is only
        /// offered to a user who owns a lesson and has no timetable; popCount counts its showings (1-3).
        /// </summary>
        JsonData HomeInfo(Req r)
        {
            var u = r.User;
            var h = State.Home;
            bool hasRule = u.Rule != "";
            int popType = State.Int(h, "popType");
            if (popType == 2 && (hasRule || !State.Products.Any(p => !p.Practice && u.Products.Contains(p.Id))))
                popType = 0;
            if (popType != 0)
                u.PopShown = Math.Min(u.PopShown + 1, 3);
            return Obj("showNote", hasRule ? "1" : "0", "is_fix", hasRule ? "1" : "0", "fixNote", hasRule ? "每周固定上课: " + u.Rule : "",
                "isShow", State.Str(h, "isShow"), "showType", State.Str(h, "showType"),
                "popCount", popType == 0 ? 0 : u.PopShown, "popType", popType, "popUrl", State.Str(h, "popUrl"));
        }

        /// <summary>A booking as the success page reads it (class_start as "yyyy-MM-dd HH:mm").</summary>
        JsonData BookingJson(ClassRecord c)
        {
            var p = State.Products.Find(x => x.Id == c.Pid);
            return Obj("class_id", c.Id, "product_id", p.Id, "productName", p.Name, "class_start", Minute(c.Start),
                "class_end", Minute(c.End), "class_fix", c.Fixed ? 1 : 0);
        }

        ClassRecord MyClass(Req r)
        {
            int.TryParse(r["cid"], out int cid);
            return State.Classes.Find(x => x.Id == cid && x.Uid == r.User.Id) ?? throw Fail("404", "没有找到该课程预约");
        }

        DateTime FutureTime(string s)
        {
            if (!DateTime.TryParseExact(s, new[] { "yyyy-MM-dd HH:mm", "yyyy-M-d H:m" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t))
                throw Fail("400", "预约时间格式有误");
            if (t <= Now)
                throw Fail("400", "预约时间已过,请选择其他时间");
            return t;
        }

        JsonData BookClass(Req r)
        {
            var p = State.FindProduct(r["pid"]);
            if (p == null || p.Practice || !State.Owns(r.User, p))
                throw Fail("403", "您还没有购买该课程,请先购买");
            var start = FutureTime(r["start"]);
            if (State.Active(r.User, p) != null)
                throw Fail("409", "该课程已有预约,请修改预约时间");
            return BookingJson(State.NewClass(r.User, p, start, false));
        }

        JsonData BookUpdate(Req r)
        {
            var c = MyClass(r);
            if (c.State != ClassState.Booked)
                throw Fail("400", "该课程已开始或已结束,无法修改");
            State.SetStart(c, FutureTime(r["start"]));
            return BookingJson(c);
        }

        /// <summary>Cancels a booking; a lesson of the weekly timetable moves to the slot after the last one booked.</summary>
        JsonData BookCancel(Req r)
        {
            var c = MyClass(r);
            if (c.State != ClassState.Booked)
                throw Fail("400", "该课程已开始或已结束,无法取消");
            var cancelled = BookingJson(c);
            var slots = State.ParseRule(r.User.Rule);
            if (c.Fixed && slots != null)
            {
                var last = State.Classes.Where(x => x.Uid == c.Uid && x.Fixed && x.State == ClassState.Booked).Max(x => x.Start);
                State.SetStart(c, State.NextSlot(slots, last));
            }
            else
                c.State = ClassState.Cancelled;
            return cancelled;
        }

        /// <summary>
        /// Books a weekly timetable from rule "周一|09:00|…,周三|…" on or after start ("yyyy-MM-dd"): each
        /// bought lesson without a booking (and those of an earlier timetable) gets the next slot in turn.
        /// </summary>
        JsonData BookFixed(Req r)
        {
            var u = r.User;
            var slots = State.ParseRule(r["rule"]) ?? throw Fail("400", "预约规则有误,请重新选择");
            if (slots.Count > 7)
                throw Fail("400", "每周最多预约7节课");
            if (!DateTime.TryParseExact(r["start"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var from))
                throw Fail("400", "开始日期有误");
            var owned = State.Products.Where(p => !p.Practice && u.Products.Contains(p.Id)).ToList();
            if (owned.Count == 0)
                throw Fail("403", "您还没有购买课程,请先购买");
            State.Classes.RemoveAll(c => c.Uid == u.Id && c.Fixed && c.State == ClassState.Booked);
            u.Rule = r["rule"];
            u.RuleStart = from;
            var t = from.AddTicks(-1) > Now ? from.AddTicks(-1) : Now;
            DateTime first = default(DateTime);
            foreach (var p in owned.Where(p => State.Active(u, p) == null))
            {
                t = State.NextSlot(slots, t);
                State.NewClass(u, p, t, true);
                if (first == default(DateTime))
                    first = t;
            }
            if (first == default(DateTime))
                first = State.NextSlot(slots, t);
            return Obj("isSubscribe", u.UnionId != "" ? "1" : "0", "firstClass", Minute(first));
        }

        JsonData GetBookRule(Req r)
        {
            if (r.User.Rule == "")
                throw Fail("404", "您还没有预约固定上课时间");
            return Obj("book_rule", r.User.Rule, "book_start", r.User.RuleStart.ToString("yyyy-MM-dd"), "count", State.ParseRule(r.User.Rule).Count);
        }

        /// <summary>Entering a lesson needs the bought product, or an hour for the practice lesson.</summary>
        Product Entitled(Req r, string pid)
        {
            var p = State.FindProduct(pid) ?? throw Fail("404", "课程不存在");
            if (!State.Owns(r.User, p))
                throw Fail("403", p.Practice ? "您的课时不足,请先购买课时" : "您还没有购买该课程,请先购买");
            return p;
        }

        JsonData CourseStart(Req r)
        {
            var c = MyClass(r);
            Entitled(r, c.Pid.ToString());
            if (c.State != ClassState.Booked && c.State != ClassState.Started)
                throw Fail("400", "该课程已结束");
            c.State = ClassState.Started;
            return Record(r);
        }

        /// <summary>Finishing makes the lesson a past lesson; a practice lesson uses one hour.</summary>
        JsonData CourseFinish(Req r)
        {
            var c = MyClass(r);
            if (c.State == ClassState.Finished)
                return "";
            if (c.State == ClassState.Cancelled)
                throw Fail("400", "该课程已取消");
            c.State = ClassState.Finished;
            c.FinishedAt = Now;
            r.User.ClassDone++;
            if (State.Products.Find(p => p.Id == c.Pid).Practice)
                r.User.Hours = Math.Max(0, r.User.Hours - 1);
            return Record(r);
        }

        /// <summary>The lesson's modules, step 1…n, with the bundle and video URLs on the CDN.</summary>
        JsonData Resource(Req r)
        {
            var p = Entitled(r, r["pid"]);
            var list = Arr();
            int now = (int)State.Unix(Now);
            foreach (JsonData m in State.Lessons[p.Lesson])
            {
                int seconds = State.Int(m, "seconds");
                string video = State.Str(m, "video"), bundle = State.Str(m, "bundle");
                string res = bundle == "" ? "" : State.Cdn + "/course/" + bundle + ".assetbundle";
                list.Add(Obj("id", p.Id * 100 + State.Int(m, "step"), "product_id", p.Id, "step", State.Int(m, "step"), "type", State.Int(m, "type"),
                    "duration", seconds, "minute", seconds / 60, "seconds", seconds % 60, "status", 1, "create_time", now, "update_time", now,
                    "comment", State.Str(m, "comment"), "step_key", State.Str(m, "step_key"), "video_url", video == "" ? "" : State.Cdn + "/video/" + video,
                    "res_ios_url", res, "res_android_url", res, "res_iPad_url", res, "res_androidPad_url", res, "res_pc_url", res, "res_mac_url", res));
            }
            return list;
        }

        JsonData Robots(Req r)
        {
            var p = State.FindProduct(r["pid"]) ?? throw Fail("404", "课程不存在");
            var list = Arr();
            string now = State.Unix(Now).ToString();
            foreach (JsonData b in State.Robots)
                list.Add(Obj("id", State.Int(b, "id"), "product_id", p.Id, "avatar_url", State.Url(State.Str(b, "avatar_url")),
                    "avatar_nick", State.Str(b, "avatar_nick"), "answer_count", State.Int(b, "answer_count"),
                    "correct_count", State.Int(b, "correct_count"), "status", 1, "create_time", now, "update_time", now));
            return list;
        }

        JsonData CourseRecord(Req r)
        {
            int.TryParse(r["recordId"], out int id);
            var c = State.Classes.Find(x => x.Id == id && x.Uid == r.User.Id && x.State == ClassState.Finished)
                ?? throw Fail("404", "没有找到该课程记录");
            var p = State.Products.Find(x => x.Id == c.Pid);
            return Obj("id", c.Id, "product_name", p.Name, "law", p.Law, "creative", p.Creative, "hand", p.Hand,
                "shared_url", State.Web + "/course.html?uid=" + c.Uid + "&recordId=" + c.Id);
        }

        /// <summary>The lesson's scores (law, creative, hand) for the result page.</summary>
        JsonData ClassShow(Req r)
        {
            var p = State.FindProduct(r["pid"]) ?? throw Fail("404", "课程不存在");
            return Obj("class_id", r["cid"], "law", p.Law, "creative", p.Creative, "hand", p.Hand);
        }
    }
}
