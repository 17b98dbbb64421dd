/*
 * Outcome of a resource load: success, failure or none.
 */
namespace ApplicationManager
{
    /// <summary>
    /// 资源加载结果
    /// </summary>
    public enum ResourceLoadState
    {
        LOAD_SUCCESS,
        LOAD_FAILED,
        LOAD_NONE
    }
}
