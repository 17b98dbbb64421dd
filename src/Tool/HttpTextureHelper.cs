using System;
using UnityEngine;
using BestHTTP;


namespace Tool
{
    /// <summary>
    /// Downloads an image with BestHTTP and hands it back as a Texture2D.
    /// </summary>
    public class HttpTextureHelper
    {
        public static Action<Texture2D> TexCallback;
        /// <summary>
        /// 下载图片
        /// </summary>
        public static void DownloadImages(string url, Vector2 size, Action<Texture2D> cb)
        {

            // TexCallback keeps only the latest cb. The handler uses the cb captured in the
            // lambda, so overlapping downloads each reach their own callback.
            TexCallback = cb;
            HTTPRequest request = new HTTPRequest(new Uri(url), (req, resp) => DownLoaded(req, resp, cb));
            // The requested size is only the initial size; LoadImage resizes the texture to the
            // image.
            request.Tag = new Texture2D((int)size.x, (int)size.y);
            request.Send();
        }

        private static void DownLoaded(HTTPRequest req, HTTPResponse resp, Action<Texture2D> callback)
        {
            // The callback runs only for a successful response. Every other state just logs, so
            // the caller is never called back.
            switch (req.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        Texture2D tex = req.Tag as Texture2D;
                        tex.LoadImage(resp.Data);
                        callback(tex);
                    }
                    else
                    {
                        Debug.Log(String.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                            resp.StatusCode,
                            resp.Message,
                            resp.DataAsText));
                    }
                    break;

                //其他情况提示错误信息
                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    Debug.LogError("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message)+"\n"+ req.Exception.StackTrace : "No Exception"));
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    Debug.Log("Request Aborted!");
                    break;

                // Connecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    Debug.LogError("Connection Timed Out!");
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    Debug.LogError("Processing the request Timed Out!");
                    break;
            }
        }
    }
}
