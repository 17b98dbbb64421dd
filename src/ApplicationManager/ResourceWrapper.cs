/*
 * Queues asset loads and runs them one at a time, keeping started nodes in a cache list matched by
 * name and counted by reference. Load, LoadMulti and LoadNode append nodes to a FIFO wait list.
 * Update runs on each NetWorkConnManager tick: it moves the head of that list into the cache list
 * and starts its asynchronous load, and the node's call to Completed lets the next one begin. The
 * Release overloads drop counts and destroy nodes whose count reads zero, while Remove and the
 * destroy methods unlink or destroy nodes without counting. The constructor subscribes Update, and
 * only the argument-less Release unsubscribes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Core;

namespace ApplicationManager
{
    [XLua.LuaCallCSharp]
    [XLua.CSharpCallLua]
    public class ResourceWrapper
    {
        /// <summary>
        /// Nodes whose load has been started; they stay after loading so later requests with the
        /// same name can share them, and leave only through Release, Remove or the destroy methods.
        /// </summary>
        private LinkedList<CacheResourceNode> m_CacheResourceNodeList = null;
        /// <summary>
        /// Nodes not yet started; Update always takes the first entry.
        /// </summary>
        private LinkedList<CacheResourceNode> m_WaitLoadNodeList = null;
        /// <summary>
        /// True while a node loads; the node calls Completed when it is done.
        /// </summary>
        private bool m_IsInLoading = false;
        public LinkedList<CacheResourceNode> CacheResourceNodeList { get => m_CacheResourceNodeList; }
        /// <summary>
        /// Despite its name, this exposes the wait list, and like the property above it returns the
        /// live list rather than a copy.
        /// </summary>
        public LinkedList<CacheResourceNode> GetNodeList { get => m_WaitLoadNodeList; }
        public ResourceWrapper()
        {
            m_CacheResourceNodeList = new LinkedList<CacheResourceNode>();
            m_WaitLoadNodeList = new LinkedList<CacheResourceNode>();
            NetWorkConnManager.AddUpdateListen(Update);
        }

        /// <summary>
        /// Queues a new node unless the cache list already holds a loaded one with this name; that
        /// node is counted again and its object handed to the callback at once. The wait list
        /// is not searched, so two calls made before the first load starts queue two nodes. The
        /// resolved path is returned even when nothing is queued.
        /// </summary>
        public string Load(string path, AssetType assetType, AssetLoadType loadType,
            UnityEngine.Events.UnityAction<SingleResourceNode.GameObjectNode> callback, params object[] para)
        {
            // Resolved before the lookup so the path is returned on both branches; it is null for
            // a load type GetPathPrefix does not map.
            var cachePath = GetPathPrefix(path, assetType, loadType);
            // Matching calls path.Equals, so path must not be null; only the first cache entry
            // with that name is looked at.
            var node = m_CacheResourceNodeList.Where((x) => path.Equals(x.m_Name)).FirstOrDefault();
            if (node == null || node.m_GameObjectNode == null)
            {
                node = new SingleResourceNode(path, assetType, loadType, callback, para);
                m_WaitLoadNodeList.AddLast(node);
            }
            else
            {
                Debug.LogFormat("ResourceWrapper Load id exit: {0}", path);
                // Each hit adds a reference that a later Release call has to take back before the
                // node can be destroyed.
                node.m_ReferenceCount++;
                callback?.Invoke(node.m_GameObjectNode);
            }
            return cachePath;
        }

        /// <summary>
        /// Each child is queued unless a loaded node with its name is in either list; such a child
        /// completes at once with the existing game object.
        /// </summary>
        public void LoadMulti(string[] pathes, AssetType[] assetTypes, AssetLoadType[] loadTypes,
        UnityEngine.Events.UnityAction<MultiResourceNode> callback, params object[] para)
        {
            var node = new MultiResourceNode(pathes, assetTypes, loadTypes, callback, para);
            foreach (var sn in node.m_ResourceNodes)
            {
                CacheResourceNode cn;
                // cn is assigned inside the condition: the cache list is searched first, and the
                // wait list only when that finds nothing, so cn holds whichever match was found.
                if ((cn = m_CacheResourceNodeList.Where((x) => sn.m_Name.Equals(x.m_Name)).FirstOrDefault()) == null &&
                    (cn = m_WaitLoadNodeList.Where((x) => sn.m_Name.Equals(x.m_Name)).FirstOrDefault()) == null)
                {
                    m_WaitLoadNodeList.AddLast(sn);
                }
                else
                {
                    // A match that has not loaded yet has no object to give, so the child is
                    // queued and loads itself.
                    if (cn.m_GameObjectNode == null)
                    {
                        m_WaitLoadNodeList.AddLast(sn);
                        continue;
                    }
                    // The child takes the existing object directly and the parent's OnLoaded runs
                    // once for it; nothing new is queued.
                    sn.OnLoaded(cn.m_GameObjectNode.m_GameObject, 0);
                    node.OnLoaded();
                }
            }
        }

        /// <summary>
        /// Takes object so Lua can pass any node; the as-cast gives null for anything that is not a
        /// CacheResourceNode, and that null is queued as is. Unlike Load, no duplicate check is
        /// made.
        /// </summary>
        public void LoadNode(object node)
        {
            m_WaitLoadNodeList.AddLast(node as CacheResourceNode);
        }

        /// <summary>
        /// True only when the first node with this name, from the cache list or else the wait list,
        /// holds this exact GameObjectNode. With two cached nodes named "a", the second one's
        /// GameObjectNode gives false, because only the first is compared.
        /// </summary>
        public bool Contains(SingleResourceNode.GameObjectNode gameObjectNode)
        {
            var cn = m_CacheResourceNodeList.Where((x) => gameObjectNode.m_CacheResourceNode.m_Name.Equals(x.m_Name)).FirstOrDefault();
            if(cn == null)
            {
                cn = m_WaitLoadNodeList.Where((x) => gameObjectNode.m_CacheResourceNode.m_Name.Equals(x.m_Name)).FirstOrDefault();
            }
            // The cast assumes the matched node is a SingleResourceNode; any other node type
            // throws here.
            return cn != null && ((SingleResourceNode)cn).m_GameObjectNode == gameObjectNode;
        }

        /// <summary>
        /// Drops every queued node without destroying it, then gives each cached node a single
        /// Release; nodes still holding references stay cached. Unsubscribing Update means nothing
        /// queued afterwards will start.
        /// </summary>
        public void Release()
        {
            m_WaitLoadNodeList.Clear();
            var node = m_CacheResourceNodeList.First;
            while (node != null)
            {
                // Read before Remove, because LinkedList.Remove detaches the node and clears its
                // links.
                var next = node.Next;
                node.Value.Release();
                if (node.Value.m_ReferenceCount == 0)
                {
                    m_CacheResourceNodeList.Remove(node);
                    node.Value.DestroyImmediate();
                }
                node = next;
            }
            NetWorkConnManager.RemoveUpdateListen(Update);
        }

        /// <summary>
        /// One Release per child name, so a name listed twice is released twice.
        /// </summary>
        public void Release(MultiResourceNode mnode)
        {
            foreach (var node in mnode.m_ResourceNodes)
            {
                Release(node.m_Name);
            }
        }

        /// <summary>
        /// Only the first node with this name is affected. A cached node is released and destroyed
        /// once its count reads zero; a waiting node has never started and is simply dropped,
        /// without Release or destruction.
        /// </summary>
        public void Release(string path)
        {
            var node = m_CacheResourceNodeList.Where(x => path.Equals(x.m_Name)).FirstOrDefault();
            if (node != null)
            {
                node.Release();
                if(node.m_ReferenceCount == 0)
                {
                    m_CacheResourceNodeList.Remove(node);
                    node.DestroyImmediate();
                }
            }
            else
            {
                node = m_WaitLoadNodeList.Where(x => path.Equals(x.m_Name)).FirstOrDefault();
                if(node != null)
                {
                    m_WaitLoadNodeList.Remove(node);
                }
            }
        }

        /// <summary>
        /// Unlinks the first node with this name from whichever list holds it, without Release or
        /// destruction, so the node object itself is left alive.
        /// </summary>
        public void Remove(string path)
        {
            var node = m_CacheResourceNodeList.Where(x => path.Equals(x.m_Name)).FirstOrDefault();
            if (node != null)
            {
                m_CacheResourceNodeList.Remove(node);
            }
            else
            {
                node = m_WaitLoadNodeList.Where(x => path.Equals(x.m_Name)).FirstOrDefault();
                if (node != null)
                {
                    m_WaitLoadNodeList.Remove(node);
                }
            }
        }

        /// <summary>
        /// Each outer pass gives every remaining cached node one Release, so a node that needs
        /// several releases before its count reads zero gets one per pass.
        /// </summary>
        public void ReleaseAll()
        {
            while (m_CacheResourceNodeList.Count != 0)
            {
                var node = m_CacheResourceNodeList.First;
                while (node != null)
                {
                    var next = node.Next;
                    node.Value.Release();
                    // A node whose last reference is gone leaves the list, so the loop ends.
                    if (node.Value.m_ReferenceCount == 0)
                    {
                        m_CacheResourceNodeList.Remove(node);
                        node.Value.DestroyImmediate();
                    }
                    node = next;
                }
            }
            // The cache list is empty by now, so Destroy reaches only waiting nodes, which remain
            // in the wait list afterwards.
            Destroy();
        }

        /// <summary>
        /// Destroys cached nodes from last to first whatever their reference counts, then empties
        /// the wait list without destroying its nodes.
        /// </summary>
        public void DestroyImmediate()
        {
            while (m_CacheResourceNodeList.Count != 0)
            {
                var node = m_CacheResourceNodeList.Last();
                while (node != null)
                {
                    m_CacheResourceNodeList.Remove(node);
                    node.DestroyImmediate();
                    node = m_CacheResourceNodeList.LastOrDefault();
                }
            }
            m_CacheResourceNodeList.Clear();
            m_WaitLoadNodeList.Clear();
        }

        /// <summary>
        /// Unlike DestroyImmediate, waiting nodes are destroyed too, in list order, before both
        /// lists are emptied.
        /// </summary>
        public void DestroyAllImmediate()
        {
            foreach (var node in m_CacheResourceNodeList)
            {
                node.DestroyImmediate();
            }
            foreach (var node in m_WaitLoadNodeList)
            {
                node.DestroyImmediate();
            }
            m_CacheResourceNodeList.Clear();
            m_WaitLoadNodeList.Clear();
        }

        /// <summary>
        /// Calls Destroy on every node in both lists but unlinks none, so both lists keep their
        /// entries.
        /// </summary>
        public void Destroy()
        {
            var node = m_CacheResourceNodeList.First;
            while (node != null)
            {
                var next = node.Next;
                node.Value.Destroy();
                node = next;
            }

            node = m_WaitLoadNodeList.First;
            while (node != null)
            {
                var next = node.Next;
                node.Value.Destroy();
                node = next;
            }
        }

        /// <summary>
        /// Picks one AssetConfig path table by load type and asks it for pairId's path; any load
        /// type outside the six handled gives null.
        /// </summary>
        public string GetPathPrefix(string pairId, AssetType assetType,AssetLoadType loadType)
        {
            if(loadType == AssetLoadType.managed)
            {
                return AssetConfig.m_ResourcePath.GetPath(pairId, assetType);
            }
            else if(loadType == AssetLoadType.excel)
            {
                return AssetConfig.m_ExcelPath.GetPath(pairId, assetType);
            }
            else if (loadType == AssetLoadType.AssetBundle)
            {
                return AssetConfig.m_AssetBundlePath.GetPath(pairId, assetType);
            }
            else if (loadType == AssetLoadType.path)
            {
                return AssetConfig.m_StreamingAssetPath.GetPath(pairId, assetType);
            }
            else if(loadType == AssetLoadType.root)
            {
                return AssetConfig.m_RootAssetPath.GetPath(pairId, assetType);
            }
            else if (loadType == AssetLoadType.sceneObject)
            {
                return AssetConfig.m_SceneObjectPath.GetPath(pairId, assetType);
            }
            return null;
        }

        /// <summary>
        /// Starts at most one load per tick, and only when none is running; the log line is written
        /// on every idle tick, even with an empty queue.
        /// </summary>
        internal void Update()
        {
            if (!m_IsInLoading)
            {
                Debug.Log("Load Assets");
                if (m_WaitLoadNodeList.Count != 0)
                {
                    m_IsInLoading = true;
                    CacheResourceNode node = m_WaitLoadNodeList.First.Value;
                    if (!m_CacheResourceNodeList.Contains(node))
                    {
                        m_CacheResourceNodeList.AddLast(node);
                    }
                    m_WaitLoadNodeList.RemoveFirst();
                    // m_IsInLoading stays true until the node invokes Completed, so a node that
                    // never calls back holds up the whole queue.
                    node.LoadGameObjectAsync(Completed);
                }
            }
        }

        /// <summary>
        /// Clearing the flag lets the next Update start the next queued node.
        /// </summary>
        internal void Completed()
        {
            m_IsInLoading = false;
        }
    }
}
