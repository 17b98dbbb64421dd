// Stand-in for Unity's WWW and Ping, with the UnityEngine.Networking namespace (engine stand-in, not the real
// engine): real HTTP on worker threads, every request routed to STUB_SERVER.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Routes every http(s) request of the process, whatever its host, to STUB_SERVER (read on every request,
    /// default http://127.0.0.1:5080) keeping the path and query and sending the original host in `Host`.
    /// </summary>
    public static class StubRouting
    {
        static bool s_Done;

        sealed class Creator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                string s = Environment.GetEnvironmentVariable("STUB_SERVER");
                Uri server = new Uri(string.IsNullOrEmpty(s) ? "http://127.0.0.1:5080" : s);
                UriBuilder b = new UriBuilder(server.Scheme, server.Host, server.Port);
                b.Path = uri.AbsolutePath;
                b.Query = uri.Query.TrimStart('?');
                // CreateHttp looks the scheme up alone ("http:"), so it does not come back here.
                HttpWebRequest r = WebRequest.CreateHttp(b.Uri);
                r.Host = uri.IsDefaultPort ? uri.Host : uri.Authority;
                return r;
            }
        }

        /// <summary>Sets the routing up once for the process (plugin stand-ins may call it; the engine does).</summary>
        public static void Ensure()
        {
            lock (typeof(StubRouting))
            {
                if (s_Done)
                {
                    return;
                }
                s_Done = true;
                Creator c = new Creator();
                WebRequest.RegisterPrefix("http://", c);
                WebRequest.RegisterPrefix("https://", c);
                ServicePointManager.Expect100Continue = false;
                ServicePointManager.DefaultConnectionLimit = 16;
            }
        }
    }

    /// <summary>The transfer WWW and Ping use: runs on a worker thread, results read on the main thread.</summary>
    internal sealed class HttpJob
    {
        internal string m_Url;
        internal string m_Method = "GET";
        internal int m_TimeoutSeconds;
        internal volatile bool m_Done;
        internal volatile float m_Progress;
        internal byte[] m_Data = new byte[0];
        internal string m_Error;
        internal Action<HttpJob> m_OnData;
        HttpWebRequest m_Request;
        volatile bool m_Aborted;

        internal void Start()
        {
            StubRouting.Ensure();
            Thread t = new Thread(Run) { IsBackground = true, Name = "http " + m_Url };
            t.Start();
        }

        internal void Abort()
        {
            m_Aborted = true;
            try
            {
                m_Request?.Abort();
            }
            catch (Exception)
            {
            }
        }

        static string LocalPath(string url)
        {
            url = url.Trim();
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                // An Android jar URL of the app's streaming assets.
                int i = url.IndexOf("!/assets", StringComparison.Ordinal);
                return i < 0 ? null : Application.streamingAssetsPath + url.Substring(i + "!/assets".Length);
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return Uri.UnescapeDataString(url.Substring(7));
            }
            return url.Contains("://") ? null : url;
        }

        void Run()
        {
            try
            {
                string local = LocalPath(m_Url);
                if (local != null)
                {
                    if (!File.Exists(local))
                    {
                        m_Error = "Couldn't open file " + local;
                        return;
                    }
                    m_Data = File.ReadAllBytes(local);
                    m_OnData?.Invoke(this);
                    return;
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_Url);
                m_Request = req;
                req.Method = m_Method;
                req.AllowAutoRedirect = true;
                if (m_TimeoutSeconds > 0)
                {
                    req.Timeout = req.ReadWriteTimeout = m_TimeoutSeconds * 1000;
                }
                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse)
                {
                    resp = (HttpWebResponse)e.Response;
                }
                using (resp)
                {
                    long length = resp.ContentLength;
                    using (Stream s = resp.GetResponseStream())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        byte[] buf = new byte[65536];
                        int n;
                        while ((n = s.Read(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (length > 0)
                            {
                                m_Progress = Math.Min(0.99f, (float)ms.Length / length);
                            }
                        }
                        m_Data = ms.ToArray();
                    }
                    if ((int)resp.StatusCode >= 400)
                    {
                        m_Error = (int)resp.StatusCode + " " + resp.StatusDescription;
                    }
                }
                m_OnData?.Invoke(this);
            }
            catch (Exception e)
            {
                m_Error = m_Aborted ? "Request aborted" : (e as WebException)?.Status == WebExceptionStatus.Timeout ? "Request timeout" : "Cannot connect to destination host";
            }
            finally
            {
                m_Progress = 1f;
                m_Done = true;
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob m_Job;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            m_Job = new HttpJob { m_Url = url };
            m_Job.Start();
        }

        public string url { get; private set; }
        public bool isDone => m_Job.m_Done;
        public override bool keepWaiting => !m_Job.m_Done;
        public float progress => m_Job.m_Progress;
        public string error => isDone ? m_Job.m_Error : null;
        public byte[] bytes => isDone ? m_Job.m_Data : new byte[0];
        /// <summary>
        /// The text is always decoded as UTF-8 here, while Unity's WWW takes the charset from the
        /// response's Content-Type header.
        /// </summary>
        public string text => isDone ? Encoding.UTF8.GetString(m_Job.m_Data).TrimStart('\uFEFF') : "";

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && isDone && m_Job.m_Error == null)
                {
                    m_Bundle = AssetBundle.LoadFromMemory(m_Job.m_Data);
                }
                return m_Bundle;
            }
        }

        /// <summary>
        /// In this stub, threeD is ignored and the bytes always go to AudioClip.FromWav.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD = true) => AudioClip.FromWav(Path.GetFileNameWithoutExtension(url), bytes);

        public void Dispose()
        {
            if (!m_Job.m_Done)
            {
                m_Job.Abort();
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call starts a fresh download,
        /// while Unity keeps bundles in its cache by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
    }
}

namespace UnityEngine
{
    /// <summary>No ICMP here: the round trip of a request through the routing (so to STUB_SERVER, never to the
    /// named address) stands for the ping; an unreachable server never answers, as a lost ping.</summary>
    public sealed class Ping
    {
        volatile int m_Time = -1;

        public Ping(string address)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            HttpJob job = new HttpJob { m_Url = "http://" + address + "/", m_Method = "HEAD", m_TimeoutSeconds = 10 };
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            job.m_OnData = j => m_Time = (int)sw.ElapsedMilliseconds;
            job.Start();
        }

        public bool isDone => m_Time >= 0;
        public int time => m_Time;
    }
}
