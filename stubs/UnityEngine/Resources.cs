// Stand-in for Unity's Resources and TextAsset: Resources.Load(path) finds the file "<path>.<any extension>" (or
// "<path>") under EngineHost.ResourcesPath and returns it as a TextAsset (the same object on every load); for a
// path with no file it returns null, as Unity does for a missing resource (src's ResourceLoader checks for null).
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset) && asset != null) return asset;
            string file = Locate(path);
            if (file == null) return null;
            asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            loaded[path] = asset;
            return asset;
        }

        internal static void Reset() { loaded.Clear(); }

        private static string Locate(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesPath, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            string[] matches = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            System.Array.Sort(matches, System.StringComparer.Ordinal);
            return matches.Length > 0 ? matches[0] : null;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] content;

        internal TextAsset(string name, byte[] content)
        {
            this.name = name;
            this.content = content;
        }

        public string text { get { return Encoding.UTF8.GetString(content); } }
    }
}
