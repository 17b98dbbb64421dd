namespace Logic
{
    /// <summary>
    /// 微信授权结果，ShareSDKManager 以整数发送：0 取消，1 成功，2 失败
    /// </summary>
    public enum LoginResultState
    {
        Cancel = 0,
        Success = 1,
        Fail = 2
    }
}
