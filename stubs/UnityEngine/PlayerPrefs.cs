// Stand-in for UnityEngine.PlayerPrefs (Unity engine): values in memory, written through to one XML file in the folder
// named by the environment variable PROGRAM_PREFS_DIR (default: "PlayerPrefs" under the current directory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PROGRAM_PREFS_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs");
                }
                return Path.Combine(folder, "PlayerPrefs.xml");
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    Reload();
                }
                return _values;
            }
        }

        internal static void Reload()
        {
            _values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (XElement element in XDocument.Load(path).Root.Elements())
            {
                string key = (string)element.Attribute("key");
                string value = (string)element.Attribute("value");
                if (element.Name == "int")
                {
                    _values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (element.Name == "float")
                {
                    _values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    _values[key] = value;
                }
            }
        }

        public static void Save()
        {
            XElement root = new XElement("PlayerPrefs");
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                root.Add(new XElement(kind, new XAttribute("key", pair.Key), new XAttribute("value", value)));
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(root).Save(path);
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
