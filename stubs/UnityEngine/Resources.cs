// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset. Text assets are read from
// EngineLoop.ResourcesRoot/<path>.txt, prefabs come from EngineLoop.RegisterPrefab, and any other
// asset type (Sprite, AudioClip, Texture2D, ...) is a blank placeholder named after the path.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// GameObject: the registered prefab (null if none). TextAsset: the file (null if missing).
        /// Untyped: prefab, else text file, else null. Any other Object type: a blank placeholder.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string p = EngineLoop.NormPath(path);
            if (type.IsAssignableFrom(typeof(GameObject)) && EngineLoop.HasPrefab(p)) return EngineLoop.LoadPrefab(p);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (var ext in new[] { ".txt", ".json", ".bytes", ".xml", ".csv" })
                {
                    string file = Path.Combine(EngineLoop.ResourcesRoot, p + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(p) };
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || type.IsAbstract
                || typeof(Component).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = LastPart(p);
            return o;
        }

        static string LastPart(string p) { int i = p.LastIndexOf('/'); return i < 0 ? p : p.Substring(i + 1); }
    }
}
