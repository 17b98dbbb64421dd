/*
 * Filters, timestamps and records log messages. Log and LogFormat both end in log, which prints to
 * the Unity console and, while EnableSave is set, also appends the line to
 * StringConstant.LogFilePath. Errors reach only the console. E_LOG_LEVEL, E_Time_TYPE and
 * EnableSave are shared static settings that are read on every call.
 */
using System.Net.Mime;
using UnityEngine;
using System;

namespace Tool
{
    public class Logger
    {

        /// <summary>
        /// 三种日志打印
        /// 0无日志，1错误才有日志，2正常日志信息
        /// </summary>
        public enum LOG_LEVEL
        {
            /// <summary>
            /// The checks compare with &gt;=, so each level also enables the ones below it; for
            /// example LOG (2) passes the ERROR (1) check.
            /// </summary>
            NONE = 0,
            ERROR = 1,
            LOG = 2
        }

        /// <summary>
        /// 日志类型
        /// </summary>
        public enum TARGET_BUILD
        {
            DEBUG,     //开发阶段日志
            RELEASE,     //上线阶段日志
        }

        /// <summary>
        /// 全局日志等级(默认打印全部log)
        /// </summary>
        public static LOG_LEVEL E_LOG_LEVEL = LOG_LEVEL.LOG;
        /// <summary>
        /// 日志 格式规则
        /// </summary>
        public enum TIME_TYPE
        {
            None,           //不打印时间戳
            YMDHMSF,        //年月日 24小时制 时分秒毫秒
            YMHHMS,         //年月日 24小时制 时分秒
            HMSF,           //24小时制 时分秒毫秒 例15:03:02.300
            HMS,            //24小时制 时分秒  例15:03:02

        }
        /// <summary>
        /// 全局日志时间戳格式
        /// </summary>
        public static TIME_TYPE E_Time_TYPE = TIME_TYPE.HMSF;
        /// <summary>
        /// 启动保存开关
        /// </summary>
        public static bool EnableSave = true;
        /// <summary>
        /// 输出
        /// </summary>
        /// <param name="message"></param>
        public static void Log(object message, TARGET_BUILD build = TARGET_BUILD.RELEASE)
        {
            // RELEASE messages print only at level LOG, while DEBUG messages skip the level check
            // and print even at NONE.
            if (build == TARGET_BUILD.RELEASE)
            {
                if (E_LOG_LEVEL >= LOG_LEVEL.LOG)
                {
                    log(message);
                }
            }
            else
            {
                log(message);
            }
        }

        private static void log(object message)
        {
            Debug.Log(GetTimestampStr() + message);
            // Saved lines go to the log file that LoginUserManager.UploadLogFile sends.
            if (EnableSave)
            {
                // The timestamp is taken a second time here, so the console and file copies can
                // differ slightly. The file's folder must already exist.
                System.IO.File.AppendAllText(StringConstant.LogFilePath, GetTimestampStr() + message + Environment.NewLine);
            }
        }
        /// <summary>
        /// 输出格式化
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void LogFormat(string format, TARGET_BUILD build = TARGET_BUILD.RELEASE, params object[] args)
        {
            if (build == TARGET_BUILD.RELEASE)
            {
                if (E_LOG_LEVEL >= LOG_LEVEL.LOG)
                {
                    logFormat(format, args);
                }
            }
            else
            {
                logFormat(format, args);
            }
        }
        private static void logFormat(string format, params object[] args)
        {
            string message = string.Format(format, args);
            log(message);
        }

        /// <summary>
        /// 输出错误
        /// </summary>
        /// <param name="message"></param>
        public static void LogError(object message)
        {
            // Errors print at level ERROR or LOG and are never saved to the file.
            if (E_LOG_LEVEL >= LOG_LEVEL.ERROR)
            {
                logError(message);
            }
        }
        private static void logError(object message)
        {
            Debug.LogError(GetTimestampStr() + message);
        }
        /// <summary>
        /// 格式化输出错误
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void ErrorFormat(string format, params object[] args)
        {

            if (E_LOG_LEVEL >= LOG_LEVEL.ERROR)
            {
                string message = string.Format(format, args);
                // The message is formatted only after the level check, so at NONE a bad format
                // string does not throw.
                LogError(message);
            }
        }

        /// <summary>
        /// Uses local time, and each prefix ends with a space so it can sit right before the
        /// message. For example, HMSF gives "15:03:02.300 ". None or any unlisted value gives an
        /// empty prefix.
        /// </summary>
        public static string GetTimestampStr()
        {
            //年月日 时分秒毫秒
            if (E_Time_TYPE == TIME_TYPE.YMDHMSF)
            {
                DateTime currentTime = DateTime.Now;
                return currentTime.ToString("dd/MM/yy HH:mm:ss.fff ");
            }
            //年月日 时分秒
            if (E_Time_TYPE == TIME_TYPE.YMHHMS)
            {
                DateTime currentTime = DateTime.Now;
                return currentTime.ToString("dd/MM/yy HH:mm:ss ");
            }
            //时分秒毫秒
            if (E_Time_TYPE == TIME_TYPE.HMSF)
            {
                DateTime currentTime = DateTime.Now;
                return currentTime.ToString("HH:mm:ss.fff ");
            }
            //时分秒
            if (E_Time_TYPE == TIME_TYPE.HMS)
            {
                DateTime currentTime = DateTime.Now;
                return currentTime.ToString("HH:mm:ss ");
            }

            return string.Empty;
        }

    }


}
