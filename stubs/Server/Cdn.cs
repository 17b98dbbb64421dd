// Stand-in for the app's CDN, web pages and Qiniu storage (the local server, not the real services).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace StubServer
{
    public partial class Server
    {
        /// <summary>
        /// A CDN host "bucket.assetcdn.example": uploaded files (private buckets need a signed URL),
        /// ".../name.assetbundle" zipped from data/bundles/name/, blank images, videos and WAVs.
        /// </summary>
        Reply Cdn(Req r, string bucket)
        {
            string key = r.Path.Substring(1);
            if (State.Files.TryGetValue(bucket + "/" + key, out var data))
            {
                if (!State.PublicBuckets.Contains(bucket) && !SignedUrlValid(r))
                    return Text(401, "bad token");
                return new Reply(200, "application/octet-stream", data);
            }
            string ext = Path.GetExtension(key).ToLowerInvariant();
            if (ext == ".assetbundle")
            {
                string dir = Path.Combine(State.DataDir, "bundles", Path.GetFileNameWithoutExtension(key));
                return Directory.Exists(dir) ? new Reply(200, "application/octet-stream", Zip(dir)) : Text(404, "no bundle " + key);
            }
            switch (ext)
            {
                // A key that isn't stored still gets an image here: a plain grey 64×64 PNG, sent
                // as image/png even for .jpg and .jpeg, where a real CDN answers 404 for a key it
                // doesn't hold.
                case ".png":
                case ".jpg":
                case ".jpeg":
                    return new Reply(200, "image/png", BlankPng());
                case ".mp4":
                case ".mov":
                    // These bytes are short ASCII text under a video/mp4 type, not a playable
                    // video.
                    return new Reply(200, "video/mp4", Encoding.ASCII.GetBytes("stand-in video\n"));
                case ".wav":
                    return new Reply(200, "audio/wav", SilentWav(1));
            }
            return Text(404, "not found " + key);
        }

        static byte[] Zip(string dir)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        using (var s = zip.CreateEntry(file.Substring(dir.Length + 1).Replace('\\', '/')).Open())
                        {
                            var bytes = File.ReadAllBytes(file);
                            s.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        static byte[] blankPng;

        static byte[] BlankPng()
        {
            if (blankPng == null)
            {
                using (var bmp = new Bitmap(64, 64))
                using (var ms = new MemoryStream())
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.Clear(Color.FromArgb(230, 230, 230));
                    bmp.Save(ms, ImageFormat.Png);
                    blankPng = ms.ToArray();
                }
            }
            return blankPng;
        }

        /// <summary>8 kHz, 8-bit mono silence.</summary>
        static byte[] SilentWav(int seconds)
        {
            int n = 8000 * seconds;
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + n);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(8000);
                w.Write(8000);
                w.Write((short)1);
                w.Write((short)8);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(n);
                w.Write(Enumerable.Repeat((byte)128, n).ToArray());
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The web pages: data/web/*.html, and /wxscan?code=&amp;unionid=&amp;nickname= which stands in
        /// for the phone's WeChat scan of a QR login code.
        /// </summary>
        Reply Web(Req r)
        {
            if (r.Path == "/wxscan")
            {
                if (r["unionid"] == "")
                    return Html(400, "扫码登录", "缺少 unionid");
                if (!ConfirmQrCode(r["code"], r["unionid"], r["nickname"]))
                    return Html(404, "扫码登录", "二维码已失效");
                return Html(200, "扫码登录", "已确认登录: " + r["nickname"]);
            }
            string file = Path.Combine(State.DataDir, "web", Path.GetFileName(r.Path));
            if (file.EndsWith(".html") && File.Exists(file))
                return new Reply(200, "text/html; charset=utf-8", File.ReadAllBytes(file));
            return Html(404, "页面不存在", r.Path);
        }

        #region Qiniu

        static string UrlSafe(byte[] b)
        {
            return Convert.ToBase64String(b).Replace('+', '-').Replace('/', '_');
        }

        static byte[] FromUrlSafe(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        string Sign(string data)
        {
            using (var h = new HMACSHA1(Encoding.UTF8.GetBytes(State.QiniuSk)))
                return UrlSafe(h.ComputeHash(Encoding.UTF8.GetBytes(data)));
        }

        static Reply QiniuReply(int status, JsonData body)
        {
            return new Reply(status, "application/json", body.ToJson());
        }

        /// <summary>
        /// POST / (multipart: token, key, file). token = "ak:urlsafe_base64(hmac_sha1(sk, encodedPolicy)):encodedPolicy",
        /// the policy JSON has "scope" ("bucket" or "bucket:key") and "deadline" (unix seconds).
        /// </summary>
        Reply QiniuUpload(Req r)
        {
            var parts = r["token"].Split(':');
            if (parts.Length != 3 || parts[0] != State.QiniuAk || Sign(parts[2]) != parts[1])
                return QiniuReply(401, Obj("error", "bad token"));
            var policy = JsonMapper.ToObject(Encoding.UTF8.GetString(FromUrlSafe(parts[2])));
            if (State.Int(policy, "deadline") < State.Unix(Now))
                return QiniuReply(401, Obj("error", "token expired"));
            string scope = State.Str(policy, "scope"), key = r["key"];
            int colon = scope.IndexOf(':');
            if (colon >= 0 && scope.Substring(colon + 1) != key)
                return QiniuReply(403, Obj("error", "key doesn't match with scope"));
            if (key == "" || !r.Files.TryGetValue("file", out var data))
                return QiniuReply(400, Obj("error", "no key or file"));
            State.Files[(colon < 0 ? scope : scope.Substring(0, colon)) + "/" + key] = data;
            // Qiniu returns its own etag of the file's content as "hash"; this stub returns an MD5
            // of the Base64 text instead, so the two values differ for the same file.
            return QiniuReply(200, Obj("hash", State.Md5(Convert.ToBase64String(data)), "key", key));
        }

        /// <summary>
        /// POST /delete/urlsafe_base64("bucket:key") with "Authorization: QBox ak:urlsafe_base64(hmac_sha1(sk, path + "\n"))".
        /// </summary>
        Reply QiniuDelete(Req r)
        {
            if (!r.Path.StartsWith("/delete/") || r.Header("Authorization") != "QBox " + State.QiniuAk + ":" + Sign(r.Path + "\n"))
                return QiniuReply(401, Obj("error", "bad token"));
            string entry = Encoding.UTF8.GetString(FromUrlSafe(r.Path.Substring("/delete/".Length)));
            int colon = entry.IndexOf(':');
            if (colon < 0 || !State.Files.Remove(entry.Substring(0, colon) + "/" + entry.Substring(colon + 1)))
                return QiniuReply(612, Obj("error", "no such file or directory"));
            return QiniuReply(200, Obj());
        }

        /// <summary>A signed download: url?e=deadline&amp;token=ak:urlsafe_base64(hmac_sha1(sk, url?e=deadline)).</summary>
        bool SignedUrlValid(Req r)
        {
            int at = r.RawUrl.IndexOf("&token=");
            if (at < 0 || !long.TryParse(r["e"], out long deadline) || deadline < State.Unix(Now))
                return false;
            string signed = r.RawUrl.Substring(0, at);
            return new[] { "http://", "https://" }.Any(s => r["token"] == State.QiniuAk + ":" + Sign(s + r.Host + signed));
        }

        #endregion
    }
}
