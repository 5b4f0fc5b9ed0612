// Stand-in for Unity's Resources and TextAsset: real files for text assets, prefab placeholders for GameObjects,
// blank placeholders for other assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        // The Resources folder: env XQ_RESOURCES, else Resources/ beside the program.
        private static string Root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("XQ_RESOURCES");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        // A file at path with any extension (Unity paths have none), or null.
        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        // The lines of a shipped view file at path (a scene's: Scenes/<scene name>.scene), or null.
        internal static string[] ReadView(string path)
        {
            string file = FindFile(path);
            return file is null ? null : File.ReadAllLines(file);
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            Object result = Create(path, systemTypeInstance);
            if (result is not null) s_Cache[key] = result;
            return result;
        }

        private static Object Create(string path, Type type)
        {
            string name = path.Split('/').Last();
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file is not null && !file.EndsWith(".prefab")))
                return file is null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // One prefab placeholder per path, whatever type it is asked for with; a shipped view file
                // (<path>.prefab: a component type name a line, or "layer: X" / "tag: X") says what it carries.
                var key = (path, typeof(GameObject));
                // A folder of prefabs named at run time may ship one view for all its missing names: <folder>/_default.prefab.
                if (file is null && path.Contains('/')) file = FindFile(path.Substring(0, path.LastIndexOf('/')) + "/_default");
                if (!s_Cache.TryGetValue(key, out var cached) || !cached)
                    s_Cache[key] = cached = SceneFiller.CreatePrefab(name, file is not null && file.EndsWith(".prefab") ? File.ReadAllLines(file) : null);
                var prefab = (GameObject)cached;
                if (!typeof(Component).IsAssignableFrom(type)) return prefab;
                return prefab.GetComponent(type) ?? SceneFiller.AddFilled(prefab, type);
            }
            // Missing art: one blank placeholder per asset; of a numbered series (attack1, attack2, …) only the first stands.
            int digits = name.Length - name.TrimEnd("0123456789".ToCharArray()).Length;
            if (file is null && digits > 0 && int.TryParse(name.Substring(name.Length - digits), out int number) && number > 1)
                return null;
            return SceneFiller.CreateAsset(type, name);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a is not null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCache() => s_Cache.Clear();
    }
}
