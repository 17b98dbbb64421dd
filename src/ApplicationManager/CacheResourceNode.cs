/*
 * Abstract node for one resource in a wrapper's load queue and cache, holding its name, a
 * reference count, the loaded object and the other nodes requested in the same call; subclasses
 * supply loading, release and destruction.
 */
using System;
using System.Collections.Generic;

namespace ApplicationManager
{
    /// <summary>
    /// ResourceWrapper 加载队列和缓存列表中的节点
    /// </summary>
    public abstract class CacheResourceNode
    {
        // 资源名
        public string m_Name;
        // 引用计数
        public int m_ReferenceCount;
        // 加载完成的对象节点
        public SingleResourceNode.GameObjectNode m_GameObjectNode;
        // 同一次加载的多个节点
        public List<CacheResourceNode> m_MultiNode;

        /// <summary>
        /// 加载资源，完成后调用 onLoaded
        /// </summary>
        public abstract void LoadGameObjectAsync(Action onLoaded);

        public abstract void Release();

        public abstract void DestroyImmediate();

        public abstract bool Destroy();
    }
}
