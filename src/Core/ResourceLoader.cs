/*
 * Loads assets through ResourceManager and caches them under a key built from name, asset type and
 * load type, so each combination is requested only once. Requests move through two dictionaries:
 * LoadingDic holds nodes still in flight and LoadedDic holds finished ones, and a completion
 * handler moves a node from the first to the second. Callers keep the returned key and pass it to
 * Release, or call ReleaseAll to release every node and reset all three collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Core
{
    public class ResourceLoader : Singleton<ResourceLoader>
    {
        private Dictionary<string, ResourceManager.AssetBundleNode> LoadedDic = new Dictionary<string, ResourceManager.AssetBundleNode>();

        private Dictionary<string, ResourceManager.AssetBundleNode> LoadingDic = new Dictionary<string, ResourceManager.AssetBundleNode>();

        /// <summary>
        /// Holds every key ever passed to Load, without duplicates, and ReleaseAll walks it to find
        /// nodes in both dictionaries. Release(key) does not take the key out of this list.
        /// </summary>
        private List<string> keyList = new List<string>();

        private const string RootRes = "http://203.0.113.38:7888/StandaloneWindows/";

        public string Load(string namePath, AssetType assetType, AssetLoadType loadType, UnityAction<object> pFunc, params object[] args)
        {
            // Enum values format as their member names, so "hero" with GameObject and AssetBundle
            // gives the key heroGameObjectAssetBundle.
            string key = string.Format("{0}{1}{2}", namePath, assetType, loadType);

            if (!keyList.Exists(x => x == key))
            {
                keyList.Add(key);
            }

            string path = string.Empty;


            if (LoadedDic != null)
            {
                if (!LoadedDic.ContainsKey(key))
                {
                    if (!LoadingDic.ContainsKey(key))
                    {
                        path = GetPathPrefix(namePath, assetType,loadType);
                                             
                        // The built path goes to ResourceManager as the location to load, and the
                        // key and pFunc are passed along with it.
                        var node = Singleton<ResourceManager>.getSingleton().Load(path, false, true,Vector3.zero,Quaternion.identity, key, assetType, loadType, pFunc, args);
                        if (loadType == AssetLoadType.SynResource)
                        {
                            // ResourceManager has already handed the asset to pFunc.
                            if (node.pState == AssetState.Finish)
                            {
                                // A synchronous load that did not reach Finish is not cached, so
                                // the next Load with the same key asks ResourceManager again.
                                LoadedDic.Add(key, node);
                            }
                        }
                        else
                        {
                            // Asynchronous nodes stay in LoadingDic until their Func fires. This
                            // handler is added after Load returns, and when it runs it moves the
                            // node into LoadedDic.
                            LoadingDic.Add(key, node);
                            node.Func += (x) =>
                            {
                                LoadingDic.Remove(key);
                                LoadedDic.Add(key, node);
                            };
                        }
                    }
                    else
                    {
                        // A second request for a key that is still loading does not start another
                        // load. Its callback is appended to the node's Func, so it receives the
                        // result along with the first request.
                        var node = LoadingDic[key];
                        node.Func += pFunc;
                    }                 
                }
                else
                {
                    // The asset is already loaded, so the cached asset is handed to pFunc at once,
                    // before Load returns.
                    pFunc(LoadedDic[key].asset);
                }
            }

            return key;
        }

        public string GetPathPrefix(string name, AssetType assetType, AssetLoadType loadType)
        {
            string prefix = string.Empty;

            //拼assetbundle加载路径
            switch (assetType)
            {
                case AssetType.GameObject: prefix = "Prefabs/"; break;
                case AssetType.Audio: prefix = "Audios/"; break;
                case AssetType.Movie: prefix = "Movies/"; break;
                case AssetType.Texture: prefix = "Textures/"; break;
                case AssetType.Text: prefix = "Texts/"; break;
            }

            // For example, "hero" as GameObject becomes Prefabs/hero, and an asset type not in the
            // switch leaves the folder prefix empty.
            prefix = string.Format("{0}{1}", prefix, name);

            if (loadType == AssetLoadType.AssetBundle)
            {
                // With AssetBundle, the remote root and the .asset extension wrap the path, giving
                // the root followed by Prefabs/hero.asset.
                prefix = string.Format("{0}{1}{2}", RootRes, prefix, ".asset");
            }
            else if (loadType == AssetLoadType.Local)
            {
                prefix = string.Format("{0}{1}", "file:///", name);
            }

            return prefix;
        }


        public bool Release(string key)
        {
            // Loaded nodes are checked first. A key found in neither dictionary returns false and
            // releases nothing.
            if (LoadedDic != null && LoadedDic.ContainsKey(key))
            {
                release(LoadedDic[key]);
                LoadedDic.Remove(key);
                return true;
            }
            else if (LoadingDic != null && LoadingDic.ContainsKey(key))
            {
                release(LoadingDic[key]);
                LoadingDic.Remove(key);
                return true;
            }

            return false;
        }

        public void ReleaseAll()
        {
            // Each key is checked in both dictionaries, since it could be in either. The
            // dictionaries are cleared only after every node found has been released.
            for (int i = 0; i < keyList.Count; i++)
            {
                if (LoadingDic != null && LoadingDic.ContainsKey(keyList[i]))
                {
                    release(LoadingDic[keyList[i]]);
                }
                if (LoadedDic != null && LoadedDic.ContainsKey(keyList[i]))
                {
                    release(LoadedDic[keyList[i]]);
                }
            }
            LoadingDic.Clear();
            LoadedDic.Clear();
            keyList.Clear();
        }

        private void release(ResourceManager.AssetBundleNode node)
        {
            if (node != null)
            {
                node.Release();
            }

            node = null;
        }
    }
}
