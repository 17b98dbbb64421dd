/*
 * Maps each way of loading an asset to a root folder and builds an asset's path by putting that
 * root in front of its name, which already carries its own subfolders.
 */
using Core;
using UnityEngine;

namespace ApplicationManager
{
    /// <summary>
    /// 各加载方式的资源路径
    /// </summary>
    public class AssetConfig
    {
        public class AssetPath
        {
            private readonly string root;

            public AssetPath(string root)
            {
                this.root = root;
            }

            /// <summary>
            /// 路径为 根目录 + 资源名（资源名自带目录）
            /// </summary>
            public string GetPath(string pairId, AssetType assetType)
            {
                // The result depends only on root and pairId, so m_ExcelPath with "Map/City" gives
                // "Excel/Map/City" for any asset type.
                return root + pairId;
            }
        }

        /// <summary>
        /// These roots are read once, when the class is first used, so the Application paths are
        /// those of that moment.
        /// </summary>
        public static AssetPath m_ResourcePath = new AssetPath(string.Empty);
        public static AssetPath m_ExcelPath = new AssetPath("Excel/");
        public static AssetPath m_AssetBundlePath = new AssetPath(Application.persistentDataPath + "/");
        public static AssetPath m_StreamingAssetPath = new AssetPath(Application.streamingAssetsPath + "/");
        public static AssetPath m_RootAssetPath = new AssetPath(Application.dataPath + "/");
        public static AssetPath m_SceneObjectPath = new AssetPath("SceneObject/");
    }
}
