// Stand-in for Unity's PlayerPrefs, real: an int/float/string store; Save writes it to
// <Application.persistentDataPath>/PlayerPrefs.txt, which the first use in a process (or after
// persistentDataPath changes) reads back. One line a key: kind, key, value, tab-separated, escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values = new Dictionary<string, object>();
        private static string s_loadedFrom;   // the folder the store was read from (null: not yet)

        /// <summary>
        /// Unity keeps these values in a platform store (the registry on Windows, a plist file on
        /// macOS), not in a file under persistentDataPath; this stub writes PlayerPrefs.txt there
        /// instead.
        /// </summary>
        private static string FilePath(string folder)
        {
            return Path.Combine(folder, "PlayerPrefs.txt");
        }

        private static Dictionary<string, object> Store
        {
            get
            {
                string folder = Application.persistentDataPath;
                // Unlike Unity, the store follows persistentDataPath: when the folder differs, the
                // values held in memory are dropped unsaved and the file in the new folder is read
                // in their place.
                if (s_loadedFrom != folder)
                {
                    s_loadedFrom = folder;
                    s_values = Read(FilePath(folder));
                }
                return s_values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int d)
        {
            return key != null && Store.TryGetValue(key, out object v) && v is int i ? i : d;
        }

        public static float GetFloat(string key, float d)
        {
            return key != null && Store.TryGetValue(key, out object v) && v is float f ? f : d;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string d)
        {
            return key != null && Store.TryGetValue(key, out object v) && v is string s ? s : d;
        }

        public static void SetInt(string key, int v)
        {
            Store[key] = v;
        }

        public static void SetFloat(string key, float v)
        {
            Store[key] = v;
        }

        public static void SetString(string key, string v)
        {
            Store[key] = v ?? "";
        }

        public static bool HasKey(string key)
        {
            return key != null && Store.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (key != null) Store.Remove(key);
        }

        /// <summary>Empties the store (the file follows on the next Save).</summary>
        public static void DeleteAll()
        {
            Store.Clear();
        }

        /// <summary>
        /// The file is written only by this call; Unity also writes the values by itself when the
        /// application quits, which this stub does not.
        /// </summary>
        public static void Save()
        {
            string folder = Application.persistentDataPath;
            Dictionary<string, object> store = Store;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in store)
            {
                string kind, text;
                if (kv.Value is int i) { kind = "int"; text = i.ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float f) { kind = "float"; text = f.ToString("R", CultureInfo.InvariantCulture); }
                else { kind = "string"; text = (string)kv.Value; }
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(folder);
                string path = FilePath(folder);
                string tmp = path + ".tmp";
                File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
                File.Move(tmp, path, true);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("PlayerPrefs.Save failed: " + e.Message);
            }
        }

        private static Dictionary<string, object> Read(string path)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (!File.Exists(path)) return d;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int":
                        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) d[key] = i;
                        break;
                    case "float":
                        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) d[key] = f;
                        break;
                    case "string":
                        d[key] = text;
                        break;
                }
            }
            return d;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
