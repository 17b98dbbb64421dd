// Generated part of xLua (the hot-fix bridge methods the hooked classes call), written for the xLua stand-in in stubs/XLua.
namespace XLua
{
    using System.Collections;
    using ApplicationManager;

    /// <summary>
    /// One method per hot-fix signature: calls the Lua function with self and the arguments and
    /// converts its result.
    /// </summary>
    public partial class DelegateBridge
    {
        public void __Gen_Delegate_Imp16(object p0, object p1)
        {
            Call(p0, p1);
        }

        public void __Gen_Delegate_Imp17(object p0)
        {
            Call(p0);
        }

        public void __Gen_Delegate_Imp21(object p0, HttpWrapper.HttpMsg p1)
        {
            Call(p0, p1);
        }

        public void __Gen_Delegate_Imp22(object p0, bool p1)
        {
            Call(p0, p1);
        }

        public bool __Gen_Delegate_Imp79(object p0)
        {
            return Result<bool>(Call(p0));
        }

        public IEnumerator __Gen_Delegate_Imp106(object p0, int p1)
        {
            return Result<IEnumerator>(Call(p0, p1));
        }
    }
}
