// Stand-in for xLua's DelegateBridge: a Lua function called from C# (hot fixes, delegates), on MoonSharp (xLua stand-in).
namespace XLua
{
    using System;
    using System.Collections;
    using MoonSharp.Interpreter;

    /// <summary>
    /// Holds a Lua function. The generated __Gen_Delegate_ImpN methods (src/XLua/Gen) call it
    /// through Call and convert the result with Result.
    /// </summary>
    public partial class DelegateBridge
    {
        internal readonly LuaEnv env;
        private readonly DynValue function;

        internal DelegateBridge(LuaEnv env, DynValue function)
        {
            this.env = env;
            this.function = function;
        }

        /// <summary>Calls the Lua function; the arguments go to Lua through MoonSharp's interop.</summary>
        protected DynValue Call(params object[] args)
        {
            return env.Guard(() => env.script.Call(function, env.ToLua(args)));
        }

        protected T Result<T>(DynValue ret)
        {
            return (T)env.ToClr(ret, typeof(T));
        }

        /// <summary>Body of every delegate made from a Lua function (Interop.MakeDelegate).</summary>
        internal object Invoke(Type returnType, object[] args)
        {
            return env.ToClr(Call(args), returnType);
        }
    }

    /// <summary>
    /// A Lua function or coroutine run as a C# IEnumerator (xLua's util.cs_generator): each
    /// resume runs to the next coroutine.yield, whose value is Current.
    /// </summary>
    public class LuaEnumerator : IEnumerator
    {
        private readonly LuaEnv env;
        private readonly Coroutine coroutine;
        private DynValue[] args;

        internal LuaEnumerator(LuaEnv env, DynValue function, DynValue[] args)
        {
            this.env = env;
            coroutine = function.Type == DataType.Thread ? function.Coroutine : env.script.CreateCoroutine(function).Coroutine;
            this.args = args;
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (coroutine.State == CoroutineState.Dead)
            {
                return false;
            }
            DynValue ret = env.Guard(() => coroutine.Resume(args));
            args = new DynValue[0];
            Current = coroutine.State == CoroutineState.Dead ? null : env.ToClr(ret, typeof(object));
            return coroutine.State != CoroutineState.Dead;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
