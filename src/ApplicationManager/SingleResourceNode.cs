/*
 * Loads one asset by key through ResourceManager and hands out GameObjectNode objects built from
 * it, each created on a FastCoroutine and reported through a callback. LoadGameObjectAsync wraps
 * the caller's callback and starts the load with OnAssetLoaded as the completion handler. It then
 * instantiates once the asset is in MainAsset, whether the load finishes inside Load or later. The
 * outer node owns the list of GameObjectNodes, and each one leaves it through
 * Release(GameObjectNode). When that list becomes empty, the key is released from ResourceWrapper.
 * Reference counting in this class only changes the inherited m_ReferenceCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Core;
using static Core.ResourceManager;

namespace ApplicationManager
{
    /// <summary>
    /// Node for a single keyed asset: nodeList holds the GameObjectNodes created from it,
    /// removeList is scratch space used only by Destroy, and asset stays null until a load
    /// completes or OnLoaded stores one.
    /// </summary>
    public class SingleResourceNode : CacheResourceNode
    {
        #region 变量

        // 资源名
        private string key;
        // 资源类型
        private AssetType assetType;
        // 资源加载方式
        private AssetLoadType loadType = AssetLoadType.None;
        // 资源加载回调
        private UnityAction<GameObjectNode> callback;
        // 资源包状态
        private AssetState state;
        // Bundle Node
        private AssetBundleNode assetBundleNode;
        // 资源引用
        private object asset = null;
        // 资源节点集合
        private List<GameObjectNode> nodeList;
        // 移除节点集合
        private List<GameObjectNode> removeList;
        // 实例化参数
        private object[] para;

        #endregion

        #region 构造

        /// <summary>
        /// Leaves para null and does not set m_Name, so Instantiate from LoadGameObjectAsync then
        /// passes a null argument list.
        /// </summary>
        public SingleResourceNode(string key, AssetType assetType, 
            AssetLoadType loadType, UnityAction<GameObjectNode> callback)
        {
            this.assetType = assetType;
            this.loadType = loadType;
            this.callback = callback;
            this.key = key;
            nodeList = new List<GameObjectNode>();
            removeList = new List<GameObjectNode>();
        }
        /// <summary>
        /// Runs the four-argument constructor first, then also records the key as m_Name and keeps
        /// para, which LoadGameObjectAsync passes to both Load and Instantiate.
        /// </summary>
        public SingleResourceNode(string key, AssetType assetType, AssetLoadType loadType,
            UnityAction<GameObjectNode> callback, params object[] para) : this(key, assetType, loadType, callback)
        {
            m_Name = key;
            this.para = para;
        }

        /// <summary>
        /// Leaves callback null; it can be set later through CallBack, and GameObjectNode checks
        /// for a null callback before invoking it.
        /// </summary>
        public SingleResourceNode(string key, AssetType assetType, AssetLoadType loadType)
        {
            this.assetType = assetType;
            this.loadType = loadType;
            this.key = key;
            nodeList = new List<GameObjectNode>();
            removeList = new List<GameObjectNode>();
        }

        #endregion

        #region 接口


        public bool Contains(GameObjectNode node)
        {
            // False for a null node; otherwise List.Contains compares by reference, as
            // GameObjectNode does not override Equals.
            return node != null && nodeList != null && nodeList.Contains(node);
        }

        public AssetBundleNode AssetBundleNode
        {
            get { return assetBundleNode; }
            set { assetBundleNode = value; }
        }

        public AssetLoadType AssetLoadType
        {
            get { return loadType; }
        }
        /// <summary>
        /// 获取资源名
        /// </summary>
        public string Name {
            get { return key; }
        }
        public AssetType AssetType {
            get { return assetType; }
        }
        public AssetState AssetState
        {
            get { return state; }
            set
            {
                state = value;
            }
        }
        public object MainAsset
        {
            get { return asset; }
            set
            {
                asset = value;
            }
        }
        public UnityAction<GameObjectNode> CallBack
        {
            // Write-only; a new callback affects only GameObjectNodes created afterwards, because
            // each node captures the callback it was constructed with.
            set
            {
                callback = value;
            }
        }

        /// <summary>
        /// 初始化ResourceNode
        /// </summary>
        public void Instantiate(params object[] args)
        {
            // Non-Local loads get a new GameObjectNode on every call. Local loads share one: the
            // first call creates it and later calls hand nodeList[0] straight to the callback. For
            // example, three calls on a Local node give one node and two direct callbacks.
            if (nodeList!=null)
            {
                if (loadType!= AssetLoadType.Local){
                    nodeList.Add(new GameObjectNode(this, callback, assetBundleNode, args));
                }
                else{
                    if (nodeList.Count <= 0){
                        nodeList.Add(new GameObjectNode(this, callback, assetBundleNode, args));
                    }
                    else{
                        callback(nodeList[0]);
                    }
                }
            }
        }
        /// <summary>
        /// 移除
        /// </summary>
        public bool Release(GameObjectNode node)
        {
            // Removes the node and, when that leaves the list empty, releases the key in
            // ResourceWrapper and returns true; the assignment inside the condition both records
            // and tests that result. A node not in the list is ignored by Remove but still
            // triggers the release if the list is already empty.
            bool releaseBundle = false;
            if (nodeList != null){
                nodeList.Remove(node);
                // 释放Bundel
                if (releaseBundle = nodeList.Count <= 0){
                    Singleton<ResourceWrapper>.getSingleton().Release(key);
                }
            }
            return releaseBundle;
        }
        /// <summary>
        /// 强制释放
        /// </summary>
        public override void DestroyImmediate()
        {
            // An empty list releases the key directly. Otherwise each node is taken out before its
            // DestroyImmediate runs. That call comes back into Release(this), whose Remove finds
            // nothing, and on the last node the count is zero, so Release frees the key there.
            if (nodeList != null){
                if (nodeList.Count <= 0){
                    Singleton<ResourceWrapper>.getSingleton().Release(key);
                }
                else{
                    while (nodeList.Count > 0){
                        GameObjectNode node = nodeList[0];
                        nodeList.RemoveAt(0);
                        node.DestroyImmediate();
                    }
                }
            }
        }
        public override bool Destroy()
        {
            bool isClear = false;
            if (nodeList != null)
            {
                // Nodes whose IsDeleting is false are first copied into removeList, because
                // node.Destroy calls Release(this), which removes from nodeList and would shift
                // indices under this for loop.
                for (int i = 0; i < nodeList.Count; i++){
                    GameObjectNode node = nodeList[i];
                    if (!node.IsDeleting){
                        removeList.Add(node);
                    }
                }

                // isClear is true only when at least one node was destroyed, so an empty list or a
                // list of nodes still marked deleting returns false; true also needs nodeList to
                // end up empty.
                isClear = removeList.Count > 0;
                while (removeList.Count > 0){
                    GameObjectNode node = removeList[0];
                    removeList.RemoveAt(0);
                    node.Destroy();
                    nodeList.Remove(node);
                }
            }
            
            return isClear && nodeList != null && nodeList.Count <= 0;
        }

        /// <summary>
        /// 加载资源，完成后实例化节点，回调并通知 ResourceWrapper
        /// </summary>
        public override void LoadGameObjectAsync(Action onLoaded)
        {
            // Counts this load as a reference; Release() takes it back.
            m_ReferenceCount++;
            // The old callback is captured before being replaced. Every GameObjectNode created
            // afterwards therefore first records itself in m_GameObjectNode, then runs the
            // caller's callback, then onLoaded.
            UnityAction<GameObjectNode> loadedCallback = callback;
            callback = node =>
            {
                m_GameObjectNode = node;
                loadedCallback?.Invoke(node);
                onLoaded?.Invoke();
            };
            // Set before Load so the check after it can tell whether OnAssetLoaded has already
            // run.
            state = AssetState.Load;
            string path = Singleton<ResourceLoader>.getSingleton().GetPathPrefix(key, assetType, loadType);
            // OnAssetLoaded is the completion; when Load finishes synchronously it runs before
            // this assignment gives assetBundleNode its new value.
            assetBundleNode = Singleton<ResourceManager>.getSingleton().Load(path, false, true, Vector3.zero, Quaternion.identity, key, assetType, loadType, OnAssetLoaded, para);
            // A synchronous load has finished before Load returns its node.
            if (state == AssetState.Finish)
            {
                Instantiate(para);
            }
        }

        private void OnAssetLoaded(object loaded)
        {
            // Stores the loaded object and marks Finish. It instantiates only when assetBundleNode
            // is already set, as when the callback comes after Load has returned. In a synchronous
            // load from a null assetBundleNode it skips this, and LoadGameObjectAsync instantiates
            // instead, so one load creates one node.
            asset = loaded;
            state = AssetState.Finish;
            if (assetBundleNode != null)
            {
                Instantiate(para);
            }
        }

        /// <summary>
        /// 用已加载的对象完成该节点
        /// </summary>
        public void OnLoaded(GameObject go, int index)
        {
            // Only stores the object as the asset; state, nodes and callbacks are left unchanged.
            asset = go;
        }

        /// <summary>
        /// 减少一个引用
        /// </summary>
        public override void Release()
        {
            // Decrements without going below zero; no asset or node is freed here.
            if (m_ReferenceCount > 0)
            {
                m_ReferenceCount--;
            }
        }

        #endregion

        /// <summary>
        /// 资源 节点
        /// </summary>
        public class GameObjectNode
        {
            #region 变量

            // 资源引用
            private object go;
            // 资源状态
            private ResourceLoadState loadstate = ResourceLoadState.LOAD_NONE;
            // 资源加载回调
            private UnityAction<GameObjectNode> callback;
            // 资源包引用
            private AssetBundleNode node;
            // 资源节点
            private SingleResourceNode resource;
            // 是否可用
            private bool mIsUsable;
            // 是否删除
            private bool mIsDeleting = true;
            // 参数列表
            private object[] args;

            #endregion

            #region 构造

            /// <summary>
            /// Both flags start true, so a fresh node counts as usable and as deleting; only
            /// Release(false) clears mIsDeleting. MainAsset is read not here but when the coroutine
            /// runs, so it has to be set by then.
            /// </summary>
            public GameObjectNode(SingleResourceNode resource, UnityAction<GameObjectNode> callback,
                                AssetBundleNode node, params object[] args)
            {
                this.resource = resource;
                this.callback = callback;
                this.args = args;
                this.node = node;
                mIsDeleting = mIsUsable = true;

                Singleton<FastCoroutine>.getSingleton().AddCoroutine(AddObjectPool(resource, callback), false); 
               
            }
            /// <summary>
            /// A null MainAsset marks the node failed and leaves go null, but the callback still
            /// runs, so callers check LoadState. GameObject assets are cloned, at the bundle node's
            /// position and rotation when its Initialize flag is set, and activated per Visible.
            /// Other types share the loaded object itself.
            /// </summary>
            private System.Collections.IEnumerator AddObjectPool(SingleResourceNode resource, UnityAction<GameObjectNode> callback)
            {
                // 实例化
                if (resource.MainAsset == null){
                    loadstate = ResourceLoadState.LOAD_FAILED;
                }
                else{
                    loadstate = ResourceLoadState.LOAD_SUCCESS;
                    if (resource.assetType == AssetType.GameObject){
                        go = node.Initialize ? UnityEngine.Object.Instantiate((UnityEngine.GameObject)resource.MainAsset, node.Position, node.Rotation)
                                    : UnityEngine.Object.Instantiate((UnityEngine.GameObject)resource.MainAsset);
                        if (go != null){
                            ((UnityEngine.GameObject)go).SetActive(node.Visible);
                        }
    
                    }
                    else{
                        go = resource.MainAsset;
                    }
                }
                // Suspends once before the WWW conversion and the callback; when execution resumes
                // is decided by FastCoroutine.
                yield return go;
                // Local audio and text given as a WWW are replaced with the clip or string so the
                // audio and Text accessors cast correctly; ResourceManager hands them over already
                // converted.
                if (resource.loadType == AssetLoadType.Local && resource.AssetType == AssetType.Audio && go is WWW){
                    WWW www = (WWW)go;
                    go = www.GetAudioClip(false);//因为预加载，所以可以同步
                }
                else if (resource.loadType == AssetLoadType.Local && resource.AssetType == AssetType.Text && go is WWW){
                    WWW www = (WWW)go;
                    go = www.text;
                }

                if (callback != null){
                    callback(this);
                }
            }


            #endregion

            #region 接口


            public CacheResourceNode m_CacheResourceNode
            {
                get { return resource; }
            }

            /// <summary>
            /// Uses as, so it gives null for non-GameObject assets, whereas gameObject below casts
            /// and throws.
            /// </summary>
            public GameObject m_GameObject
            {
                get { return go as GameObject; }
            }

            public ResourceLoadState LoadState
            {
                get { return loadstate; }
            }

            public AudioClip audio
            {
                // This and the following typed accessors cast directly: they throw
                // InvalidCastException when go holds another type, and give null when go is null.
                get { return (UnityEngine.AudioClip)go; }
            }
            public GameObject gameObject
            {
                get { return (UnityEngine.GameObject)go; }
            }
            public TextAsset textAsset
            {
                get { return (UnityEngine.TextAsset)go; }
            }
            public object Asset {
                get { return go; }
            }
            public byte[] Data
            {
                get { return (byte[])go; }
            }
            public string Text
            {
                get { return (string)go; }
            }
            public object[] ArgList
            {
                get { return args; }
            }

            public bool IsUsable
            {
                get { return mIsUsable; }
            }

            public bool IsDeleting
            {
                get { return mIsDeleting; }
            }
            public string Name
            {
                get { return resource.key; }
            }
            public string Error
            {
                // Null when the node was created without a bundle node.
                get { return node != null ? node.Error : null; }
            }

            /// <summary>
            /// 释放 该节点 资源
            /// </summary>
            /// <param name="mIsDeleting">是否 删除</param>
            public bool Release(bool mIsDeleting = true)
            {
                // 设置 是否允许 标记
                mIsUsable = false;
                // The node becomes unusable in every case. With true, the default, a GameObject
                // instance is destroyed and the node leaves the resource's list, which may release
                // the key. Its name is also removed from ResourceWrapper. With false nothing is
                // freed and the node becomes a target for a later Destroy. Returns true when the
                // node is kept.
                this.mIsDeleting = mIsDeleting;
                if (IsDeleting){
                    // 不 保留 游戏对象 -> 删除
                    if (go != null && resource.assetType == AssetType.GameObject){
                        UnityEngine.Object.Destroy((UnityEngine.GameObject)go);
                    }
                    // 资源列表 移除 该资源
                    resource.Release(this);
                    Singleton<ResourceWrapper>.getSingleton().Remove(Name);
                }
                return !IsDeleting;
            }

            public void Destroy()
            {
                // Acts only on nodes released with false; a node still marked deleting is left
                // untouched.
                if (!mIsDeleting){
                    // 不 保留 游戏对象 -> 删除
                    if (go != null && resource.assetType == AssetType.GameObject){
                        UnityEngine.Object.Destroy((UnityEngine.GameObject)go);
                    }
                    // 资源列表 移除 该资源
                    resource.Release(this);
                }
            }
            /// <summary>
            /// Ignores both flags: removes any GameObject instance and leaves the resource's list,
            /// but does not remove the name from ResourceWrapper as Release(true) does.
            /// </summary>
            public void DestroyImmediate()
            {
                // 不 保留 游戏对象 -> 删除
                if (go != null && resource.assetType == AssetType.GameObject){
                    UnityEngine.Object.Destroy((UnityEngine.GameObject)go);
                }
                // 资源列表 移除 该资源
                resource.Release(this);
            }

            #endregion
        }
    }
}
