// Stand-in for Unity's Resources: loads the files under Application.dataPath/Resources as the game's assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A path names a file without its extension: .png gives a Texture2D, .wav an AudioClip,
    /// .json or .txt a TextAsset. Loaded assets are kept until UnloadUnusedAssets.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Only these four extensions are tried, in this order, unlike Unity, which also loads
        /// other imported types such as .jpg, .ogg, .xml or .bytes files.
        /// </summary>
        static readonly string[] extensions = { ".png", ".wav", ".json", ".txt" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            foreach (var extension in extensions)
            {
                var asset = LoadFile(Application.dataPath + "/Resources/" + path + extension);
                if (asset != null && type.IsInstanceOfType(asset))
                    return asset;
            }
            return null;
        }

        /// <summary>
        /// Clears at once and returns nothing, unlike Unity, which returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            cache.Clear();
        }

        static Object LoadFile(string file)
        {
            Object asset;
            if (cache.TryGetValue(file, out asset) && asset != null)
                return asset;
            if (!File.Exists(file))
                return null;
            var name = Path.GetFileNameWithoutExtension(file);
            var extension = Path.GetExtension(file);
            if (extension == ".png")
            {
                asset = Texture2D.FromPng(File.ReadAllBytes(file), name);
            }
            else if (extension == ".wav")
            {
                asset = AudioClip.FromWav(File.ReadAllBytes(file), name);
            }
            else
            {
                var text = new TextAsset();
                text.name = name;
                text.text = File.ReadAllText(file);
                asset = text;
            }
            if (asset != null)
                cache[file] = asset;
            return asset;
        }
    }
}
