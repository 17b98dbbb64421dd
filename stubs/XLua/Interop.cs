// Stand-in for xLua's reflection bridge (the CS table, typeof, xlua.hotfix, xlua.private_accessible, util.cs_generator, Lua functions as C# delegates), handing on to MoonSharp's interop (xLua stand-in).
namespace XLua
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using MoonSharp.Interpreter;
    using MoonSharp.Interpreter.Interop;
    using MoonSharp.Interpreter.Interop.BasicDescriptors;
    using MoonSharp.Interpreter.Interop.RegistrationPolicies;

    internal static class Interop
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // xunit may start envs on several threads: the shared caches below are guarded.
        private static readonly object sync = new object();
        private static bool ready;
        private static Dictionary<string, Type> typesByName;
        private static int assemblyCount;
        // Assemblies whose types are walked for the delegate types their members use.
        private static readonly HashSet<Assembly> walked = new HashSet<Assembly>();
        private static readonly HashSet<Type> seen = new HashSet<Type>();
        private static readonly HashSet<Type> opened = new HashSet<Type>();
        private static readonly Dictionary<Type, Func<DelegateBridge, Delegate>> factories = new Dictionary<Type, Func<DelegateBridge, Delegate>>();

        /// <summary>
        /// Once: every C# type may become userdata (xLua's reflection mode reaches them all), and a
        /// Lua function converts to every delegate type that the app's, the engine's and the
        /// plugins' members take.
        /// </summary>
        internal static void Init()
        {
            lock (sync)
            {
                if (ready)
                {
                    return;
                }
                ready = true;
                // MoonSharp's static set-up takes the engine stand-in for Unity and reports that it
                // cannot use Unity's script loader; LuaEnv uses its own loader, so that report is muted.
                System.IO.TextWriter output = Console.Out;
                Console.SetOut(System.IO.TextWriter.Null);
                try
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
                }
                finally
                {
                    Console.SetOut(output);
                }
                UserData.RegistrationPolicy = new Policy();
                Assembly app = typeof(LuaEnv).Assembly;
                walked.Add(app);
                foreach (AssemblyName name in app.GetReferencedAssemblies())
                {
                    try
                    {
                        Assembly a = Assembly.Load(name);
                        if (name.Name == "UnityEngine" || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                        {
                            walked.Add(a);
                        }
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
                foreach (Assembly a in walked.ToArray())
                {
                    foreach (Type t in a.GetExportedTypes())
                    {
                        Visit(t);
                    }
                }
            }
        }

        /// <summary>Globals of a new env: CS, typeof, xlua, and the xlua.util module.</summary>
        internal static void Install(LuaEnv env)
        {
            Script s = env.script;
            s.Globals["CS"] = Namespace(s, "");
            s.Globals["typeof"] = DynValue.NewCallback((c, a) =>
                UserData.Create(TypeOf(a[0]), UserData.RegisterType(typeof(Type))));
            // Only hotfix and private_accessible are set on xlua here. In xLua the same table also
            // offers access, cast, import_type and get_generic_method, so Lua code calling those
            // gets nil in this stub.
            Table xlua = new Table(s);
            xlua["hotfix"] = DynValue.NewCallback((c, a) =>
            {
                Type type = TypeOf(a[0]);
                if (a[1].Type == DataType.Table)
                {
                    foreach (TablePair pair in a[1].Table.Pairs)
                    {
                        Hotfix(env, type, pair.Key.CastToString(), pair.Value);
                    }
                }
                else
                {
                    Hotfix(env, type, a[1].CastToString(), a[2]);
                }
                PrivateAccessible(type);
                return DynValue.Nil;
            });
            xlua["private_accessible"] = DynValue.NewCallback((c, a) =>
            {
                PrivateAccessible(TypeOf(a[0]));
                return DynValue.Nil;
            });
            s.Globals["xlua"] = xlua;
            // This xlua.util holds only cs_generator, placed straight into package.loaded. xLua's
            // own module also gives async_to_sync, coroutine_call, hotfix_ex and more.
            Table util = new Table(s);
            util["cs_generator"] = DynValue.NewCallback((c, a) =>
                UserData.Create(new LuaEnumerator(env, a[0], a.GetArray(1))));
            s.Globals.Get("package").Table.Get("loaded").Table["xlua.util"] = util;
        }

        /// <summary>A CS namespace table: an unknown key is a type of that full name, else a deeper namespace.</summary>
        private static Table Namespace(Script s, string prefix)
        {
            Table ns = new Table(s);
            ns.MetaTable = new Table(s);
            ns.MetaTable["__index"] = DynValue.NewCallback((c, a) =>
            {
                string key = a[1].CastToString();
                if (key == null)
                {
                    return DynValue.Nil;
                }
                Type type = FindType(prefix + key);
                DynValue v;
                if (type != null)
                {
                    UserData.RegisterType(type);
                    v = UserData.CreateStatic(type);
                }
                else
                {
                    v = DynValue.NewTable(Namespace(s, prefix + key + "."));
                }
                a[0].Table.Set(key, v);
                return v;
            });
            return ns;
        }

        private static Type FindType(string fullName)
        {
            lock (sync)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (typesByName == null || assemblies.Length != assemblyCount)
                {
                    assemblyCount = assemblies.Length;
                    typesByName = new Dictionary<string, Type>();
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
                        catch (Exception)
                        {
                            continue;
                        }
                        foreach (Type t in types)
                        {
                            if (t != null && t.FullName != null && !t.IsGenericTypeDefinition && !typesByName.ContainsKey(t.FullName.Replace('+', '.')))
                            {
                                typesByName.Add(t.FullName.Replace('+', '.'), t);
                            }
                        }
                    }
                }
                Type found;
                typesByName.TryGetValue(fullName, out found);
                return found;
            }
        }

        private static Type TypeOf(DynValue v)
        {
            if (v.UserData == null)
            {
                throw new ScriptRuntimeException("a C# type (CS.X) expected, got " + v.Type);
            }
            return v.UserData.Object as Type ?? v.UserData.Descriptor.Type;
        }

        /// <summary>Sets the type's __HotfixN_name (.ctor: _c__HotfixN_ctor) fields; nil clears them.</summary>
        private static void Hotfix(LuaEnv env, Type type, string name, DynValue fn)
        {
            string prefix = name == ".ctor" ? "_c__Hotfix" : "__Hotfix";
            string suffix = "_" + (name == ".ctor" ? "ctor" : name);
            DelegateBridge bridge = fn.Type == DataType.Function ? new DelegateBridge(env, fn) : null;
            FieldInfo field;
            int i = 0;
            while ((field = type.GetField(prefix + i + suffix, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)) != null)
            {
                field.SetValue(null, bridge);
                if (bridge != null)
                {
                    env.hotfixes.Add(new KeyValuePair<FieldInfo, DelegateBridge>(field, bridge));
                }
                i++;
            }
            if (i == 0)
            {
                throw new ScriptRuntimeException("can not find method " + name + " in type " + type);
            }
        }

        /// <summary>xlua.private_accessible: the type's non-public members (and its bases') become reachable from Lua.</summary>
        private static void PrivateAccessible(Type type)
        {
            lock (sync)
            {
                DispatchingUserDataDescriptor d = UserData.RegisterType(type) as DispatchingUserDataDescriptor;
                if (!opened.Add(type))
                {
                    return;
                }
                for (Type t = type; d != null && t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MemberInfo m in t.GetMembers(All | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name.Contains("<"))
                        {
                            continue;
                        }
                        FieldInfo f = m as FieldInfo;
                        PropertyInfo p = m as PropertyInfo;
                        MethodInfo mi = m as MethodInfo;
                        if (f != null && !d.HasMember(m.Name))
                        {
                            d.AddMember(m.Name, new FieldMemberDescriptor(f, InteropAccessMode.Reflection));
                        }
                        else if (p != null && !d.HasMember(m.Name) && p.GetIndexParameters().Length == 0)
                        {
                            d.AddMember(m.Name, new PropertyMemberDescriptor(p, InteropAccessMode.Reflection, p.GetGetMethod(true), p.GetSetMethod(true)));
                        }
                        else if (mi != null && !mi.IsPublic && !mi.IsSpecialName && MethodMemberDescriptor.CheckMethodIsCompatible(mi, false)
                            && (!d.HasMember(m.Name) || d.Members.First(x => x.Key == m.Name).Value is IOverloadableMemberDescriptor))
                        {
                            d.AddMember(m.Name, new MethodMemberDescriptor(mi, InteropAccessMode.Reflection));
                        }
                    }
                }
            }
        }

        /// <summary>A delegate of the given type whose body calls the bridge's Lua function.</summary>
        internal static Delegate MakeDelegate(Type type, DelegateBridge bridge)
        {
            lock (sync)
            {
                Func<DelegateBridge, Delegate> factory;
                if (!factories.TryGetValue(type, out factory))
                {
                    MethodInfo invoke = type.GetMethod("Invoke");
                    ParameterExpression b = Expression.Parameter(typeof(DelegateBridge), "bridge");
                    ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                    Expression body = Expression.Call(b, typeof(DelegateBridge).GetMethod("Invoke", All),
                        Expression.Constant(invoke.ReturnType, typeof(Type)),
                        Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
                    if (invoke.ReturnType != typeof(void))
                    {
                        body = Expression.Convert(body, invoke.ReturnType);
                    }
                    factory = Expression.Lambda<Func<DelegateBridge, Delegate>>(Expression.Lambda(type, body, ps), b).Compile();
                    factories.Add(type, factory);
                }
                return factory(bridge);
            }
        }

        /// <summary>Registers the Lua-function converter for each delegate type found in the type's members.</summary>
        private static void Visit(Type t, bool walk = false)
        {
            if (t.HasElementType)
            {
                Visit(t.GetElementType());
                return;
            }
            if (t.ContainsGenericParameters || seen.Contains(t))
            {
                return;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                seen.Add(t);
                if (t != typeof(Delegate) && t != typeof(MulticastDelegate))
                {
                    Type type = t;
                    // A Lua function converts only to the delegate types this walk reaches. xLua
                    // in reflection mode builds a bridge for any delegate type on demand, so a
                    // delegate type never seen here gets no conversion.
                    Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, type,
                        v => MakeDelegate(type, new DelegateBridge(LuaEnv.Of(v.Function.OwnerScript), v)));
                }
                return;
            }
            if (!walk && !walked.Contains(t.Assembly) && !t.IsGenericType)
            {
                return;
            }
            seen.Add(t);
            foreach (Type arg in t.GetGenericArguments())
            {
                Visit(arg);
            }
            foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (m is MethodBase)
                {
                    foreach (ParameterInfo p in ((MethodBase)m).GetParameters())
                    {
                        Visit(p.ParameterType);
                    }
                }
                Type member = m is MethodInfo ? ((MethodInfo)m).ReturnType : m is FieldInfo ? ((FieldInfo)m).FieldType
                    : m is PropertyInfo ? ((PropertyInfo)m).PropertyType : m as Type;
                if (member != null)
                {
                    Visit(member);
                }
            }
        }

        /// <summary>
        /// MoonSharp's automatic registration, plus xLua's call syntax on each new type: calling a
        /// type constructs it (CS.X(args)), calling a delegate invokes it; its base classes'
        /// public statics are reachable through it; and its members' delegate types convert.
        /// </summary>
        private class Policy : IRegistrationPolicy
        {
            private readonly IRegistrationPolicy automatic = new AutomaticRegistrationPolicy();

            public bool AllowTypeAutoRegistration(Type type)
            {
                return automatic.AllowTypeAutoRegistration(type);
            }

            public IUserDataDescriptor HandleRegistration(IUserDataDescriptor newDescriptor, IUserDataDescriptor oldDescriptor)
            {
                lock (sync)
                {
                    IUserDataDescriptor d = automatic.HandleRegistration(newDescriptor, oldDescriptor);
                    DispatchingUserDataDescriptor dd = d as DispatchingUserDataDescriptor;
                    if (dd == null || d == oldDescriptor)
                    {
                        return d;
                    }
                    Visit(dd.Type, true);
                    string callee = typeof(Delegate).IsAssignableFrom(dd.Type) ? "Invoke" : "__new";
                    if (dd.HasMember(callee) && !dd.HasMetaMember("__call"))
                    {
                        dd.AddMetaMember("__call", new ObjectCallbackMemberDescriptor("__call", (obj, c, a) =>
                        {
                            DynValue f = dd.Index(c.GetScript(), obj, DynValue.NewString(callee), true);
                            return f.Callback.Invoke(c, a.GetArray(1));
                        }));
                    }
                    for (Type b = dd.Type.BaseType; b != null && b != typeof(object); b = b.BaseType)
                    {
                        foreach (MethodInfo mi in b.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                        {
                            if (!mi.IsSpecialName && !dd.HasMember(mi.Name) && MethodMemberDescriptor.CheckMethodIsCompatible(mi, false))
                            {
                                dd.AddMember(mi.Name, new MethodMemberDescriptor(mi, InteropAccessMode.Reflection));
                            }
                        }
                    }
                    return d;
                }
            }
        }
    }
}
