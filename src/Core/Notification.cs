/*
 * Keeps one shared table that maps integer event codes to Observer<T> entries, so callers can
 * subscribe a callback to a code, unsubscribe it, and later post a value that runs the callbacks
 * stored under that code. Each public method fixes T to object and forwards to a private generic
 * version, so the public API only ever stores Observer<object> entries. A callback must be
 * registered before Post for it to run, since posting a code with no entry does nothing. Destroy
 * and Release empty the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// 通知类 - 监听事件-回调机制
    /// Observer(观察者) Subject(主题) Listener(监听器)
    /// </summary>
    public class Notification : Singleton<Notification>
    {
        /// <summary>
        /// 课程环节的消息号
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Codes count up from 100, so the next two members are 101 and 102.
            /// </summary>
            NOTIFY_CHANGE_BALL_COLOR = 100,
            NOTIFY_BALL_GRAY_SHOW,
            NOTIFY_CAN_WALK
        }

        /// <summary>
        /// 消息列表
        /// </summary>
        private Hashtable observerList = null;

        public Notification()
        {
            observerList = new Hashtable();
        }

        public override void Destroy()
        {
            base.Destroy();
            if (observerList != null)
            {
                Release();
            }
        }

        private void AddObserver<T>(int Code, Action<T> callback)
        {
            if (observerList != null)
            {
                // The first registration for a code creates the entry and later ones reuse it.
                if (!observerList.ContainsKey(Code))
                {
                    observerList.Add(Code, new Observer<T>(callback));
                }
                else
                {
                    // The cast requires that the code was first registered with the same T,
                    // otherwise it throws InvalidCastException.
                    Observer<T> mblist = (Observer<T>)observerList[Code];
                    mblist.Release(callback);
                    mblist.AddCallBack(callback);
                }
            }
        }

        public void AddObserver(int Code, Action<object> callback)
        {
            AddObserver<object>(Code, callback);
        }

        private void RemoveObserver<T>(int Code, Action<T> callback)
        {
            // Only this callback is taken out, and the entry for the code stays in the table.
            // RemoveObservers instead drops the whole entry.
            if (observerList != null && observerList.ContainsKey(Code))
            {
                Observer<T> mblist = (Observer<T>)observerList[Code];
                mblist.Release(callback);
            }
        }

        public void RemoveObserver(int Code, Action<object> callback)
        {
            RemoveObserver<object>(Code, callback);
        }

        public void RemoveObservers(int Code)
        {
            if (observerList != null && observerList.ContainsKey(Code))
            {
                observerList.Remove(Code);
            }
        }

        public void Release()
        {
            if (observerList != null)
            {
                observerList.Clear();
            }
        }

        private void Post<T>(int Code, T Params)
        {
            // A code that was never registered, or was removed, is silently ignored, so a value
            // posted before anyone subscribes is lost.
            if (observerList != null && observerList.ContainsKey(Code))//判断观察者列表是否包含监听事件编号
            {
                Observer<T> observer = (Observer<T>)observerList[Code];

                if (observer != null)
                {
                    observer.Execute(Params);                    
                }
            }
        }

        private void Post<T>(int Code)
        {
            if (observerList != null && observerList.ContainsKey(Code))//判断观察者列表是否包含监听事件编号
            {
                Observer<T> observer = (Observer<T>)observerList[Code];

                if (observer != null)
                {
                    // Runs the entry's callbacks through the overload of Execute that takes no
                    // argument.
                    observer.Execute();
                }
            }
        }

        public void Post(int Code, object param)
        {
            Post<object>(Code, param);
        }

        public void Post(int Code, object self, object param)
        {
            Post<object>(Code, param);
        }

        public int GetNotificationHashCode(string nofifyStr)
        {
            // The string's hash code serves as an event code, so two strings with the same hash
            // would share one entry.
            return nofifyStr.GetHashCode();
        }
    }
}
