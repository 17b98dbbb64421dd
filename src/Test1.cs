/*
 * On start, chains three downloads through nested callbacks. First a Lua script is fetched and
 * handed to the Lua helper under the name Course, then an asset bundle manifest is fetched, then a
 * bundle whose assets are all instantiated. Each download is requested only inside the completion
 * callback of the one before it, so the order is fixed. Download progress for the script and for
 * the final bundle is logged as a fraction.
 */
using UnityEngine;
using System;
using Core;
using Tool;
using ApplicationManager;
public class Test1:MonoBehaviour {
    public const string url = "https://service-test.example";
    const string LoginUrl = "api/account/login";
    const string GetUID = "api/v1/user/get";
    public string timeSpanUrl = "api/serverinfo/timespan";
    public string timeSpan = string.Empty;
    public string token = string.Empty;
    bool uidsuccess = false;
    // Use this for initialization
    void Start () {
        // Progress is logged as value over length, so 512 of 2048 prints 0.25. The float casts
        // keep the integer division from truncating to 0.
        Action<int, int> processCallBack = (int value, int length) => { Debug.Log((float)value / (float)length); };
        Action<byte[]> callback = (data) =>
        {
            LuaHelper.getSingleton().LoadLuaString("Course", data);
            Action<byte[]> manifestCallback = (manifestData) =>
            {
                AssetBundle ab = AssestBundleHelper.LoadFromMemorySyn(manifestData);
                AssetBundleManifest manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                // The dependencies recorded for the bundle named assetBundle are only logged here,
                // not loaded.
                var files = manifest.GetAllDependencies("assetBundle");
                foreach (var i in files)
                {
                    Debug.Log(i);
                }
                Action<int, int> bundleProgress = (int value, int length) => { Debug.Log((float)value / (float)length); };
                Action<byte[]> bundleCallback = (bundleData) =>
                {
                    // The bytes are turned into a bundle by a coroutine run on this component, and
                    // every asset in it, of any type, is then instantiated.
                    StartCoroutine(AssestBundleHelper.LoadFromMemoryAsyn(bundleData, (AssetBundle bundle) =>
                    {
                        var asset = bundle.LoadAllAssets<UnityEngine.Object>();
                        foreach(var i in asset)
                        {
                            Instantiate(i);
                        }
                }));
                };
                // This request starts once the manifest has been read, but its URL is fixed and
                // does not depend on the dependency list.
                HttpWrapper.getSingleton().Download("https://assets-test.example/test1testbundle1.unity3d", bundleProgress, bundleCallback);
            };
            HttpWrapper.getSingleton().Download("https://assets-test.example/test1AssetBundles", null, manifestCallback);
        };
        HttpWrapper.getSingleton().Download("https://assets-test.example/test.lua.txt",  processCallBack, callback);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void GetTimeSpan()
    {


    }
    public void GetUserToken()
    {
        
    }
}
