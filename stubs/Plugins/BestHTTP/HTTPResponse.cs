// Stand-in for the BestHTTP plugin's HTTPResponse: status, headers, body and streamed fragments of a real answer.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse : IDisposable
    {
        readonly List<byte[]> fragments = new List<byte[]>();
        string text;

        internal HTTPResponse(WebResponse answer)
        {
            string message;
            StatusCode = PluginStubs.PluginHttp.StatusOf(answer, out message);
            Message = message;
            Headers = new Dictionary<string, List<string>>();
            foreach (string name in answer.Headers.AllKeys)
            {
                Headers[name.ToLowerInvariant()] = new List<string>(answer.Headers.GetValues(name));
            }
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        /// <summary>Header names in lower case, as BestHTTP keeps them.</summary>
        public Dictionary<string, List<string>> Headers { get; private set; }

        /// <summary>The whole body (null for a streamed request).</summary>
        public byte[] Data { get; internal set; }

        public string DataAsText
        {
            get
            {
                if (text == null && Data != null)
                {
                    text = Encoding.UTF8.GetString(Data);
                }
                return text;
            }
        }

        public bool IsStreamingFinished { get; internal set; }

        internal void AddFragment(byte[] fragment)
        {
            lock (fragments)
            {
                fragments.Add(fragment);
            }
        }

        /// <summary>The fragments that arrived since the last call (an empty list when none did).</summary>
        public List<byte[]> GetStreamedFragments()
        {
            lock (fragments)
            {
                List<byte[]> taken = new List<byte[]>(fragments);
                fragments.Clear();
                return taken;
            }
        }

        public void Dispose()
        {
            Data = null;
            text = null;
            lock (fragments)
            {
                fragments.Clear();
            }
        }
    }
}
