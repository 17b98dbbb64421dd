/*
 * Uploads files, byte arrays and large files in resumable chunks to two Qiniu buckets, and can
 * delete an object or download one through a signed URL. Each upload method asks GetToken for an
 * upload token signed with the static key pair, then hands that token to a Qiniu uploader. With
 * scope false the token covers the whole bucket, so the upload methods first call
 * DelateFileInForder on the key. Only UploadFile and UploadData give a result back; the other
 * operations just log it.
 */
using System;
using UnityEngine;
using Qiniu.Util;
using Qiniu.IO;
using Qiniu.IO.Model;
using Qiniu.Http;
using Qiniu.RS;
using Qiniu.Common;

namespace Tool
{
    public class QiniuWrapper : MonoBehaviour
    {

        static bool USE_HTTPS;

        static string AccessKey = "YOUR_ACCESS_KEY";
        static string SecretKey = "YOUR_SECRET_KEY";

        static string TestBucket = "test001";
        static string LogBucket = "pnl-logs";


        /// <summary>
        /// Picks one of the two bucket names held in TestBucket and LogBucket; each method maps it
        /// to a name with its own switch.
        /// </summary>
        public enum Bucket
        {
            TestBucket = 0,
            LogBucket = 1
        }

        /// <summary>
        /// Returns the bucket name, or string.Empty for any value outside the two cases.
        /// </summary>
        public static string GetBucketpath(Bucket bucket)
        {
            string bucketstr = string.Empty;
            switch (bucket)
            {
                case Bucket.LogBucket:bucketstr = LogBucket; break;
                case Bucket.TestBucket: bucketstr = TestBucket; break;

            }
            return bucketstr;

        }

        public static void Init() {
        }

        // Use this for initialization
        void Start()
        {
            UploadFile("qiniutest.txt", @"C:\Users\admin\Documents\HTTPTest\qiniutest.txt", Bucket.TestBucket);

        }

        /// <summary>
        /// Builds a put policy and signs it into an upload token. With scope true the token is
        /// limited to "bucket:key", so it can replace that object; with scope false it is limited
        /// to the bucket alone. Any exception is logged and null is returned, and callers pass that
        /// on to the uploader as it is.
        /// </summary>
        private static string GetToken(string saveKey, Bucket bucket, bool scope = true, int deleteAfterDays = 0)
        {

            try
            {
                // Starts from the enum name, then the switch swaps in the configured bucket name,
                // so Bucket.LogBucket becomes the value of LogBucket.
                string bucketstr = bucket.ToString();
                switch (bucket)
                {
                    case Bucket.LogBucket: bucketstr = LogBucket; break;
                    case Bucket.TestBucket: bucketstr = TestBucket; break;
                }
                Debug.Log("Create Mac");
                Mac mac = new Mac(AccessKey, SecretKey);
                Debug.Log("Create putPolicy1");
                var putPolicy = new PutPolicy();

                if (scope)
                {
                    putPolicy.Scope = bucketstr + ":" + saveKey;
                }
                else
                {
                    putPolicy.Scope = bucketstr;
                }

                Debug.Log("Create putPolicy2");
                // The token is valid for 3600 seconds, one hour.
                putPolicy.SetExpires(3600);
                Debug.Log("Create putPolicy3");
                // InsertOnly 0 lets a key-scoped upload overwrite an existing object.
                putPolicy.InsertOnly = 0;
                Debug.Log("Create putPolicy4");
                // Only a positive day count sets automatic deletion; 0 or a negative count leaves
                // the field out.
                if (deleteAfterDays > 0)
                {
                    putPolicy.DeleteAfterDays = deleteAfterDays;
                }
                Debug.Log("Create putPolicy5");
                string jstr = putPolicy.ToJsonString();
                Debug.Log("jstr =" + jstr);
                var token = Auth.CreateUploadToken(mac, jstr);
                Debug.Log("Auth.CreateUploadToken(mac, jstr)");
                return token;

            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                return null;
            }
        }

        public static Qiniu.Http.HttpResult UploadFile(string saveKey, string filePath, Bucket bucket, bool scope = true, int deleteAfterDays = 0)
        {
            // A bucket-wide token may only add, so the object under saveKey is removed first; a
            // "bucket:key" token overwrites it, so a failed upload leaves the old one in place. The
            // delete result is only logged, so a missing key does not stop the upload.
            if (!scope)
            {
                DelateFileInForder(saveKey, bucket);
            }
            Debug.Log("saveKey:" + saveKey + "---filepath:" + filePath);
            string mtoken = GetToken(saveKey, bucket, scope, deleteAfterDays);
            // 1048576*10 is 10,485,760 bytes (10 MiB).
            var uploadManger = new UploadManager(1048576*10);
            var result = uploadManger.UploadFile(filePath, saveKey, mtoken);
            Debug.Log("result ==" + result);
            return result;
        }

        /// <summary>
        /// Sends the whole array in one form upload and returns true only for HTTP code exactly
        /// 200; any other code gives false.
        /// </summary>
        public static bool UploadData(string saveKey, byte[] data, Bucket bucket, bool scope = true, int deleteAfterDays = 0)
        {
            Debug.Log("datalength ==" + data.Length);
            if (!scope)
            {
                DelateFileInForder(saveKey, bucket);
            }
            Debug.Log("saveKey:" + saveKey);
            string mtoken = GetToken(saveKey, bucket, scope, deleteAfterDays);
            // Logs only whether a token exists, never the token itself.
            Debug.Log("token:" + (string.IsNullOrEmpty(mtoken) ? "none" : "***"));
            var uploadManger = new FormUploader();
            var result = uploadManger.UploadData(data, saveKey, mtoken);
            Debug.Log("___________result ==" + result.Code);
            if (result.Code == 200)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uploads through ResumableUploader in chunks of chunkUnit and picks the overload that
        /// matches the optional arguments given.
        /// </summary>
        public static void UploadBigFile(string saveKey, string localFile, Bucket bucket, bool scope = true, int deleteAfterDays = 0, ChunkUnit chunkUnit = ChunkUnit.U1024K, int maxTry = 0, string recordFile = null, UploadProgressHandler upph = null, UploadController upctl = null)
        {
            if (!scope)
            {
                DelateFileInForder(saveKey, bucket);
            }
            Debug.Log("saveKey:" + saveKey + "---filepath:" + localFile);
            string mtoken = GetToken(saveKey, bucket, scope, deleteAfterDays);
            var resuploadManger = new ResumableUploader(false, chunkUnit);
            HttpResult result;
            // The optional arguments nest: upph is used only when there is a recordFile, and upctl
            // only when both are given. maxTry 0 picks an overload without a retry count. For
            // example, recordFile "r.log", upph set, upctl null and maxTry 3 call
            // UploadFile(localFile, saveKey, mtoken, recordFile, 3, upph).
            if (string.IsNullOrEmpty(recordFile))
            {
                if (maxTry == 0)
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken);
                }
                else
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, maxTry);
                }
            }
            else if (upph == null)
            {
                if (maxTry == 0)
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile);
                }
                else
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile, maxTry);
                }
            }
            else if (upctl == null)
            {
                if (maxTry == 0)
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile, upph);
                }
                else
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile,
                        maxTry, upph);
                }
            }
            else
            {
                if (maxTry == 0)
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile,
                        upph, upctl);
                }
                else
                {
                    result = resuploadManger.UploadFile(localFile, saveKey, mtoken, recordFile,
                        maxTry, upph, upctl);
                }
            }
            Debug.Log(result);
            // Logs the head from StringConstant.QiNiuTestHead for the bucket, joined to the key
            // with a slash.
            Debug.Log(StringConstant.QiNiuTestHead(bucket) + "/" + saveKey);
        }

    

        public void DownloadFile(string rawUrl, string saveFile)
        {
            Mac mac = new Mac(AccessKey, SecretKey);
            int expireInSeconds = 3600;
            // The signed URL expires 3600 seconds after it is created.
            string signedUrl = DownloadManager.CreateSignedUrl(mac, rawUrl, expireInSeconds);
            HttpResult result = DownloadManager.Download(signedUrl, saveFile);
        }

        /// <summary>
        /// Deletes key from the mapped bucket; an enum value outside the two cases gives an empty
        /// bucket name. The result is logged, never returned.
        /// </summary>
        public static void DelateFileInForder(string key, Bucket bucket)
        {
            var config = new Config();
            Mac mac = new Mac(AccessKey, SecretKey);
            var bucketManager = new BucketManager(mac);
            string bucketstr = string.Empty;
            switch (bucket)
            {
                case Bucket.LogBucket: bucketstr = LogBucket; break;
                case Bucket.TestBucket: bucketstr = TestBucket; break;
            }
            var delateResult = bucketManager.Delete(bucketstr, key);
            Debug.Log(delateResult);

        }
    }
}
