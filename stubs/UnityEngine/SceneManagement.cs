// Stand-in for Unity's UnityEngine.SceneManagement (engine stand-in, not the real engine): scenes are not
// written, so a loaded scene is empty; loading destroys every root object not marked DontDestroyOnLoad.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Handle;

        public string name
        {
            get { return m_Name; }
        }

        public string path
        {
            get { return "Assets/Scenes/" + m_Name + ".unity"; }
        }

        public int buildIndex
        {
            get { return -1; }
        }

        public bool isLoaded
        {
            get { return m_Handle == SceneManager.s_Active.m_Handle; }
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        public bool IsValid()
        {
            return m_Handle != 0;
        }

        public GameObject[] GetRootGameObjects()
        {
            return isLoaded ? StubEngine.Roots().ToArray() : new GameObject[0];
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Handle == b.m_Handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Handle != b.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && (Scene)other == this;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal string m_Scene;
        internal int m_Frames;
    }

    public static class SceneManager
    {
        const string FirstScene = "Splish";
        internal static Scene s_Active = new Scene { m_Name = FirstScene, m_Handle = 1 };
        internal static float s_LoadTime;
        static int s_NextHandle = 1;
        static string s_Pending;
        static readonly List<SceneLoadOperation> s_Async = new List<SceneLoadOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            get { return 1; }
        }

        public static int sceneCountInBuildSettings
        {
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        public static Scene GetSceneByName(string name)
        {
            return s_Active.name == name ? s_Active : new Scene();
        }

        public static bool SetActiveScene(Scene scene)
        {
            return scene == s_Active;
        }

        /// <summary>The switch completes at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene("Scene" + sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneLoadOperation op = new SceneLoadOperation { m_Scene = sceneName };
            s_Async.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync("Scene" + sceneBuildIndex);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return new AsyncOperation { m_Done = true };
        }

        // Called by the frame loop at the end of each frame.
        internal static void FinishPendingLoad()
        {
            foreach (SceneLoadOperation op in s_Async.ToArray())
            {
                op.m_Frames++;
                op.m_Progress = Mathf.Min(0.9f, op.m_Frames * 0.45f);
                if (op.m_Frames >= 2 && op.allowSceneActivation)
                {
                    s_Async.Remove(op);
                    Switch(op.m_Scene);
                    op.m_Done = true;
                }
            }
            if (s_Pending != null)
            {
                string name = s_Pending;
                s_Pending = null;
                Switch(name);
            }
        }

        static void Switch(string name)
        {
            Scene old = s_Active;
            foreach (GameObject go in StubEngine.Roots())
            {
                if (!go.m_DontDestroy && !go.m_Destroyed)
                {
                    StubEngine.DestroyNow(go);
                }
            }
            s_Active = new Scene { m_Name = name, m_Handle = ++s_NextHandle };
            s_LoadTime = Time.time;
            sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, s_Active);
        }

        internal static void ResetState()
        {
            s_Pending = null;
            s_Async.Clear();
            s_Active = new Scene { m_Name = FirstScene, m_Handle = ++s_NextHandle };
            s_LoadTime = 0f;
        }
    }
}
