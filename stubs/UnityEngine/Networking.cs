// Stand-in for Unity's WWW, WWWForm and UnityEngine.Networking (UnityWebRequest and its handlers) (engine
// stand-in, not the real engine): real HTTP on worker threads, every request routed to STUB_SERVER.
using System;
using System.Collections.Generic;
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

    /// <summary>The transfer both WWW and UnityWebRequest use: runs on a worker thread, results read on the main thread.</summary>
    internal sealed class HttpJob
    {
        internal string m_Url;
        internal string m_Method = "GET";
        internal byte[] m_Body;
        internal Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        internal int m_TimeoutSeconds;
        internal volatile bool m_Done;
        internal volatile float m_Progress;
        internal long m_Code;
        internal byte[] m_Data = new byte[0];
        internal string m_Error;
        internal bool m_NetworkError;
        internal Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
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
                        Fail("Couldn't open file " + local, true);
                        return;
                    }
                    m_Data = File.ReadAllBytes(local);
                    m_Code = 200;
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
                foreach (KeyValuePair<string, string> h in m_Headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        req.ContentType = h.Value;
                    }
                    else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase))
                    {
                        req.UserAgent = h.Value;
                    }
                    else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Accept = h.Value;
                    }
                    else
                    {
                        req.Headers[h.Key] = h.Value;
                    }
                }
                if (m_Body != null && m_Method != "GET" && m_Method != "HEAD")
                {
                    req.ContentLength = m_Body.Length;
                    using (Stream s = req.GetRequestStream())
                    {
                        s.Write(m_Body, 0, m_Body.Length);
                    }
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
                    m_Code = (long)resp.StatusCode;
                    foreach (string key in resp.Headers.AllKeys)
                    {
                        m_ResponseHeaders[key.ToUpperInvariant()] = resp.Headers[key];
                    }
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
                    if (m_Code >= 400)
                    {
                        m_Error = (int)m_Code + " " + resp.StatusDescription;
                    }
                }
                m_OnData?.Invoke(this);
            }
            catch (Exception e)
            {
                Fail(m_Aborted ? "Request aborted" : e is WebException && ((WebException)e).Status == WebExceptionStatus.Timeout ? "Request timeout" : "Cannot connect to destination host", true);
            }
            finally
            {
                m_Progress = 1f;
                m_Done = true;
            }
        }

        void Fail(string error, bool network)
        {
            m_Error = error;
            m_NetworkError = network;
            m_Code = 0;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string contentType { get; set; }

        public float progress
        {
            get { return 1f; }
        }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        internal bool m_Done;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string text
        {
            get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data).TrimStart('\uFEFF'); }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        // Runs on the worker thread when the body has arrived.
        internal virtual void Receive(byte[] bytes)
        {
            m_Data = bytes;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler?.text;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        public DownloadHandlerTexture()
        {
        }

        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Data != null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(m_Data);
                }
                return m_Texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerTexture)?.texture;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle m_Bundle;

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        public DownloadHandlerAssetBundle(string url, uint version, uint crc)
        {
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Data != null)
                {
                    m_Bundle = AssetBundle.LoadFromMemory(m_Data);
                }
                return m_Bundle;
            }
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
        }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path;

        public DownloadHandlerFile(string path)
        {
            m_Path = path;
        }

        public bool removeFileOnAbort { get; set; }

        internal override void Receive(byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_Path)));
            File.WriteAllBytes(m_Path, bytes);
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override bool IsDone
        {
            get { return webRequest.isDone; }
        }

        internal override float Progress
        {
            get { return webRequest.downloadProgress; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        HttpJob m_Job;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method) : this(url, method, null, null)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }

        public Uri uri
        {
            get { return new Uri(url); }
            set { url = value.AbsoluteUri; }
        }

        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public int redirectLimit { get; set; } = 32;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone
        {
            get { return m_Job != null && m_Job.m_Done; }
        }

        public bool isNetworkError
        {
            get { return isDone && m_Job.m_NetworkError; }
        }

        public bool isHttpError
        {
            get { return isDone && !m_Job.m_NetworkError && m_Job.m_Code >= 400; }
        }

        public string error
        {
            get { return isDone ? (m_Job.m_NetworkError ? m_Job.m_Error : m_Job.m_Code >= 400 ? "HTTP/1.1 " + m_Job.m_Error : null) : null; }
        }

        public long responseCode
        {
            get { return isDone ? m_Job.m_Code : -1; }
        }

        public float downloadProgress
        {
            get { return m_Job == null ? 0f : m_Job.m_Progress; }
        }

        public float uploadProgress
        {
            get { return m_Job == null ? 0f : 1f; }
        }

        public ulong downloadedBytes
        {
            get { return isDone ? (ulong)m_Job.m_Data.Length : 0ul; }
        }

        public void SetRequestHeader(string name, string value)
        {
            m_Headers[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return m_Headers.TryGetValue(name, out v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return isDone && m_Job.m_ResponseHeaders.TryGetValue(name.ToUpperInvariant(), out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return isDone ? new Dictionary<string, string>(m_Job.m_ResponseHeaders) : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Job = new HttpJob { m_Url = url, m_Method = method, m_TimeoutSeconds = timeout, m_Headers = new Dictionary<string, string>(m_Headers) };
            if (uploadHandler != null)
            {
                m_Job.m_Body = uploadHandler.data;
                if (!m_Headers.ContainsKey("Content-Type"))
                {
                    m_Job.m_Headers["Content-Type"] = uploadHandler.contentType ?? "application/octet-stream";
                }
            }
            DownloadHandler dh = downloadHandler;
            m_Job.m_OnData = job =>
            {
                if (dh != null)
                {
                    dh.Receive(job.m_Data);
                    dh.m_Done = true;
                }
            };
            m_Job.Start();
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            m_Job?.Abort();
        }

        public void Dispose()
        {
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData));
        }

        /// <summary>The string is URL-encoded and sent as a form body, as Unity does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandlerRaw up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWW.EscapeURL(postData ?? ""))) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (KeyValuePair<string, string> h in formData.headers)
            {
                r.SetRequestHeader(h.Key, h.Value);
            }
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> f in formFields)
            {
                form.AddField(f.Key, f.Value);
            }
            return Post(uri, form);
        }

        public static string EscapeURL(string s)
        {
            return WWW.EscapeURL(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WWW.UnEscapeURL(s);
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return GetTexture(uri);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return GetAssetBundle(uri, crc);
        }
    }
}

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Values = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary = "----StubFormBoundary" + Guid.NewGuid().ToString("N");
        bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_Values.Add(e.GetBytes(value ?? ""));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents ?? new byte[0]);
            m_FileNames.Add(fileName ?? fieldName + ".dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" }
                };
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                for (int i = 0; i < m_Names.Count; i++)
                {
                    if (m_Multipart)
                    {
                        write("--" + m_Boundary + "\r\nContent-Type: " + m_Types[i] + "\r\nContent-disposition: form-data; name=\"" + m_Names[i] + "\"");
                        write(m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"\r\n\r\n" : "\r\n\r\n");
                        ms.Write(m_Values[i], 0, m_Values[i].Length);
                        write("\r\n");
                    }
                    else
                    {
                        write((i > 0 ? "&" : "") + WWW.EscapeURL(m_Names[i]) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Values[i])));
                    }
                }
                if (m_Multipart)
                {
                    write("--" + m_Boundary + "--\r\n");
                }
                return ms.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob m_Job;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Job = new HttpJob { m_Url = url, m_Method = postData != null ? "POST" : "GET", m_Body = postData };
            if (headers != null)
            {
                m_Job.m_Headers = new Dictionary<string, string>(headers);
            }
            if (postData != null && !m_Job.m_Headers.ContainsKey("Content-Type"))
            {
                m_Job.m_Headers["Content-Type"] = "application/x-www-form-urlencoded";
            }
            m_Job.Start();
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Job.m_Done; }
        }

        public override bool keepWaiting
        {
            get { return !m_Job.m_Done; }
        }

        public float progress
        {
            get { return m_Job.m_Progress; }
        }

        public float uploadProgress
        {
            get { return m_Job.m_Done ? 1f : 0f; }
        }

        public int bytesDownloaded
        {
            get { return isDone ? m_Job.m_Data.Length : 0; }
        }

        public string error
        {
            get { return isDone ? m_Job.m_Error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? m_Job.m_Data : new byte[0]; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(m_Job.m_Data).TrimStart('\uFEFF') : ""; }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return isDone ? new Dictionary<string, string>(m_Job.m_ResponseHeaders) : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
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

        public AudioClip GetAudioClip()
        {
            return AudioClip.FromWav(System.IO.Path.GetFileNameWithoutExtension(url), bytes);
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            return GetAudioClip();
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return GetAudioClip();
        }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return GetAudioClip();
        }

        public void Dispose()
        {
            if (!m_Job.m_Done)
            {
                m_Job.Abort();
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s ?? "");
        }

        public static string EscapeURL(string s, Encoding e)
        {
            return EscapeURL(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s ?? "");
        }

        public static string UnEscapeURL(string s, Encoding e)
        {
            return UnEscapeURL(s);
        }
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
            ip = address;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            HttpJob job = new HttpJob { m_Url = "http://" + address + "/", m_Method = "HEAD", m_TimeoutSeconds = 10 };
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            job.m_OnData = j => m_Time = (int)sw.ElapsedMilliseconds;
            job.Start();
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return m_Time >= 0; }
        }

        public int time
        {
            get { return m_Time; }
        }

        public void DestroyPing()
        {
        }
    }
}
