// Stand-in for UnityEngine.PlayerPrefs: values kept in PlayerPrefs.json in Application.persistentDataPath (written by Save and at quit).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, JToken> values;
        static bool changed;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JToken> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) : null;
                    values = values ?? new Dictionary<string, JToken>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : 0;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => changed |= Values.Remove(key);

        static void Set(string key, JToken value)
        {
            changed |= !Values.TryGetValue(key, out var old) || !JToken.DeepEquals(old, value);
            Values[key] = value;
        }

        public static void Save()
        {
            if (changed)
            {
                changed = false;
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }
    }
}
