// Stand-in for the Qiniu cloud SDK's signing (Qiniu.Util Mac / Auth, Qiniu.IO.Model PutPolicy): real HMAC-SHA1 tokens in Qiniu's form.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace Qiniu.Util
{
    public class Mac
    {
        public Mac(string accessKey, string secretKey)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
        }

        public string AccessKey { get; private set; }

        public string SecretKey { get; private set; }

        /// <summary>accessKey:base64url(HMAC-SHA1(secretKey, data)).</summary>
        public string Sign(byte[] data)
        {
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(SecretKey)))
            {
                return AccessKey + ":" + Base64.UrlSafeBase64Encode(hmac.ComputeHash(data));
            }
        }

        /// <summary>accessKey:sign:encodedData, the form of an upload token.</summary>
        public string SignWithData(byte[] data)
        {
            string encoded = Base64.UrlSafeBase64Encode(data);
            return Sign(Encoding.UTF8.GetBytes(encoded)) + ":" + encoded;
        }
    }

    public static class Auth
    {
        public static string CreateUploadToken(Mac mac, string putPolicy)
        {
            return mac.SignWithData(Encoding.UTF8.GetBytes(putPolicy));
        }
    }

    public static class Base64
    {
        public static string UrlSafeBase64Encode(byte[] data)
        {
            return Convert.ToBase64String(data).Replace('+', '-').Replace('/', '_');
        }

        public static byte[] UrlsafeBase64Decode(string text)
        {
            return Convert.FromBase64String(text.Replace('-', '+').Replace('_', '/'));
        }
    }
}

namespace Qiniu.IO.Model
{
    /// <summary>The upload policy that an upload token carries.</summary>
    public class PutPolicy
    {
        /// <summary>"bucket" or "bucket:key".</summary>
        public string Scope { get; set; }

        /// <summary>Unix seconds after which the token is refused.</summary>
        public int Deadline { get; set; }

        public int? InsertOnly { get; set; }

        public int? DeleteAfterDays { get; set; }

        public void SetExpires(int expireInSeconds)
        {
            Deadline = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + expireInSeconds);
        }

        public string ToJsonString()
        {
            Hashtable json = new Hashtable();
            json["scope"] = Scope;
            json["deadline"] = Deadline;
            if (InsertOnly.HasValue)
            {
                json["insertOnly"] = InsertOnly.Value;
            }
            if (DeleteAfterDays.HasValue)
            {
                json["deleteAfterDays"] = DeleteAfterDays.Value;
            }
            return MiniJSON.jsonEncode(json);
        }
    }
}
