// Stand-in for Unity's PlayerPrefs: saved options, kept in a text file of key=value lines.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Kept in PlayerPrefs.txt in Application.persistentDataPath: read at first use (again when
    /// that folder changes), written by Save. Backslashes and line breaks are escaped.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, string> values;
        static string loadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string text;
            int value;
            if (Values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string text;
            return Values.TryGetValue(key, out text) ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            var all = Values;
            // Without a persistentDataPath this stub writes nothing. Unity keeps prefs in a store
            // of its own on each platform, not in that folder.
            if (string.IsNullOrEmpty(loadedFrom))
                return;
            var text = new StringBuilder();
            foreach (var pair in all)
                text.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(Path.Combine(loadedFrom, FileName), text.ToString());
        }

        /// <summary>
        /// Makes the next use read the file again (Engine.Reset).
        /// </summary>
        internal static void Forget()
        {
            values = null;
            loadedFrom = null;
        }

        static Dictionary<string, string> Values
        {
            get
            {
                var folder = Application.persistentDataPath;
                if (values != null && folder == loadedFrom)
                    return values;
                values = new Dictionary<string, string>();
                loadedFrom = folder;
                var file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName);
                if (file != null && File.Exists(file))
                {
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var split = line.IndexOf('=');
                        if (split > 0)
                            values[Unescape(line.Substring(0, split))] = Unescape(line.Substring(split + 1));
                    }
                }
                return values;
            }
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    c = text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i];
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
