namespace Logic
{
    /// <summary>
    /// 视频操作
    /// </summary>
    public enum VideoOperation
    {
        Play,
        Pause
    }
}
