// Stand-in for Unity's UnityEngine.Resources (the engine is not available here).
// Resources.Load(path) reads Application.dataPath + "/Resources/" + path + an extension: .prefab through
// PrefabReader, .xml/.txt/.json/.bytes/.csv as a TextAsset. Missing art (a typed request for an AudioClip
// or Material with no file) is a blank placeholder named after the path's last part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            string root = Application.dataPath + "/Resources/" + path;
            asset = null;
            foreach (string ext in AssetFiles.Extensions)
            {
                if (File.Exists(root + ext))
                {
                    asset = AssetFiles.Load(root + ext, systemTypeInstance);
                    if (asset != null)
                    {
                        break;
                    }
                }
            }
            if (asset == null)
            {
                asset = AssetFiles.Placeholder(Path.GetFileName(path), systemTypeInstance);
            }
            s_Cache[key] = asset;
            return asset;
        }
    }

    // Reads an asset file by its extension, for Resources and AssetBundle.
    internal static class AssetFiles
    {
        internal static readonly string[] Extensions = { ".prefab", ".xml", ".txt", ".json", ".bytes", ".csv" };

        // The file as an asset of the wanted type (Object = any), or null.
        internal static Object Load(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (ext == ".prefab")
            {
                asset = PrefabReader.LoadFile(file);
            }
            else if (Array.IndexOf(Extensions, ext) >= 0)
            {
                asset = TextAsset.FromFile(file);
            }
            else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg")
            {
                asset = Placeholder(Path.GetFileNameWithoutExtension(file), typeof(AudioClip));
            }
            else if (ext == ".mat")
            {
                asset = Placeholder(Path.GetFileNameWithoutExtension(file), typeof(Material));
            }
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return Placeholder(Path.GetFileNameWithoutExtension(file), type);
        }

        // A blank AudioClip or Material named so; null for any other type.
        internal static Object Placeholder(string name, Type type)
        {
            if (type != typeof(AudioClip) && type != typeof(Material))
            {
                return null;
            }
            Object placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }
    }
}
