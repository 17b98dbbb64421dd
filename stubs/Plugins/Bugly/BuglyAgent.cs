// Stand-in for the Bugly crash-report plugin's BuglyAgent: configuration calls are logged; error logs and exceptions at the report level are logged as reports.
using System;
using UnityEngine;

public enum LogSeverity
{
    Log,
    LogDebug,
    LogInfo,
    LogWarning,
    LogAssert,
    LogError,
    LogException
}

public sealed class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    static LogSeverity s_ReportLevel = LogSeverity.LogError;
    static LogCallbackDelegate s_LogCallback;
    static bool s_Handling;
    static bool s_Reporting;

    public static void ConfigDebugMode(bool enable)
    {
        Record("DebugMode", enable.ToString());
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Record("Default", "channel=" + channel + ", version=" + version + ", user=" + user + ", delay=" + delay);
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level)
    {
        s_ReportLevel = level;
        Record("AutoReportLogLevel", level.ToString());
    }

    public static void ConfigAutoQuitApplication(bool autoQuit)
    {
        // This is only logged. This stub never quits the application on an exception, as Bugly
        // does when this is enabled.
        Record("AutoQuitApplication", autoQuit.ToString());
    }

    public static void RegisterLogCallback(LogCallbackDelegate handler)
    {
        s_LogCallback = handler;
        Record("LogCallback", handler == null ? "none" : "set");
    }

    public static void InitWithAppId(string appId)
    {
        Record("AppId", appId);
    }

    /// <summary>From now on, logs at the report level or above and unhandled exceptions are reported.</summary>
    public static void EnableExceptionHandler()
    {
        Record("ExceptionHandler", "enabled");
        if (s_Handling)
        {
            return;
        }
        s_Handling = true;
        Application.logMessageReceived += OnLog;
        AppDomain.CurrentDomain.UnhandledException += (sender, e) => Report(LogSeverity.LogException, e.ExceptionObject.ToString(), string.Empty);
    }

    static void Record(string name, string value)
    {
        Debug.Log("[Bugly] " + name + " = " + value);
    }

    static void OnLog(string condition, string stackTrace, LogType type)
    {
        s_LogCallback?.Invoke(condition, stackTrace, type);
        LogSeverity severity = type == LogType.Exception ? LogSeverity.LogException
            : type == LogType.Error ? LogSeverity.LogError
            : type == LogType.Assert ? LogSeverity.LogAssert
            : type == LogType.Warning ? LogSeverity.LogWarning
            : LogSeverity.LogInfo;
        Report(severity, condition, stackTrace);
    }

    static void Report(LogSeverity severity, string condition, string stackTrace)
    {
        // The report's own log line must not be reported again.
        if (severity < s_ReportLevel || s_Reporting)
        {
            return;
        }
        s_Reporting = true;
        try
        {
            Debug.Log("[Bugly] report " + severity + ": " + condition);
        }
        finally
        {
            s_Reporting = false;
        }
    }
}
