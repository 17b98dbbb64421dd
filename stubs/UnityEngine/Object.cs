// Stand-in for Unity's UnityEngine.Object and the scripting attributes (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Player")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        int m_InstanceId = --s_NextId;
        string m_Name = "";

        static Object()
        {
            Networking.StubRouting.Ensure();
        }

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get
            {
                GameObject go = (this as Component)?.m_GameObject;
                return !ReferenceEquals(go, null) ? go.name : m_Name;
            }
            set
            {
                GameObject go = (this as Component)?.m_GameObject;
                if (!ReferenceEquals(go, null))
                {
                    go.name = value;
                }
                else
                {
                    m_Name = value ?? "";
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_InstanceId = --s_NextId;
            o.m_Destroyed = false;
            return o;
        }

        public override int GetHashCode() => m_InstanceId;
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                StubEngine.QueueDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // This marks the root of any hierarchy, while Unity applies DontDestroyOnLoad only
                // to root GameObjects and logs a warning for the others.
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)StubEngine.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)StubEngine.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)StubEngine.Clone(original, parent, false, Tuple.Create(position, rotation));
        // Non-generic forms, for Lua scripts (reflection cannot call the generic ones).
        public static Object Instantiate(Object original) => StubEngine.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace = false) => StubEngine.Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => StubEngine.Clone(original, parent, false, Tuple.Create(position, rotation));
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in StubEngine.FindAll(type))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<Object>(StubEngine.FindAll(typeof(T))).ConvertAll(o => (T)o).ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;

        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is discarded here, while Unity's attribute keeps it in its oldName
        /// property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
