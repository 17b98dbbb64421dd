/*
 * Checks whether the device has a network route and pings an address on a FastCoroutine, passing
 * the round-trip time in milliseconds, or -1 when there is no route, to a callback. All state is
 * static, so every caller shares one address, one callback and at most one running ping.
 */
namespace Tool
{
    using UnityEngine;
    using Core;
    using System.Collections;
    using System;

    public class NetworkHelper : Singleton<NetworkHelper>
    {
        /// <summary>
        /// These fields are static and shared. A second PingConnect overwrites the address and
        /// callback and stops a ping that is still running, so only the newer ping reports.
        /// </summary>
        private static string s_ip = string.Empty;

        /// <summary>
        /// The ping coroutine registered with FastCoroutine, kept so that a new request can remove
        /// it.
        /// </summary>
        private static IEnumerator s_ping;

        private static int s_timeout = 2; // ping time out in seconds

        private static Action<int> s_callback;

        public static int Timeout
        {
            get
            {
                return s_timeout;
            }
            set
            {
                // Zero or negative values are ignored, and the previous timeout stays.
                if (value > 0)
                {
                    s_timeout = value;
                }
            }
        }

        public static bool CheckNetwork()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork: return true;
                case NetworkReachability.ReachableViaCarrierDataNetwork: return true; // 3G data.
                // Any state other than the two reachable ones counts as offline.
                case NetworkReachability.NotReachable:
                default: return false;
            }
        }

        public void PingConnect(string ip, Action<int> callback)
        {
            switch (Application.internetReachability)
            {
                // This empty case falls through, so local-network and carrier access share the
                // ping path.
                case NetworkReachability.ReachableViaLocalAreaNetwork:

                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    {
                        s_ip = ip;
                        s_callback = callback;
                        if (s_ping != null)
                        {
                            FastCoroutine.getSingleton().RemoveCoroutine(s_ping);
                        }
                        s_ping = PingConnect();
                        FastCoroutine.getSingleton().AddCoroutine(s_ping, false);
                        break;
                    }

                case NetworkReachability.NotReachable:
                default:
                    {
                        // The shared callback is replaced here too, so a ping that is still
                        // running reports to this callback.
                        s_callback = callback;
                        if (s_callback != null)
                        {
                            Debug.Log("NotReachable");
                            s_callback(-1);
                        }
                        break;
                    }
            }
        }

        IEnumerator PingConnect()
        {
            // The address is read once, so a later PingConnect call does not change this ping.
            Ping ping = new Ping(s_ip);
            int t = 0;
            // The ping is polled every 0.1 s. With the default 2, maxt is 20 and the check passes
            // once t is 21, after about 22 waits or 2.2 s.
            int maxt = s_timeout * 10;
            while (!ping.isDone)
            {
                yield return new WaitForSeconds(0.1f);
                if (t > maxt)
                {
                    t = 0;
                    if (s_callback != null)
                    {
                        Debug.Log("ping.time" + ping.time);
                        // On timeout the ping is not done, so Unity reports ping.time as -1.
                        s_callback(ping.time);
                    }
                    yield break;
                }
                t++;
            }

            if (s_callback != null)
            {
                Debug.Log("ping.time" + ping.time);
                s_callback(ping.time);
            }
            yield return null;
        }
    }
}
