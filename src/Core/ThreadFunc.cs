namespace Core
{
    /// <summary>
    /// 线程任务
    /// </summary>
    public delegate void ThreadFunc(object x);
}
