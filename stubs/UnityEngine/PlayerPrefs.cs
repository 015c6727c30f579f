// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in a file (env PLAYERPREFS_PATH, else ~/.game_playerprefs),
// one "type<TAB>key<TAB>value" line per key with \ tab and newlines escaped; loaded on first use, written on Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static bool loaded;
        static Dictionary<string, KeyValuePair<char, string>> prefs = new Dictionary<string, KeyValuePair<char, string>>();

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_playerprefs") : p;
            }
        }

        static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                if (loaded) return prefs;
                loaded = true;
                prefs = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length == 3) prefs[Unescape(f[1])] = new KeyValuePair<char, string>(f[0][0], Unescape(f[2]));
                    }
                return prefs;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Prefs.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }

        public static void SetInt(string key, int value) { Prefs[key] = new KeyValuePair<char, string>('i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Prefs[key] = new KeyValuePair<char, string>('s', value ?? ""); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        /// <summary>
        /// Only this call writes the file. Unity also writes preferences itself when the
        /// application quits, so here anything set after the last Save is lost when the process
        /// ends.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var p in Prefs) lines.Add(p.Value.Key + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.Value));
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
