using System;
using UnityEngine;
using System.Threading;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// One worker thread with its own FIFO job queue. The thread is started lazily by the first
    /// AddThread.
    /// </summary>
    public class ThreadPoolNode
    {
        private Thread mThread;

        private List<ThreadNode> _addList;

        private bool IsRunning;

        private bool wait;

        public ThreadPoolNode()
        {
            IsRunning = true;
            _addList = new List<ThreadNode>();
        }

        /// <summary>
        /// A thread is only created when none exists. IsRunning is reset so that a node stopped by
        /// Release can run again.
        /// </summary>
        void CreateThread()
        {
            if (null == mThread)
            {
                IsRunning = true;
                mThread = new Thread(ExecuteThread);
                mThread.Start();
            }
        }

        public int Num
        {
            get
            {
                return _addList.Count;
            }
        }

        public bool Wait
        {
            get { return wait; }
            set { wait = value; }
        }

        public void AddThread(System.Object x, ThreadFunc pFunc)
        {
            if (null != _addList)
            {
                // The worker removes jobs and leaves at the same time, so both sides lock the queue.
                lock (_addList)
                {
                    CreateThread();
                    _addList.Add(new ThreadNode(pFunc, x));
                }
            }
        }

        public void DeleteThread(ThreadNode x)
        {
            if (null != _addList)
            {
                lock (_addList)
                {
                    if (_addList.Contains(x))
                    {
                        _addList.Remove(x);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Release, this drops pending jobs and aborts the thread at once.
        /// </summary>
        public void Abort()
        {
            if (null != _addList)
            {
                lock (_addList)
                {
                    _addList.Clear();
                }
            }
            if (null != mThread)
            {
                mThread.Abort();
                mThread = null;
            }
        }

        /// <summary>
        /// The loop checks this only once the queue is empty, so queued jobs finish before the
        /// thread exits and clears itself.
        /// </summary>
        public void Release()
        {
            IsRunning = false;
        }

        void ExecuteThread()
        {
            while (IsRunning)
            {
                while (null != _addList && _addList.Count > 0)
                {
                    // The job stays at the head while it runs, so Num still counts it. The head is
                    // read under the lock, as DeleteThread or Abort may have emptied the queue since.
                    ThreadNode node;
                    lock (_addList)
                    {
                        if (_addList.Count == 0)
                        {
                            break;
                        }
                        node = _addList[0];
                    }
                    try
                    {
                        if (null != node.func)
                        {
                            node.func(node.x);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Thread Func Error : " + ex.Message);
                    }
                    // Clearing Wait after a job, even one that threw, makes the node selectable
                    // by FastThread.AddThread again.
                    wait = false;
                    // By the job itself, as DeleteThread or Abort may have taken it already.
                    lock (_addList)
                    {
                        _addList.Remove(node);
                    }
                }
                // An empty queue is polled every millisecond rather than waited on.
                Thread.Sleep(1);
            }
            // A job added after Release, while this thread was leaving, gets a new thread.
            lock (_addList)
            {
                if (null != mThread)
                {
                    mThread = null;
                }
                if (_addList.Count > 0)
                {
                    CreateThread();
                }
            }
        }
    }
}
