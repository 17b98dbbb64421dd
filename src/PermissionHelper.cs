/*
 * Static helpers that pass a permission check on to AndroidWrap and report the platform as the
 * fixed string Android.
 */
using UnityEngine;


public class PermissionHelper
{

    public PermissionHelper()
    {
    }

    public static bool ReturnAndroidPerMission(DevicePermission permission)
    {
        return AndroidWrap.CheckPermission(permission);
    }

    public static string GetCurrentPlatform()
    {
        return "Android";
    }
}
