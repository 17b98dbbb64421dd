/// <summary>
/// Android 权限名，AndroidWrap 拼成 "android.permission." + 名称
/// </summary>
public enum DevicePermission
{
    WRITE_EXTERNAL_STORAGE,
    READ_EXTERNAL_STORAGE,
    ACCESS_NETWORK_STATE
}
