// Stand-in for xLua's native-state surface (LuaDLL.Lua, ObjectTranslator, Utils, attributes) that the generated wraps compile against (xLua stand-in).
// Reflection mode on MoonSharp has no native Lua stack: the wraps in src/XLua/CSObjectWrap are
// never registered, so every member here that touches a Lua state throws NotSupportedException.
namespace XLua.LuaDLL
{
    using System;

    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        internal static NotSupportedException Native()
        {
            return new NotSupportedException("xLua's native Lua state is not used in reflection mode");
        }

        public static int luaL_error(IntPtr L, string message) => throw Native();
        public static int lua_gettop(IntPtr L) => throw Native();
        public static bool lua_isnil(IntPtr L, int index) => throw Native();
        public static void lua_pushboolean(IntPtr L, bool value) => throw Native();
        public static void lua_pushstring(IntPtr L, string value) => throw Native();
        public static bool lua_toboolean(IntPtr L, int index) => throw Native();
        public static double lua_tonumber(IntPtr L, int index) => throw Native();
        public static string lua_tostring(IntPtr L, int index) => throw Native();
        public static LuaTypes lua_type(IntPtr L, int index) => throw Native();
        public static bool xlua_is_eq_str(IntPtr L, int index, string value) => throw Native();
        public static void xlua_pushinteger(IntPtr L, int value) => throw Native();
        public static int xlua_tointeger(IntPtr L, int index) => throw Native();
    }
}

namespace XLua
{
    using System;
    using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public enum GenFlag
    {
        No = 0,
        GCOptimize = 1,
    }

    public enum HotfixFlag
    {
        Stateless = 0,
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
        /// <summary>
        /// The flag is dropped here, whereas xLua's attribute keeps it in a Flag property that its
        /// code generator reads, so this stub cannot tell GCOptimize types apart.
        /// </summary>
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HotfixAttribute : Attribute
    {
        /// <summary>
        /// The hotfix flag is dropped too, whereas xLua stores it for hotfix injection; this stub
        /// also defines only Stateless among xLua's hotfix flags.
        /// </summary>
        public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>xLua's per-state object cache; with no native state, nothing here is reached.</summary>
    public partial class ObjectTranslator
    {
        public bool Assignable<T>(IntPtr L, int index) => throw LuaDLL.Lua.Native();
        public object FastGetCSObj(IntPtr L, int index) => throw LuaDLL.Lua.Native();
        public void Get<T>(IntPtr L, int index, out T value) => throw LuaDLL.Lua.Native();
        public T GetDelegate<T>(IntPtr L, int index) where T : class => throw LuaDLL.Lua.Native();
        public object GetObject(IntPtr L, int index, Type type) => throw LuaDLL.Lua.Native();
        public T[] GetParams<T>(IntPtr L, int index) => throw LuaDLL.Lua.Native();
        public void Push(IntPtr L, object value) => throw LuaDLL.Lua.Native();
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        public ObjectTranslator Find(IntPtr L) => throw LuaDLL.Lua.Native();
    }

    public static class Utils
    {
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int metaCount, int methodCount,
            int getterCount, int setterCount, int typeId = -1) => throw LuaDLL.Lua.Native();

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaCSFunction csIndexer,
            LuaCSFunction csNewIndexer, Type baseType, LuaCSFunction arrayIndexer, LuaCSFunction arrayNewIndexer) => throw LuaDLL.Lua.Native();

        public static void BeginClassRegister(Type type, IntPtr L, LuaCSFunction creator, int classFieldCount,
            int staticGetterCount, int staticSetterCount) => throw LuaDLL.Lua.Native();

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator) => throw LuaDLL.Lua.Native();

        public static void RegisterFunc(IntPtr L, int index, string name, LuaCSFunction func) => throw LuaDLL.Lua.Native();

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int index, string name, object obj) => throw LuaDLL.Lua.Native();
    }
}
