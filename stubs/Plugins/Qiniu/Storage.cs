// Stand-in for the Qiniu cloud SDK's storage calls (Qiniu.IO uploaders and DownloadManager, Qiniu.RS BucketManager, Qiniu.Http HttpResult, Qiniu.Common Config): blocking HTTP to the local server through the routing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PluginStubs;
using Qiniu.Http;
using Qiniu.IO.Model;
using Qiniu.Util;

namespace Qiniu.Common
{
    /// <summary>The service hosts (the code's URLs stay as written; the routing sends them to the local server).</summary>
    public class Config
    {
        public static string UploadHost = "https://up.qiniu.example";
        public static string RsHost = "https://rs.qiniu.example";
    }
}

namespace Qiniu.Http
{
    public class HttpResult
    {
        /// <summary>The HTTP status, or a negative code when no answer came.</summary>
        public int Code { get; set; }

        public string Text { get; set; }

        public override string ToString()
        {
            return "code:" + Code + ", text:" + Text;
        }

        internal static HttpResult From(PluginResponse response)
        {
            return new HttpResult
            {
                Code = response.Error != null && response.Status == 0 ? -1 : response.Status,
                Text = response.Status != 0 ? response.Text : response.Message
            };
        }
    }
}

namespace Qiniu.IO.Model
{
    public enum ChunkUnit
    {
        U128K = 1,
        U256K = 2,
        U512K = 4,
        U1024K = 8,
        U2048K = 16,
        U4096K = 32
    }

    public enum UPTS
    {
        Activated,
        Aborted,
        Suspended
    }

    public delegate void UploadProgressHandler(long uploadedBytes, long totalBytes);

    public delegate UPTS UploadController();
}

namespace Qiniu.IO
{
    /// <summary>
    /// Form upload: POST multipart to the upload host with the fields token, key, bucket (from the
    /// token's scope) and file; the server stores the bytes.
    /// </summary>
    public class FormUploader
    {
        public HttpResult UploadData(byte[] data, string key, string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return new HttpResult { Code = 401, Text = "{\"error\":\"no upload token\"}" };
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields["token"] = token;
            fields["key"] = key;
            fields["bucket"] = BucketOf(token);
            string contentType;
            byte[] body = PluginHttp.Multipart(fields, new[] { new FormFile { Name = "file", FileName = key, Data = data } }, out contentType);
            return HttpResult.From(PluginHttp.Send("POST", new Uri(Common.Config.UploadHost + "/"), contentType, body, null, 60000));
        }

        public HttpResult UploadFile(string localFile, string key, string token)
        {
            byte[] data;
            try
            {
                // The file may still be open for writing (a log file), so it is read shared.
                using (FileStream stream = new FileStream(localFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    MemoryStream copy = new MemoryStream();
                    stream.CopyTo(copy);
                    data = copy.ToArray();
                }
            }
            catch (Exception e)
            {
                return new HttpResult { Code = -2, Text = e.Message };
            }
            return UploadData(data, key, token);
        }

        /// <summary>The bucket named by the token's put policy ("bucket" or "bucket:key").</summary>
        static string BucketOf(string token)
        {
            try
            {
                string[] parts = token.Split(':');
                string policy = Encoding.UTF8.GetString(Base64.UrlsafeBase64Decode(parts[parts.Length - 1]));
                int at = policy.IndexOf("\"scope\":\"", StringComparison.Ordinal) + 9;
                string scope = policy.Substring(at, policy.IndexOf('"', at) - at);
                int colon = scope.IndexOf(':');
                return colon < 0 ? scope : scope.Substring(0, colon);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    public class UploadManager
    {
        /// <summary>
        /// putThreshold is ignored here, and every file goes up in one form upload. Qiniu's
        /// UploadManager sends files larger than the threshold by chunked upload instead.
        /// </summary>
        public UploadManager(long putThreshold = 1048576 * 10)
        {
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token)
        {
            return new FormUploader().UploadFile(localFile, saveKey, token);
        }
    }

    /// <summary>Chunked upload in Qiniu; here the file goes up in one form upload.</summary>
    public class ResumableUploader
    {
        /// <summary>
        /// uploadFromCDN and chunkUnit are ignored here, since no chunks are made.
        /// </summary>
        public ResumableUploader(bool uploadFromCDN = false, ChunkUnit chunkUnit = ChunkUnit.U2048K)
        {
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token)
        {
            return UploadFile(localFile, saveKey, token, null, 1, null, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, int maxTry)
        {
            return UploadFile(localFile, saveKey, token, null, maxTry, null, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile)
        {
            return UploadFile(localFile, saveKey, token, recordFile, 1, null, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile, int maxTry)
        {
            return UploadFile(localFile, saveKey, token, recordFile, maxTry, null, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile, UploadProgressHandler uppHandler)
        {
            return UploadFile(localFile, saveKey, token, recordFile, 1, uppHandler, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile, int maxTry, UploadProgressHandler uppHandler)
        {
            return UploadFile(localFile, saveKey, token, recordFile, maxTry, uppHandler, null);
        }

        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile, UploadProgressHandler uppHandler, UploadController upController)
        {
            return UploadFile(localFile, saveKey, token, recordFile, 1, uppHandler, upController);
        }

        /// <summary>Up to maxTry attempts; upController can abort before the upload, uppHandler hears of the bytes sent.</summary>
        public HttpResult UploadFile(string localFile, string saveKey, string token, string recordFile, int maxTry, UploadProgressHandler uppHandler, UploadController upController)
        {
            if (upController != null && upController() == UPTS.Aborted)
            {
                return new HttpResult { Code = -3, Text = "upload aborted" };
            }
            HttpResult result = null;
            for (int i = 0; i < Math.Max(1, maxTry); i++)
            {
                result = new FormUploader().UploadFile(localFile, saveKey, token);
                if (result.Code == 200 || (result.Code >= 400 && result.Code < 500))
                {
                    break;
                }
            }
            // Progress is reported once here, as the whole file size and only after a 200. Qiniu's
            // ResumableUploader reports it chunk by chunk during the upload and uses recordFile to
            // resume. recordFile has no effect here.
            if (result.Code == 200 && uppHandler != null)
            {
                long size = new FileInfo(localFile).Length;
                uppHandler(size, size);
            }
            return result;
        }
    }

    public static class DownloadManager
    {
        /// <summary>rawUrl with e (the deadline, unix seconds) and token (accessKey:sign of the URL up to e) added.</summary>
        public static string CreateSignedUrl(Mac mac, string rawUrl, int expireInSeconds = 3600)
        {
            long deadline = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + expireInSeconds;
            string url = rawUrl + (rawUrl.Contains("?") ? "&" : "?") + "e=" + deadline;
            return url + "&token=" + mac.Sign(Encoding.UTF8.GetBytes(url));
        }

        public static HttpResult Download(string url, string saveFile)
        {
            PluginResponse response = PluginHttp.Send("GET", new Uri(url), null, null, null, 60000);
            if (response.IsSuccess)
            {
                File.WriteAllBytes(saveFile, response.Data);
                return new HttpResult { Code = response.Status, Text = string.Empty };
            }
            return HttpResult.From(response);
        }
    }
}

namespace Qiniu.RS
{
    public class BucketManager
    {
        readonly Mac mac;

        public BucketManager(Mac mac)
        {
            this.mac = mac;
        }

        /// <summary>POST {RsHost}/delete/base64url(bucket:key), signed "QBox accessKey:sign" over the path and a newline.</summary>
        public HttpResult Delete(string bucket, string key)
        {
            string path = "/delete/" + Base64.UrlSafeBase64Encode(Encoding.UTF8.GetBytes(bucket + ":" + key));
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Authorization"] = "QBox " + mac.Sign(Encoding.UTF8.GetBytes(path + "\n"));
            return HttpResult.From(PluginHttp.Send("POST", new Uri(Common.Config.RsHost + path), "application/x-www-form-urlencoded", new byte[0], headers, 30000));
        }
    }
}
