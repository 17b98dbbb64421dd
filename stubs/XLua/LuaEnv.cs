// Stand-in for xLua's runtime (LuaEnv, LuaTable, LuaFunction, custom loaders), handing on to MoonSharp (xLua stand-in, not the real xLua).
// This stand-in runs xLua's REFLECTION mode on MoonSharp: Lua reaches C# through the CS table and
// MoonSharp's interop (Interop.cs). The generated wraps in src/XLua/CSObjectWrap are xLua's
// native-state fast path: they compile against ObjectTranslator, Utils and LuaDLL (Native.cs) but
// are NOT registered and never run. The generated parts in src/XLua/Gen (DelegateBridge's
// __Gen_Delegate_ImpN, ObjectTranslator's PushX) complete the partial classes here.
namespace XLua
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using MoonSharp.Interpreter;
    using MoonSharp.Interpreter.Loaders;

    /// <summary>xLua's loader: gives a module's bytes for its name, or null; may change the name.</summary>
    public delegate byte[] CustomLoader(ref string filepath);

    /// <summary>A Lua error seen from C#.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class LuaEnv : IDisposable
    {
        private static readonly ConditionalWeakTable<Script, LuaEnv> envs = new ConditionalWeakTable<Script, LuaEnv>();

        internal readonly Script script;
        internal readonly List<CustomLoader> loaders = new List<CustomLoader>();
        // Hot-fix fields this env set: Dispose refuses while one still holds its bridge, as xLua does.
        internal readonly List<KeyValuePair<System.Reflection.FieldInfo, DelegateBridge>> hotfixes =
            new List<KeyValuePair<System.Reflection.FieldInfo, DelegateBridge>>();
        internal bool disposed;

        public LuaEnv()
        {
            Interop.Init();
            script = new Script(CoreModules.Preset_Complete);
            envs.Add(script, this);
            script.Options.ScriptLoader = new ModuleLoader(this);
            script.Options.DebugPrint = s => UnityEngine.Debug.Log("LUA: " + s);
            Interop.Install(this);
        }

        internal static LuaEnv Of(Script s)
        {
            LuaEnv env;
            return s != null && envs.TryGetValue(s, out env) ? env : null;
        }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(Decode(chunk), chunkName, env);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            object[] result = ToClr(Guard(() => script.DoString(chunk, env == null ? null : env.table, chunkName)));
            // xLua returns null when the chunk returns nothing.
            return result.Length == 0 ? null : result;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            foreach (var hotfix in hotfixes)
            {
                if (hotfix.Key.GetValue(null) == hotfix.Value)
                {
                    throw new InvalidOperationException("try to dispose a LuaEnv with C# callback!");
                }
            }
            disposed = true;
        }

        internal T Guard<T>(Func<T> action)
        {
            if (disposed)
            {
                throw new InvalidOperationException("LuaEnv disposed");
            }
            try
            {
                return action();
            }
            catch (InterpreterException e)
            {
                throw new LuaException(e.DecoratedMessage ?? e.Message, e);
            }
        }

        internal static string Decode(byte[] bytes)
        {
            return bytes == null ? null : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        /// <summary>A Lua value as the C# type asked for (tables and functions wrapped as xLua does).</summary>
        internal object ToClr(DynValue v, Type type)
        {
            v = v.ToScalar();
            if (type == typeof(void))
            {
                return null;
            }
            if (v.IsNil())
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(bool))
            {
                return v.CastToBool();
            }
            if (v.Type == DataType.Function || v.Type == DataType.Thread)
            {
                if (type == typeof(System.Collections.IEnumerator))
                {
                    return new LuaEnumerator(this, v, new DynValue[0]);
                }
                if (typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate))
                {
                    return Interop.MakeDelegate(type, new DelegateBridge(this, v));
                }
                if (v.Type == DataType.Function && (type == typeof(object) || type == typeof(LuaFunction)))
                {
                    return new LuaFunction(this, v);
                }
            }
            if (v.Type == DataType.Table && (type == typeof(object) || type == typeof(LuaTable)))
            {
                return new LuaTable(this, v.Table);
            }
            return type == typeof(object) ? v.ToObject() : v.ToObject(type);
        }

        /// <summary>All the values Lua returned, as xLua hands them to C#.</summary>
        internal object[] ToClr(DynValue ret)
        {
            DynValue[] values = ret.Type == DataType.Tuple ? ret.Tuple : ret.Type == DataType.Void ? new DynValue[0] : new[] { ret };
            return values.Select(v => ToClr(v, typeof(object))).ToArray();
        }

        internal DynValue[] ToLua(object[] args)
        {
            DynValue[] values = new DynValue[args == null ? 0 : args.Length];
            for (int i = 0; i < values.Length; i++)
            {
                LuaBase b = args[i] as LuaBase;
                values[i] = b != null ? b.Value : DynValue.FromObject(script, args[i]);
            }
            return values;
        }

        /// <summary>require: asks the added loaders in turn, as xLua's custom loaders are asked.</summary>
        private class ModuleLoader : IScriptLoader
        {
            private readonly LuaEnv env;
            private readonly Dictionary<string, byte[]> found = new Dictionary<string, byte[]>();

            public ModuleLoader(LuaEnv env)
            {
                this.env = env;
            }

            public string ResolveModuleName(string modname, Table globalContext)
            {
                foreach (CustomLoader loader in env.loaders)
                {
                    string path = modname;
                    byte[] bytes = loader(ref path);
                    if (bytes != null)
                    {
                        found[path] = bytes;
                        return path;
                    }
                }
                return null;
            }

            public object LoadFile(string file, Table globalContext)
            {
                byte[] bytes;
                if (!found.TryGetValue(file, out bytes))
                {
                    throw new ScriptRuntimeException("cannot open " + file);
                }
                found.Remove(file);
                return Decode(bytes);
            }

            public string ResolveFileName(string filename, Table globalContext)
            {
                return filename;
            }
        }
    }

    public abstract class LuaBase : IDisposable
    {
        protected readonly LuaEnv env;

        internal LuaBase(LuaEnv env)
        {
            this.env = env;
        }

        internal abstract DynValue Value { get; }

        public virtual void Dispose()
        {
        }
    }

    public class LuaTable : LuaBase
    {
        internal readonly Table table;

        internal LuaTable(LuaEnv env, Table table) : base(env)
        {
            this.table = table;
        }

        internal override DynValue Value => DynValue.NewTable(table);
    }

    public class LuaFunction : LuaBase
    {
        private readonly DynValue function;

        internal LuaFunction(LuaEnv env, DynValue function) : base(env)
        {
            this.function = function;
        }

        internal override DynValue Value => function;
    }
}
