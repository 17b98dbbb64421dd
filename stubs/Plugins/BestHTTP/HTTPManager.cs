// Stand-in for the BestHTTP plugin's HTTPManager settings, HTTPMethods, request states, delegates and HTTPCacheService.
using System;
using System.Net;

namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    /// <summary>The defaults new requests take.</summary>
    public static class HTTPManager
    {
        static byte s_MaxConnectionPerServer = 4;

        /// <summary>Concurrent connections to one server (applied to .NET's connection limit).</summary>
        public static byte MaxConnectionPerServer
        {
            get { return s_MaxConnectionPerServer; }
            set
            {
                s_MaxConnectionPerServer = value;
                ServicePointManager.DefaultConnectionLimit = Math.Max(1, (int)value);
            }
        }

        public static bool KeepAliveDefaultValue { get; set; } = true;

        public static TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public static TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(60);
    }
}

namespace BestHTTP.Caching
{
    public static class HTTPCacheService
    {
        /// <summary>
        /// Clears the response cache. This stand-in keeps no cache (every request goes to the
        /// server, as with DisableCache), so there is nothing to clear.
        /// </summary>
        public static void BeginClear()
        {
        }
    }
}
