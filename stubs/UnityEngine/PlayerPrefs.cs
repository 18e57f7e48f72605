// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in the file PlayerPrefs.txt under
// persistentDataPath, read on first use and written on every change (one "type<TAB>key<TAB>value" line each,
// with backslash escapes). A value of another type than asked reads as the default, as in Unity.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, KeyValuePair<char, string>> values;
        private static string loadedFrom;

        public static bool HasKey(string key) { return Store.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return Get(key, 's') ?? ""; }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        public static void DeleteAll()
        {
            Store.Clear();
            Write();
        }

        internal static void Reset()
        {
            values = null;
            loadedFrom = null;
        }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // Loaded on first use, and again if the host moved persistentDataPath.
        private static Dictionary<string, KeyValuePair<char, string>> Store
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, KeyValuePair<char, string>>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3 && parts[0].Length == 1)
                            values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                }
                return values;
            }
        }

        private static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Store.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        private static void Set(string key, char type, string value)
        {
            Store[key] = new KeyValuePair<char, string>(type, value);
            // Unity keeps changes in memory until Save or quit, but this stub rewrites the whole
            // file on every Set and DeleteAll.
            Write();
        }

        private static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in Store)
                text.Append(pair.Value.Key).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
            File.WriteAllText(FilePath, text.ToString());
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
    }
}
