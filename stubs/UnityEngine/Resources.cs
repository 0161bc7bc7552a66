// Part of the stand-in for the Unity engine: Resources.Load gives the project's file under the
// program's Resources folder as a TextAsset, else a blank placeholder of the kind asked for (the
// art and prefabs are not there).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // With no type asked, a path under "material/" stands for a material and any other for a prefab.
        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("material/", StringComparison.OrdinalIgnoreCase) ? typeof(Material) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && found) return found;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            string name = Path.GetFileName(path);
            if (files.Length > 0 && (type == typeof(GameObject) || type.IsAssignableFrom(typeof(TextAsset))))
                found = new TextAsset { name = name, bytes = File.ReadAllBytes(files[0]), text = File.ReadAllText(files[0]) };
            else if (type == typeof(GameObject) || type == typeof(Object))
                found = new GameObject(name) { placeholder = true, prefab = true };
            else if (type == typeof(TextAsset)) return null;   // a missing data file, as in Unity
            else found = Engine.Blank(type, name);
            loaded[key] = found;
            return found;
        }
    }
}
