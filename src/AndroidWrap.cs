/*
 * Lazily creates and caches Java handles for the Unity player class, its current activity and a
 * plugin activity object, then uses them to ask the plugin whether an Android permission is
 * granted. Each handle is built on first access and reused afterwards, and CurContext builds
 * JavaClass first if needed.
 */
using UnityEngine;

public class AndroidWrap
{

    static AndroidJavaClass javaclass;
    static AndroidJavaObject curcontent;
    static AndroidJavaObject pluginAndroidJar;

    public static AndroidJavaClass JavaClass
    {
        get
        {
            if (javaclass == null)
            {
                javaclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return javaclass;
        }
    }

    public static AndroidJavaObject CurContext
    {
        get
        {
            if (curcontent == null)
            {
                curcontent = JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return curcontent;
        }
    }

    public static AndroidJavaObject PluginAndroidJar
    {
        get
        {
            if (pluginAndroidJar == null)
            {
                pluginAndroidJar = new AndroidJavaObject("com.ellevik.BigScienceCourses.MainActivity");
            }
            return pluginAndroidJar;
        }
    }

    public static bool CheckPermission(DevicePermission permission)
    {
        
        Debug.Log(string.Format("android.permission.{0}", permission.ToString()));
        // The enum member's name is prefixed with "android.permission.", so a member named CAMERA
        // would become android.permission.CAMERA. That string and the activity are passed to the
        // plugin's static CheckPermission, and its boolean is returned.
        return PluginAndroidJar.CallStatic<bool>("CheckPermission", CurContext, string.Format("android.permission.{0}", permission.ToString()));
    }

}
