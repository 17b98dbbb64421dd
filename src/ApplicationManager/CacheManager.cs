/*
 * Keeps a shared, keyed store of Unity objects through the Singleton base. CacheDic holds the
 * values, and CacheKeysList records each key once, in the order it was first added. AddCache,
 * RemoveCache and Destroy change both collections together, so they stay in step. Destroy walks
 * the key list to unload AssetBundle and AssetbundleData entries before it empties both
 * collections.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;
namespace ApplicationManager
{
    public class CacheManager : Singleton<CacheManager>
    {
        //缓存字典
        public Dictionary<string, Object> CacheDic = new Dictionary<string, Object>(); 
        //缓存key
        public List<string> CacheKeysList = new List<string>(); 
        /// <summary>
        /// 新增缓存
        /// </summary>
        /// <param name="key">key唯一</param>
        public void AddCache<T>(string key, T cache) where T : UnityEngine.Object
        {
            // An existing key is overwritten in place, so the key list gets no duplicate: adding
            // "a" twice leaves one "a" that holds the second value.
            if (CacheDic.ContainsKey(key))
            {
                CacheDic[key] = cache;
            }
            else
            {
                CacheDic.Add(key, cache);
                CacheKeysList.Add(key);
            }
        }
        public void AddCacheofObject(string key, Object cache)
        {
            // Same as AddCache with T fixed to Object.
            this.AddCache<Object>(key, cache);
        }
        /// <summary>
        /// 取值
        /// </summary>
        public T GetCache<T>(string key) where T : UnityEngine.Object
        {
            // A missing key returns null. A present key whose value is not a T also returns null
            // because of the as-cast, so a null result does not prove the key is absent.
            if (CacheDic.ContainsKey(key))
            {
                Debug.Log("CacheDic exist key " + key);
                return CacheDic[key] as T;
            }
            else
            {
                return null;
            }
        }
        public Object GetCacheofObject(string key)
        {
            return this.GetCache<Object>(key);
        }
        /// <summary>
        /// 移除缓存
        /// </summary>
        public void RemoveCache(string key)
        {
            // Unknown keys are ignored without any message.
            if (CacheDic.ContainsKey(key))
            {
                Debug.Log("CacheDic exist key " + key);
                CacheDic[key] = null;
                CacheDic.Remove(key);
                CacheKeysList.Remove(key);
            }
        }
        /// <summary>
        /// 销毁缓存管理器
        /// </summary>
        public override void Destroy()
        {
            // Walks CacheKeysList by index. Every key in the list is present in CacheDic because
            // the two collections are changed together.
            for (int i = 0; i < CacheKeysList.Count; i++)
            {
                // The exact type is compared, so subclasses, and a null stored value, fall through
                // to the plain null assignment without being unloaded.
                if (CacheDic[CacheKeysList[i]]?.GetType() == typeof(AssetBundle))
                {
                    Debug.Log(CacheDic[CacheKeysList[i]].name);
                    (CacheDic[CacheKeysList[i]] as AssetBundle).Unload(true);
                }
                else if (CacheDic[CacheKeysList[i]]?.GetType() == typeof(DataManager.AssetbundleData))
                {
                    (CacheDic[CacheKeysList[i]] as DataManager.AssetbundleData).UnloadAssetbundle();
                }
                CacheDic[CacheKeysList[i]] = null;
            }
            CacheDic.Clear();
            CacheKeysList.Clear();
        }
    }
}
