/*
 * Enumerations describing an asset: what kind of resource it is, which stage its loading has
 * reached, and which way it is loaded.
 */
namespace Core
{
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum AssetType
    {
        None,
        Object,
        GameObject,
        Audio,
        Movie,
        Texture,
        Text
    }

    /// <summary>
    /// 资源状态
    /// </summary>
    public enum AssetState
    {
        None,
        Ready,
        DownLoad,
        Load,
        Error,
        Finish
    }

    /// <summary>
    /// 资源加载方式
    /// </summary>
    public enum AssetLoadType
    {
        AsyncResource,
        AssetBundle,
        StreamingAsset,
        Local,
        SynResource,
        Other,
        None,
        managed,
        excel,
        path,
        root,
        sceneObject
    }
}
