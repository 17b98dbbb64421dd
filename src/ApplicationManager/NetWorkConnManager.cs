/*
 * Runs registered actions once a frame from one component. The first AddUpdateListen creates that
 * component on a GameObject kept across scene loads, and every caller shares one static list of
 * actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ApplicationManager
{
    /// <summary>
    /// 每帧调用登记的方法（挂在常驻物体上）
    /// </summary>
    public class NetWorkConnManager : MonoBehaviour
    {
        private static NetWorkConnManager instance;
        private static readonly List<Action> updateListens = new List<Action>();

        public static void AddUpdateListen(Action action)
        {
            if (instance == null)
            {
                var go = new GameObject("NetWorkConnManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<NetWorkConnManager>();
            }
            updateListens.Add(action);
        }

        public static void RemoveUpdateListen(Action action)
        {
            updateListens.Remove(action);
        }

        private void Update()
        {
            // Iterates a copy, so an action may add or remove listeners, itself included, without
            // breaking the loop; an action removed during this frame still runs in it.
            foreach (var action in updateListens.ToArray())
            {
                action();
            }
        }
    }
}
