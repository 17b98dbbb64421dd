/*
 * One hidden MyCoroutine component hosts every coroutine; the singleton creates it on a GameObject
 * kept across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// 协程管理：协程运行在常驻物体的 MyCoroutine 上，所以不是 MonoBehaviour 的代码也能启动协程。
    /// AddCoroutine 立即运行协程到第一个 yield；AddCoroutineThread 可在工作线程调用，协程在下一帧由主线程启动。
    /// 第二个参数保留调用方的写法，所有协程都在同一个宿主上运行。
    /// </summary>
    public class FastCoroutine : Singleton<FastCoroutine>
    {
        private MyCoroutine host;
        /// <summary>
        /// Hand-off list shared by worker threads and the main thread; every access takes a lock on
        /// the list itself.
        /// </summary>
        private readonly List<IEnumerator> threadRoutines = new List<IEnumerator>();

        public FastCoroutine()
        {
            var go = new GameObject("FastCoroutine");
            Object.DontDestroyOnLoad(go);
            host = go.AddComponent<MyCoroutine>();
            // The drain loop runs on the host, so queued routines start only while the host lives;
            // Destroy stops the loop along with every other coroutine.
            host.StartCoroutine(StartThreadRoutines());
        }

        public void AddCoroutine(IEnumerator routine, bool flag = true)
        {
            host.StartCoroutine(routine);
        }

        public void AddCoroutineThread(IEnumerator routine, bool flag = true)
        {
            lock (threadRoutines)
            {
                threadRoutines.Add(routine);
            }
        }

        public void RemoveCoroutine(IEnumerator routine)
        {
            // Unity stops the routine only if this is the same IEnumerator instance that was
            // started.
            host.StopCoroutine(routine);
        }

        public override void Destroy()
        {
            if (host != null)
            {
                host.StopAllCoroutines();
                Object.Destroy(host.gameObject);
            }
            base.Destroy();
        }

        private IEnumerator StartThreadRoutines()
        {
            while (true)
            {
                IEnumerator[] routines;
                lock (threadRoutines)
                {
                    // The list is copied and cleared under the lock and the routines are started
                    // outside it, so workers wait only for the copy, not for each routine to reach
                    // its first yield; routines queued meanwhile start next frame.
                    routines = threadRoutines.ToArray();
                    threadRoutines.Clear();
                }
                foreach (var routine in routines)
                {
                    host.StartCoroutine(routine);
                }
                yield return null;
            }
        }
    }
}
