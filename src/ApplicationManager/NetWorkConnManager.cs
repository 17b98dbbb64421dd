using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace ApplicationManager
{
    /// <summary>
    /// 每帧调用登记的方法
    /// </summary>
    public class NetWorkConnManager
    {
        private static readonly List<Action> updateListens = new List<Action>();
        private static bool running;

        public static void AddUpdateListen(Action action)
        {
            updateListens.Add(action);
            if (!running)
            {
                running = true;
                Singleton<FastCoroutine>.getSingleton().AddCoroutine(CallUpdateListens());
            }
        }

        public static void RemoveUpdateListen(Action action)
        {
            updateListens.Remove(action);
        }

        private static IEnumerator CallUpdateListens()
        {
            while (updateListens.Count > 0)
            {
                foreach (var action in updateListens.ToArray())
                {
                    action();
                }
                yield return null;
            }
            running = false;
        }
    }
}
