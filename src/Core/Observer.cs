/*
 * Wraps a multicast Action<T> that callers add to and remove from. Execute calls every registered
 * handler in order with the given value, or with default(T) when given none, and does nothing once
 * all are removed.
 */
using System;

namespace Core
{
    public class Observer<T>
    {
        private Action<T> callback;

        public Observer(Action<T> callback)
        {
            this.callback += callback;
        }

        public void Execute(T Params)
        {
            if (null != callback)
            {
                callback(Params);
            }
        }

        public void Execute()
        {
            if (null != callback)
            {
                callback(default(T));
            }
        }

        public void AddCallBack(Action<T> callback)
        {
            this.callback += callback;
        }

        public void Release(Action<T> callback)
        {
            this.callback -= callback;
        }
    }
}
