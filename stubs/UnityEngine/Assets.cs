// Stand-in for Unity's Resources and AssetBundle: assets read from the app's Resources folder and from zip
// archives, converted by file extension (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>Turns a file's bytes into the asset Unity would import: .prefab layout → GameObject, .png/.jpg →
    /// Texture2D (or Sprite when asked), .wav → AudioClip, anything else (.txt .json .xml .bytes .ini) → TextAsset.</summary>
    internal static class AssetFiles
    {
        static bool IsImage(string ext) => ext == ".png" || ext == ".jpg" || ext == ".jpeg";

        // Which file answers a request for the type (lower is preferred; -1: none).
        internal static int Rank(string ext, Type type)
        {
            bool any = type == null || type == typeof(Object);
            if (ext == ".prefab")
            {
                return any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? 0 : -1;
            }
            if (IsImage(ext))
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
            if (ext == ".prefab")
            {
                o = PrefabLayout.Build(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'), source, resolve);
            }
            else if (IsImage(ext))
            {
                Texture2D t = new Texture2D(2, 2) { name = name };
                t.LoadImage(bytes);
                o = type == typeof(Sprite) ? (Object)Sprite.FromTexture(t) : t;
            }
            else
            {
                o = ext == ".wav" ? AudioClip.FromWav(name, bytes) : (Object)new TextAsset(bytes);
            }
            if (o != null)
            {
                o.name = name;
            }
            return o;
        }

        /// <summary>Loads through a cache; a prefab asked for as a component type gives that component of its root.</summary>
        internal static Object Load(Dictionary<string, Object> cache, string file, string ext, Func<byte[]> bytes, Type type, string source, Func<string, Type, Object> resolve)
        {
            string key = file + (type == typeof(Sprite) ? "|sprite" : "");
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                cache[key] = asset = Convert(Path.GetFileNameWithoutExtension(file), ext, bytes(), type, source, resolve);
            }
            GameObject go = asset as GameObject;
            return go != null && type != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset => m_Asset;
    }

    /// <summary>Assets of the folder Resources beside the app; a missing one is null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ResetCache() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Files are read at call time from a Resources folder beside the running app, and
            // among files sharing the requested stem the one with the lowest Rank wins, unlike
            // Unity, which serves assets packed into the build from every Resources folder of the
            // project.
            string full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path.Replace('\\', '/').TrimStart('/'));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full), best = null;
            int bestRank = int.MaxValue;
            foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0])
            {
                int rank = Path.GetFileNameWithoutExtension(file) == stem ? AssetFiles.Rank(Path.GetExtension(file).ToLowerInvariant(), systemTypeInstance) : -1;
                if (rank >= 0 && rank < bestRank)
                {
                    best = file;
                    bestRank = rank;
                }
            }
            return best == null ? null : AssetFiles.Load(s_Cache, best, Path.GetExtension(best).ToLowerInvariant(), () => File.ReadAllBytes(best), systemTypeInstance, best, Load);
        }

        /// <summary>
        /// The request is already done and holds its asset when returned, unlike Unity, where a
        /// ResourceRequest usually finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { m_Asset = Load(path, typeof(Object)), m_Done = true };
        /// <summary>
        /// Nothing is unloaded and the operation is done at once, unlike Unity, which frees assets
        /// that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle => m_Bundle;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_All = new Object[0];

        public Object[] allAssets => m_All;
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// Every name gives an empty array in this stub, unlike Unity, which lists the dependencies
        /// recorded in the manifest.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
    }

    /// <summary>A zip archive; each entry is an asset named by its file name less its last extension
    /// (`Intro.lua.txt` → TextAsset "Intro.lua"); names match without regard to case, as in Unity.</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Order = new List<string>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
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

        /// <summary>
        /// Both requests come back already done with the bundle set, unlike Unity, where loading
        /// runs in the background and completes on a later frame.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path), m_Done = true };
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { m_Bundle = LoadFromMemory(binary), m_Done = true };

        public static AssetBundle LoadFromMemory(byte[] binary)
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
                        if (e.Name.Length > 0)
                        {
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
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            return b;
        }

        static string AssetName(string entry) => Path.GetFileNameWithoutExtension(Path.GetFileName(entry));

        Object LoadEntry(string entry, Type type)
        {
            string ext = Path.GetExtension(entry).ToLowerInvariant();
            return AssetFiles.Rank(ext, type) < 0 ? null
                : AssetFiles.Load(m_Assets, entry, ext, () => m_Entries[entry], type, name + "/" + entry, (v, t) => LoadAsset(v, t) ?? Resources.Load(v, t));
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            foreach (string e in m_Destroyed ? new List<string>() : m_Order)
            {
                if (string.Equals(AssetName(e), Path.GetFileName(name), StringComparison.OrdinalIgnoreCase) || string.Equals(e, name, StringComparison.OrdinalIgnoreCase))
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

        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
        public T[] LoadAllAssets<T>() where T : Object => Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o);

        /// <summary>In entry order; an image gives its Texture2D and its Sprite, as a sprite-type texture does.</summary>
        public Object[] LoadAllAssets(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (string e in m_Destroyed ? new List<string>() : m_Order)
            {
                bool image = AssetFiles.Rank(Path.GetExtension(e).ToLowerInvariant(), typeof(Sprite)) == 2;
                Object o = type == typeof(Sprite) ? null : LoadEntry(e, type);
                if (o != null && type.IsInstanceOfType(o))
                {
                    list.Add(o);
                }
                if (image && (type == typeof(Object) || type == typeof(Sprite)))
                {
                    list.Add(LoadEntry(e, typeof(Sprite)));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Done at once, unlike Unity, whose request completes on a later frame.
        /// </summary>
        public AssetBundleRequest LoadAllAssetsAsync() => new AssetBundleRequest { m_All = LoadAllAssets(typeof(Object)), m_Done = true };

        /// <summary>With true, the loaded assets are destroyed too (instances made from them stay).</summary>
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
            m_Destroyed = true;
        }
    }
}
