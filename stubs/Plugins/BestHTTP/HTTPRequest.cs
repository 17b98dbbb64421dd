// Stand-in for the BestHTTP plugin's HTTPRequest: real HTTP on a worker thread (HttpWebRequest, routed by the engine stand-in), callbacks on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using PluginStubs;
using UnityEngine;

namespace BestHTTP
{
    public sealed class HTTPRequest
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<FormFile> files = new List<FormFile>();
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        readonly object sync = new object();
        WebRequest webRequest;
        bool done;
        bool aborted;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
            : this(uri, methodType, HTTPManager.KeepAliveDefaultValue, false, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            IsKeepAlive = isKeepAlive;
            DisableCache = disableCache;
            Callback = callback;
            Timeout = HTTPManager.RequestTimeout;
            ConnectTimeout = HTTPManager.ConnectTimeout;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; set; }

        public bool IsKeepAlive { get; set; }

        public bool DisableCache { get; set; }

        /// <summary>With UseStreaming the body comes in fragments through the callback (State Processing), the last one with State Finished.</summary>
        public bool UseStreaming { get; set; }

        public int StreamFragmentSize { get; set; } = 4 * 1024;

        public TimeSpan Timeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }

        /// <summary>A body sent as is, instead of the form.</summary>
        public byte[] RawData { get; set; }

        public object Tag { get; set; }

        public HTTPRequestStates State { get; private set; }

        public Exception Exception { get; private set; }

        public HTTPResponse Response { get; private set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public OnDownloadProgressDelegate OnProgress { get; set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        /// <summary>A file part; a request with one is sent as multipart/form-data.</summary>
        public void AddBinaryData(string fieldName, byte[] content)
        {
            files.Add(new FormFile { Name = fieldName, FileName = fieldName, Data = content ?? new byte[0] });
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            // Each Send starts its own background thread instead of entering a request queue as in
            // BestHTTP, and State stays Queued until the first callback, since Processing is only
            // set here by streamed fragments.
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "BestHTTP " + Uri;
            thread.Start();
            return this;
        }

        /// <summary>Stops the request; the callback comes once, with State Aborted.</summary>
        public void Abort()
        {
            WebRequest running;
            lock (sync)
            {
                if (done)
                {
                    return;
                }
                done = true;
                aborted = true;
                running = webRequest;
            }
            if (running != null)
            {
                running.Abort();
            }
            StubMainThread.Post(() => Deliver(HTTPRequestStates.Aborted, Response, null));
        }

        void Deliver(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            if (aborted && state != HTTPRequestStates.Aborted)
            {
                // Fragments queued before the abort are dropped with the request.
                return;
            }
            State = state;
            if (state == HTTPRequestStates.Finished && UseStreaming)
            {
                response.IsStreamingFinished = true;
            }
            Response = response;
            Exception = exception;
            Callback?.Invoke(this, response);
        }

        /// <summary>Posts a callback unless the request was aborted; the last one (final) closes the request.</summary>
        void Post(HTTPRequestStates state, HTTPResponse response, Exception exception, bool final)
        {
            lock (sync)
            {
                if (done)
                {
                    return;
                }
                done = final;
            }
            StubMainThread.Post(() => Deliver(state, response, exception));
        }

        void Run()
        {
            try
            {
                // One timeout, the larger of Timeout and ConnectTimeout, covers the whole
                // exchange; the defaults of 60 s and 20 s give 60000 ms, whereas BestHTTP applies
                // the two limits separately.
                int timeout = (int)Math.Min(int.MaxValue, Math.Max(Timeout.TotalMilliseconds, ConnectTimeout.TotalMilliseconds));
                bool bodyless = MethodType == HTTPMethods.Get || MethodType == HTTPMethods.Head;
                string form = fields.Count > 0 ? FormUrlEncoded() : null;
                Uri target = Uri;
                if (bodyless && form != null)
                {
                    // A GET carries no body, so its fields travel in the query string.
                    target = new Uri(Uri.AbsoluteUri + (string.IsNullOrEmpty(Uri.Query) ? "?" : "&") + form);
                }
                WebRequest request = PluginHttp.Open(target, MethodType.ToString().ToUpperInvariant(), timeout);
                lock (sync)
                {
                    if (done)
                    {
                        return;
                    }
                    webRequest = request;
                }
                HttpWebRequest http = request as HttpWebRequest;
                if (http != null)
                {
                    http.KeepAlive = IsKeepAlive;
                }
                string contentType = null;
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = header.Value;
                    }
                    else
                    {
                        request.Headers.Add(header.Key, header.Value);
                    }
                }
                byte[] body = RawData;
                if (bodyless)
                {
                    body = null;
                }
                else if (body == null && files.Count > 0)
                {
                    body = PluginHttp.Multipart(fields, files, out contentType);
                }
                else if (body == null && form != null)
                {
                    body = System.Text.Encoding.UTF8.GetBytes(form);
                    contentType = contentType ?? "application/x-www-form-urlencoded";
                }
                else if (body == null)
                {
                    body = new byte[0];
                }
                PluginHttp.WriteBody(request, contentType, body);
                HTTPResponse response;
                using (WebResponse answer = PluginHttp.Respond(request))
                {
                    response = new HTTPResponse(answer);
                    Read(answer, response);
                }
                Post(HTTPRequestStates.Finished, response, null, true);
            }
            catch (Exception e)
            {
                WebException web = e as WebException;
                // Any timeout becomes TimedOut, so this stub never reports ConnectionTimedOut,
                // which BestHTTP gives when its connect timeout runs out.
                HTTPRequestStates state = web != null && web.Status == WebExceptionStatus.Timeout
                    ? HTTPRequestStates.TimedOut
                    : HTTPRequestStates.Error;
                Post(state, null, e, true);
            }
        }

        string FormUrlEncoded()
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> field in fields)
            {
                pairs.Add(WebUtility.UrlEncode(field.Key) + "=" + WebUtility.UrlEncode(field.Value));
            }
            return string.Join("&", pairs.ToArray());
        }

        /// <summary>Reads the body, reporting progress; when streaming, hands on fragments as they fill.</summary>
        void Read(WebResponse answer, HTTPResponse response)
        {
            int length = (int)Math.Max(-1L, answer.ContentLength);
            int downloaded = 0;
            int fragmentSize = Math.Max(1, StreamFragmentSize);
            MemoryStream buffer = new MemoryStream();
            byte[] chunk = new byte[8192];
            using (Stream stream = answer.GetResponseStream())
            {
                int n;
                while ((n = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.Write(chunk, 0, n);
                    downloaded += n;
                    if (OnProgress != null)
                    {
                        int now = downloaded;
                        int total = length >= 0 ? length : downloaded;
                        StubMainThread.Post(() =>
                        {
                            if (State != HTTPRequestStates.Aborted)
                            {
                                OnProgress?.Invoke(this, now, total);
                            }
                        });
                    }
                    if (UseStreaming && buffer.Length >= fragmentSize)
                    {
                        byte[] all = buffer.ToArray();
                        int whole = all.Length - all.Length % fragmentSize;
                        for (int i = 0; i < whole; i += fragmentSize)
                        {
                            byte[] fragment = new byte[fragmentSize];
                            Array.Copy(all, i, fragment, 0, fragmentSize);
                            response.AddFragment(fragment);
                        }
                        buffer = new MemoryStream();
                        buffer.Write(all, whole, all.Length - whole);
                        Post(HTTPRequestStates.Processing, response, null, false);
                    }
                }
            }
            if (UseStreaming)
            {
                if (buffer.Length > 0)
                {
                    response.AddFragment(buffer.ToArray());
                }
            }
            else
            {
                response.Data = buffer.ToArray();
            }
        }
    }
}
