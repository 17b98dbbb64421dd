/*
 * Pairs a ThreadFunc with the object that ThreadPoolNode's worker passes to it.
 */
using System;

namespace Core
{
    public class ThreadNode
    {
        public ThreadFunc func;
        public System.Object x;
        public ThreadNode(ThreadFunc func, System.Object x)
        {
            this.func = func;
            this.x = x;
        }
    }
}
