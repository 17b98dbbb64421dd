// Stand-in support shared by the plugin stand-ins (not a plugin): HTTP through System.Net.WebRequest, which the engine stand-in routes to STUB_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace PluginStubs
{
    /// <summary>What a request brought back: the status (0 when no answer came), body and error.</summary>
    internal sealed class PluginResponse
    {
        internal int Status;
        internal string Message;
        internal byte[] Data;
        internal Exception Error;

        internal bool IsSuccess
        {
            get { return Status >= 200 && Status < 300; }
        }

        internal string Text
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }
    }

    /// <summary>A file part of a multipart form.</summary>
    internal sealed class FormFile
    {
        internal string Name;
        internal string FileName;
        internal string MimeType;
        internal byte[] Data;
    }

    internal static class PluginHttp
    {
        /// <summary>Makes a request for the URL as written; the engine's WebRequest prefixes send it to STUB_SERVER.</summary>
        internal static WebRequest Open(Uri uri, string method, int timeoutMs)
        {
            UnityEngine.Networking.StubRouting.Ensure();
            WebRequest request = WebRequest.Create(uri);
            request.Method = method;
            if (timeoutMs > 0)
            {
                request.Timeout = timeoutMs;
                HttpWebRequest http = request as HttpWebRequest;
                if (http != null)
                {
                    http.ReadWriteTimeout = timeoutMs;
                }
            }
            return request;
        }

        internal static void WriteBody(WebRequest request, string contentType, byte[] body)
        {
            if (body == null)
            {
                return;
            }
            if (contentType != null)
            {
                request.ContentType = contentType;
            }
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
        }

        /// <summary>The response, also for an error status (a 404 is an answer, not a failure).</summary>
        internal static WebResponse Respond(WebRequest request)
        {
            try
            {
                return request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return e.Response;
            }
        }

        internal static int StatusOf(WebResponse response, out string message)
        {
            HttpWebResponse http = response as HttpWebResponse;
            message = http != null ? http.StatusDescription : "OK";
            return http != null ? (int)http.StatusCode : 200;
        }

        /// <summary>A blocking request; failures come back in Error, not as exceptions.</summary>
        internal static PluginResponse Send(string method, Uri uri, string contentType, byte[] body, IDictionary<string, string> headers, int timeoutMs)
        {
            PluginResponse result = new PluginResponse();
            try
            {
                WebRequest request = Open(uri, method, timeoutMs);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        request.Headers[header.Key] = header.Value;
                    }
                }
                WriteBody(request, contentType, body);
                using (WebResponse response = Respond(request))
                {
                    result.Status = StatusOf(response, out result.Message);
                    using (Stream stream = response.GetResponseStream())
                    {
                        MemoryStream data = new MemoryStream();
                        stream.CopyTo(data);
                        result.Data = data.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                result.Error = e;
                result.Message = e.Message;
            }
            return result;
        }

        /// <summary>A GET on a worker thread; the answer is handed to the main thread.</summary>
        internal static void GetAsync(Uri uri, Action<PluginResponse> onMainThread)
        {
            Thread thread = new Thread(() =>
            {
                PluginResponse response = Send("GET", uri, null, null, null, 30000);
                StubMainThread.Post(() => onMainThread(response));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>A multipart/form-data body of text fields and file parts.</summary>
        internal static byte[] Multipart(IEnumerable<KeyValuePair<string, string>> fields, IEnumerable<FormFile> files, out string contentType)
        {
            string boundary = "----PluginStubBoundary" + Guid.NewGuid().ToString("N");
            contentType = "multipart/form-data; boundary=" + boundary;
            MemoryStream body = new MemoryStream();
            Action<string> write = text =>
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                body.Write(bytes, 0, bytes.Length);
            };
            foreach (KeyValuePair<string, string> field in fields)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
            }
            foreach (FormFile file in files)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Name + "\"; filename=\"" + file.FileName
                    + "\"\r\nContent-Type: " + (file.MimeType ?? "application/octet-stream") + "\r\n\r\n");
                body.Write(file.Data, 0, file.Data.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");
            return body.ToArray();
        }
    }
}
