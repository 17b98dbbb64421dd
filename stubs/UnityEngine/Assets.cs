// Stand-in for Unity's Resources and AssetBundle: assets read from the app's Resources folder and from zip
// archives, converted by file extension (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>Turns a file's bytes into the asset Unity would import (by extension).</summary>
    internal static class AssetFiles
    {
        internal static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".ini", ".lua", ".csv" };

        internal static int Rank(string ext, Type type)
        {
            bool any = type == null || type == typeof(Object);
            if (ext == ".prefab")
            {
                return any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? 0 : -1;
            }
            if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
            {
                return any || typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) ? 2 : -1;
            }
            if (ext == ".wav")
            {
                return any || type == typeof(AudioClip) ? 3 : -1;
            }
            return any || type == typeof(TextAsset) ? 1 : -1;
        }

        internal static Object Convert(string name, string ext, byte[] bytes, Type type, string source, Func<string, Type, Object> resolve)
        {
            Object o;
            switch (ext)
            {
                case ".prefab":
                    o = PrefabLayout.Build(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'), source, resolve);
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                    Texture2D t = new Texture2D(2, 2);
                    t.LoadImage(bytes);
                    t.name = name;
                    o = type == typeof(Sprite) ? (Object)Sprite.FromTexture(t) : t;
                    break;
                case ".wav":
                    o = AudioClip.FromWav(name, bytes);
                    break;
                default:
                    o = new TextAsset(bytes);
                    break;
            }
            if (o != null)
            {
                o.name = name;
            }
            return o;
        }

        /// <summary>A prefab asked for as a component type gives that component of its root.</summary>
        internal static Object As(Object asset, Type type)
        {
            GameObject go = asset as GameObject;
            if (go != null && type != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return asset;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
        }

        internal static void ResetCache()
        {
            s_Cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string full = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/'));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string best = null;
            int bestRank = int.MaxValue;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) != stem)
                {
                    continue;
                }
                int rank = AssetFiles.Rank(Path.GetExtension(file).ToLowerInvariant(), systemTypeInstance);
                if (rank >= 0 && rank < bestRank)
                {
                    best = file;
                    bestRank = rank;
                }
            }
            if (best == null)
            {
                return null;
            }
            string ext = Path.GetExtension(best).ToLowerInvariant();
            string key = best + "|" + (systemTypeInstance == typeof(Sprite) ? "sprite" : "");
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = AssetFiles.Convert(stem, ext, File.ReadAllBytes(best), systemTypeInstance, best, (v, t) => Load(v, t));
                s_Cache[key] = asset;
            }
            return AssetFiles.As(asset, systemTypeInstance);
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { m_Asset = Load(path, type), m_Done = true };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    T o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)), typeof(T)) as T;
                    if (o != null && !list.Contains(o))
                    {
                        list.Add(o);
                    }
                }
            }
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_Done = true };
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_All = new Object[0];

        public Object asset
        {
            get { return m_All.Length > 0 ? m_All[0] : null; }
        }

        public Object[] allAssets
        {
            get { return m_All; }
        }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }

    public struct Hash128
    {
        public bool isValid { get { return false; } }
    }

    /// <summary>A zip archive; each entry is an asset named by its file name less its last extension.</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Order = new List<string>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle()
        {
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return false; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0u, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            return LoadFromFile(path, crc, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle b = LoadFromMemory(File.ReadAllBytes(path));
            if (b != null)
            {
                b.name = Path.GetFileName(path);
            }
            return b;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path), m_Done = true };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
        {
            return LoadFromFileAsync(path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromMemory(binary, 0u);
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            if (binary == null)
            {
                throw new ArgumentNullException("binary");
            }
            AssetBundle b = new AssetBundle { name = "bundle" };
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.Name.Length == 0)
                        {
                            continue;
                        }
                        using (Stream s = e.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            b.m_Entries[e.FullName] = ms.ToArray();
                            b.m_Order.Add(e.FullName);
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            s_Loaded.Add(b);
            return b;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return LoadFromMemoryAsync(binary, 0u);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc)
        {
            return new AssetBundleCreateRequest { m_Bundle = LoadFromMemory(binary, crc), m_Done = true };
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return s_Loaded.ToArray();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_Loaded.ToArray())
            {
                b.Unload(unloadAllObjects);
            }
        }

        static string AssetName(string entry)
        {
            return Path.GetFileNameWithoutExtension(Path.GetFileName(entry));
        }

        Object LoadEntry(string entry, Type type)
        {
            string ext = Path.GetExtension(entry).ToLowerInvariant();
            if (AssetFiles.Rank(ext, type) < 0)
            {
                return null;
            }
            string key = entry + "|" + (type == typeof(Sprite) ? "sprite" : "");
            Object asset;
            if (!m_Assets.TryGetValue(key, out asset) || asset == null)
            {
                asset = AssetFiles.Convert(AssetName(entry), ext, m_Entries[entry], type, name + "/" + entry, (v, t) => LoadAsset(v, t) ?? Resources.Load(v, t));
                m_Assets[key] = asset;
            }
            return AssetFiles.As(asset, type);
        }

        public bool Contains(string name)
        {
            return m_Order.Exists(e => string.Equals(AssetName(e), name, StringComparison.OrdinalIgnoreCase) || string.Equals(e, name, StringComparison.OrdinalIgnoreCase));
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed)
            {
                return null;
            }
            string stem = Path.GetFileName(name);
            foreach (string e in m_Order)
            {
                if (string.Equals(AssetName(e), stem, StringComparison.OrdinalIgnoreCase) || string.Equals(e, name, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = LoadEntry(e, type);
                    if (o != null)
                    {
                        return o;
                    }
                }
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object o = LoadAsset(name, type);
            return new AssetBundleRequest { m_All = o != null ? new[] { o } : new Object[0], m_Done = true };
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o);
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> list = new List<Object>();
            if (m_Destroyed)
            {
                return list.ToArray();
            }
            foreach (string e in m_Order)
            {
                bool image = AssetFiles.Rank(Path.GetExtension(e).ToLowerInvariant(), typeof(Sprite)) == 2;
                if (type == typeof(Sprite))
                {
                    if (image)
                    {
                        list.Add(LoadEntry(e, type));
                    }
                    continue;
                }
                Object o = LoadEntry(e, type);
                if (o != null && type.IsInstanceOfType(o))
                {
                    list.Add(o);
                }
                if (type == typeof(Object) && image)
                {
                    // An image also imports as a sprite, as a sprite-type texture does in Unity.
                    list.Add(LoadEntry(e, typeof(Sprite)));
                }
            }
            return list.ToArray();
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return LoadAllAssetsAsync(typeof(Object));
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return LoadAllAssetsAsync(typeof(T));
        }

        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            return new AssetBundleRequest { m_All = LoadAllAssets(type), m_Done = true };
        }

        /// <summary>Entry paths in lower case, as Unity lists asset paths.</summary>
        public string[] GetAllAssetNames()
        {
            return m_Order.ConvertAll(e => e.ToLowerInvariant()).ToArray();
        }

        public string[] GetAllScenePaths()
        {
            return new string[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Assets.Values)
                {
                    if (o != null)
                    {
                        StubEngine.DestroyNow(o);
                    }
                }
            }
            m_Assets.Clear();
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }
    }
}
