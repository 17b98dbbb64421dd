/*
 * Loads an asset bundle from a fixed local file and instantiates its GameObjects, and on every
 * frame posts the current time through the notification singleton. loadAb unloads any bundle it
 * loaded before, so a second call replaces the first bundle. MyLoader maps a module path to a
 * .lua.txt file under streaming assets, and Click forwards to Test, which carries a Lua attribute.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using System.IO;
using Tool;
using System.Text;

namespace ApplicationManager
{
    public class test : MonoBehaviour
    {
        public RawImage image;
        private AssetBundle ab;
        // Use this for initialization
        void Start()
        {

        }
        public void loadAb()
        {
            // Unload(true) also unloads the assets that were loaded from the previous bundle, not
            // just the bundle itself.
            if (ab!=null)
            ab.Unload(true);

            Debug.Log("loadAb");
            

                ab = AssestBundleHelper.LoadFromFileSync(@"C:\Users\admin\AppData\LocalLow\ellevik\大科学\CourseData\723400041");
                Object[] assets = ab.LoadAllAssets();
                for (int i = 0; i < assets.Length; i++)
                {
                    // The type must match exactly, so only GameObjects are instantiated and every
                    // other asset is only logged by name.
                    if (assets[i].GetType() == typeof(GameObject))
                    {
                        Object.Instantiate(assets[i]);
                    }
                    Debug.Log(assets[i].name);
                }
            
        }

        // Update is called once per frame
        void Update()
        {
            // Time.time is the number of seconds since startup, posted under the course video time
            // key.
            Notification.getSingleton().Post(GameConstant.COURSE_VIDEO_CURRENT_TIME, Time.time);
        }
        private void init()
        {
        }
        static byte[] MyLoader(ref string path)
        { 
            // For example, the path ui/main resolves to StreamingAssets/Lua/ui/main.lua.txt. The
            // existence check only logs, and the file is read either way.
            string file=  (Application.streamingAssetsPath + "/Lua/" + path + ".lua.txt");
            if (System.IO.File.Exists(file))
            {
                Debug.Log("Exist");
            }

            else
            {
                Debug.Log("NotExist");
            }

            return Encoding.UTF8.GetBytes(File.ReadAllText(file));
        }
        public void Click()
        {

            Test();

        }
        public void Test2() { }
        [LuaCallCSharp(GenFlag.No)]
        public void Test() {
            Debug.Log("Test");
        }
    }
}
