// Stand-in for Unity's UnityEngine.AssetBundle and AssetBundleRequest (the engine is not available here).
// A bundle file is a plain text list of the assets it holds, one per line, each a path relative to
// Application.dataPath (e.g. "Datas/Xml/StageLevel.xml", "Datas/Prefabs/Ball.prefab"). Each asset is read
// from there when first asked for: a name matches a listed path (with or without "Assets/" in front, with
// or without its extension) or its file name without extension, ignoring case.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly List<string> m_Paths = new List<string>();
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        bool m_Unloaded;

        internal static AssetBundle FromList(string list)
        {
            AssetBundle bundle = new AssetBundle();
            foreach (string line in list.Split('\n'))
            {
                string path = line.Trim().Replace('\\', '/');
                if (path.Length > 0)
                {
                    bundle.m_Paths.Add(path);
                }
            }
            return bundle;
        }

        public Object mainAsset
        {
            get { return m_Paths.Count > 0 ? LoadAsset(m_Paths[0]) : null; }
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            string path = Find(name);
            if (m_Unloaded || path == null)
            {
                return null;
            }
            Object asset;
            if (!m_Loaded.TryGetValue(path, out asset) || asset == null)
            {
                asset = AssetFiles.Load(Application.dataPath + "/" + path, typeof(Object));
                m_Loaded[path] = asset;
            }
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return AssetFiles.Placeholder(Path.GetFileNameWithoutExtension(path), type);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
            m_Loaded.Clear();
        }

        string Find(string name)
        {
            string n = name.Trim().Replace('\\', '/');
            if (n.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase))
            {
                n = n.Substring("Assets/".Length);
            }
            foreach (string path in m_Paths)
            {
                string noExt = Path.ChangeExtension(path, null);
                if (Same(path, n) || Same(noExt, n) || Same(Path.GetFileName(noExt), n))
                {
                    return path;
                }
            }
            return null;
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    // Loads at once: done when made.
    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;

        internal AssetBundleRequest(Object asset)
        {
            m_Asset = asset;
            SetDone();
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }
}
