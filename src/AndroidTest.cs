/*
 * Start instantiates the ShareSDKManager prefab from Resources, keeps it alive across scene loads
 * and calls Init on it, and the public Test methods then exercise Android plugin calls and log
 * what comes back. Test1, Test3 and Test4 each ask whether a permission is granted and log true or
 * false: Test1 goes through AndroidWrap, and the other two call a static CheckPermission on a Java
 * class through JNI. Test2 reads ShareSDKManager._instance, so it relies on that instance
 * existing, and registers OnAuthResultHandler before calling the plugin's OneSubscribe method.
 */
using System.Collections;
using UnityEngine;
using ApplicationManager;

public class AndroidTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Resources.Load returns the prefab asset, Instantiate copies it into the scene, and the
        // as-cast yields the GameObject used by the next lines.
        GameObject shareSDkManager = Instantiate(Resources.Load("Prefabs/ShareSDKManager")) as GameObject;
        // DontDestroyOnLoad keeps the manager object when the scene changes.
        DontDestroyOnLoad(shareSDkManager);
        ApplicationManager.ShareSDKManager shareSDK = shareSDkManager.GetComponent<ApplicationManager.ShareSDKManager>();
        shareSDK.Init();
    }
    public void Test1()
    {
        if (AndroidWrap.CheckPermission(DevicePermission.WRITE_EXTERNAL_STORAGE))
        {
            Debug.Log("is true");
        }
        else
        {
            Debug.Log("is false");
        }
    }
    public void Test2()
    {
        // The handler is assigned before the plugin call, so it is already in place for any auth
        // result that follows.
        ShareSDKManager._instance.ssdk.authHandler = OnAuthResultHandler;
        AndroidWrap.PluginAndroidJar.Call("OneSubscribe", AndroidWrap.CurContext, "WECHAT_APP_ID");
    }
    /// <summary>
    /// On Success it logs the platform, and it adds the result as JSON only when the table has
    /// entries. On Fail it logs the "stack" and "msg" entries, and Cancel logs a fixed line. Any
    /// other state logs nothing.
    /// </summary>
    void OnAuthResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result)//授权
    {
        if (state == cn.sharesdk.unity3d.ResponseState.Success)
        {
            if (null != result && result.Count > 0)
            {
                Debug.Log("authorize success !" + "Platform :" + type + "result:" + MiniJSON.jsonEncode(result));
            }
            else
            {
                Debug.Log("authorize success !" + "Platform :" + type);
            }
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
        {
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }
    public void Test3()
    {
        // UnityPlayer's static currentActivity field supplies the Android context that
        // CheckPermission takes as its first argument.
        AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (activity != null)
        {
            AndroidJavaObject curActivity = activity.GetStatic<AndroidJavaObject>("currentActivity");
            // The Java object is created only to reach its class, because CallStatic on an
            // AndroidJavaObject invokes a static method of that object's class.
            AndroidJavaObject AndroidClass = new AndroidJavaObject("com.ellevik.BigScienceCourses.MainActivity");
            if (AndroidClass.CallStatic<bool>("CheckPermission", curActivity, "android.permission.READ_CONTACTS"))
            {
                Debug.Log("is true");
            }
            else
            {
                Debug.Log("is false");
            }
            // The three JNI references are released in the reverse order of their creation once
            // the result is logged.
            AndroidClass.Dispose();
            curActivity.Dispose();
            activity.Dispose();
        }
    }
    public void Test4()
    {
        AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (activity != null)
        {
            AndroidJavaObject curActivity = activity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject AndroidClass = new AndroidJavaObject("com.ellevik.BigScienceCourses.MainActivity");
            // Same steps as Test3, but the permission checked is READ_EXTERNAL_STORAGE.
            if (AndroidClass.CallStatic<bool>("CheckPermission", curActivity, "android.permission.READ_EXTERNAL_STORAGE"))
            {
                Debug.Log("is true");
            }
            else
            {
                Debug.Log("is false");
            }
            AndroidClass.Dispose();
            curActivity.Dispose();
            activity.Dispose();
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
