/*
 * Fetches remote files three ways: to disk, into an in-memory AssetBundle, or through a WWW
 * coroutine that detects stalls and retries. The first two fill a "{0}" URL placeholder, turn byte
 * counts into a 0–1 progress fraction and hand the transfer to HttpWrapper. DownloadFilewww
 * schedules DownloadFile on FastCoroutine, which polls about once a second, restarts a stalled
 * transfer and retries on error. On success it writes the bytes to savepath and then passes them
 * to callback.
 */
using Core;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Tool;
using UnityEngine;

namespace ApplicationManager
{
    public class DownloadManager : Singleton<DownloadManager>
    {
        /// <summary>
        /// One shared one-second wait, used both as the polling interval and as the pause after
        /// writing the file.
        /// </summary>
        private WaitForSeconds WaitForSeconds = new WaitForSeconds(1f);
        public void AssetBundleDownloadToLocal(string downloadUrl, string savePath, System.Action<float> processCallback, System.Action<string> finishCallback, System.Action<string> errorCallback)
        {
            // When the file already exists, no request is made: progress reports 1 and
            // finishCallback receives savePath.
            if (FileHelper.CheckFileExist(savePath))
            {
                Debug.Log("本地已存在" + savePath);
                processCallback?.Invoke(1);
                finishCallback?.Invoke(savePath);
                return;
            }

            // Only URLs containing "{0}" are formatted, so ".../{0}/a.bundle" becomes
            // ".../ANDROID/a.bundle".
            if (downloadUrl.Contains("{0}"))
            {
                downloadUrl = string.Format(downloadUrl, "ANDROID");
            }

            Debug.Log("AssetBundleDownloadToLocal url:" + downloadUrl);

            // Progress is value divided by length as floats, so 512 of 2048 reports 0.25.
            HttpWrapper.getSingleton().DownLoadAndSave(downloadUrl, savePath,
                (value, length) => { processCallback?.Invoke((float)value / (float)length); }, finishCallback,
                errorCallback, 3);
        }

        public void AssetBundleDownloadToMemory(string downloadUrl, System.Action<float> processCallback,
            System.Action<AssetBundle> finishCallback, System.Action<string> errorCallback)
        {
            if (downloadUrl.Contains("{0}"))
            {
                downloadUrl = string.Format(downloadUrl, "ANDROID");
            }
            Debug.Log("AssetBundleDownloadToMemory1");

            // The bytes are never saved; a coroutine loads them as an AssetBundle, which it passes
            // to finishCallback.
            HttpWrapper.getSingleton().Download(
                downloadUrl,
                (value, length) => { processCallback?.Invoke((float)value / (float)length); },
                (data) => { FastCoroutine.getSingleton().AddCoroutine(AssestBundleHelper.LoadFromMemoryAsyn(data, finishCallback)); },
                errorCallback, 3);
        }
        public void DownloadFilewww(string url, string savepath, System.Action<float> processCallback, System.Action<byte[]> callback, System.Action<string> errorcallback, float countDownTime = 30, int retryTimes = 3)
        {
            FastCoroutine.getSingleton().AddCoroutine(DownloadFile( url, savepath, processCallback, callback, errorcallback, countDownTime, retryTimes));
        }
        /// <summary>
        /// countDownTime counts polls, not seconds, so 30 means about 30 seconds without a progress
        /// change. A stall restart keeps the same retryTimes, while an error decrements it.
        /// </summary>
        public IEnumerator DownloadFile(string url, string savepath, System.Action<float> processCallback, System.Action<byte[]> callback, System.Action<string> errorcallback, float countDownTime = 30, int retryTimes = 3)
        {
            WWW w = new WWW(url);
            float progressvalue = 0;
            float countDown = countDownTime;
            while (!w.isDone && string.IsNullOrEmpty(w.error))
            {
                processCallback?.Invoke(w.progress);
                // Each poll with unchanged progress takes one from countDown, and any change
                // resets it.
                if (progressvalue == w.progress)
                {
                    countDown--;
                    if (countDown <= 0)
                    {
                        Debug.Log("下载进度不更新超时,关闭后重新下载");
                        w.Dispose();
                        // A fresh coroutine with a new WWW replaces this one, which ends without
                        // invoking any callback.
                        FastCoroutine.getSingleton().AddCoroutine(DownloadFile(url, savepath, processCallback, callback, errorcallback, countDownTime, retryTimes));
                        yield break;
                    }
                }
                else
                {
                    countDown = countDownTime;
                    progressvalue = w.progress;
                }
                yield return WaitForSeconds;
            }
            yield return w;
            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.Log("下载出错:" + w.error);
                if(retryTimes > 0)
                {
                    Debug.Log("下载出错重试 倒数第"+retryTimes+"次");
                    w.Dispose();
                    // Starting at 3, this allows three retries after the first failure, four
                    // attempts in all.
                    FastCoroutine.getSingleton().AddCoroutine(DownloadFile(url, savepath, processCallback, callback, errorcallback, countDownTime, retryTimes - 1));
                }
                else
                {
                    // errorcallback runs once, when the retries are used up.
                    errorcallback?.Invoke(w.error);
                    w.Dispose();
                }
            }
            else
            {
                if (w.isDone)
                {
                    Debug.Log("下载完成");
                    // The bytes are read before Dispose, because they are used after w is
                    // released.
                    var bytes = w.bytes;
                    w.Dispose();
                    CreatFile(bytes, savepath);
                    yield return WaitForSeconds;//给点事件创建文件
                    callback(bytes);
                }
            }
        }
        
        private void CreatFile(byte[] bytes, string savepath)
        {
            // File.Create replaces any existing file at savepath, and the whole array is written
            // in one call.
            Stream s = File.Create(savepath);
            s.Write(bytes, 0, bytes.Length);
            s.Close();
            s.Dispose();
        }
    }
}
