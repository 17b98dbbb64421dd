using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Core;
using StubPlayer;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The app as a user runs it: a fresh engine, the local server in-process and the Player's
    /// commands, with a fresh data folder. Dispose stops the server and clears the engine.
    /// </summary>
    public sealed class App : IDisposable
    {
        public readonly string Url = FreeUrl();
        public readonly StubServer.Server Server = new StubServer.Server();
        public readonly Commands Player = new Commands();
        public readonly string DataDir;

        public App(bool boot = true)
        {
            foreach (var name in new[] { "STUB_OFFLINE", "STUB_WECHAT_USER", "STUB_SCREEN", "STUB_PICK_IMAGE", "STUB_VIDEO_SECONDS" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            DataDir = Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("STUB_SERVER", Url.TrimEnd('/'));
            Environment.SetEnvironmentVariable("STUB_DATA", DataDir);
            Restart();
            Server.Start(Url);
            if (boot)
            {
                Player.Boot();
            }
        }

        /// <summary>
        /// Starts the app again on the same data folder and server.
        /// </summary>
        public void Reboot(bool boot = true)
        {
            Restart();
            if (boot)
            {
                Player.Boot();
            }
        }

        /// <summary>
        /// Clears the engine and the app's singletons, as a new start of the app does.
        /// </summary>
        public static void Restart()
        {
            StubEngine.Reset();
            foreach (var type in typeof(Singleton<>).MakeGenericType(typeof(Notification)).Assembly.GetTypes())
            {
                var singleton = type.BaseType;
                if (singleton != null && singleton.IsGenericType && singleton.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    singleton.GetField("mSingleton", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }

        /// <summary>
        /// A new user's start on the trial login page (the iOS review switch on).
        /// </summary>
        public void OpenTrialLogin()
        {
            ApplicationManager.LoginUserManager.getSingleton().iosFakeVersion = true;
            Player.Boot();
            Xunit.Assert.True(WaitFor("Page1"));
            Do("drag dragScroll -500 0");
            Do("drag dragScroll -500 0");
            Xunit.Assert.True(WaitFor("LoginBtn"));
        }

        /// <summary>
        /// Logs the seeded user in on the trial page and waits for the home page.
        /// </summary>
        public void LogIn(string mobile = "13900000000", string password = "123456")
        {
            OpenTrialLogin();
            Do("type MobileInput " + mobile);
            Do("type PasswordInput " + password);
            Do("tap UserAgreement");
            Do("tap LoginBtn");
            Xunit.Assert.True(WaitFor("UserName", 15));
        }

        /// <summary>
        /// The requests the server received so far ("METHOD host path").
        /// </summary>
        public string[] Requests()
        {
            lock (Server.Sync)
            {
                return Server.RequestLog.ToArray();
            }
        }

        private static string FreeUrl()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        public string Do(string command)
        {
            return Player.Execute(command);
        }

        public string Screen()
        {
            return Commands.Screen();
        }

        /// <summary>
        /// Runs frames until the screen shows the text.
        /// </summary>
        public bool WaitFor(string text, float seconds = 10)
        {
            return StubEngine.RunUntil(() => Screen().Contains(text), seconds);
        }

        public bool RunUntil(Func<bool> condition, float seconds = 10)
        {
            return StubEngine.RunUntil(condition, seconds);
        }

        public void Dispose()
        {
            Server.Stop();
            StubEngine.Reset();
        }
    }
}
