/*
 * Loads assets by one of several routes and reports each result to a caller-supplied callback.
 * Load wraps the request in an AssetBundleNode and dispatches it. Bundle and external files are
 * read to bytes on a FastThread worker, then queued back through fastCoroutine to become a bundle
 * or a byte payload. Resources requests and local or StreamingAssets files load in coroutines,
 * while synchronous Resources loads finish inside Load. Each route ends in TransNode, which
 * converts the raw request into the object passed to Func and stored in node.asset, and the node
 * returned by Load lets the caller follow pState and Error.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

/*-----资源异步加载类(单例)-----*/

namespace Core
{
    /// <summary>
    /// AssetBundle/Resources/StreamingAsset/Other 等资源管理
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        /// <summary>
        /// Chunk size in bytes for CopyStream's read loop; a 2500-byte file takes reads of 1024,
        /// 1024 and 452 bytes, then a final read of 0 ends the loop.
        /// </summary>
        public const int BUFFER_SIZE = 1024;    //缓冲区

        //-- fields
        FastCoroutine fastCoroutine;

        //-- ctor
        public ResourceManager()
        {
            // Fetched once here, so the first getSingleton call for ResourceManager also creates
            // the FastCoroutine singleton; the coroutine routes and the hand-back from download
            // threads all go through it.
            fastCoroutine = Singleton<FastCoroutine>.getSingleton();
        }

        /// <summary>
        /// Builds the node and starts the route chosen by loadType. It returns at once except for
        /// SynResource, whose Func has already run when Load returns. AssetLoadType.None matches no
        /// branch, so that node stays Ready and Func is never called. assetType only matters for
        /// Local and StreamingAsset loads, where TransNode uses it to pick text, audio, texture or
        /// bundle contents.
        /// </summary>
        public AssetBundleNode Load(string pPath, bool initialize, bool visible, Vector3 pos,
            Quaternion rotation, string key, AssetType assetType, AssetLoadType loadType, UnityAction<object> pFunc, params object[] args)
        {
            // The initializer sets every value the constructor defaults, so initialize, visible,
            // pos and rotation come straight from the caller, and key and args ride along on the
            // node.
            AssetBundleNode node = new AssetBundleNode
            {
                Func = pFunc,
                pPath = pPath,
                Initialize = initialize,
                Visible = visible,
                Position = pos,
                Rotation = rotation,
                pType = assetType,
                pState = AssetState.Ready,
                pParam = args,
                pLoadType = loadType,
                pKey = key
            };

            if (node != null)
            {
                if (loadType == AssetLoadType.AssetBundle)//AB包加载
                {
                    // The read runs on a worker thread; DownLoadAssetBundle receives the node as
                    // an object and casts it back.
                    Singleton<FastThread>.getSingleton().AddThread(node, DownLoadAssetBundle);
                }
                else if (loadType == AssetLoadType.AsyncResource)//异步Resources加载
                {
                    fastCoroutine.AddCoroutine(LoadResAsync(node));
                }
                else if (loadType == AssetLoadType.StreamingAsset)//本地StreamingAsset 异步加载
                {
                    // The relative path is made absolute before WWW sees it, e.g. "ui/main.ab"
                    // becomes streamingAssetsPath + "/ui/main.ab"; Local paths are passed through
                    // unchanged.
                    node.pPath = string.Format("{0}/{1}", Application.streamingAssetsPath, node.pPath);
                    fastCoroutine.AddCoroutine(LoadLocalAsync(node));
                }
                else if (loadType == AssetLoadType.Local)//本地 异步加载
                {
                    fastCoroutine.AddCoroutine(LoadLocalAsync(node));
                }
                else if (loadType == AssetLoadType.SynResource)//Resource同步加载
                {
                    // Runs synchronously, so Func is invoked on the caller's stack before the node
                    // is returned.
                    LoadResSyn(node);
                }
                else if (loadType == AssetLoadType.Other)   //外部资源加载
                {
                    // External files take the same worker-thread read as bundles but end in
                    // LoadOther, which passes the raw bytes instead of a bundle.
                    Singleton<FastThread>.getSingleton().AddThread(node, DownLoadOther);
                }
            }

            // Returned in every case so the caller can poll pState, asset and Error; for the
            // asynchronous routes the load is still in progress here.
            return node;
        }

        //Resource同步加载
        private void LoadResSyn(AssetBundleNode node)
        {

            // Passes through Load and Finish in one call; the object Resources.Load returns, or
            // null when nothing is at that path, reaches Func via TransNode.
            node.pState = AssetState.Load;
            if (node != null)
            {
                node.pState = AssetState.Finish;
                node.Func.Invoke(TransNode(Resources.Load(node.pPath), node));
            }
        }



        #region AssetLoad Other/AB

        /// <summary>
        /// 证书校验
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when no policy errors are reported, so an expired
            // or mismatched certificate makes GetResponse throw and the load ends in the catch
            // path.
            return errors == SslPolicyErrors.None;
        }

        //外部资源加载
        private void DownLoadOther(object x)
        {
            // Runs on a FastThread worker with the node passed as an object.
            AssetBundleNode node = (AssetBundleNode)x;
            if (node != null)
            {
                string path = node.pPath;

                // DownLoad marks the read in progress; CopyStream moves it to Load, and LoadOther
                // sets Finish even after a failure, so callers tell failure by node.Error rather
                // than pState.
                node.pState = AssetState.DownLoad;
                Stream stream = null;

                try
                {
                    string lowcasePath = path.ToLower();
                    if (lowcasePath.Contains("http://") || lowcasePath.Contains("https://"))
                    {
                        // ServicePointManager is process-wide, so this callback also applies to
                        // every later HTTPS request made through it.
                        ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                        WebRequest webRequest = WebRequest.Create(path); //文件request                    
                        if (webRequest != null)
                        {
                            // Timeout is in milliseconds: 60000 ms gives GetResponse 60 seconds
                            // before it throws a WebException into the catch below.
                            webRequest.Timeout = 60000;     //60秒
                            WebResponse webResponse = webRequest.GetResponse();
                            if (webResponse != null)
                            {
                                stream = webResponse.GetResponseStream(); //拷贝到缓存
                                // CopyStream reads the body to the end, closes the stream and
                                // queues the result before the response is closed.
                                CopyStream(stream, node);
                                webResponse.Close();
                            }
                            webRequest.Abort();
                        }
                    }
                    else
                    {
                        FileInfo fileInfo = new FileInfo(path);
                        if ((fileInfo != null && !fileInfo.Exists) || fileInfo == null)
                        {
                            Debug.LogError("AssetBundle 文件不存在 " + path);
                            // A missing file goes the error way below, so Func still hears of it.
                            throw new FileNotFoundException(path);
                        }

                        // Opened read-only; CopyStream closes it once the bytes are copied.
                        stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                        CopyStream(stream, node);
                    }
                }

                catch (Exception ex)
                {
                    // Closes a stream opened before the failure; CopyStream then gets null, skips
                    // reading and queues LoadOther with no data.
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }

                    // Error state and message are set before the hand-back, so TransNode and Func
                    // can see node.Error; pState is later overwritten with Finish.
                    node.pState = AssetState.Error;
                    node.Error = ex.Message;
                    CopyStream(stream, node);
                }
            }
        }

        //AB包
        private void DownLoadAssetBundle(object x)
        {
            // Same read path as DownLoadOther, ending in LoadAssetBundle instead of LoadOther.
            AssetBundleNode node = (AssetBundleNode)x;
            if (node != null)
            {
                string path = node.pPath;

                node.pState = AssetState.DownLoad;
                Stream stream = null;

                try
                {
                    string lowcasePath = path.ToLower();
                    // StartsWith sends only paths beginning with the scheme, in any letter case,
                    // to the web; everything else is treated as a file path.
                    if (lowcasePath.StartsWith("http://") || lowcasePath.StartsWith("https://"))
                    {
                        ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                        WebRequest webRequest = WebRequest.Create(path); //文件request                    
                        if (webRequest != null)
                        {
                            webRequest.Timeout = 60000;     //60秒
                            WebResponse webResponse = webRequest.GetResponse();
                            if (webResponse != null)
                            {
                                stream = webResponse.GetResponseStream(); //拷贝到缓存
                                CopyStream(stream, node);
                                webResponse.Close();
                            }
                            webRequest.Abort();
                        }
                    }
                    else
                    {
                        FileInfo fileInfo = new FileInfo(path);
                        if ((fileInfo != null && !fileInfo.Exists) || fileInfo == null)
                        {
                            Debug.LogError("AssetBundle 文件不存在 " + path);
                            // Caught below, which reports the failure to Func through a null
                            // bundle.
                            throw new FileNotFoundException(path);
                        }

                        stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                        CopyStream(stream, node);
                    }
                }

                catch (Exception ex)
                {
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }

                    // The catch passes a null stream on, so LoadAssetBundle gets no data and
                    // TransNode yields null with Error set.
                    node.pState = AssetState.Error;
                    node.Error = ex.Message;
                    CopyStream(stream, node);
                }
            }
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="stream"></param>
        private void CopyStream(Stream stream, AssetBundleNode node)
        {
            // data stays null when the stream is null, which is how a failed read reaches
            // LoadAssetBundle or LoadOther.
            byte[] data = null;
            if (node != null)
            {
                if (stream != null)
                {
                    node.pState = AssetState.Load;

                    MemoryStream ms = new MemoryStream();
                    if (ms != null)
                    {
                        int size = 0;
                        byte[] buffer = new byte[BUFFER_SIZE];
                        do
                        {
                            // Read returns 0 only at end of stream, so the loop stops after the
                            // last partial chunk; the final zero-byte Write adds nothing.
                            size = stream.Read(buffer, 0, BUFFER_SIZE);
                            ms.Write(buffer, 0, size);
                        } while (size > 0);
                        buffer = null;
                        // ms.Length is the total number of bytes read; data receives its own copy
                        // of them.
                        data = new byte[ms.Length];
                        if (data != null)
                        {
                            Array.Copy(ms.ToArray(), data, ms.Length);
                        }
                        ms.Close();
                    }

                    // 释放网络下载流
                    stream.Close();
                    stream = null;
                }

                // Only the AssetBundle and Other routes reach here; the result is queued as a
                // coroutine through fastCoroutine instead of being built on this worker thread.
                if (node.pLoadType == AssetLoadType.AssetBundle)
                {
                    if (fastCoroutine != null)
                    {
                        fastCoroutine.AddCoroutineThread(LoadAssetBundle(data, node));
                    }
                }
                else if (node.pLoadType == AssetLoadType.Other)
                {
                    if (fastCoroutine != null)
                    {
                        fastCoroutine.AddCoroutineThread(LoadOther(data, node));
                    }
                }
            }
        }

        //外部资源
        IEnumerator LoadOther(byte[] data, AssetBundleNode node)
        {
            // Waits one frame before calling back; data is null after a failed read, yet Func
            // still receives the array built by TransNode.
            yield return null;

            if (node != null)
            {
                node.pState = AssetState.Finish;
                node.Func.Invoke(TransNode(data, node));
            }
            data = null;
        }

        //AssetBundle加载
        IEnumerator LoadAssetBundle(byte[] data, AssetBundleNode node)
        {
            // A failed read has no data, so no bundle is made and Func gets null.
            AssetBundleCreateRequest ab = data != null ? AssetBundle.LoadFromMemoryAsync(data) : null;
            // Yielding the request waits until the bundle is built; yielding null instead just
            // waits one frame.
            yield return ab;

            if (node != null)
            {
                // Finish is set even when node.Error holds a failure message.
                node.pState = AssetState.Finish;
                node.Func.Invoke(TransNode(ab, node));
            }
            data = null;
        }
        #endregion

        #region AssetLoad Async

        /// <summary>
        /// 异步加载内置资源
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        IEnumerator LoadResAsync(AssetBundleNode node)
        {
            // The yield below waits for the request, so TransNode reads a finished result, and a
            // missing path gives a null asset.
            node.pState = AssetState.Load;
            ResourceRequest resRequest = Resources.LoadAsync(node.pPath);
            yield return resRequest;

            if (node != null)
            {
                node.pState = AssetState.Finish;
                node.Func.Invoke(TransNode(resRequest, node));
            }
        }

        /// <summary>
        /// 异步读取本地文件 包括StreamingAsset文件
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        IEnumerator LoadLocalAsync(AssetBundleNode node)
        {
            node.pState = AssetState.Load;
            // The request object goes to TransNode, which reads it and then disposes it.
            WWW assetRequest = new WWW(node.pPath);
            yield return assetRequest;

            Debug.Log(assetRequest.url);

            if (node != null)
            {
                node.pState = AssetState.Finish;
                node.Func.Invoke(TransNode(assetRequest, node));
            }
        }
        #endregion

        /// <summary>
        /// Turns each route's raw result into the value given to Func and kept in node.asset.
        /// Bundles give an Object array, local files the asset matching pType, and Resources loads
        /// the loaded asset. Other gives a two-item array of the bytes and the node. A null result
        /// is logged as an error, except on the Other route.
        /// </summary>
        private object TransNode(object ResData, AssetBundleNode node)
        {
            object assetObj = null;
            switch (node.pLoadType)
            {
                case AssetLoadType.AssetBundle://AssetBundle 可能包含Prefab/Text/Object/AudoClip/Texture 多个资源
                    // LoadAllAssets returns every asset in the bundle as one Object array, so the
                    // callback must pick out the one it needs.
                    AssetBundleCreateRequest assetData = (AssetBundleCreateRequest)ResData;
                    // A failed download gives no bundle; Func then gets null and node.Error.
                    assetObj = assetData != null && assetData.assetBundle != null ? assetData.assetBundle.LoadAllAssets() : null;

                    break;
                case AssetLoadType.StreamingAsset:
                case AssetLoadType.Local:
                    WWW www = (WWW)ResData;
                    // A failed request has no bundle or data; Func then gets null and node.Error.
                    node.Error = www.error;
                    // Assets are pulled out while www is still alive, because it is disposed right
                    // after this switch.
                    if (www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        // Text gives the file as a string, Audio an AudioClip, Texture a
                        // Texture2D, the bundle types an Object array, and Movie nothing, so a
                        // Movie request logs the null error.
                        switch (node.pType)
                        {
                            case AssetType.GameObject:
                                assetObj = www.assetBundle.LoadAllAssets();
                                break;
                            case AssetType.Text:
                                assetObj = www.text;
                                break;
                            case AssetType.Object:
                                assetObj = www.assetBundle.LoadAllAssets();
                                break;
                            case AssetType.Audio:
                                assetObj = www.GetAudioClip();
                                break;
                            case AssetType.Movie:
                                break;
                            case AssetType.Texture:
                                assetObj = www.texture;
                                break;
                            case AssetType.None:
                                assetObj = www.assetBundle.LoadAllAssets();
                                break;
                        }
                    }
                    // Disposed only after extraction, so anything Func needs has already been read
                    // from it.
                    www.Dispose();
                    break;
                case AssetLoadType.AsyncResource:
                    ResourceRequest rr = (ResourceRequest)ResData;
                    // isDone is true once the yield in LoadResAsync has returned, so asset is the
                    // Resources result or null for a missing path.
                    if (rr.isDone)
                    {
                        assetObj = rr.asset;
                    }
                    break;
                case AssetLoadType.SynResource:
                    // Resources.Load already returned the object, so it passes through as is.
                    assetObj = ResData;
                    break;
                case AssetLoadType.Other:
                    // Returns early so the null log below is skipped; on this route Func always
                    // receives this two-item array, whose first item is null after a failed read.
                    object[] other = new object[] { ResData, node };
                    node.asset = other;
                    return other;
                default:
                    break;
            }

            if (assetObj == null)
            {
                Debug.LogError("The Resource tring to get is null which file path is " + node.pPath);
            }

            node.asset = assetObj;
            return assetObj;
        }

        /// <summary>
        /// 异步逻辑节点
        /// </summary>
        public class AssetBundleNode
        {
            /// <summary>
            /// Must be set before loading, since every route invokes it directly with TransNode's
            /// result.
            /// </summary>
            public UnityAction<object> Func;
            public string pPath;
            /// <summary>
            /// Initialize, Visible, Position, Rotation, pKey and pParam are not read by this class;
            /// they travel on the node for the code that handles the result.
            /// </summary>
            public bool Initialize;
            public bool Visible;
            public Vector3 Position;
            public Quaternion Rotation;
            public string pKey;
            public object[] pParam;

            public AssetBundle assetBundle;
            // 交给回调的资源，重复加载时再次交出
            public object asset;

            /// <summary>
            /// These defaults only matter for nodes built outside Load, whose initializer sets each
            /// of them.
            /// </summary>
            public AssetBundleNode()
            {
                Initialize = true;      //默认实例化
                Visible = true;
                Position = Vector3.zero;
                Rotation = Quaternion.identity;
                pLoadType = AssetLoadType.None;
            }

            /// <summary>
            /// Drops the callback and caller data so the node stops holding them; path, state,
            /// types and asset stay readable.
            /// </summary>
            public void Release()
            {
                Func = null;
                pKey = null;
                pParam = null;
                assetBundle = null;
                Error = null;
            }

            /// <summary>
            /// Runs Ready, DownLoad on the thread routes only, Load, then Finish, passing briefly
            /// through Error when a thread read fails.
            /// </summary>
            public AssetState pState;
            public AssetType pType;
            public AssetLoadType pLoadType;
            public string Error;
        }
    }
}
