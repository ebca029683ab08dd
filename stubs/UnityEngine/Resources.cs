// Stand-in for UnityEngine.Resources, ScriptableObject and TextAsset. Resources are read from
// Engine.ResourcesRoot: a ScriptableObject is "path.json" (its "$type" names the class, its
// other properties its serialized fields); a TextAsset is "path.xml", ".txt" or ".json";
// a GameObject is the prefab the host registered for the path; art and media are blank
// placeholders named after the path, whose fields a "path.json" beside them may set (an
// AudioClip's {"length": 3.5}, a RuntimeAnimatorController's states). Repeated loads return
// the same instances. LoadAll reads a folder's assets, or the one asset a path names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear()
        {
            loaded.Clear();
        }

        private static string FullPath(string path)
        {
            return Path.Combine(Engine.ResourcesRoot, path.TrimEnd('/'));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            string key = type.FullName + "|" + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null) return found;
            found = Find(path, type);
            if (found != null && !(found is GameObject)) loaded[key] = found;
            return found;
        }

        private static Object Find(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = Engine.LoadPrefab(path);
                if (prefab != null || type == typeof(GameObject)) return prefab;
            }
            if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = FullPath(path) + ".json";
                if (File.Exists(json)) return ReadScriptable(json, type);
                if (type != typeof(Object)) return null;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string extension in new[] { ".xml", ".txt", ".json" })
                {
                    string file = FullPath(path) + extension;
                    if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            string data = FullPath(path) + ".json";
            if (File.Exists(data))
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(data))) Serialization.Populate(blank, document.RootElement);
            }
            return blank;
        }

        private static Object ReadScriptable(string file, Type wanted)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                return ReadScriptable(document.RootElement, wanted, Path.GetFileNameWithoutExtension(file));
            }
        }

        // A ScriptableObject of the "$type" the data names (else the wanted type); null when that is not a wanted one.
        internal static ScriptableObject ReadScriptable(JsonElement root, Type wanted, string name)
        {
            Type type = wanted;
            JsonElement typeName;
            if (root.TryGetProperty("$type", out typeName)) type = FindType(typeName.GetString()) ?? wanted;
            if (!wanted.IsAssignableFrom(type) || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            Serialization.Populate(asset, root);
            return asset;
        }

        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null) return type;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string folder = FullPath(path);
            if (!Directory.Exists(folder))
            {
                // A path naming one asset (a sliced texture's sprites): that asset, if there is one.
                Object one = Load(path, type);
                return one == null ? new Object[0] : new[] { one };
            }
            List<Object> all = new List<Object>();
            foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                string assetPath = path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file);
                Object asset = Load(assetPath, type);
                if (asset != null) all.Add(asset);
            }
            return all.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
