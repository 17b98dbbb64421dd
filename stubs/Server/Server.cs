// Stand-in for the app's servers (API, CDN, web pages, Qiniu storage, icanhazip.com) as one local
// HttpListener program, not the real service: HTTP plumbing, routing by Host, and what only a test may do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;

namespace StubServer
{
    public partial class Server
    {
        public const string ApiHost = "api.sciencecourse.example";
        public const string WebHost = "app.sciencecourse.example";
        public const string CdnSuffix = ".assetcdn.example";
        public const string IpHost = "icanhazip.com";
        public const string QiniuUpHost = "up.qiniu.example";
        public const string QiniuRsHost = "rs.qiniu.example";

        HttpListener listener;
        readonly Dictionary<string, KeyValuePair<bool, Func<Req, JsonData>>> routes = new Dictionary<string, KeyValuePair<bool, Func<Req, JsonData>>>();

        /// <summary>Held while a request or a test call works on the state.</summary>
        public readonly object Sync = new object();
        public State State { get; private set; }
        /// <summary>Where each request line and SMS code is written (Main: standard output).</summary>
        public TextWriter Log;
        /// <summary>Added to the machine's clock to give the server's time.</summary>
        public TimeSpan TimeShift;
        public DateTime Now { get { return DateTime.Now + TimeShift; } }
        public string Prefix { get; private set; }
        public readonly List<string> RequestLog = new List<string>();

        public Server()
        {
            MapAccount();
            MapCourse();
        }

        public static void Main(string[] args)
        {
            var server = new Server { Log = Console.Out };
            server.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine("Server listening on " + server.Prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on prefix (default STUB_SERVER, else http://127.0.0.1:5080/) with a fresh state seeded from dataDir (default data/ beside Server.exe).</summary>
        public void Start(string prefix = null, string dataDir = null)
        {
            prefix = prefix ?? Environment.GetEnvironmentVariable("STUB_SERVER") ?? "http://127.0.0.1:5080/";
            if (!prefix.EndsWith("/"))
                prefix += "/";
            State = new State(dataDir ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data"));
            RequestLog.Clear();
            listener = new HttpListener();
            // Requests keep the app's original host in the Host header, so the prefix takes any host;
            // Handle refuses callers from outside this machine.
            listener.Prefixes.Add("http://+:" + new Uri(prefix).Port + "/");
            listener.Start();
            Prefix = prefix;
            var l = listener;
            new Thread(() => Loop(l)) { IsBackground = true, Name = "StubServer" }.Start();
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
        }

        void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            var res = context.Response;
            try
            {
                if (!IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address))
                {
                    Send(res, Text(403, "forbidden"));
                    return;
                }
                var r = Req.Read(context.Request);
                string line = r.Method + " " + r.Host + " " + r.Path;
                Log?.WriteLine(line);
                Reply reply;
                lock (Sync)
                {
                    RequestLog.Add(line);
                    reply = Route(r);
                }
                Send(res, reply);
            }
            catch (Exception e)
            {
                Log?.WriteLine("error: " + e);
                try
                {
                    Send(res, Text(500, e.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        Reply Route(Req r)
        {
            switch (r.Host)
            {
                case ApiHost:
                    return Api(r);
                case WebHost:
                    return Web(r);
                case IpHost:
                    return Text(200, r.Remote + "\n");
                case QiniuUpHost:
                    return QiniuUpload(r);
                case QiniuRsHost:
                    return QiniuDelete(r);
            }
            if (r.Host.EndsWith(CdnSuffix))
                return Cdn(r, r.Host.Substring(0, r.Host.Length - CdnSuffix.Length));
            return Text(404, "unknown host " + r.Host);
        }

        #region API

        void Map(string path, bool needToken, Func<Req, JsonData> handler)
        {
            routes[path] = new KeyValuePair<bool, Func<Req, JsonData>>(needToken, handler);
        }

        Reply Api(Req r)
        {
            if (!routes.TryGetValue(r.Path, out var route))
                return new Reply(404, "application/json", Envelope("404", "", "接口不存在"));
            try
            {
                if (route.Key)
                    r.User = Authenticate(r);
                return new Reply(200, "application/json", Envelope("200", route.Value(r) ?? "", "success"));
            }
            catch (ApiError e)
            {
                return new Reply(200, "application/json", Envelope(e.Code, "", e.Message));
            }
        }

        static string Envelope(string code, JsonData result, string msg)
        {
            return Obj("code", code, "result", result, "msg", msg).ToJson();
        }

        /// <summary>
        /// The token header is "uid.timeSpan.md5(uid + timeSpan + reversed access token)"
        /// (the app's CodeHelper.GetToken); a uid field, when sent, must name the same user.
        /// </summary>
        User Authenticate(Req r)
        {
            string token = r.Header("token");
            int first = token.IndexOf('.'), last = token.LastIndexOf('.');
            if (first > 0 && last > first)
            {
                string uid = token.Substring(0, first), time = token.Substring(first + 1, last - first - 1);
                var u = State.Users.Find(x => x.Id == uid);
                if (u != null && u.Token != "" && State.Md5(uid + time + new string(u.Token.Reverse().ToArray())) == token.Substring(last + 1)
                    && (r["uid"] == "" || r["uid"] == uid))
                    return u;
            }
            throw Fail("401", "登录已失效,请重新登录");
        }

        public class ApiError : Exception
        {
            public readonly string Code;

            public ApiError(string code, string msg) : base(msg)
            {
                Code = code;
            }
        }

        static ApiError Fail(string code, string msg)
        {
            return new ApiError(code, msg);
        }

        /// <summary>A JSON object from key, value pairs (strings, numbers, bools or JsonData; null is "").</summary>
        public static JsonData Obj(params object[] kv)
        {
            var d = new JsonData();
            d.SetJsonType(JsonType.Object);
            for (int i = 0; i < kv.Length; i += 2)
                d[(string)kv[i]] = kv[i + 1] as JsonData ?? new JsonData(kv[i + 1] ?? "");
            return d;
        }

        public static JsonData Arr()
        {
            var d = new JsonData();
            d.SetJsonType(JsonType.Array);
            return d;
        }

        /// <summary>Keeps a report of the request's fields; the reply's result is "".</summary>
        JsonData Record(Req r)
        {
            State.Reports.Add(new Report { Path = r.Path, Fields = new Dictionary<string, string>(r.F), Time = Now });
            return "";
        }

        #endregion

        #region What only a test may do (in-process, not over HTTP)

        /// <summary>Gives the user (id, mobile or unionid) a bought product.</summary>
        public void GiveProduct(string user, int pid)
        {
            lock (Sync)
                FindUserOrThrow(user).Products.Add(pid);
        }

        /// <summary>Gives the user lesson hours (the practice lesson uses one each time).</summary>
        public void GiveHours(string user, int hours)
        {
            lock (Sync)
                FindUserOrThrow(user).Hours += hours;
        }

        /// <summary>Approves an App Store transaction id, so /api/v1/user/applehours credits it once.</summary>
        public void ApprovePurchase(string trans)
        {
            lock (Sync)
                State.ApprovedTrans.Add(trans);
        }

        /// <summary>Confirms a QR login code as the phone's WeChat scan would; false for an unknown code.</summary>
        public bool ConfirmQrCode(string code, string unionid, string nickname)
        {
            lock (Sync)
            {
                if (code == null || !State.QrCodes.ContainsKey(code) || string.IsNullOrEmpty(unionid))
                    return false;
                var u = WeChatUser(unionid, nickname ?? "", State.Cdn + "/avatar/wx_" + unionid + ".png", "", "", "", "");
                State.QrCodes[code] = u.Id;
                return true;
            }
        }

        /// <summary>The last SMS code sent to the phone and not yet used, or null.</summary>
        public string LastSmsCode(string mobile)
        {
            lock (Sync)
                return State.Sms.TryGetValue(mobile, out var c) ? c.Key : null;
        }

        /// <summary>The reports received whose path starts with the given text (all when null).</summary>
        public List<Report> Reports(string pathStart = null)
        {
            lock (Sync)
                return State.Reports.Where(x => pathStart == null || x.Path.StartsWith(pathStart)).ToList();
        }

        /// <summary>The files uploaded (avatars, Qiniu uploads), keyed "bucket/key".</summary>
        public Dictionary<string, byte[]> StoredFiles()
        {
            lock (Sync)
                return new Dictionary<string, byte[]>(State.Files);
        }

        /// <summary>A user by id, mobile or unionid, or null.</summary>
        public User FindUser(string key)
        {
            lock (Sync)
                return State.FindUser(key);
        }

        public List<ClassRecord> ClassesOf(string uid)
        {
            lock (Sync)
                return State.Classes.Where(c => c.Uid == uid).ToList();
        }

        User FindUserOrThrow(string key)
        {
            return State.FindUser(key) ?? throw new ArgumentException("no such user: " + key);
        }

        #endregion

        #region Requests and replies

        public class Req
        {
            public string Method, Host, Path, Query, RawUrl;
            public IPAddress Remote;
            public System.Collections.Specialized.NameValueCollection Headers;
            // Query and form fields together; every multipart part's bytes.
            public readonly Dictionary<string, string> F = new Dictionary<string, string>();
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public User User;

            public string this[string key] { get { return F.TryGetValue(key, out var v) ? v : ""; } }

            public string Header(string name)
            {
                return Headers[name] ?? "";
            }

            public static Req Read(HttpListenerRequest q)
            {
                var r = new Req { Method = q.HttpMethod, Host = q.Url.Host.ToLowerInvariant(), Remote = q.RemoteEndPoint.Address, Headers = q.Headers };
                r.RawUrl = q.RawUrl.StartsWith("http") ? new Uri(q.RawUrl).PathAndQuery : q.RawUrl;
                int i = r.RawUrl.IndexOf('?');
                r.Path = Uri.UnescapeDataString(i < 0 ? r.RawUrl : r.RawUrl.Substring(0, i));
                r.Query = i < 0 ? "" : r.RawUrl.Substring(i + 1);
                ParseForm(r.Query, r.F);
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    q.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string type = q.ContentType ?? "";
                var boundary = Regex.Match(type, "boundary=\"?([^\";]+)");
                if (boundary.Success)
                    ParseMultipart(body, boundary.Groups[1].Value, r);
                else if (body.Length > 0 && (type == "" || type.Contains("x-www-form-urlencoded")))
                    ParseForm(Encoding.UTF8.GetString(body), r.F);
                return r;
            }

            static void ParseForm(string s, Dictionary<string, string> fields)
            {
                foreach (var pair in s.Split('&'))
                {
                    if (pair == "")
                        continue;
                    int eq = pair.IndexOf('=');
                    string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                    fields[Unescape(k)] = Unescape(v);
                }
            }

            static string Unescape(string s)
            {
                return Uri.UnescapeDataString(s.Replace('+', ' '));
            }

            static void ParseMultipart(byte[] body, string boundary, Req r)
            {
                var mark = Encoding.ASCII.GetBytes("--" + boundary);
                var headEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
                int pos = IndexOf(body, mark, 0);
                while (pos >= 0)
                {
                    int start = pos + mark.Length + 2;
                    int head = IndexOf(body, headEnd, start);
                    if (start > body.Length || head < 0)
                        return;
                    int next = IndexOf(body, mark, head + 4);
                    if (next < 0)
                        return;
                    string headers = Encoding.UTF8.GetString(body, start, head - start);
                    string name = Regex.Match(headers, "name=\"([^\"]*)\"").Groups[1].Value;
                    var data = new byte[Math.Max(0, next - 2 - (head + 4))];
                    Array.Copy(body, head + 4, data, 0, data.Length);
                    r.Files[name] = data;
                    if (!headers.Contains("filename="))
                        r.F[name] = Encoding.UTF8.GetString(data);
                    pos = next;
                }
            }

            static int IndexOf(byte[] hay, byte[] needle, int from)
            {
                for (int i = from; i <= hay.Length - needle.Length; i++)
                {
                    int j = 0;
                    while (j < needle.Length && hay[i + j] == needle[j])
                        j++;
                    if (j == needle.Length)
                        return i;
                }
                return -1;
            }
        }

        public class Reply
        {
            public int Status;
            public string Type;
            public byte[] Body;

            public Reply(int status, string type, byte[] body)
            {
                Status = status;
                Type = type;
                Body = body;
            }

            public Reply(int status, string type, string body) : this(status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(body))
            {
            }
        }

        static Reply Text(int status, string text)
        {
            return new Reply(status, "text/plain", text);
        }

        static Reply Html(int status, string title, string body)
        {
            title = title.Replace("&", "&amp;").Replace("<", "&lt;");
            return new Reply(status, "text/html", "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h1>"
                + title + "</h1><p>" + body.Replace("&", "&amp;").Replace("<", "&lt;") + "</p></body></html>");
        }

        static void Send(HttpListenerResponse res, Reply reply)
        {
            res.StatusCode = reply.Status;
            res.ContentType = reply.Type;
            res.ContentLength64 = reply.Body.Length;
            res.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            res.Close();
        }

        #endregion
    }
}
