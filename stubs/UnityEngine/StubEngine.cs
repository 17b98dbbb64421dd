// Stand-in for Unity's native player loop: object registry, lifecycle messages, coroutines, Invoke,
// Instantiate and destruction, and the host hooks the Player and the tests drive (engine stand-in, not the real engine).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>For plugin stand-ins: runs an action on the engine's main thread during the next frame (any thread may call).</summary>
    public static class StubMainThread
    {
        public static void Post(Action action) => StubEngine.s_MainQueue.Enqueue(action);
    }

    internal sealed class InvokeEntry
    {
        internal MonoBehaviour m_Owner;
        internal string m_Method;
        internal float m_Time;
    }

    /// <summary>The player loop and the host API (internal: the Player and the tests use it).</summary>
    internal static class StubEngine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> s_TimedDestroys = new List<KeyValuePair<float, Object>>();
        internal static readonly ConcurrentQueue<Action> s_MainQueue = new ConcurrentQueue<Action>();
        internal static bool s_BuildingAsset;
        static int s_Suspend;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Time, read by UnityEngine.Time: real time.
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame = -1;
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;

        internal static float Realtime => (float)s_Clock.Elapsed.TotalSeconds;

        // ---- host API ----

        /// <summary>Runs one frame: main-thread queue, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate,
        /// end-of-frame coroutines, destruction, a pending scene load.</summary>
        internal static void RunFrame()
        {
            double now = Realtime;
            float dt = s_LastFrame < 0 ? 0f : (float)(now - s_LastFrame);
            s_LastFrame = now;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_DeltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            s_Time += s_DeltaTime;
            Input.BeginFrame();
            Action a;
            for (int n = s_MainQueue.Count; n > 0 && s_MainQueue.TryDequeue(out a); n--)
            {
                Guard(a);
            }
            RunStarts();
            // FixedUpdate gets exactly one call per frame here, just before Update, with no fixed
            // timestep of its own; Unity calls it zero, one or several times per frame, at
            // Time.fixedDeltaTime intervals.
            ForEachLive("FixedUpdate");
            ForEachLive("Update");
            RunInvokes();
            StepCoroutines(false);
            ForEachLive("LateUpdate");
            StepCoroutines(true);
            foreach (var d in s_TimedDestroys.FindAll(d => d.Key <= s_Time))
            {
                s_TimedDestroys.Remove(d);
                QueueDestroy(d.Value, 0f);
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                Guard(() => DestroyNow(o));
            }
            SceneManager.FinishPendingLoad();
        }

        /// <summary>Runs frames in real time (~30 fps) for the given seconds.</summary>
        internal static void RunFor(float seconds) => RunUntil(() => false, seconds);

        /// <summary>Runs frames in real time (~30 fps) until the condition holds (checked after each frame) or the
        /// timeout passes; answers whether the condition held.</summary>
        internal static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (true)
            {
                RunFrame();
                if (condition())
                {
                    return true;
                }
                if (sw.Elapsed.TotalSeconds >= timeoutSeconds)
                {
                    return false;
                }
                Thread.Sleep(33);
            }
        }

        /// <summary>The scene's root objects (not assets), in creation order.</summary>
        internal static List<GameObject> Roots() => s_Objects.FindAll(go => !go.m_Destroyed && go.m_Transform.m_Parent == null);

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears queues, coroutines, invokes,
        /// PlayerPrefs' cache, input, scene, resources and time, so a test starts from a fresh engine.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in Roots())
            {
                Guard(() => DestroyNow(go));
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            Action a;
            while (s_MainQueue.TryDequeue(out a))
            {
            }
            s_Clock.Restart();
            s_LastFrame = -1;
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            Time.timeScale = 1f;
            PlayerPrefs.ResetCache();
            Input.ResetState();
            Screen.s_Orientation = ScreenOrientation.Portrait;
            SceneManager.ResetState();
            Resources.ResetCache();
        }

        /// <summary>Sends OnApplicationQuit to every awoken behaviour, as the player does when it closes.</summary>
        internal static void Quit() => s_Behaviours.ToArray().Each(b => b.m_Awoken && !b.m_Destroyed, b => Call(b, "OnApplicationQuit"));

        static void Each<T>(this T[] items, Predicate<T> which, Action<T> action)
        {
            foreach (T item in items)
            {
                if (which(item))
                {
                    action(item);
                }
            }
        }

        // Destroyed objects compare equal to each other (Unity's rule), so lists drop them by reference.
        static void Unlink<T>(List<T> list, T item) where T : class => list.RemoveAll(x => ReferenceEquals(x, item));

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- messages: found by reflection, private ones too, as Unity does ----

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
            }
            lock (s_Methods)
            {
                s_Methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message; an exception is logged, as Unity does; a returned IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            object r = null;
            try
            {
                r = m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            // Any message whose method returns an IEnumerator runs as a coroutine in this stub;
            // Unity allows this for Start but not for per-frame messages such as Update, where it
            // logs a script error instead.
            if (r is IEnumerator && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                StartCoroutine(b, (IEnumerator)r, null);
            }
        }

        static void ForEachLive(string message) => s_Behaviours.ToArray().Each(b => b.m_Live && b.m_Started && !b.m_Destroyed, b => Call(b, message));

        static void RunStarts()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            }
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.m_GameObject.m_IsAsset)
            {
                return;
            }
            s_Behaviours.Add(b);
            if (s_Suspend == 0 && c.m_GameObject.activeInHierarchy)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
                if (b.m_Enabled && !b.m_Destroyed && !b.m_Live && b.gameObject.activeInHierarchy)
                {
                    Enable(b);
                }
            }
        }

        static void Enable(MonoBehaviour b)
        {
            b.m_Live = true;
            Call(b, "OnEnable");
        }

        // Deactivating the object also stops the behaviour's coroutines; disabling the behaviour does not.
        static void Disable(MonoBehaviour b, bool stopCoroutines)
        {
            b.m_Live = false;
            if (stopCoroutines)
            {
                StopCoroutines(b, c => true);
            }
            Call(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour beh)
        {
            MonoBehaviour b = beh as MonoBehaviour;
            if (b == null || b.m_GameObject == null || b.m_GameObject.m_IsAsset || s_Suspend > 0 || !b.m_Awoken)
            {
                return;
            }
            if (b.m_Enabled && !b.m_Live && b.m_GameObject.activeInHierarchy)
            {
                Enable(b);
            }
            else if (!b.m_Enabled && b.m_Live)
            {
                Disable(b, false);
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (go.m_IsAsset || s_Suspend > 0 || go.m_Destroyed || was == go.activeInHierarchy)
            {
                return;
            }
            if (was)
            {
                Deactivate(go);
            }
            else
            {
                Activate(go);
            }
        }

        // Awake, then OnEnable, component by component, then the children (skipping inactive ones).
        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed)
                {
                    continue;
                }
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake");
                }
                if (b.m_Enabled && !b.m_Live && !b.m_Destroyed && go.activeInHierarchy)
                {
                    Enable(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Activate(child.m_GameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.m_Live)
                {
                    Disable(b, true);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Deactivate(child.m_GameObject);
            }
        }

        internal static RectTransform EnsureRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform)
            {
                return (RectTransform)old;
            }
            RectTransform rt = new RectTransform { m_GameObject = go, m_Parent = old.m_Parent, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            rt.m_Children.AddRange(old.m_Children);
            old.m_Children.ForEach(c => c.m_Parent = rt);
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_TimedDestroys.Add(new KeyValuePair<float, Object>(s_Time + t, obj));
            }
            else if (!s_DestroyQueue.Exists(o => ReferenceEquals(o, obj)))
            {
                s_DestroyQueue.Add(obj);
            }
        }

        /// <summary>OnDisable (if live), then OnDestroy (if awoken) on the whole tree; the objects then compare equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy && !go.m_IsAsset)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.m_Transform.m_Parent != null)
                {
                    Unlink(go.m_Transform.m_Parent.m_Children, go.m_Transform);
                }
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.m_Live)
                {
                    Disable(b, true);
                }
                DestroyComponent(c);
                Unlink(c.m_GameObject.m_Components, c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.m_Components.ToArray().Each(c => true, DestroyComponent);
            go.m_Transform.m_Children.ToArray().Each(t => true, t => DestroyTree(t.m_GameObject));
            go.m_Destroyed = true;
            Unlink(s_Objects, go);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b, x => true);
                s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Owner, b));
                if (b.m_Awoken)
                {
                    Call(b, "OnDestroy");
                }
                Unlink(s_Behaviours, b);
            }
            c.m_Destroyed = true;
        }

        // ---- coroutines ----

        /// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            s_Coroutines.ToArray().Each(c => ReferenceEquals(c.m_Owner, owner) && !c.m_Done && which(c), Stop);
        }

        static void Stop(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            if (c.m_Child != null)
            {
                Stop(c.m_Child);
            }
        }

        static void Step(Coroutine c)
        {
            object current;
            try
            {
                if (c.m_Done)
                {
                    return;
                }
                if (!c.m_Routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
                current = c.m_Routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            c.m_WaitFrame = s_FrameCount;
            c.m_Child = null;
            c.m_Poll = null;
            c.m_Wait = Coroutine.Wait.NextFrame;
            if (current is WaitForSeconds)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_WaitUntil = s_Time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                c.m_Wait = Coroutine.Wait.EndOfFrame;
            }
            else if (current is CustomYieldInstruction)
            {
                CustomYieldInstruction y = (CustomYieldInstruction)current;
                c.m_Wait = Coroutine.Wait.Poll;
                c.m_Poll = () => !y.keepWaiting;
            }
            else if (current is AsyncOperation)
            {
                AsyncOperation op = (AsyncOperation)current;
                c.m_Wait = Coroutine.Wait.Poll;
                c.m_Poll = () => op.isDone;
            }
            else if (current is Coroutine)
            {
                WaitFor(c, (Coroutine)current);
            }
            else if (current is IEnumerator)
            {
                Coroutine child = new Coroutine { m_Owner = c.m_Owner, m_Routine = (IEnumerator)current };
                s_Coroutines.Add(child);
                WaitFor(c, child);
                c.m_Child = child;
                Step(child);
            }
        }

        // A coroutine waiting for another resumes as soon as that one finishes.
        static void WaitFor(Coroutine c, Coroutine other)
        {
            if (!other.m_Done)
            {
                c.m_Wait = Coroutine.Wait.Other;
                other.m_Waiters.Add(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            foreach (Coroutine w in c.m_Waiters.ToArray())
            {
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Other)
                {
                    Step(w);
                }
            }
            c.m_Waiters.Clear();
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed)
                {
                    Stop(c);
                    continue;
                }
                bool ready = endOfFrame ? c.m_Wait == Coroutine.Wait.EndOfFrame
                    : c.m_Wait == Coroutine.Wait.NextFrame ? c.m_WaitFrame < s_FrameCount
                    : c.m_Wait == Coroutine.Wait.Seconds ? s_Time >= c.m_WaitUntil
                    : c.m_Wait == Coroutine.Wait.Poll && Poll(c);
                if (ready)
                {
                    Step(c);
                }
            }
        }

        static bool Poll(Coroutine c)
        {
            try
            {
                return c.m_Poll();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop(c);
                return false;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new InvokeEntry { m_Owner = owner, m_Method = method, m_Time = s_Time + time });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || i.m_Time > s_Time)
                {
                    continue;
                }
                s_Invokes.Remove(i);
                Call(i.m_Owner, i.m_Method);
            }
        }

        // ---- finding ----

        /// <summary>Active scene objects of the type, or active objects' components of it.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>GameObject.Find: an active object by name, or by path "a/b" ("/a/b" from a root).</summary>
        internal static GameObject FindGameObject(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy || (rooted && go.m_Transform.m_Parent != null))
                {
                    continue;
                }
                Transform t = parts.Length == 1 ? go.m_Transform : go.m_Transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                yield break;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    yield return c;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                foreach (Component c in ComponentsInChildren(child.m_GameObject, type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        // ---- Instantiate ----

        /// <summary>Clones the whole hierarchy: its components' serialized fields are copied (all fields of the engine's
        /// own components), references into the original hierarchy point into the clone, and the clone's active
        /// objects get Awake and OnEnable, as in Unity.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> posRot)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            s_Suspend++;
            try
            {
                root = CopyTree(srcGo, map);
                root.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                Transform rt = root.m_Transform;
                if (parent != null)
                {
                    rt.m_Parent = parent;
                    parent.m_Children.Add(rt);
                    if (worldPositionStays)
                    {
                        rt.position = srcGo.m_Transform.position;
                    }
                }
                if (posRot != null)
                {
                    rt.position = posRot.Item1;
                    rt.rotation = posRot.Item2;
                }
            }
            finally
            {
                s_Suspend--;
            }
            Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf };
            if (src.m_Transform is RectTransform)
            {
                EnsureRectTransform(go);
            }
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_GameObject = go;
                    go.m_Components.Add(copy);
                    map[c] = copy;
                    ComponentAdded(copy);
                }
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cc = CopyTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour)
            {
                ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            }
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (engineType ? f.Name != "m_Parent" : IsSerialized(f)))
                    {
                        f.SetValue(dst, Remap(f.GetValue(src), map, 0));
                    }
                }
            }
        }

        /// <summary>Unity's serialized fields: public or [SerializeField], of a type Unity serializes.</summary>
        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(Events.UnityEventBase).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == typeof(Object).Assembly))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Nested containers, such as an array of lists, pass this recursive check, so the
                // stub treats them as serialized and copies them; Unity's serializer does not
                // serialize nested arrays or lists.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            }
            return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        // Objects are mapped into the clone; lists and arrays are copied; an event starts with no listeners (only
        // persistent ones would be copied); [Serializable] classes are copied field by field.
        static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(type, true);
            }
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map, depth + 1));
                }
                return list;
            }
            if (type.IsSerializable && depth < 7 && type.GetConstructor(Type.EmptyTypes) != null && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Fields that fail IsSerialized are still copied here, by reference, from the
                    // original; Unity's Instantiate copies only serialized data, so such fields of
                    // the copy keep the values their type's initializers give.
                    f.SetValue(copy, IsSerialized(f) ? Remap(f.GetValue(value), map, depth + 1) : f.GetValue(value));
                }
                return copy;
            }
            // A [Serializable] object without a parameterless constructor comes back unchanged, so
            // the clone and the original share one instance; Unity's serializer gives the clone
            // its own copy of a plain serializable class field.
            return value;
        }
    }
}
