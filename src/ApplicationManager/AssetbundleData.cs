/*
 * Tracks one asset bundle through download, loading into memory, unpacking its assets and release.
 * Each download method moves the shared state field forward and reports progress through process.
 * The three download paths go to memory, to a file, or to a file while also keeping the bytes.
 * LoadLocalAssetBundle turns the file or the kept bytes into an AssetBundle. LoadAssetBundle then
 * waits, if needed, for a Downloaded or LocalLoaded state before extracting every asset, and each
 * extracted text, audio or UI prefab asset queues a matching undo action that UnloadAssetbundle
 * runs before unloading the bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tool;
using Core;
using Logic;
namespace ApplicationManager
{
    public partial class DataManager
    {
        /// <summary> /// Assetbundle在客户端本地的状态 /// </summary>
        public enum AssetBundleState
        {
            /// <summary>
            /// The values form three stages that LoadAssetBundle and WaitState read: download
            /// (StartDownload to Downloaded), loading the bundle from a file or bytes (LocalLoading
            /// to LocalLoaded), and extracting assets (Loading to Loaded). UnloadAssetbundle sets
            /// Unloaded last.
            /// </summary>
            None,
            StartDownload,
            Downloading,
            DownloadError,
            Downloaded,

            LocalLoading,
            LocalLoadError,
            LocalLoaded,

            Loading,
            LoadError,
            Loaded,

            Unloaded,
        }

        /// <summary>
        /// Assetbunld的信息
        /// </summary>
        public class AssetbundleData : UnityEngine.Object
        {
            /// <summary>
            /// Written by every download and load callback; WaitState polls it each frame, so it is
            /// the only signal that lets a waiting LoadAssetBundle continue.
            /// </summary>
            public AssetBundleState state;
            /// <summary>
            /// Progress from 0 to 1; during LoadAssetBundle the first half covers reading assets
            /// from the bundle and the second half covers handling them.
            /// </summary>
            public float process;

            public string abURL;
            public string localPath;
            /// <summary>
            /// Filled only by DownloadToLocalwww; when set, LoadLocalAssetBundle loads from these
            /// bytes instead of reading the file.
            /// </summary>
            public byte[] assetbundleData;

            public AssetBundle assetBundle;
            /// <summary>
            /// Every asset read from the bundle; LoadObjects walks it, and UnloadAssetbundle drops
            /// it before unloading.
            /// </summary>
            public UnityEngine.Object[] objects;
            /// <summary>
            /// Undo actions queued while assets are handled, one per loaded lua script, audio clip
            /// or UI form; UnloadAssetbundle runs them and then empties the list.
            /// </summary>
            public List<Action> releaseActionList;

            public AssetbundleData()
            {
                releaseActionList = new List<Action>();
            }

            /// <summary>
            /// 下载到内存
            /// </summary>
            /// <param name="url"></param>
            /// <param name="CompleteCallback"></param>
            /// <param name="ErrorCallback"></param>
            /// <param name="processCallback"></param>
            public void DownloadToMemory(string url, Action<AssetBundle> CompleteCallback, Action<string> ErrorCallback = null, Action<float> processCallback = null)
            {
                abURL = url;
                state = AssetBundleState.StartDownload;
                // A bundle that is already held counts as a cache hit: progress and completion are
                // reported synchronously, before this method returns, and no download starts.
                if (assetBundle != null)
                {
                    Debug.Log("Cache exist the ab at url" + url);
                    state = AssetBundleState.Downloaded;
                    processCallback?.Invoke(1);
                    state = AssetBundleState.Downloaded;
                    CompleteCallback?.Invoke(assetBundle);
                    return;
                }
                Debug.Log("start download ab");
                DownloadManager.getSingleton().AssetBundleDownloadToMemory(abURL, f =>
                {
                    state = AssetBundleState.Downloading;
                    process = f;
                    processCallback?.Invoke(f);

                }, ab =>
                {
                    Debug.Log("____________________Save ab to cache");
                    assetBundle = ab;
                    process = 1;
                    state = AssetBundleState.Downloaded;
                    CompleteCallback?.Invoke(assetBundle);

                }, error =>
                {
                    // The state is set before the caller's error callback runs, so a WaitState
                    // already polling sees DownloadError and stops.
                    state = AssetBundleState.DownloadError;
                    ErrorCallback?.Invoke(error);
                    Debug.LogError("Error Operate when downloading assestbundle at URL :" + url + "Error Msg:" + error);
                });
            }

            /// <summary>
            /// Downloads the bundle to savePath without loading it; assetBundle and assetbundleData
            /// are left untouched, so a later LoadLocalAssetBundle reads the file.
            /// </summary>
            public void DownloadToLocal(string url, string savePath, Action CompleteCallback, Action<float> processCallback = null, Action<string> ErrorCallback = null)
            {
                abURL = url;
                Debug.Log("downloadtolocal" + savePath);
                localPath = savePath;

                // chenk if is exist and is Download finish
                if (FileHelper.CheckFileExist(savePath) && LoginUserManager.getSingleton().GetLocalHotfixFilePercent(url) == 1f)
                {
                    // A file is treated as complete only when it exists and the percent stored for
                    // this URL is exactly 1, so a partly written file from an interrupted download
                    // fails this test.
                    processCallback?.Invoke(1f);
                    state = AssetBundleState.Downloaded;
                    CompleteCallback?.Invoke();
                    return;
                }
                // A leftover partial file is deleted so the new download writes to an empty path.
                if (FileHelper.CheckFileExist(savePath))
                {
                    FileHelper.RemoveFile(savePath);
                }
                Core.Singleton<DownloadManager>.getSingleton().AssetBundleDownloadToLocal(url, savePath, (float value) =>
                 {
                     state = AssetBundleState.Downloading;
                     processCallback?.Invoke(value);
                     // Storing each progress value lets the completeness check above see an
                     // interrupted download as below 1.
                     LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, value);
                 }, (string localPath) =>
                 {
                     state = AssetBundleState.Downloaded;
                     CompleteCallback?.Invoke();

                     LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, 1f);
                 }, (string err) =>
                 {
                     state = AssetBundleState.DownloadError;
                     // Resetting the stored percent to 0 makes the next call delete the file and
                     // download it again.
                     LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, 0f);
                     ErrorCallback?.Invoke(err);
                 });
            }

            // 下载到本地
            public void DownloadToLocalwww(string url, string savePath, Action CompleteCallback, Action<float> processCallback = null, Action<string> ErrorCallback = null)
            {
                // Follows the same flow as DownloadToLocal, but the download runs as a
                // DownloadFile coroutine and the bytes are also kept in assetbundleData. Loading
                // can then skip reading the file back. The early-return path leaves
                // assetbundleData as it was.
                abURL = url;
                localPath = savePath;
                if (FileHelper.CheckFileExist(savePath) && LoginUserManager.getSingleton().GetLocalHotfixFilePercent(url) == 1f)
                {

                    processCallback?.Invoke(1f);
                    state = AssetBundleState.Downloaded;
                    process = 1f;
                    CompleteCallback?.Invoke();
                    return;
                }
                state = AssetBundleState.Downloading;
                process = 0;
                if (FileHelper.CheckFileExist(savePath))
                {
                    FileHelper.RemoveFile(savePath);
                }
                Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(DownloadManager.getSingleton().DownloadFile(url, savePath, (float value) =>
                  {
                      state = AssetBundleState.Downloading;
                      processCallback?.Invoke(value);
                      process = value;

                      LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, value);
                  }, (byte[] abByteData) =>
                  {
                      state = AssetBundleState.Downloaded;
                      assetbundleData = abByteData;
                      process = 1;
                      CompleteCallback?.Invoke();
                      LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, 1f);
                  }, (string err) =>
                  {
                      state = AssetBundleState.DownloadError;
                      LoginUserManager.getSingleton().SetLocalHotfixFilePercent(url, 0f);
                      ErrorCallback?.Invoke(err);
                  }), false);
            }



            /// <summary>
            /// 从内存加载
            /// </summary>
            /// <param name="savePath"> 本地字符串 </param>
            /// <param name="CompleteCallback"></param>
            public void LoadLocalAssetBundle(string savePath, Action<UnityEngine.AssetBundle> CompleteCallback, Action<float> processCallback = null, Action<string> ErrorCallback = null)
            {
                // Picks the source by assetbundleData: kept bytes are loaded from memory,
                // otherwise the file at savePath is read. Both paths end with assetBundle set and
                // LocalLoaded, or with LocalLoadError.
                state = AssetBundleState.LocalLoading;
                process = 0;
                if (assetbundleData != null)
                {
                    Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(AssestBundleHelper.LoadFromMemoryAsyn(assetbundleData, (AssetBundle ab) =>
                    {
                        process = 1f;
                        assetBundle = ab;
                        state = AssetBundleState.LocalLoaded;
                        CompleteCallback?.Invoke(assetBundle);
                    }, (float f) =>
                    {
                        process = f;
                        state = AssetBundleState.LocalLoading;
                        processCallback?.Invoke(f);
                    }, (string err) =>
                     {
                         state = AssetBundleState.LocalLoadError;
                         ErrorCallback?.Invoke(err);
                     }), false);
                }
                else
                {
                    Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(AssestBundleHelper.LoadFromFileAsync(savePath, (AssetBundle ab) =>
                     {
                         assetBundle = ab;
                         state = AssetBundleState.LocalLoaded;
                         process = 1;
                         CompleteCallback?.Invoke(assetBundle);
                     }, (float f) =>
                     {
                         state = AssetBundleState.LocalLoading;
                         processCallback?.Invoke(f);
                         process = f;
                     }, (string err) =>
                      {
                          state = AssetBundleState.LocalLoadError;
                          ErrorCallback?.Invoke(err);
                      }), false);
                }
            }

            /// <summary>
            /// 加载assetbundle
            /// </summary>
            /// <param name="completeCallback"></param>
            /// <param name="processCallback"></param>
            public void LoadAssetBundle(Action<UnityEngine.Object[]> completeCallback, Action<float> processCallback = null)
            {
                // Extraction is wrapped in an action so it can run right away or later from
                // WaitState with the same arguments.
                Action loadaction = () =>
                {
                    state = AssetBundleState.Loading;
                    process = 0;
                    Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(AssestBundleHelper.LoadAllAssetsAsync(assetBundle, (UnityEngine.Object[] objs) =>
                    {
                        objects = objs;
                        //回调如果每次载入完都加上对应的所有object的释放，可以在AssetbundleMgr Unloadall的时候释放所有
                        Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(LoadObjects(completeCallback, processCallback));

                        processCallback?.Invoke(0.5f);
                        process = 0.5f;
                    }, (float f) =>
                    {
                        state = AssetBundleState.Loading;
                        Debug.Log("LoadAssetBundle" + (f / 2));
                        // The read stage maps onto the first half of progress: f = 0.6 from the
                        // helper is reported as 0.3.
                        processCallback?.Invoke(f / 2);
                        process = f / 2;
                    }, (string err) =>

                    {
                        state = AssetBundleState.LoadError;
                        Debug.LogError("Error Operate when Load assestbundle as " + err);
                        // On a read failure only a message window is shown; completeCallback is
                        // never called.
                        Core.Singleton<MessageManager>.getSingleton().ShowMessageWindow("内容出错，请退出重试", 3);
                    }), false);
                };

                // Both the state and a non-null bundle are needed to start at once; otherwise
                // WaitState polls every frame, and it checks only the state.
                if (
                    (state == AssetBundleState.Downloaded || state == AssetBundleState.LocalLoaded) && assetBundle != null
                    )
                {
                    loadaction?.Invoke();
                }
                else
                {
                    Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(WaitState(new AssetBundleState[] { AssetBundleState.Downloaded, AssetBundleState.LocalLoaded }, loadaction));
                }
            }

            /// <summary>
            /// Checks the state once per frame and runs callback on the first frame the state
            /// equals any entry of targetState; if the wait ends on an error state, callback is not
            /// run.
            /// </summary>
            IEnumerator WaitState(AssetBundleState[] targetState, Action callback)
            {
                bool waiting = true;
                while (waiting)
                {
                    for (int i = 0; i < targetState.Length; i++)
                    {
                        if (targetState[i] == state)
                        {
                            waiting = false;
                        }
                    }
                    // A failed download or local load never reaches a target state, so the wait ends.
                    if (state == AssetBundleState.DownloadError || state == AssetBundleState.LocalLoadError)
                    {
                        yield break;
                    }
                    yield return null;
                }
                callback?.Invoke();
            }

            /// <summary>
            /// Sorts assets by exact runtime type, so a subclass of a handled type goes unhandled,
            /// and Material assets reach no handler.
            /// </summary>
            IEnumerator LoadObjects(Action<UnityEngine.Object[]> doneCallback, Action<float> processCallback = null)
            {
                state = AssetBundleState.Loading;
                for (int i = 0; i < objects.Length; i++)
                {
                    UnityEngine.Object o = objects[i];
                    if (o.GetType() == typeof(TextAsset))
                    {
                        HandleTextAsset((TextAsset)o);
                    }
                    else if (o.GetType() == typeof(GameObject))
                    {
                        HandleGameObject((GameObject)o);
                    }
                    else if (o.GetType() == typeof(AudioClip))
                    {
                        HandleAudioClip((AudioClip)o);
                    }
                    else if (o.GetType() != typeof(Material))
                        HandleOthers(o);
                    // Yielding only on every 20th asset, and only when a progress callback is
                    // given, limits the work done per frame; with no callback the whole loop runs
                    // in one frame. With 100 assets, i = 20 reports 20/100/2 + 0.5 = 0.6.
                    if (processCallback != null && i % 20 == 0)
                    {
                        processCallback?.Invoke(((float)i / (float)objects.Length) / 2f + 0.5f);
                        process = ((float)i / (float)objects.Length) / 2f + 0.5f;
                        yield return null;
                    }
                }
                // doneCallback runs before state becomes Loaded, so code inside the callback still
                // sees Loading.
                doneCallback?.Invoke(objects);
                state = AssetBundleState.Loaded;
            }

            /// <summary>
            /// Only text assets whose name contains "lua" are used. Names that also contain
            /// "Dispose" hand their text, as UTF-8 bytes, to SetDisposeStr and queue no release.
            /// All other lua assets are loaded through LoadLuaByLoader and queue a DisposeLua call.
            /// </summary>
            void HandleTextAsset(TextAsset asset)
            {
                string assetName = asset.name;
                if(assetName.Contains("lua"))
                {
                    Debug.Log("HandleTextAsset" + assetName);
                    //skip the dispose string
                    if(!assetName.Contains("Dispose"))
                    {
                        Core.Singleton<Tool.LuaHelper>.getSingleton().LoadLuaByLoader(assetName, asset);
                        releaseActionList.Add(() =>
                        {
                            Debug.Log("LuaHelper.DisposeLua(name)  " + assetName);
                            // The release strips ".lua" from the name: an asset loaded as
                            // "main.lua" is disposed as "main".
                            Core.Singleton<Tool.LuaHelper>.getSingleton().DisposeLua(assetName.Replace(".lua", string.Empty));
                        });
                    }else
                    {
                        Debug.Log(assetName +":"+ asset.text);
                        Core.Singleton<Tool.LuaHelper>.getSingleton().SetDisposeStr(assetName, System.Text.Encoding.UTF8.GetBytes(asset.text));
                    }
                }
            }

            /// <summary>
            /// Registers the clip under its name in AudioClipManager and queues its removal under
            /// the same name, so clips sharing a name share one key.
            /// </summary>
            void HandleAudioClip(AudioClip clip)
            {
                releaseActionList.Add(() =>
                {
                    Core.Singleton<Tool.AudioClipManager>.getSingleton().RemoveClipFromDic(clip.name);
                    Debug.Log(" release  HandleAudioClip  " + clip.name);
                });
                Core.Singleton<Tool.AudioClipManager>.getSingleton().AddClipToDic(clip.name, clip);
            }

            void HandleMaterialClip(Material mat)
            {
                mat.shader = Shader.Find(mat.shader.name);
            }

            /// <summary>
            /// Only prefabs carrying a BaseUIForm component are registered with UIManager under the
            /// object name; other game objects are ignored.
            /// </summary>
            void HandleGameObject(GameObject obj)
            {
                Debug.Log("add HandleGameObject  " + obj.name);
                if (obj.GetComponent<BaseUIForm>() != null)
                {
                    releaseActionList.Add(() =>
                    {
                        UIManager.GetInstance().RemoveFormFromAllDic(obj.name);
                        Debug.Log("   HandleUIGameObject  " + obj.name);
                    });
                    UIManager.GetInstance().AddFormToALLDic(obj.name, obj);
                    Debug.Log("AddFormToALLDic" + obj.name);
                }
            }

            void HandleOthers(UnityEngine.Object obj)
            {

            }

            /// <summary>
            /// Runs every queued release action, each inside its own try/catch so that one failure
            /// is logged and the rest still run. The list is then emptied, so a second call does
            /// not repeat the actions.
            /// </summary>
            public void UnloadAssetbundle()
            {
                for (int i = 0; i < releaseActionList.Count; i++)
                {
                    try
                    {
                        Debug.Log("releaseActionList id =" + i);
                        releaseActionList[i]?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.ToString());
                    }
                }
                releaseActionList.Clear();
                Debug.Log("UNload Assetbundle true1");
                if (assetBundle != null)
                {
                    Debug.Log("UNload Assetbundle true2");
                    objects = null;
                    // Unload(true) also destroys the assets loaded from the bundle, which is why
                    // objects is dropped first.
                    assetBundle.Unload(true);
                    assetBundle = null;
                    Debug.Log("UNload Assetbundle true3");
                }
                // The state becomes Unloaded even when no bundle was held.
                state = AssetBundleState.Unloaded;
            }
        }
    }
}
