/*
 * Static device queries: a screen-shape test for tablets, the local IP address read from the
 * network interfaces, an external IP fetched over HTTP on a coroutine, and Unity's device
 * identifier.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using XLua;
using Core;
namespace Tool
{
    /// <summary>
    /// Version:1.0
    /// Date:2018-5-26
    /// 设备信息（类型：平板、非平板）
    /// </summary>
    public class DeviceHelper
    {
        ///<summary>
        /// 验证iPad规则
        ///</summary>
        public static bool CheckDeviceisPad()
        {
            Debug.Log(" Screen.width " + Screen.width + " Screen.height " + Screen.height + " Screen.dpi " + Screen.dpi);

            // A long side over short side below about 1.611 counts as a tablet. For example,
            // 2048x1536 gives 1.33, which is true, and 1920x1080 gives 1.78, which is false; a
            // square screen matches neither branch and gives false.
            if (Screen.height < Screen.width && (float)Screen.width / (float)Screen.height < 1.6111112f || (Screen.height > Screen.width) && ((float)Screen.height / (float)Screen.width < 1.6111112f))
                return true;
            else
                return false;
        }

        public static void GetIPAddress(System.Action<string> callback)
        {
            // The result arrives later through callback, run by the FastCoroutine singleton, which
            // starts getIPAddress; the callback is not called at all when the response text is
            // null.
            Singleton<FastCoroutine>.getSingleton().AddCoroutine(getIPAddress(callback), false);

        }

        public static string GetIP(ADDRESSFAM Addfam)
        {
            //Return null if ADDRESSFAM is Ipv6 but Os does not support it
            if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
            {
                return null;
            }

            string output = string.Empty;

            // For IPv4 this returns the first InterNetwork address in enumeration order; for IPv6
            // it keeps scanning and returns the last match; with no match it returns the empty
            // string.
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
               
                foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                {
                    //IPv4
                    if (Addfam == ADDRESSFAM.IPv4)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            output = ip.Address.ToString();
                            UnityEngine.Debug.Log("ADDRESSFAM.IPv4  output" + output);
                            return output;
                        }
                    }
                    //IPv6
                    else if (Addfam == ADDRESSFAM.IPv6)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            output = ip.Address.ToString();
                        }
                    }



                }

            }
          
            return output;

        }





        static IEnumerator getIPAddress(System.Action<string> callback)
        {
            // Asks a public service that replies with the caller's IP as plain text; the yield
            // waits until the request completes.
            WWW www = new WWW("https://icanhazip.com/");
            yield return www;
            Debug.Log(www.text);
            string ip = null;
            try
            {
                // Only reading the answer is guarded; the callback runs after it, so an exception
                // the callback throws is not answered with a second call.
                if (www.isDone && www.text != null)
                {
                    ip = www.text.Trim();
                }
            }
            catch (System.Exception ex)
            {
                // On a read failure the callback gets this error text instead of an address, and
                // since ip stays null it is not called a second time.
                callback("get ip error");
                Debug.LogError("get ip error:" + ex);
            }
            // Disposed before the callback runs, so ip must already hold the trimmed text.
            www.Dispose();
            if (ip != null)
            {
                callback(ip);
            }



        }
        public enum ADDRESSFAM
        {
            IPv4,
            IPv6
        }



        public static string GetDeviceUniqueId()
        {
            // Unity's per-device identifier, returned without being stored.
            return SystemInfo.deviceUniqueIdentifier;
        }





    }



}
