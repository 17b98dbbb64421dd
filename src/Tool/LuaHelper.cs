/*
 * Keeps one xLua LuaEnv per key and unloads it on request, plus static helpers for raycasts,
 * screen and UI coordinate conversion and scroll listeners. Scripts load three ways: LoadLuaFile
 * requires a module from .lua.txt files under the data folder, LoadLuaString runs raw bytes, and
 * LoadLuaByLoader requires a module from a TextAsset held in TextAssetDic. luaEnvDic and
 * LuaKeysList are updated together by every load and by DisposeLuaIe. DisposeLua schedules
 * DisposeLuaIe on FastCoroutine, which runs any script registered for the key through
 * SetDisposeStr inside the env, disposes the env and then waits a second.
 */
namespace Tool
{
    using System;
    using Core;
    using System.Collections.Generic;
    using XLua;
    using System.IO;
    using System.Text;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using Logic;


    public class LuaHelper : Singleton<LuaHelper>
    {
        /// <summary>
        /// Holds the same keys as luaEnvDic, in load order.
        /// </summary>
        private List<string> LuaKeysList = new List<string>();

        private Dictionary<string, LuaEnv> luaEnvDic = new Dictionary<string,LuaEnv>();

        /// <summary>
        /// Scripts to run inside an env just before it is disposed, keyed like luaEnvDic once
        /// SetDisposeStr has stripped the name.
        /// </summary>
        private Dictionary<string, byte[]> disposeDic = new Dictionary<string, byte[]>();

        /// <summary>
        /// Script text for LoadLuaByLoader, keyed by module name without ".lua"; TextAssetLoader
        /// reads from it whenever require runs.
        /// </summary>
        public Dictionary<string, TextAsset> TextAssetDic = new Dictionary<string, TextAsset>();

        public override void Destroy()
        {
            //Clear and dispose lua
            base.Destroy();
            // DisposeLuaIe removes each entry before its wait, so the keys are walked from a copy.
            foreach (string key in LuaKeysList.ToArray())
            {
                DisposeLua(key);
            }
            luaEnvDic.Clear();
            disposeDic.Clear();
            LuaKeysList.Clear();
        }

        public void LoadLuaFile(string fileName)
        {
            try
            {
                // A repeated file name is rejected and logged, and the env already loaded stays in
                // place.
                if (!luaEnvDic.ContainsKey(fileName))
                {
                    LuaEnv luaEnv = new LuaEnv();
                    luaEnv.AddLoader(MyLoader);

                    // The env is stored only after require returns, so a script that throws leaves
                    // no entry, and the error is caught and logged below.
                    luaEnv.DoString(string.Format("require'{0}'", fileName));
                    luaEnvDic.Add(fileName, luaEnv);
                    LuaKeysList.Add(fileName);
                }
                else
                {
                    Debug.LogError("luaEnvDic alread contain the file name as " + fileName);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public void LoadLuaString(string key, byte[] luaCodes)
        {
            try
            {
                if (!luaEnvDic.ContainsKey(key))
                {
                    // No custom loader is added here, so a require inside these bytes sees only
                    // xLua's built-in loaders.
                    LuaEnv luaEnv = new LuaEnv();
                    luaEnv.DoString(luaCodes);
                    luaEnvDic.Add(key, luaEnv);
                    LuaKeysList.Add(key);
                }
                else
                {
                    // A duplicate key is only logged, with Debug.Log rather than an error.
                    Debug.Log("luaEnvDic alread contain the file name as " + key);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        private byte[] MyLoader(ref string path)
        {
            // For example, path "ui/main" reads Application.dataPath + "/Lua/ui/main.lua.txt". An
            // absent file gives null, so require goes on to the other loaders.
            string fileName = Application.dataPath + "/Lua/" + path + ".lua.txt";

            if (File.Exists(fileName))
            {
                Debug.Log("Exist");
            }
            else
            {
                Debug.Log("NotExist");
                return null;
            }

            return Encoding.UTF8.GetBytes(File.ReadAllText(fileName));
        }

        public void LoadLuaByLoader(string key, TextAsset asset)
        {
            // Every ".lua" in the key is removed, so "Bag.lua" is stored and required as "Bag".
            key = key.Replace(".lua", string.Empty);
            if (TextAssetDic.ContainsKey(key))
            {
                TextAssetDic[key] = asset;
            }
            else
            {
                TextAssetDic.Add(key, asset);
            }

            LuaEnv luaEnv = new LuaEnv();
            // Here a repeated key replaces the env instead of being rejected: the former env is
            // unloaded first (its dispose script, then Dispose, up to DisposeLuaIe's wait), which
            // frees the key, so the new env is added as on a first load.
            if (luaEnvDic.ContainsKey(key))
            {
                DisposeLua(key);
            }
            // The env is stored before require runs and there is no try/catch, so a script that
            // throws leaves its entry registered and the exception reaches the caller.
            luaEnvDic.Add(key, luaEnv);
            LuaKeysList.Add(key);
            luaEnv.AddLoader(TextAssetLoader);
            luaEnv.DoString(string.Format("require'{0}'", key));
        }

        /// <summary>
        /// require passes the module name as key; returning null for an unknown key or a null asset
        /// lets require try the next loader.
        /// </summary>
        byte[] TextAssetLoader(ref string key)
        {
            if (TextAssetDic.ContainsKey(key))
            {
                if (TextAssetDic[key]!=null)
                {
                    return Encoding.UTF8.GetBytes(TextAssetDic[key].text);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        public void SetDisposeStr(string key, byte[] str)
        {
            // Every "Dispose" and ".lua" is removed from the key, so "BagDispose.lua" is stored as
            // "Bag" to match the env that LoadLuaByLoader keeps for "Bag.lua".
            string fileName = key.Replace("Dispose", string.Empty).Replace(".lua", string.Empty);
            if (disposeDic.ContainsKey(fileName))
            {
                disposeDic[fileName] = str;
            }
            else
            {
                disposeDic.Add(fileName, str);
            }
        }

        public void DisposeLua(string fileName)
        {
            FastCoroutine.getSingleton().AddCoroutine(DisposeLuaIe(fileName), false);
        }

        IEnumerator DisposeLuaIe(string fileName)
        {
            if (luaEnvDic.ContainsKey(fileName))
            {
                LuaEnv luaEnv = luaEnvDic[fileName];
                // The entry is removed before the wait, so a second dispose of the key finds
                // nothing to do, and the key can be loaded again during that second.
                luaEnvDic.Remove(fileName);
                LuaKeysList.Remove(fileName);
                if (luaEnv != null)
                {
                    // The dispose script runs while the env is still alive, before Dispose, so it
                    // can clear what the module set up.
                    if (disposeDic.ContainsKey(fileName))
                    {
                        Debug.Log("存在Dispose lua, 加载dispose" + fileName);
                        //通过添加 disposeStr 确保lua卸载 unity可被加载
                        luaEnv.DoString(disposeDic[fileName]);
                    }

                    // A failing Dispose is logged, and the one-second wait still follows.
                    try
                    {
                        Debug.Log("Dispose lua " + fileName);
                        luaEnv.Dispose();
                    }
                    catch (Exception e)
                    {
                        Debug.Log(fileName + "luaenv dispose with error:" + e);
                    }
                    Debug.Log("DisposeLua2");
                    //wait one sec after dispose before releasing the LuaEnv

                    yield return new WaitForSeconds(1);

                    try
                    {
                        luaEnv = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }

                    Debug.Log("释放lua 完成:" + fileName);
                }
                else
                {
                    Debug.Log("Lua dic 中不存在" + fileName + "Lua文件");
                }
            }
            else
            {
                Debug.Log("luaEnvDic not ContainsKey()" + fileName);
            }
        }


        public static bool RayFunction(Ray ray, out RaycastHit hit, int length)
        {
            // length is the maximum ray distance; the result is true when a collider is hit, with
            // hit filled in.
            return Physics.Raycast(ray, out hit, length);
        }

        public static bool ScreenPointToWorldPoint(RectTransform rect, float x, float y, Camera camera, out Vector3 worldPoint)
        {
            Vector2 p = new Vector2(x, y);
            // True when the screen point x, y seen through camera meets the plane of rect, with
            // worldPoint set on that plane.
            return RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, p, camera, out worldPoint);
        }

        public static bool ToUIPointFromScreenPoints(Transform transform, Vector3 position, Camera camera = null)
        {
            bool ret = false;
            // Any exception, such as a transform that is not a RectTransform, is swallowed and
            // false is returned.
            try
            {
                // A null camera falls back to the UI manager's main camera.
                if (null == camera)
                {
                    camera = UIManager.GetInstance().mainCamera;
                }
                RectTransform pRect = transform as RectTransform;
                RectTransform pParentRect = pRect.parent as RectTransform;
                Vector2 localPoint;
                // The screen position becomes a point local to the parent's rectangle, and that
                // point is applied as the anchored position whatever ret says.
                ret = RectTransformUtility.ScreenPointToLocalPointInRectangle(pParentRect, position, camera, out localPoint);
                Debug.Log("localPoint"+localPoint);
                pRect.anchoredPosition = localPoint;

            }
            catch (Exception)
            {

            }
            return ret;
        }

        public static Vector2 ToScreenPosFromWorldPos(Vector3 pos, Camera camera = null)
        {
            // A failure is logged and leaves the result at (0, 0), which is also a valid screen
            // point.
            Vector2 ret = new Vector2(0, 0);
            try
            {
                if (null == camera)
                {
                    camera = UIManager.GetInstance().mainCamera;
                }
                ret = RectTransformUtility.WorldToScreenPoint(camera, pos);

            }
            catch (Exception e)
            {
                Debug.LogError("Error!!! ScreenPointToUI:" + e + "   ;" + e.StackTrace);
            }
            return ret;
        }


        public static void AddActionToScrollRect(UnityEngine.Object rect, Action action)
        {
            ScrollRect pRect = rect as ScrollRect;
            if (pRect!=null&&action!=null)
            {
                // Listeners added from code are removed first, so each call replaces the previous
                // action rather than stacking; with a null action or an object that is not a
                // ScrollRect, nothing changes.
                pRect.onValueChanged.RemoveAllListeners();
                // The scroll position passed by onValueChanged is dropped; action runs on every
                // change.
                pRect.onValueChanged.AddListener(v2 =>
                {
                    action();
                });
            }
        }

    }
}
