/*
 * Static helpers that wrap Unity's AssetBundle loading from memory, from disk and through the WWW
 * cache, and that load assets out of a bundle already in memory. The asynchronous variants are
 * coroutine iterators, so the caller must run them with StartCoroutine, and their results arrive
 * through callbacks rather than return values. When a load request cannot be created, they pass
 * the exception text to errorCallback if one is given, and finish without calling callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
namespace Tool
{
    public class AssestBundleHelper
    {
        public static AssetBundle LoadFromMemorySyn(byte[] binary)
        {
            AssetBundle ab = null;
            try
            {
                ab = AssetBundle.LoadFromMemory(binary);
            }
            catch (Exception e)
            {
                throw e;
            }

            return ab;
        }


        /// <summary>
        /// When processCallback is given, it reports progress from 0 to 1 once per frame until the
        /// request is done.
        /// </summary>
        public static IEnumerator LoadFromMemoryAsyn(byte[] binary, Action<AssetBundle> callback, Action<float> processCallback = null, Action<string> errorCallback = null)
        {
            AssetBundleCreateRequest abcq = null;
            try
            {
               abcq = AssetBundle.LoadFromMemoryAsync(binary);
            }
            catch (Exception e)
            {
                if (errorCallback != null)
                    errorCallback(e.ToString());
            }
            if (abcq != null)
            {
                if (processCallback != null)
                {
                    while (!abcq.isDone)
                    {
                        processCallback(abcq.progress);
                        yield return abcq.progress;
                    }
                }
                // Yielding the request itself waits for completion even when no progress callback
                // was supplied, so assetBundle is read only after loading finishes.
                yield return abcq;

                AssetBundle _ab = abcq.assetBundle;

                // The bundle is null if the bytes could not be loaded as a bundle, and callback
                // receives that null as well.
                callback(_ab);
                yield return _ab;
            }

        }

        public static AssetBundle LoadFromFileSync(string path)
        {
            AssetBundle ab = AssetBundle.LoadFromFile(path);
            return ab;
        }

        /// <summary>
        /// This follows the same flow as LoadFromMemoryAsyn, but reads the bundle from a file path
        /// instead of a byte array.
        /// </summary>
        public static IEnumerator LoadFromFileAsync(string path, Action<AssetBundle> callback, Action<float> processCallback = null, Action<string> errorCallback = null)
        {
            AssetBundleCreateRequest abcq = null;
            try
            {
                abcq = AssetBundle.LoadFromFileAsync(path);
            }
            catch (Exception e)
            {
                if (errorCallback != null)
                    errorCallback(e.ToString());
            }
            if (abcq != null)
            {
                if (processCallback != null)
                {                 
                    while (!abcq.isDone)
                    {                      
                        processCallback(abcq.progress);                        
                        yield return abcq.progress;
                    }                  
                }
                yield return abcq;

                AssetBundle _ab = abcq.assetBundle;

                callback(_ab);
                yield return _ab;
            }

        }
        public static IEnumerator LoadByWWW(string path, Action<AssetBundle> callback, Action<float> processCallback = null)
        {
            // Version 1 is passed as the cache version, so a bundle already cached for this URL
            // under version 1 is reused instead of being downloaded again.
            WWW request = UnityEngine.WWW.LoadFromCacheOrDownload(path, 1);
            if (processCallback != null)
            {
                while (!request.isDone)
                {
                    processCallback(request.progress);
                    yield return null;
                }
            }
            yield return request;
            var error = request.error;
            // On error the message is only logged and callback is never invoked.
            if (!string.IsNullOrEmpty(error))
            {
                UnityEngine.Debug.Log(error);
                yield break;
            }

            AssetBundle ab = request.assetBundle;

            callback(ab);

            // The request is disposed only after callback has returned.
            request.Dispose();
        }
        // 从AB中同步读取单个对象  
        public static T LoadAsset<T>(AssetBundle ab, string name) where T : UnityEngine.Object
        {
            return ab.LoadAsset<T>(name);
        }
        // 从AB中同步读取批量对象  
        public static UnityEngine.Object[] LoadAllAssets(AssetBundle ab)
        {
            return ab.LoadAllAssets();
        }


        // 从AB中异步读取批量对象  
        public static IEnumerator LoadAllAssetsAsync(AssetBundle ab, Action<UnityEngine.Object[]> completeCallback, Action<float> processCallback = null, Action<string> errorCallback = null)
        {
            AssetBundleRequest abr = null;
            try
            {
                abr = ab.LoadAllAssetsAsync();
            }
            catch (Exception e)
            {
                if (errorCallback != null)
                    errorCallback(e.ToString());
            }
            if (abr != null)
            {
                // This loop polls every 0.3 seconds of scaled game time, not every frame, so
                // progress reports and completion can trail the real load by up to that interval.
                while (!abr.isDone)
                {
                    if (processCallback != null)
                        processCallback(abr.progress);
                    yield return new WaitForSeconds(0.3f);// 可以让出协程执行空间  
                }
                // A null asset array goes to errorCallback instead of completeCallback.
                if (abr.allAssets != null)
                {
                    if (completeCallback != null)
                        completeCallback(abr.allAssets);
                }
                else
                { 
                    if (errorCallback != null)
                        errorCallback("assets is null ,maybe the ab's target platporm is wrong");
                }
            }
        }


        /// <summary>  
        /// 释放AB的资源  
        /// </summary>  
        public static void Unload(AssetBundle ab, bool unloadUsingab = false)
        {
            ab.Unload(unloadUsingab);
        }
        // AB的依赖加载  
        public static List<AssetBundle> LoadAssetsByManifest(AssetBundle ab)
        {
            // ab must be the manifest bundle itself. Each dependency of the bundle named
            // assetBundle is loaded synchronously from the relative folder AssetBundles/, so a
            // dependency named textures is read from AssetBundles/textures.
            AssetBundleManifest manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            string[] files = manifest.GetAllDependencies("assetBundle");
            List<AssetBundle> list = new List<AssetBundle>();
            foreach (string file in files)
            {
                list.Add(AssetBundle.LoadFromFile("AssetBundles/" + file));
            }
            return list;
        }
        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
        private void SaveAssetBundle(string fileName, byte[] bytes, int count)
        {
            Debug.Log(Application.persistentDataPath);
            // FileInfo.Create creates the file or overwrites an existing one, and only the first
            // count bytes of the array are written to it.
            FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "//" + fileName);

            using (FileStream stream = fileInfo.Create())
            {
                stream.Write(bytes, 0, count);
                // 清空缓存  
                stream.Flush();

                // 关闭流  
                stream.Close();

                stream.Dispose();
            }
        }
    }
}
