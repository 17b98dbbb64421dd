/*
 * Network behaviour is checked here against the server that App runs and, for downloads, against a
 * local Cdn listener. Report tests log in and then read back what app.Server recorded, looked up
 * by path. HttpService tests use its blocking Get and Post and its queued forms, which call back
 * with (stream, response, arg). HttpWrapper tests go through Call, which turns a callback into an
 * HttpMsg the test waits for. FastThread and ThreadPoolNode tests need no App and poll with
 * SpinWait under a 5-second limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ApplicationManager;
using Core;
using MyHTTP;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J21 device and log reports; the worker pool, the plain HTTP service and HttpWrapper's Lua-facing calls.
    /// </summary>
    public class NetworkTests
    {
        /// <summary>
        /// This is the base of the API requests; the server's reports are read back by path alone.
        /// </summary>
        private const string Api = "https://api.sciencecourse.example";

        /// <summary>
        /// Hands the call a callback that stores the reply, then runs frames until the reply
        /// arrives. HttpMsg is a struct here, so the nullable marks that no reply has come yet, and
        /// the test fails if none comes within RunUntil's default limit.
        /// </summary>
        private static HttpWrapper.HttpMsg Call(App app, Action<Action<HttpWrapper.HttpMsg>> call)
        {
            HttpWrapper.HttpMsg? answer = null;
            call(msg => answer = msg);
            Assert.True(app.RunUntil(() => answer != null));
            return answer.Value;
        }

        [Fact]
        public void AfterLoginTheDeviceIsReportedAndTheLogFileReachesStorage()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                Assert.True(app.RunUntil(() => app.Server.Reports("/api/v1/user/device").Count > 0));
                var device = app.Server.Reports("/api/v1/user/device")[0].Fields;
                // registerId must match the mobpush.regid file in DataDir, ip is the loopback
                // address the request came from, and deviceType is 'phone'.
                Assert.Equal(File.ReadAllText(Path.Combine(app.DataDir, "mobpush.regid")), device["registerId"]);
                Assert.Equal("127.0.0.1", device["ip"]);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, device["deviceId"]);
                Assert.Equal(SystemInfo.deviceModel, device["deviceInfo"]);
                Assert.Equal("phone", device["deviceType"]);
                Assert.Equal("wifi", app.Server.Reports("/api/v1/monitor/network")[0].Fields["type"]);

                Tool.Logger.Log("课程开始");
                LoginUserManager.getSingleton().UploadLogFile();
                // The log line is stored with Environment.NewLine after it. UploadLogFile saves
                // the log as test001/DebugLog.Txt, so the stored UTF-8 text ends with that line.
                Assert.EndsWith("课程开始" + Environment.NewLine, Encoding.UTF8.GetString(app.Server.StoredFiles()["test001/DebugLog.Txt"]));
                var wrapper = HttpWrapper.getSingleton();
                // SendLogFile reports the log URL to /api/v1/monitor/applogs and SendAppLog posts
                // its text to /api/account/applog. Both answer with code 200, and the fields they
                // send are checked below.
                Assert.Equal("200", Call(app, cb => wrapper.SendLogFile("10001", "http://test001.assetcdn.example/DebugLog.Txt", cb)).code);
                Assert.Equal("200", Call(app, cb => wrapper.SendAppLog("error", "下载失败", cb)).code);
                Assert.Equal("http://test001.assetcdn.example/DebugLog.Txt", app.Server.Reports("/api/v1/monitor/applogs")[0].Fields["url"]);
                Assert.Equal("下载失败", app.Server.Reports("/api/account/applog")[0].Fields["content"]);
            }
        }

        /// <summary>
        /// Five AddThread calls on a new pool go to five different workers. Five more calls go back
        /// to those same workers rather than adding new ones.
        /// </summary>
        [Fact]
        public void ABusyPoolGivesJobsToItsLeastLoadedWorkersWithoutGrowing()
        {
            var pool = new FastThread();
            var gate = new ManualResetEvent(false);
            int done = 0;
            // Every job blocks on the gate, so no job finishes before the checks run. Num on each
            // worker therefore stays at 2, with one job running and one waiting behind it.
            ThreadFunc job = x =>
            {
                gate.WaitOne();
                Interlocked.Increment(ref done);
            };
            var first = Enumerable.Range(0, 5).Select(i => pool.AddThread(i, job)).ToList();
            var second = Enumerable.Range(0, 5).Select(i => pool.AddThread(i, job)).ToList();
            Assert.Equal(5, first.Distinct().Count());
            Assert.Equal(5, second.Distinct().Count());
            Assert.All(second, node => Assert.Contains(node, first));
            Assert.All(first, node => Assert.Equal(2, node.Num));
            gate.Set();
            // Opening the gate lets all ten jobs finish. done is raised with Interlocked because
            // several workers run jobs at once.
            Assert.True(SpinWait.SpinUntil(() => done == 10, 5000));
            pool.Destroy();
        }

        /// <summary>
        /// A job that throws is run once and not again, and the worker goes on to the next job. Num
        /// returning to 0 shows that both jobs were taken off the node.
        /// </summary>
        [Fact]
        public void AJobThatThrowsRunsOnceAndTheNextJobRuns()
        {
            var node = new ThreadPoolNode();
            int runs = 0;
            bool next = false;
            node.AddThread(null, x =>
            {
                Interlocked.Increment(ref runs);
                throw new InvalidOperationException("job failed");
            });
            node.AddThread(null, x => next = true);
            Assert.True(SpinWait.SpinUntil(() => next && node.Num == 0, 5000));
            Assert.Equal(1, runs);
            node.Release();
        }

        /// <summary>
        /// The blocking Get returns the body as a string, and the blocking Post returns a stream
        /// and sets length through ref. The queued forms pass each reply to the callback together
        /// with its arg; here the arg is a prefix that tells the three replies apart.
        /// </summary>
        [Fact]
        public void PlainRequestsReachTheServerAndQueuedPostsKeepChineseText()
        {
            using (var app = new App(boot: false))
            {
                var http = HttpService.getSingleton();
                Assert.Contains("\"code\":\"200\"", http.Get(Api + "/api/serverinfo/timespan"));
                int length = 0;
                using (var reader = new StreamReader(http.Post(Api + "/api/account/applog", new Dictionary<string, string> { { "content", "阻塞" } }, ref length)))
                    Assert.Contains("success", reader.ReadToEnd());

                var replies = new List<string>();
                Action<Stream, System.Net.WebResponse, object> read = (s, r, arg) => replies.Add(arg + new StreamReader(s).ReadToEnd());
                http.Get(Api + "/api/serverinfo/timespan", read, "get:");
                http.Post(Api + "/api/account/applog", new Dictionary<string, object> { { "level", "1" }, { "content", "小明的日志" } }, read, "dict:");
                http.Post(Api + "/api/account/applog", "level=2&content=汉字", read, "text:");
                Assert.True(app.RunUntil(() => replies.Count == 3, 15));
                Assert.All(new[] { "get:", "dict:", "text:" }, arg => Assert.Contains(replies, r => r.StartsWith(arg + "{\"code\":\"200\"")));
                // The contents are sorted with the ordinal comparer because the queued posts can
                // reach the server in any order. The three contents include the blocking post's
                // 阻塞, and they show that Chinese text survives both the dictionary form and the
                // raw form string.
                var contents = app.Server.Reports("/api/account/applog").Select(r => r.Fields["content"]).OrderBy(c => c, StringComparer.Ordinal);
                Assert.Equal(new[] { "小明的日志", "汉字", "阻塞" }.OrderBy(c => c, StringComparer.Ordinal), contents);
            }
        }

        /// <summary>
        /// A success reply is posted once, as an HttpMsg, to observers of GetNotificationHashCode
        /// of the success id. A failure is posted under the error id's GetHashCode as text that
        /// contains the 404 status.
        /// </summary>
        [Fact]
        public void HttpRequestWithArgsPostsItsResultOnceUnderTheCallbackIdsHashCode()
        {
            using (var app = new App(boot: false))
            {
                var notification = Notification.getSingleton();
                object result = null, error = null;
                int results = 0;
                notification.AddObserver(notification.GetNotificationHashCode("onLog"), o =>
                {
                    result = o;
                    results++;
                });
                notification.AddObserver("onMissing".GetHashCode(), o => error = o);
                var wrapper = HttpWrapper.getSingleton();
                // The args string 'level:1_content:参数' reaches the server as form fields, so
                // content arrives as 参数.
                wrapper.HttpRequestWithArgs(Api + "/api/account/applog", true, false, "onLog", null, "level:1_content:参数");
                wrapper.HttpRequestWithArgs(Api + "/api/v1/missing", false, false, null, "onMissing", null, 0);
                Assert.True(app.RunUntil(() => result != null && error != null));
                Assert.Equal("200", ((HttpWrapper.HttpMsg)result).code);
                Assert.Equal("参数", app.Server.Reports("/api/account/applog")[0].Fields["content"]);
                Assert.Contains("404", (string)error);
                // A later post of 'again' under 'onLog'.GetHashCode() does not reach the success
                // observer, so it still counts one call.
                notification.Post("onLog".GetHashCode(), "again");
                Assert.Equal(1, results);
            }
        }

        [Fact]
        public void AskingABookingsStartTimeLeavesTheBookingInPlace()
        {
            using (var app = new App(boot: false))
            {
                var user = app.Server.FindUser("13900000000");
                StubServer.ClassRecord booked;
                // The server's State is changed under app.Server.Sync, the same lock the other
                // tests here take around server data.
                lock (app.Server.Sync)
                    booked = app.Server.State.NewClass(user, app.Server.State.Products.First(p => p.Id == 101), DateTime.Today.AddDays(2).AddHours(9), false);
                app.LogIn();
                var msg = Call(app, cb => HttpWrapper.getSingleton().GetReservationCourseStartTime(booked.Id, cb));
                Assert.Equal("200", msg.code);
                // class_start comes back in 'yyyy-MM-dd HH:mm' form, while the class stays Booked
                // on the server and no /bookcancel request appears among app.Requests().
                Assert.Equal(booked.Start.ToString("yyyy-MM-dd HH:mm"), msg.result["class_start"].ToString());
                Assert.Equal(StubServer.ClassState.Booked, app.Server.ClassesOf(user.Id).Single().State);
                Assert.DoesNotContain(app.Requests(), r => r.EndsWith("/bookcancel"));
            }
        }

        /// <summary>
        /// While the purchase is unpaid, UpdateCourseRecord answers 402 and adds no hours. After
        /// ApprovePurchase it answers 200 once, and a repeat of the same transaction answers 402
        /// again. Hours rise by CoursePurchasedNum + GiftNum only once.
        /// </summary>
        [Fact]
        public void AnAppStorePurchaseIsRefusedUnpaidAndCreditedOnceApproved()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                var wrapper = HttpWrapper.getSingleton();
                // The first package from GetCoursePurchasePackage is wrapped in
                // CoursePurchasePackage, whose UpdateTime keeps the server's value as a string.
                var package = new DataManager.CoursePurchasePackage(Call(app, cb => wrapper.GetCoursePurchasePackage(cb)).result[0]);
                Assert.Equal("1700086400", package.UpdateTime);
                // buy sends a fresh UpdateCourseRecord with transaction id trans-1 on every call
                // and returns the answer's code.
                Func<string> buy = () => Call(app, cb => wrapper.UpdateCourseRecord(package.Id, "trans-1", cb)).code;

                Assert.Equal("402", buy());
                Assert.Equal(0, app.Server.FindUser("13900000000").Hours);
                app.Server.ApprovePurchase("trans-1");
                Assert.Equal("200", buy());
                Assert.Equal("402", buy());
                Assert.Equal(package.CoursePurchasedNum + package.GiftNum, app.Server.FindUser("13900000000").Hours);
            }
        }

        /// <summary>
        /// The value a&amp;b=c+d e holds every character that form encoding changes. Both the
        /// blocking post of strings and the queued post of objects, which carries an int level,
        /// must reach the server with the content unchanged, one report each.
        /// </summary>
        [Fact]
        public void PlainFormPostsKeepAmpersandsEqualsSignsPlusSignsAndSpaces()
        {
            using (var app = new App(boot: false))
            {
                // The routing to the server is set up by the first WWW or plugin request, which
                // this test makes none of.
                UnityEngine.Networking.StubRouting.Ensure();
                const string content = "a&b=c+d e";
                var http = HttpService.getSingleton();
                int length = 0;
                using (var reader = new StreamReader(http.Post(Api + "/api/account/applog", new Dictionary<string, string> { { "content", content } }, ref length)))
                    Assert.Contains("success", reader.ReadToEnd());
                string reply = null;
                http.Post(Api + "/api/account/applog", new Dictionary<string, object> { { "level", 1 }, { "content", content } }, (s, r, arg) => reply = new StreamReader(s).ReadToEnd());
                Assert.True(app.RunUntil(() => reply != null, 15));
                Assert.All(app.Server.Reports("/api/account/applog"), r => Assert.Equal(content, r.Fields["content"]));
                Assert.Equal(2, app.Server.Reports("/api/account/applog").Count);
            }
        }

        /// <summary>
        /// A CDN in the test: every request is answered with the header line head, and send writes
        /// the body on the n-th connection (from 1); the app's requests come here while it lives.
        /// </summary>
        private sealed class Cdn : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which is read from LocalEndpoint once Start
            /// has run.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Holds the value of STUB_SERVER from before this listener started; Dispose puts it
            /// back.
            /// </summary>
            private readonly string server = Environment.GetEnvironmentVariable("STUB_SERVER");
            /// <summary>
            /// Counts the connections accepted so far. The accept thread raises it with
            /// Interlocked, and the download tests read it to count fetches.
            /// </summary>
            public int Connections;

            public Cdn(string head, Action<int, Stream> send)
            {
                listener.Start();
                // Pointing STUB_SERVER at the listener routes the app's requests here.
                Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        // Stop in Dispose makes a waiting AcceptTcpClient throw SocketException,
                        // which ends this loop.
                        try { client = listener.AcceptTcpClient(); }
                        catch (SocketException) { return; }
                        // n is the connection's number, counted from 1 in order of acceptance, so
                        // send can answer the first connection differently from a retry.
                        int n = Interlocked.Increment(ref Connections);
                        new Thread(() =>
                        {
                            using (client)
                            {
                                // A client that drops the connection partway through the body,
                                // such as one that gave up on a stalled answer, raises IOException
                                // in send, and that exception is ignored.
                                try
                                {
                                    var stream = client.GetStream();
                                    var reader = new StreamReader(stream, Encoding.ASCII);
                                    // Reads header lines up to the blank line that ends them. A
                                    // null from ReadLine at end of stream also stops the loop, and
                                    // any request body is left unread.
                                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                                    // Connection: close asks the client not to reuse the
                                    // connection, so each fetch opens a new one and is counted.
                                    Write(stream, "HTTP/1.1 200 OK\r\n" + head + "\r\nConnection: close\r\n\r\n");
                                    send(n, stream);
                                }
                                catch (IOException) { }
                            }
                        }) { IsBackground = true }.Start();
                    }
                }) { IsBackground = true }.Start();
            }

            public static void Write(Stream stream, string text)
            {
                var bytes = Encoding.ASCII.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }

            public void Dispose()
            {
                // Stopping the listener ends the accept loop. Handler threads still inside send
                // are background threads and do not hold the process open.
                listener.Stop();
                Environment.SetEnvironmentVariable("STUB_SERVER", server);
            }
        }

        /// <summary>
        /// The first download keeps receiving data, 10000 bytes every 500 ms for six writes, and
        /// finishes on its one connection. In the second, the first connection sends 20000 bytes
        /// and then stalls for 15 seconds, so the file is fetched once more and the second
        /// connection's whole body is delivered exactly once.
        /// </summary>
        [Fact]
        public void ASlowDownloadRunsOnAndAStalledOneIsFetchedOnceMore()
        {
            using (var app = new App(boot: false))
            {
                var body = Enumerable.Range(0, 60000).Select(i => (byte)i).ToArray();
                var got = new List<byte[]>();
                using (var cdn = new Cdn("Content-Length: 60000", (n, s) =>
                {
                    for (int i = 0; i < 6; i++)
                    {
                        s.Write(body, i * 10000, 10000);
                        Thread.Sleep(500);
                    }
                }))
                {
                    HttpWrapper.getSingleton().Download("http://test001.assetcdn.example/slow.bin", null, got.Add, null, 3, 1);
                    Assert.True(app.RunUntil(() => got.Count == 1, 10));
                    Assert.Equal(body, got[0]);
                    Assert.Equal(1, cdn.Connections);
                }
                using (var cdn = new Cdn("Content-Length: 60000", (n, s) =>
                {
                    s.Write(body, 0, n == 1 ? 20000 : body.Length);
                    Thread.Sleep(n == 1 ? 15000 : 0);
                }))
                {
                    HttpWrapper.getSingleton().Download("http://test001.assetcdn.example/stall.bin", null, got.Add, null, 3, 1);
                    Assert.True(app.RunUntil(() => got.Count == 2, 10));
                    // An always-false condition only waits out the 4 seconds, time in which a
                    // duplicate callback would show up in got.
                    app.RunUntil(() => false, 4);
                    Assert.Equal(2, got.Count);
                    Assert.Equal(body, got[1]);
                    Assert.Equal(2, cdn.Connections);
                }
            }
        }

        /// <summary>
        /// DownLoadAndSave is checked against two broken first answers. Each time the second
        /// connection sends the whole body, the file ends up equal to that body, and the saved
        /// callback runs once.
        /// </summary>
        [Fact]
        public void ASavedDownloadThatBreaksOffOrStallsIsSavedOnceWhole()
        {
            using (var app = new App(boot: false))
            {
                // The body is 1536 KiB of bytes following i * 7, so a file joined at the wrong
                // offset differs from it.
                var body = Enumerable.Range(0, 1536 * 1024).Select(i => (byte)(i * 7)).ToArray();
                string path = Path.Combine(app.DataDir, "saved.bin");
                Directory.CreateDirectory(app.DataDir);
                var saved = new List<string>();
                // The first answer breaks off with a bad chunk once its first megabyte is saved, or
                // stalls before it.
                var first = new Dictionary<string, Action<int, Stream>>
                {
                    { "Transfer-Encoding: chunked", (n, s) =>
                        {
                            // The first answer's single chunk is 1200 KiB, or 1228800 bytes, which
                            // is past the first MiB of 1048576. It is preceded by its size in hex,
                            // as chunked encoding requires.
                            int length = n == 1 ? 1200 * 1024 : body.Length;
                            Cdn.Write(s, length.ToString("x") + "\r\n");
                            s.Write(body, 0, length);
                            // After the chunk's CRLF, 'bad' sits where the next size line should
                            // be and breaks the body. A retry instead ends properly with the
                            // zero-size chunk and a blank line.
                            Cdn.Write(s, n == 1 ? "\r\nbad\r\n" : "\r\n0\r\n\r\n");
                        } },
                    { "Content-Length: " + body.Length, (n, s) =>
                        {
                            // The first answer sends 600 KiB of the declared length, which is
                            // under one MiB, and then stalls for 15 seconds.
                            s.Write(body, 0, n == 1 ? 600 * 1024 : body.Length);
                            Thread.Sleep(n == 1 ? 15000 : 0);
                        } },
                };
                foreach (var answer in first)
                {
                    saved.Clear();
                    using (var cdn = new Cdn(answer.Key, answer.Value))
                    {
                        HttpWrapper.getSingleton().DownLoadAndSave("http://test001.assetcdn.example/saved.bin", path, null, saved.Add, null, 3, 1);
                        Assert.True(app.RunUntil(() => saved.Count == 1, 10));
                        app.RunUntil(() => false, 4);
                        Assert.Single(saved);
                        Assert.Equal(body, File.ReadAllBytes(path));
                        Assert.Equal(2, cdn.Connections);
                    }
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// The first job has finished before Destroy runs. A job given afterwards still runs, and
        /// the second Destroy ends the pool again.
        /// </summary>
        [Fact]
        public void AJobGivenRightAfterThePoolIsDestroyedStillRuns()
        {
            var pool = new FastThread();
            bool first = false, second = false;
            var node = pool.AddThread(null, x => first = true);
            Assert.True(SpinWait.SpinUntil(() => first && node.Num == 0, 5000));
            pool.Destroy();
            pool.AddThread(null, x => second = true);
            Assert.True(SpinWait.SpinUntil(() => second, 5000));
            pool.Destroy();
        }

        [Fact]
        public void AnUploadThatFailsLeavesTheStoredLogInPlace()
        {
            using (var app = new App(boot: false))
            {
                Tool.Logger.Log("课程开始");
                LoginUserManager.getSingleton().UploadLogFile();
                var stored = app.Server.StoredFiles()["test001/DebugLog.Txt"];
                // UploadFile with a path that does not exist must leave the earlier stored
                // test001/DebugLog.Txt unchanged.
                Tool.QiniuWrapper.UploadFile("DebugLog.Txt", Path.Combine(app.DataDir, "NoSuchLog.Txt"), Tool.QiniuWrapper.Bucket.TestBucket);
                Assert.Equal(stored, app.Server.StoredFiles()["test001/DebugLog.Txt"]);
            }
        }
    }
}
