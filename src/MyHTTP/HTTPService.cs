/*
 * Runs HTTP requests with HttpWebRequest in two styles. Blocking GET and POST calls return the
 * response text or stream. Non-blocking variants only wrap their arguments in RequestNode objects
 * kept in a list. The blocking methods build a fresh cookie container per request, seeded from the
 * optional cookies, and send a form-url-encoded content type. They log exceptions with
 * Debug.LogError and return null on failure. Release drains the node list, releasing each node.
 */
using Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;


namespace MyHTTP
{
    public class HttpService : Singleton<HttpService>
    {
        #region 变量
        // 网络请求节点 列表
        ArrayList RequestNodeList;
        #endregion

        /// <summary>
        /// The list is created once here; every queuing method skips adding when it is null.
        /// </summary>
        public HttpService()
        {
            // 初始化 网络请求节点 列表
            RequestNodeList = new ArrayList();
        }

        public void Release()
        {
            if (RequestNodeList != null)
            {
                // Removes each entry before releasing it, so the list ends empty even when entries
                // are null, and stays usable for new requests afterwards.
                while (RequestNodeList.Count > 0){
                    RequestNode node = (RequestNode)RequestNodeList[0];
                    RequestNodeList.RemoveAt(0);
                    if (node != null){
                        node.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Get 请求
        /// </summary>
        public string Get(string url, CookieCollection cookies = null, int timeout = 8, string encoding = "UTF-8")
        {
            // Returns null for a null or empty url or when the request throws. It returns an empty
            // string when no stream comes back. Otherwise it returns the body decoded with the
            // named encoding and trimmed.
            if (url != null && url.Length>0){
                HttpWebRequest request = null;
                // The prefix test ignores case, and only https URLs are set to HTTP/1.0; both
                // branches create the request the same way.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)){
                    request = WebRequest.Create(url) as HttpWebRequest;
                    if (request != null){
                        request.ProtocolVersion = HttpVersion.Version10;
                    }
                    
                } else{
                    request = WebRequest.Create(url) as HttpWebRequest;
                }
                if (request != null){
                    request.Method = "GET";
                    // timeout is in seconds, so the default 8 becomes 8000 ms.
                    request.Timeout = timeout * 1000; // 连接超时 毫秒为单位
                    request.ContentType = "application/x-www-form-urlencoded";
                    // A new container per call means cookies set by the server are not carried
                    // over to later requests.
                    request.CookieContainer = new CookieContainer();
                    if (cookies != null){
                        request.CookieContainer.Add(cookies);
                    }
                }

                // Get应答
                WebResponse response = null;
                Stream s = null;

                // On failure the response carried by a WebException is closed and the method
                // returns null without reaching the cleanup below.
                try{
                    // 发送Get请求
                    response = request.GetResponse();

                    // 应答结果
                    if (response != null){
                        s = response.GetResponseStream();
                    }
                }
                catch (Exception ex){
                    if (s != null){ s.Close(); }
                    (ex as WebException)?.Response?.Close();
                    UnityEngine.Debug.LogError("ex.Message = " + ex.Message);
                    return null;
                }

                // 应答结果
                string retString = string.Empty;
                // The body is read to the end before the request is aborted and the response
                // closed.
                if (s != null){
                    // 读取
                    StreamReader Reader = new StreamReader(s, Encoding.GetEncoding(encoding));
                    retString = Reader.ReadToEnd();
                    Reader.Close();
                    s.Close();
                }
                if (request != null){
                    request.Abort();
                }
                if (response != null){
                    response.Close();
                }

                return retString.Trim();
            }

            return null;
        }
        /// <summary>
        /// Get 非阻塞 请求
        /// </summary>
        public void Get(string url, Action<Stream, WebResponse, object> callback, object arg = null, CookieCollection cookies = null)
        {
            // Queues a RequestNode built from these arguments; the list holds it until Release.
            if (RequestNodeList != null){
                RequestNodeList.Add(new RequestNode(url, callback, cookies, arg));
            }
        }

        /// <summary>
        /// Post 非阻塞 请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        /// <param name="cookies"></param>
        public void Post(string url, IDictionary<string, object> parameters, Action<Stream, WebResponse, object> callback, object arg = null, CookieCollection cookies = null)
        {
            // Same as the queued GET, but the dictionary goes to RequestNode's parameters
            // overload.
            if (RequestNodeList != null){
                RequestNodeList.Add(new RequestNode(url, parameters, callback, cookies, arg));
            }
        }
        public void Post(string url, string parameters, Action<Stream, WebResponse, object> callback, object arg = null, CookieCollection cookies = null)
        {
            // String-body variant; the string is handed to RequestNode unchanged.
            if (RequestNodeList != null){
                RequestNodeList.Add(new RequestNode(url, parameters, callback, cookies, arg));
            }
        }

        /// <summary>
        /// Post 请求
        /// </summary>
        /// <returns></returns>
        public Stream Post<T>(string url, IDictionary<string, T> parameters, ref int Length, CookieCollection cookies = null)
        {
            // Returns the open response stream for the caller to close; the request and response
            // are aborted and closed only when no stream is returned. Length receives
            // ContentLength cast to int, which is -1 when the server gives no length. The timeout
            // is fixed at 8000 ms.
            if (url != null && url.Length>0){
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                if (request != null){
                    request.Timeout = 8000; // 连接超时 毫秒为单位
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.CookieContainer = new CookieContainer();
                    if (cookies != null){
                        request.CookieContainer.Add(cookies);
                    }
                    // POST 请求
                    if (parameters!= null && parameters.Count != 0)
                    {
                        // Example: {a: 1, b: "x y"} becomes a=1&b=x+y, since WebUtility.UrlEncode
                        // turns spaces into plus signs and Convert.ToString formats non-string
                        // values.
                        StringBuilder builder = new StringBuilder();
                        int i = 0;
                        // The counter only moves from 0 to 1, which is all it needs to tell the
                        // first pair from the rest. Keys and values are form-encoded.
                        foreach (string key in parameters.Keys){
                            if (i > 0){
                                builder.AppendFormat("&{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(Convert.ToString(parameters[key])));
                            }
                            else{
                                builder.AppendFormat("{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(Convert.ToString(parameters[key])));
                                i++;
                            }
                        }
                        // A body is written only when there is at least one parameter; a null or
                        // empty dictionary posts with no body.
                        string data = builder.ToString().Trim(); // 表单字符串
                        byte[] bytes = Encoding.UTF8.GetBytes(data);   // 请求数据
                        // 设置 HttpRequest 请求的写入流 请求体
                        Stream writer = request.GetRequestStream();
                        if (writer != null){
                            // 将数据写入到请求体
                            writer.Write(bytes, 0, bytes.Length);
                            writer.Close();
                        }
                    }

                    // 数据Header信息
                    string[] values = request.Headers.GetValues("Content-Type");
                    
                    WebResponse response = null;
                    Stream s = null;

                    try{
                        // 获得应答
                        response = request.GetResponse();
                        if (response != null){
                            Length = (int)response.ContentLength;
                            s = response.GetResponseStream();

                            // 应答结果
                            if (s != null){
                                // Returning here skips the Abort and Close below, so the stream
                                // stays readable until the caller closes it.
                                return s;
                            }
                        }
                    }
                    catch (Exception ex){
                        // Unlike the blocking Get, errors fall through to the cleanup and then to
                        // the final null.
                        if (s != null){ s.Close(); }
                        (ex as WebException)?.Response?.Close();
                        UnityEngine.Debug.LogError("ex.Message = " + ex.Message);
                    }
                    if (request != null){
                        request.Abort();
                    }
                    if (response != null){
                        response.Close();
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Sends parameters as UTF-8 with no encoding applied, so the caller supplies the
        /// form-encoded text. A null string sends no body, while an empty string opens the request
        /// stream and writes zero bytes. Otherwise behaves like the dictionary overload.
        /// </summary>
        public Stream Post(string url, string parameters, ref int Length, CookieCollection cookies = null)
        {
            if (url != null && url.Length>0){
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                if (request != null){
                    request.Timeout = 8000; // 连接超时 毫秒为单位
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.CookieContainer = new CookieContainer();
                    if (cookies != null){
                        request.CookieContainer.Add(cookies);
                    }
                    // POST 请求
                    if (parameters != null)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(parameters);   // 请求数据
                        // 设置 HttpRequest 请求的写入流 请求体
                        Stream writer = request.GetRequestStream();
                        if (writer != null){
                            // 将数据写入到请求体
                            writer.Write(bytes, 0, bytes.Length);
                            writer.Close();
                        }
                    }

                    // 数据Header信息
                    string[] values = request.Headers.GetValues("Content-Type");

                    WebResponse response = null;
                    Stream s = null;

                    try{
                        // 获得应答
                        response = request.GetResponse();
                        if (response != null){
                            // Set before the stream is fetched, so Length is updated even if
                            // GetResponseStream then throws.
                            Length = (int)response.ContentLength;
                            s = response.GetResponseStream();

                            // 应答结果
                            if (s != null){
                                return s;
                            }
                        }
                    }
                    catch (Exception ex){
                        // Errors are logged and fall through to the cleanup, ending in null.
                        if (s != null){ s.Close(); }
                        (ex as WebException)?.Response?.Close();
                        UnityEngine.Debug.LogError("ex.Message = " + ex.Message);
                    }
                    if (request != null){
                        request.Abort();
                    }
                    if (response != null){
                        response.Close();
                    }
                }
            }

            return null;
        }
    }
}
