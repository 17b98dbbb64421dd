/*
 * Performs one HTTP GET or POST on a FastThread worker and hands the response to a callback
 * through the shared FastCoroutine. Each constructor stores the URL, cookies, callback and caller
 * argument, then queues the matching worker: GET, POST from a dictionary of form fields, or POST
 * from a prepared string. A worker retries once a second until it gets a response stream or five
 * attempts fail. It then queues CallCoroutine, which calls the callback with the stream, response
 * and argument, after which Release closes them. The mRunning flag and the stream and response
 * fields are shared between the worker loop, Release and the coroutine.
 */
using Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;

namespace MyHTTP
{
    /// <summary>
    /// HTTP请求
    /// </summary>
    public class RequestNode
    {
        private string url;//URL
        private CookieCollection cookies;

        private IDictionary<string, object> parameters;
        private string parameter;
        private Action<Stream, WebResponse, object> callback;
        private FastCoroutine fastCoroutine;
        private object arg;
        /// <summary>
        /// Only the GET path stores its request here, which lets Release abort it; the POST paths
        /// use a local request.
        /// </summary>
        private HttpWebRequest request;
        /// <summary>
        /// Set when a response arrives and nulled when Release closes it, so it is null after a run
        /// that gave up.
        /// </summary>
        private HttpWebResponse reponse;
        private Stream stream;
        /// <summary>
        /// Cleared by Release; this stops the retry loop and marks the node as finished.
        /// </summary>
        private bool mRunning;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="callback">回调方法</param>
        public RequestNode(string url, Action<Stream, WebResponse, object> callback, CookieCollection cookies, object arg)
        {
            this.url = url;
            this.cookies = cookies;
            this.callback = callback;
            this.arg = arg;

            // Fetched on the constructing thread; if it is null, the worker returns without trying
            // or calling back.
            fastCoroutine = Singleton<FastCoroutine>.getSingleton();
            mRunning = true;

            // Queues the worker immediately, so every field it reads must be set before this line.
            Singleton<FastThread>.getSingleton().AddThread(this, ExecuteGet, false);
        }

        /// <summary>
        /// 构造函数 POST
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="callback">回调方法</param>
        /// <param name="parameters">post参数</param>
        public RequestNode(string url, IDictionary<string, object> parameters, Action<Stream, WebResponse, object> callback, CookieCollection cookies, object arg)
        {
            this.url = url;
            this.cookies = cookies;
            this.callback = callback;
            this.parameters = parameters;
            this.arg = arg;

            fastCoroutine = Singleton<FastCoroutine>.getSingleton();
            mRunning = true;

            // Same order as the GET constructor: the parameters are stored before the worker is
            // queued.
            Singleton<FastThread>.getSingleton().AddThread(this, ExecutePostForDictionary, false);
        }

        /// <summary>
        /// POST whose body is sent as given, as UTF-8 under the form content type, so the caller
        /// supplies an already encoded string.
        /// </summary>
        public RequestNode(string url, string parameter, Action<Stream, WebResponse, object> callback, CookieCollection cookies, object arg)
        {
            this.url = url;
            this.cookies = cookies;
            this.callback = callback;
            this.parameter = parameter;
            this.arg = arg;

            fastCoroutine = Singleton<FastCoroutine>.getSingleton();
            mRunning = true;

            Singleton<FastThread>.getSingleton().AddThread(this, ExecutePostForString, false);
        }

        /// <summary>
        /// 回调方法属性
        /// </summary>
        public Action<Stream, WebResponse, object> CallBack { get { return callback; } }

        /// <summary>
        /// 协程
        /// </summary>
        public FastCoroutine IFastCoroutine { get { return fastCoroutine; } }

        /// <summary>
        /// GET
        /// </summary>
        private void ExecuteGet(object x)
        {
            // Counts failed passes; a success breaks out before the count and the one-second
            // sleep.
            int count = 0;
            if (fastCoroutine != null)
            {
                while (mRunning)
                {
                    try
                    {
                        if (url != null && url.Length > 0)
                        {
                            // The scheme check ignores case, so a URL starting with "HTTPS" also
                            // takes this path.
                            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                            {
                                // ServicePointManager's callback is process-wide, so it applies to
                                // HTTPS requests made after this point, not only to this one.
                                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

                                request = WebRequest.Create(url) as HttpWebRequest;
                                // HTTPS requests are sent as HTTP/1.0; plain HTTP keeps the
                                // default version.
                                if (null != request)
                                    request.ProtocolVersion = HttpVersion.Version10;

                            }

                            else
                                request = WebRequest.Create(url) as HttpWebRequest;

                            if (null != request)
                            {
                                // Each attempt is limited to 8000 ms; a timeout raises a
                                // WebException, which the catch below logs before the next retry.
                                request.Timeout = 8000;
                                request.Method = "GET";
                                // Each attempt gets a new container, filled from the caller's
                                // cookies when they are given.
                                request.CookieContainer = new CookieContainer();
                                if (null != cookies)
                                    request.CookieContainer.Add(cookies);
                                //for get
                                while (null == (reponse = request.GetResponse() as HttpWebResponse))
                                {
                                    // Reached only when GetResponse returns something other than
                                    // an HttpWebResponse; the call is then repeated after 10 ms.
                                    System.Threading.Thread.Sleep(10);
                                }

                                if (null != reponse)
                                {
                                    stream = reponse.GetResponseStream();
                                    if (null != stream)
                                    {
                                        // On success, stream and reponse stay set and are handed
                                        // to the callback after the loop.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("ex.Message = " + ex.Message);
                        // An error status comes with its response, which holds the connection until closed.
                        (ex as WebException)?.Response?.Close();
                    }
                    // Trace: passes with count 0 to 3 only sleep and retry. On the fifth failure
                    // count is 4, so Release clears mRunning, and the loop ends after the final
                    // sleep.
                    if (count++ > 3)
                    {
                        Release();
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                // Runs both after success and after giving up; after giving up, Release has nulled
                // stream and reponse, so the callback receives nulls and must check for them.
                fastCoroutine.AddCoroutineThread(CallCoroutine(callback, stream, reponse), true);
            }
        }

        /// <summary>
        /// POST
        /// </summary>
        private void ExecutePostForDictionary(object x)
        {
            int count = 0;
            if (fastCoroutine != null)
            {
                while (mRunning)
                {
                    try
                    {
                        if (url != null && url.Length > 0)
                        {
                            // A new request is built on every attempt and is not stored in the
                            // request field.
                            HttpWebRequest postRequest = WebRequest.Create(url) as HttpWebRequest;
                            if (null != postRequest)
                            {
                                postRequest.Timeout = 8000;
                                postRequest.Method = "POST";
                                postRequest.ContentType = "application/x-www-form-urlencoded";
                                postRequest.CookieContainer = new CookieContainer();
                                if (null != cookies)
                                    postRequest.CookieContainer.Add(cookies);
                                // A null or empty dictionary sends a POST with no body.
                                if (null != parameters && 0 != parameters.Count)
                                {
                                    StringBuilder strBuilder = new StringBuilder();
                                    int paramCount = 0;

                                    // Keys and values are form-encoded, so "&", "=", "+" and spaces
                                    // arrive as sent. For example, {a:1, b:"x y"} becomes "a=1&b=x+y".
                                    foreach (string key in parameters.Keys)
                                    {
                                        // paramCount only marks that the first pair has been
                                        // written, so every later pair gets the leading "&".
                                        if (paramCount > 0)
                                        {
                                            strBuilder.AppendFormat("&{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(Convert.ToString(parameters[key])));
                                        }
                                        else
                                        {
                                            strBuilder.AppendFormat("{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(Convert.ToString(parameters[key])));
                                            paramCount++;
                                        }
                                    }
                                    byte[] data = Encoding.UTF8.GetBytes(strBuilder.ToString());
                                    // The body is written and its stream closed before GetResponse
                                    // is called.
                                    Stream writePostStream = postRequest.GetRequestStream();
                                    if (null != writePostStream)
                                    {
                                        writePostStream.Write(data, 0, data.Length);
                                        writePostStream.Close();
                                        writePostStream = null;
                                    }

                                }
                                string[] values = postRequest.Headers.GetValues("Content-Type");
                                while (null == (reponse = postRequest.GetResponse() as HttpWebResponse))
                                {
                                    System.Threading.Thread.Sleep(10);
                                }

                                if (null != reponse)
                                {
                                    stream = reponse.GetResponseStream();
                                    if (null != stream)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("ex.Message = " + ex.Message);
                        (ex as WebException)?.Response?.Close();
                    }
                    if (count++ > 3)
                    {
                        Release();
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                // Same hand-off as the GET path, with null stream and response after five failed
                // attempts.
                fastCoroutine.AddCoroutineThread(CallCoroutine(callback, stream, reponse), true);
            }
        }

        /// <summary>
        /// Same retry loop as ExecutePostForDictionary, except the body is the string parameter.
        /// </summary>
        private void ExecutePostForString(object x)
        {
            int count = 0;
            if (fastCoroutine != null)
            {
                while (mRunning)
                {
                    try
                    {
                        if (url != null && url.Length > 0)
                        {
                            HttpWebRequest postRequest = WebRequest.Create(url) as HttpWebRequest;
                            if (null != postRequest)
                            {
                                postRequest.Timeout = 8000;
                                postRequest.Method = "POST";
                                postRequest.ContentType = "application/x-www-form-urlencoded";
                                postRequest.CookieContainer = new CookieContainer();
                                if (null != cookies)
                                    postRequest.CookieContainer.Add(cookies);
                                // A null string sends no body; an empty string writes zero bytes.
                                if (null != parameter)
                                {

                                    byte[] data = Encoding.UTF8.GetBytes(parameter);
                                    Stream writePostStream = postRequest.GetRequestStream();
                                    if (null != writePostStream)
                                    {
                                        writePostStream.Write(data, 0, data.Length);
                                        writePostStream.Close();
                                        writePostStream = null;
                                    }

                                }
                                string[] values = postRequest.Headers.GetValues("Content-Type");

                                while (null == (reponse = postRequest.GetResponse() as HttpWebResponse))
                                {
                                    System.Threading.Thread.Sleep(10);
                                }

                                if (null != reponse)
                                {
                                    stream = reponse.GetResponseStream();

                                    if (null != stream)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("ex.Message = " + ex.Message);
                        (ex as WebException)?.Response?.Close();
                    }
                    if (count++ > 3)
                    {
                        Release();
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                fastCoroutine.AddCoroutineThread(CallCoroutine(callback, stream, reponse), true);
            }
        }

        /// <summary>
        /// 回调方法的协程
        /// </summary>
        /// <param name="callback">回调方法</param>
        /// <param name="context">内容</param>
        /// <returns>结果</returns>
        public IEnumerator CallCoroutine(Action<Stream, WebResponse, object> callback, Stream context, WebResponse reponse)
        {
            // A null callback is skipped, but Release still runs.
            if (null != callback)
            {
                // Release closes the stream and response as soon as this returns, so the callback
                // must read everything it needs before returning.
                callback(context, reponse, arg);
            }
            Release();
            yield return null;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Can run more than once, from the worker when it gives up and from CallCoroutine;
            // each resource is closed only if it is still set, then nulled.
            mRunning = false;

            if (null != stream)
            {
                stream.Close();
                stream = null;
            }
            if (null != reponse)
            {
                reponse.Close();
                reponse = null;
            }
            if (null != request)
            {
                // Only a GET request is held here; aborting it cancels any pending work on that
                // request.
                request.Abort();
                request = null;
            }
        }


        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the platform's checks report no policy
            // errors.
            return errors == SslPolicyErrors.None;
        }




    }
}
