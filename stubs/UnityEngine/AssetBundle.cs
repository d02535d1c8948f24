// Stand-in for UnityEngine.AssetBundle: a JSON file {"assets": {"<AssetName>": ["<Script.Type>", ...] or {prefab data}}} whose assets are blank placeholders built from their data (PrefabData).
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        class Data
        {
            public Dictionary<string, JToken> assets;
        }

        Dictionary<string, JToken> assets;
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                var data = JsonConvert.DeserializeObject<Data>(Encoding.UTF8.GetString(binary));
                if (data?.assets != null)
                {
                    return new AssetBundle { name = "bundle", assets = new Dictionary<string, JToken>(data.assets, StringComparer.OrdinalIgnoreCase) };
                }
            }
            catch (JsonException)
            {
            }
            Debug.LogError("Failed to read data for the AssetBundle 'bundle'.");
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetValue(name, out var spec))
            {
                return null;
            }
            var key = (name.ToLowerInvariant(), typeof(T));
            if (!loaded.TryGetValue(key, out var asset) || !asset)
            {
                asset = Placeholders.Asset(typeof(T), name, spec);
                loaded[key] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// The argument is ignored, so objects already loaded stay alive even for true, which in
        /// Unity destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }
}
