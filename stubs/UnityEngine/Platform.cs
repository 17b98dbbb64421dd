// Stand-in for Unity's Application, Screen, Time, Debug, PlayerPrefs, SystemInfo, Input, the Android bridge
// and TouchScreenKeyboard (engine stand-in, not the real engine): a phone described by the STUB_* settings.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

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

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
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
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static readonly List<string> s_OpenedUrls = new List<string>();
        internal static bool s_QuitRequested;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        static Application()
        {
            Networking.StubRouting.Ensure();
        }

        internal static string AppFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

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

        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath
        {
            get { return AppFolder + "/Data"; }
        }

        public static string streamingAssetsPath
        {
            get { return AppFolder + "/StreamingAssets"; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isFocused
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("STUB_OFFLINE") == "1"
                    ? NetworkReachability.NotReachable
                    : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        public static string identifier
        {
            get { return "com.example.sciencecourse"; }
        }

        public static string productName
        {
            get { return "ScienceCourse"; }
        }

        public static string companyName
        {
            get { return "ScienceCourse"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.Chinese; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            s_QuitRequested = true;
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            s_OpenedUrls.Add(url);
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(message, stackTrace, type);
                logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
            }
            catch (Exception)
            {
            }
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Unknown = 43
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        static void Size(out int w, out int h)
        {
            w = 1080;
            h = 1920;
            string s = Environment.GetEnvironmentVariable("STUB_SCREEN");
            if (!string.IsNullOrEmpty(s))
            {
                string[] p = s.ToLowerInvariant().Split('x');
                int a, b;
                if (p.Length == 2 && int.TryParse(p[0].Trim(), out a) && int.TryParse(p[1].Trim(), out b) && a > 0 && b > 0)
                {
                    w = a;
                    h = b;
                }
            }
            bool landscape = s_Orientation == ScreenOrientation.LandscapeLeft || s_Orientation == ScreenOrientation.LandscapeRight;
            bool portrait = s_Orientation == ScreenOrientation.Portrait || s_Orientation == ScreenOrientation.PortraitUpsideDown;
            if ((landscape && w < h) || (portrait && w > h))
            {
                int t = w;
                w = h;
                h = t;
            }
        }

        public static int width
        {
            get
            {
                int w, h;
                Size(out w, out h);
                return w;
            }
        }

        public static int height
        {
            get
            {
                int w, h;
                Size(out w, out h);
                return h;
            }
        }

        public static float dpi
        {
            get { return 320f; }
        }

        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set { s_Orientation = value; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static bool fullScreen { get; set; } = true;

        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }

        internal static void ResetState()
        {
            s_Orientation = ScreenOrientation.Portrait;
        }
    }

    public static class Time
    {
        public static float time { get { return StubEngine.s_Time; } }
        public static float deltaTime { get { return StubEngine.s_DeltaTime; } }
        public static float unscaledTime { get { return StubEngine.s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return StubEngine.s_UnscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return StubEngine.s_DeltaTime; } }
        public static float fixedTime { get { return StubEngine.s_Time; } }
        public static float timeSinceLevelLoad { get { return StubEngine.s_Time - SceneManager.s_LoadTime; } }
        public static float realtimeSinceStartup { get { return StubEngine.Realtime; } }
        public static int frameCount { get { return StubEngine.s_FrameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
            Application.RaiseLog(text, "", type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }

        public static void Break()
        {
        }
    }

    /// <summary>Key-value settings kept in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        static readonly object s_Lock = new object();

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(p[1]), v = Unescape(p[2]);
                            s_Values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
                        }
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                Save();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key))
                {
                    Save();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                    sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
                File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
            }
        }

        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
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

        public static string deviceModel { get { return "StubPhone Model 1"; } }
        public static string deviceName { get { return "StubPhone"; } }
        public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "Stub GPU"; } }
        public static string processorType { get { return "ARM64"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static float batteryLevel { get { return 1f; } }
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
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        End = 279,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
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

        /// <summary>Host hook: a key press seen by GetKeyDown in the next frame.</summary>
        internal static void PressKey(KeyCode key)
        {
            s_PendingKeys.Enqueue(key);
        }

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
            Screen.ResetState();
        }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyDown(string name) { KeyCode k; return Enum.TryParse(name, true, out k) && GetKeyDown(k); }
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static bool anyKey { get { return s_Down.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static float GetAxis(string axisName) { return 0f; }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }
    }

    /// <summary>Java objects of the Android bridge: logged; a permission check answers STUB_PERMISSION (granted unless "denied").</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        protected T Answer<T>(string method, object[] args)
        {
            Debug.Log("AndroidJavaObject " + m_ClassName + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
            if (method.IndexOf("Permission", StringComparison.OrdinalIgnoreCase) >= 0 && typeof(T) == typeof(bool))
            {
                return (T)(object)(Environment.GetEnvironmentVariable("STUB_PERMISSION") != "denied");
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(method);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
        public T Get<T>(string fieldName) { return Answer<T>(fieldName, null); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, null); }
        public void Set<T>(string fieldName, T val) { Answer<object>(fieldName, new object[] { val }); }
        public void SetStatic<T>(string fieldName, T val) { Answer<object>(fieldName, new object[] { val }); }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_ClassName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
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
        EmailAddress,
        NintendoNetworkAccount,
        Social,
        Search
    }

    public class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible,
            Done,
            Canceled,
            LostFocus
        }

        public static bool hideInput { get; set; }
        public static bool isSupported { get { return true; } }
        public static bool visible { get { return false; } }
        public static Rect area { get { return Rect.zero; } }

        public string text { get; set; } = "";
        public bool active { get; set; }
        public Status status { get; set; } = Status.Done;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            return new TouchScreenKeyboard { text = text };
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }
}
