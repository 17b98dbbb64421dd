using UnityEngine;


public class PermissionHelper
{

    public PermissionHelper()
    {
    }

    /// <summary>
    /// The result comes straight from AndroidWrap.CheckPermission, unchanged.
    /// </summary>
    public static bool ReturnAndroidPerMission(DevicePermission permission)
    {
        var result = AndroidWrap.CheckPermission(permission);
        return result;
    }

    public static string GetCurrentPlatform()
    {
        return "Android";
    }
}
