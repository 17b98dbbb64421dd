/*
 * Lazily creates one shared instance per type argument on the first getSingleton call and returns
 * that same one until Destroy resets it, after which the next call builds a new instance.
 */
using System;

namespace Core
{
    // <summary>
    // This is a singleton base class.
    // </summary>
    public class Singleton<T> where T : new()
    {
        private static T mSingleton = default(T);     //初始化

        public static T getSingleton()
        {
            if (mSingleton == null)
            {
                mSingleton = Activator.CreateInstance<T>();//创建实例
            }
            return mSingleton;
        }

        public virtual void Destroy()
        {
            if (mSingleton != null)
            {
                mSingleton = default(T);
            }
        }
    }

}
