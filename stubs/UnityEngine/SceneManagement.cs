// Stand-in for Unity's UnityEngine.SceneManagement (engine stand-in, not the real engine): scenes are not
// written, so a loaded scene is empty; loading destroys every root object not marked DontDestroyOnLoad.
using System.Collections.Generic;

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

        public string name => m_Name;
    }

    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal string m_Scene;
        internal int m_Frames;
    }

    public static class SceneManager
    {
        const string FirstScene = "Splish";
        static Scene s_Active = new Scene { m_Name = FirstScene };
        static string s_Pending;
        static readonly List<SceneLoadOperation> s_Async = new List<SceneLoadOperation>();

        public static Scene GetActiveScene() => s_Active;

        /// <summary>The switch completes at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => s_Pending = sceneName;

        /// <summary>Progress reaches 0.9 after a frame; the switch follows while allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            SceneLoadOperation op = new SceneLoadOperation { m_Scene = sceneName };
            s_Async.Add(op);
            return op;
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
            foreach (GameObject go in StubEngine.Roots())
            {
                if (!go.m_DontDestroy && !go.m_Destroyed)
                {
                    StubEngine.DestroyNow(go);
                }
            }
            s_Active = new Scene { m_Name = name };
        }

        internal static void ResetState()
        {
            s_Pending = null;
            s_Async.Clear();
            s_Active = new Scene { m_Name = FirstScene };
        }
    }
}
