// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (Anti-Cheat Toolkit): stores plainly through PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keys stay plain too; the toolkit also encrypts keys.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
        public static void Save() => PlayerPrefs.Save();
    }
}
