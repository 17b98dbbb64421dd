/*
 * Passes messages straight to Unity's Debug console, without Logger's level check, timestamp or
 * file saving.
 */
using System.Net.Mime;
using UnityEngine;
namespace Tool
{
    public class LogHelper
    {
        public static void Log(object log)
        {
            Debug.Log(log);
        }
        public static void LogError(object log)
        {
            Debug.LogError(log);
        }
        public static void LogWarning(object log)
        {
            Debug.LogWarning(log);
        }

    }
}
