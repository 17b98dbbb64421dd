// Generated part of xLua (ObjectTranslator's typed Push methods the wraps call), written for the xLua stand-in in stubs/XLua.
namespace XLua
{
    using System;

    /// <summary>Each pushes its value as Push(object) does.</summary>
    public partial class ObjectTranslator
    {
        public void PushLogicVideoOperation(IntPtr L, Logic.VideoOperation value)
        {
            Push(L, value);
        }

        public void PushApplicationManagerDataManagerAssetBundleState(IntPtr L, ApplicationManager.DataManager.AssetBundleState value)
        {
            Push(L, value);
        }

        public void PushCoreAssetType(IntPtr L, Core.AssetType value)
        {
            Push(L, value);
        }

        public void PushCoreAssetState(IntPtr L, Core.AssetState value)
        {
            Push(L, value);
        }

        public void PushCoreAssetLoadType(IntPtr L, Core.AssetLoadType value)
        {
            Push(L, value);
        }

        public void PushApplicationManagerResourceLoadState(IntPtr L, ApplicationManager.ResourceLoadState value)
        {
            Push(L, value);
        }

        public void PushUnityEngineColor(IntPtr L, UnityEngine.Color value)
        {
            Push(L, value);
        }
    }
}
