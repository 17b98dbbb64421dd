// Stand-in for Unity's Application, Screen, Time, Debug, PlayerPrefs, SystemInfo, Input, the Android bridge
// and TouchScreenKeyboard (engine stand-in, not the real engine): a phone described by the STUB_* settings.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static Application()
        {
            Networking.StubRouting.Ensure();
        }

        static string AppFolder => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>STUB_DATA (default ./userdata), made absolute and created; read on every call.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("STUB_DATA");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "userdata" : dir).TrimEnd('/', '\\');
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath => AppFolder + "/Data";
        public static string streamingAssetsPath => AppFolder + "/StreamingAssets";
        public static string version => "1.0.0";

        /// <summary>NotReachable while STUB_OFFLINE is 1 (read on every call).</summary>
        public static NetworkReachability internetReachability => Environment.GetEnvironmentVariable("STUB_OFFLINE") == "1"
            ? NetworkReachability.NotReachable
            : NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void RaiseLog(string message, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(message, "", type);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>STUB_SCREEN (WxH, default 1080x1920, read on every call), turned by the orientation.</summary>
    public static class Screen
    {
        internal static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        static Vector2 Size
        {
            get
            {
                int w = 1080, h = 1920, a, b;
                string[] p = (Environment.GetEnvironmentVariable("STUB_SCREEN") ?? "").ToLowerInvariant().Split('x');
                if (p.Length == 2 && int.TryParse(p[0].Trim(), out a) && int.TryParse(p[1].Trim(), out b) && a > 0 && b > 0)
                {
                    w = a;
                    h = b;
                }
                bool landscape = s_Orientation == ScreenOrientation.LandscapeLeft || s_Orientation == ScreenOrientation.LandscapeRight;
                bool portrait = s_Orientation == ScreenOrientation.Portrait || s_Orientation == ScreenOrientation.PortraitUpsideDown;
                return (landscape && w < h) || (portrait && w > h) ? new Vector2(h, w) : new Vector2(w, h);
            }
        }

        public static int width => (int)Size.x;
        public static int height => (int)Size.y;
        /// <summary>
        /// Fixed at 320 in this stub, while Unity returns the DPI the device reports.
        /// </summary>
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// The setter only stores the value and the getter returns it unchanged, even AutoRotation,
        /// whereas Unity rotates the screen and reports the current physical orientation.
        /// </summary>
        public static ScreenOrientation orientation
        {
            get => s_Orientation;
            set => s_Orientation = value;
        }
    }

    public static class Time
    {
        public static float time => StubEngine.s_Time;
        public static float deltaTime => StubEngine.s_DeltaTime;
        public static float unscaledTime => StubEngine.s_UnscaledTime;
        public static float unscaledDeltaTime => StubEngine.s_UnscaledDeltaTime;
        public static float realtimeSinceStartup => StubEngine.Realtime;
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
    }

    /// <summary>Prints to standard output (warnings and errors with a prefix).</summary>
    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    /// <summary>Key-value settings kept in persistentDataPath/PlayerPrefs.txt (a line per key: type, key, value,
    /// tab-separated, escaped), written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file, Encoding.UTF8) : new string[0])
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3)
                        {
                            string v = Unescape(p[2]);
                            s_Values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                        }
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);

        /// <summary>
        /// Each SetInt, SetFloat or SetString rewrites the whole file at once, whereas Unity keeps
        /// changes in memory and writes them on Save or at quit.
        /// </summary>
        static void Set(string key, object value)
        {
            lock (typeof(PlayerPrefs))
            {
                Values[key] = value;
                Save();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (typeof(PlayerPrefs))
            {
                object v;
                return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Get<object>(key, null) != null;

        public static void DeleteKey(string key)
        {
            lock (typeof(PlayerPrefs))
            {
                Values.Remove(key);
                Save();
            }
        }

        public static void Save()
        {
            lock (typeof(PlayerPrefs))
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
                    sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
                File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
            }
        }

        internal static void ResetCache() => s_Values = null;
    }

    public static class SystemInfo
    {
        /// <summary>Stable per data folder (kept in persistentDataPath/device-id.txt).</summary>
        public static string deviceUniqueIdentifier
        {
            // A random GUID, created once per data folder, so a new STUB_DATA gives a new id,
            // whereas Unity derives the identifier from the device.
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }

        /// <summary>
        /// Fixed string here, unlike Unity, which reports the real device model.
        /// </summary>
        public static string deviceModel => "StubPhone Model 1";
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319
    }

    /// <summary>Input as the host feeds it: key presses (the Player's `key`), touches and the mouse (none unless fed).</summary>
    public static class Input
    {
        internal static readonly ConcurrentQueue<KeyCode> s_PendingKeys = new ConcurrentQueue<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_MouseHeld = new bool[3];
        internal static readonly bool[] s_MouseDown = new bool[3];
        internal static readonly bool[] s_MouseUp = new bool[3];

        /// <summary>Host hook: a key press that GetKeyDown sees during the next frame.</summary>
        internal static void PressKey(KeyCode key) => s_PendingKeys.Enqueue(key);

        internal static void BeginFrame()
        {
            s_Down.Clear();
            KeyCode k;
            while (s_PendingKeys.TryDequeue(out k))
            {
                s_Down.Add(k);
            }
        }

        internal static void ResetState()
        {
            KeyCode k;
            while (s_PendingKeys.TryDequeue(out k))
            {
            }
            s_Down.Clear();
            s_Touches.Clear();
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                s_MouseHeld[i] = s_MouseDown[i] = s_MouseUp[i] = false;
            }
        }

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetMouseButtonDown(int button) => s_MouseDown[button];
        public static bool GetMouseButton(int button) => s_MouseHeld[button];
        public static bool GetMouseButtonUp(int button) => s_MouseUp[button];
        public static Vector3 mousePosition => s_MousePosition;
        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];
    }

    /// <summary>Java objects of the Android bridge: calls are logged; a call whose name mentions a permission
    /// answers STUB_PERMISSION (granted unless "denied").</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        /// <summary>
        /// The arguments are ignored and no Java object exists, whereas Unity constructs the Java
        /// object over JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        /// <summary>
        /// Every call is only logged and answered with a default value (null or zero, a new
        /// AndroidJavaObject named after the method or field, or true or false for permission
        /// calls); Unity invokes the actual Java method and returns its result.
        /// </summary>
        T Answer<T>(string method, object[] args)
        {
            Debug.Log("AndroidJavaObject " + m_ClassName + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
            if (method.IndexOf("Permission", StringComparison.OrdinalIgnoreCase) >= 0 && typeof(T) == typeof(bool))
            {
                return (T)(object)(Environment.GetEnvironmentVariable("STUB_PERMISSION") != "denied");
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(method) : default(T);
        }

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);

        /// <summary>
        /// Empty in this stub, while Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString() => m_ClassName;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress
    }

    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }
}
