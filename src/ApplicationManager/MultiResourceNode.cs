/*
 * Loads several resources as one request by making a SingleResourceNode for each path, all sharing
 * one list of siblings, and counting their completions so the caller's callback fires once, after
 * the last one has loaded.
 */
using System.Collections.Generic;
using Core;
using UnityEngine.Events;

namespace ApplicationManager
{
    /// <summary>
    /// 一次加载多个资源：每个资源一个 SingleResourceNode，全部加载完成后回调一次
    /// </summary>
    public class MultiResourceNode
    {
        public List<SingleResourceNode> m_ResourceNodes = new List<SingleResourceNode>();
        private UnityAction<MultiResourceNode> callback;
        private int loadedCount;

        public MultiResourceNode(string[] pathes, AssetType[] assetTypes, AssetLoadType[] loadTypes,
            UnityAction<MultiResourceNode> callback, params object[] para)
        {
            this.callback = callback;
            var group = new List<CacheResourceNode>();
            // The three arrays are read by the same index, so assetTypes and loadTypes must be at
            // least as long as pathes.
            for (int i = 0; i < pathes.Length; i++)
            {
                var node = new SingleResourceNode(pathes[i], assetTypes[i], loadTypes[i], x => OnLoaded(), para);
                node.m_MultiNode = group;
                group.Add(node);
                m_ResourceNodes.Add(node);
            }
        }

        /// <summary>
        /// 一个资源加载完成
        /// </summary>
        public void OnLoaded()
        {
            loadedCount++;
            // Fires only when the count equals the node total, for example on the third of three
            // loads; later calls pass the total and never fire again, and with no paths the first
            // call already passes zero.
            if (loadedCount == m_ResourceNodes.Count && callback != null)
            {
                callback(this);
            }
        }
    }
}
