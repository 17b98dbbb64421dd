/*
 * Spreads jobs over a growing pool of ThreadPoolNode workers, each with its own queue and thread.
 * The constructor fills the pool with five nodes whose threads start only with their first job.
 * AddThread hands each job to the least-loaded node not flagged Wait. DeleteThread and Abort reach
 * into every node's queue, while Destroy only asks each worker to stop once its queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Net;

namespace Core
{
    public class FastThread : Singleton<FastThread>
    {
        private List<ThreadPoolNode> mThreadPool;

        private const int MAX_THREAD = 5;

        public FastThread()
        {
            mThreadPool = new List<ThreadPoolNode>();
            if (null != mThreadPool)
            {
                for (int i = 0; i < MAX_THREAD; ++i)
                {
                    mThreadPool.Add(new ThreadPoolNode());
                }
            }
            // Lets .NET open up to five concurrent HTTP connections per host, matching the initial
            // pool size.
            ServicePointManager.DefaultConnectionLimit = MAX_THREAD;
        }

        public override void Destroy()
        {
            for (int i = 0; i < mThreadPool.Count; ++i)
            {
                ThreadPoolNode node = mThreadPool[i];
                if (null != node)
                {
                    node.Release();
                }
            }
        }

        /// <summary>
        /// Picks by Num, which still counts a running job, and ties go to the last such node
        /// because the test is &lt;=: for queue lengths 2, 0, 0, 1, 0 the fifth node wins. Passing
        /// wait true keeps the node out of later picks and out of Abort until its worker finishes
        /// any job.
        /// </summary>
        public ThreadPoolNode AddThread(System.Object x, ThreadFunc pFunc, bool wait=false)
        {
            ThreadPoolNode pNode = null;
            int least = int.MaxValue;
            for (int i = 0; i < mThreadPool.Count; ++i)
            {
                ThreadPoolNode node = mThreadPool[i];
                if (null != node && node.Num <= least && !node.Wait)
                {
                    least = node.Num;
                    pNode = node;
                }
            }

            if (null != pNode)
            {
                pNode.Wait = wait;
                pNode.AddThread(x, pFunc);
            }
            else
            {
                // Reached only when every node is flagged Wait; the pool grows by one and is never
                // shrunk here.
                pNode = new ThreadPoolNode();
                if (null != pNode)
                {
                    pNode.Wait = wait;
                    pNode.AddThread(x, pFunc);
                }

                if (null != mThreadPool)
                {
                    mThreadPool.Add(pNode);
                }
            }

            return pNode;
        }

        /// <summary>
        /// A job that is already running loses its entry, but its call is not stopped.
        /// </summary>
        public void DeleteThread(ThreadNode x)
        {
            for (int i = 0; i < mThreadPool.Count; ++i)
            {
                ThreadPoolNode node = mThreadPool[i];
                if (null != node)
                {
                    node.DeleteThread(x);
                }
            }
        }

        /// <summary>
        /// Nodes flagged Wait keep their queue and thread.
        /// </summary>
        public void Abort()
        {
            for (int i = 0; i < mThreadPool.Count; ++i)
            {
                ThreadPoolNode node = mThreadPool[i];
                if (null != node && !node.Wait)
                {
                    node.Abort();
                }
            }
        }
    }
}
