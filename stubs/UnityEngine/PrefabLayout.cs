// Stand-in for Unity's prefab assets: builds a prefab (an asset GameObject tree that Instantiate clones) from a
// `*.prefab` layout text, as DESIGN.md "Prefab layouts" gives it (engine stand-in, not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class PrefabLayout
    {
        static readonly Regex s_Line = new Regex(@"^(?<name>.+?)(?<bang>\s+!|\s*!$)?(\s+:\s*(?<types>.*))?$");
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>Builds the prefab; `resolve(value, type)` finds assets that `.member = value` lines name.</summary>
        internal static GameObject Build(string text, string source, Func<string, Type, Object> resolve)
        {
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<GameObject, KeyValuePair<int, string>>> members = new List<KeyValuePair<GameObject, KeyValuePair<int, string>>>();
            GameObject root = null, last = null;
            bool was = StubEngine.s_BuildingAsset;
            StubEngine.s_BuildingAsset = true;
            try
            {
                int lineNo = 0;
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    lineNo++;
                    string line = raw.TrimEnd();
                    string trimmed = line.TrimStart(' ');
                    if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                    {
                        continue;
                    }
                    int level = (line.Length - trimmed.Length) / 2;
                    if (trimmed.StartsWith("."))
                    {
                        if (last != null)
                        {
                            members.Add(new KeyValuePair<GameObject, KeyValuePair<int, string>>(last, new KeyValuePair<int, string>(lineNo, trimmed.Substring(1))));
                        }
                        continue;
                    }
                    Match m = s_Line.Match(trimmed);
                    GameObject go = new GameObject(m.Groups["name"].Value.Trim(), typeof(RectTransform));
                    go.m_ActiveSelf = !m.Groups["bang"].Success;
                    if (root == null)
                    {
                        root = go;
                        level = 0;
                    }
                    else
                    {
                        level = Mathf.Clamp(level, 1, stack.Count);
                        Transform parent = stack[level - 1].transform;
                        go.m_Transform.m_Parent = parent;
                        parent.m_Children.Add(go.m_Transform);
                    }
                    stack.RemoveRange(level, stack.Count - level);
                    stack.Add(go);
                    last = go;
                    if (m.Groups["types"].Success)
                    {
                        foreach (string tn in m.Groups["types"].Value.Split(','))
                        {
                            Type t = FindType(tn.Trim());
                            if (t == null)
                            {
                                Debug.LogError(source + ":" + lineNo + ": unknown component type " + tn.Trim());
                            }
                            else if (go.GetComponent(t) == null || !typeof(Transform).IsAssignableFrom(t))
                            {
                                go.AddComponent(t);
                            }
                        }
                    }
                }
                if (root != null)
                {
                    // Members are set once the tree stands, so a value may name any object of the layout.
                    Func<string, Type, Object> inner = (value, type) => type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                        ? Named(root, value, type)
                        : resolve(value, type);
                    foreach (var m in members)
                    {
                        try
                        {
                            SetMember(m.Key, m.Value.Value, source, m.Value.Key, inner);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(source + ":" + m.Value.Key + ": " + e.Message);
                        }
                    }
                    Bind(root);
                }
            }
            finally
            {
                StubEngine.s_BuildingAsset = was;
            }
            return root;
        }

        /// <summary>A component type by full or short name, in the engine first, then the loaded assemblies and
        /// (if not found there) the assemblies they reference.</summary>
        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                Type found;
                if (!s_Types.TryGetValue(name, out found))
                {
                    found = Search(name);
                    if (found == null)
                    {
                        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            foreach (AssemblyName r in a.GetReferencedAssemblies())
                            {
                                try
                                {
                                    Assembly.Load(r);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        found = Search(name);
                    }
                    s_Types[name] = found;
                }
                return found;
            }
        }

        static Type Search(string name)
        {
            List<Assembly> assemblies = new List<Assembly> { typeof(Object).Assembly };
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (bool full in new[] { true, false })
            {
                foreach (Assembly a in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    Type t = Array.Find(types, x => x != null && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && (full ? x.FullName == name : x.Name == name));
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        static void SetMember(GameObject go, string assignment, string source, int lineNo, Func<string, Type, Object> resolve)
        {
            int eq = assignment.IndexOf('=');
            if (eq < 0)
            {
                Debug.LogError(source + ":" + lineNo + ": expected `.member = value`");
                return;
            }
            string member = assignment.Substring(0, eq).Trim();
            string value = assignment.Substring(eq + 1).Trim();
            List<object> targets = new List<object>(go.m_Components);
            targets.Add(go);
            foreach (object target in targets)
            {
                for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    PropertyInfo p = t.GetProperty(member, flags);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        p.SetValue(target, Convert(value, p.PropertyType, resolve), null);
                        return;
                    }
                    FieldInfo f = t.GetField(member, flags);
                    if (f != null && !f.IsInitOnly)
                    {
                        f.SetValue(target, Convert(value, f.FieldType, resolve));
                        return;
                    }
                }
            }
            Debug.LogError(source + ":" + lineNo + ": no member " + member + " on " + go.name);
        }

        static object Convert(string value, Type type, Func<string, Type, Object> resolve)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string))
            {
                if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                return value.Replace("\\n", "\n");
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(double.Parse(value, inv), type, inv);
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                string hex = value.TrimStart('#');
                if (hex.Length == 6)
                {
                    hex += "FF";
                }
                uint v = uint.Parse(hex, NumberStyles.HexNumber, inv);
                Color32 c = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
                return type == typeof(Color) ? (object)(Color)c : c;
            }
            // "blank" names a built-in empty sprite or its texture; Unity prefabs have no such
            // keyword and refer to assets by their serialized references instead.
            if (value == "blank" && (typeof(Sprite).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Texture2D))))
            {
                return type == typeof(Sprite) ? (object)Sprite.Blank : Sprite.Blank.texture;
            }
            Type item = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (string part in value.Split(','))
                {
                    list.Add(Convert(part.Trim(), item, resolve));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = resolve(value, type);
                if (o == null)
                {
                    Debug.LogError("Layout: no asset " + value + " of type " + type.Name);
                }
                return o;
            }
            string[] parts = value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            float[] n = Array.ConvertAll(parts, s => float.Parse(s, inv));
            if (type == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            }
            throw new ArgumentException("Layout: cannot set a value of type " + type.Name);
        }

        // The serialized-field binding rule: still-null GameObject/Component fields bind to the first descendant
        // (breadth first) named like the field; a List<T> or array to the children of the descendant so named.
        static void Bind(GameObject root)
        {
            // Unity restores every reference from the serialized asset and never fills a field by
            // matching names, so a field a real prefab leaves empty can end up set here, and a
            // field whose name matches no descendant stays null.
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            Assembly engine = typeof(Object).Assembly;
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                            {
                                continue;
                            }
                            string name = f.Name;
                            bool engineType = t.Assembly == engine;
                            if (engineType && name.StartsWith("m_"))
                            {
                                name = name.Substring(2);
                            }
                            BindField(c, f, name, engineType);
                        }
                    }
                }
            }
            foreach (GameObject go in all)
            {
                // Unity keeps the textComponent the asset saved, but here an InputField without
                // one takes the Text component of its direct child named "Text", or stays null.
                UI.InputField input = go.GetComponent<UI.InputField>();
                if (input != null && input.textComponent == null)
                {
                    Transform t = go.transform.Find("Text");
                    input.textComponent = t != null ? t.GetComponent<UI.Text>() : null;
                }
            }
        }

        // An object of the layout by path from the root ("a/b") or by name (breadth first), or its component.
        static Object Named(GameObject root, string value, Type type)
        {
            Transform t = value.Contains("/") ? root.transform.Find(value) : null;
            GameObject go = t != null ? t.gameObject : root.name == value ? root : FindDescendant(root, value, false, null);
            if (go == null)
            {
                return null;
            }
            return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.m_Transform.m_Children)
            {
                Collect(t.m_GameObject, all);
            }
        }

        static void BindField(Component c, FieldInfo f, string name, bool ignoreCase)
        {
            Type ft = f.FieldType;
            object current = f.GetValue(c);
            Type element = ft.IsArray ? ft.GetElementType()
                : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
            if (element != null)
            {
                if (!IsBindable(element) || (current != null && ((ICollection)current).Count > 0))
                {
                    return;
                }
                GameObject holder = FindDescendant(c.gameObject, name, ignoreCase, null);
                if (holder == null)
                {
                    return;
                }
                List<object> items = new List<object>();
                foreach (Transform child in holder.m_Transform.m_Children)
                {
                    object item = element == typeof(GameObject) ? (object)child.m_GameObject : child.m_GameObject.GetComponent(element);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
                IList list = ft.IsArray ? Array.CreateInstance(element, items.Count) : (IList)(current ?? Activator.CreateInstance(ft));
                for (int i = 0; i < items.Count; i++)
                {
                    if (ft.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                f.SetValue(c, list);
                return;
            }
            if (!IsBindable(ft) || (current as Object) != null)
            {
                return;
            }
            GameObject found = FindDescendant(c.gameObject, name, ignoreCase, ft == typeof(GameObject) ? null : ft);
            if (found != null)
            {
                f.SetValue(c, ft == typeof(GameObject) ? (object)found : found.GetComponent(ft));
            }
        }

        static bool IsBindable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static GameObject FindDescendant(GameObject root, string name, bool ignoreCase, Type component)
        {
            Queue<Transform> queue = new Queue<Transform>(root.m_Transform.m_Children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (string.Equals(t.m_GameObject.name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)
                    && (component == null || t.m_GameObject.GetComponent(component) != null))
                {
                    return t.m_GameObject;
                }
                foreach (Transform child in t.m_Children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
