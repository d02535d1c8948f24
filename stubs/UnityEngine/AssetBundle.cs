// Stand-in for UnityEngine.AssetBundle: a JSON file {"assets": {"<AssetName>": ["<Script.Type>", ...]}} whose assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets => asset ? new[] { asset } : new Object[0];
    }

    public class AssetBundle : Object
    {
        class Data
        {
            public Dictionary<string, List<string>> assets;
        }

        Dictionary<string, List<string>> assets;
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static AssetBundle LoadFromMemory(byte[] binary) => Parse(Encoding.UTF8.GetString(binary), "bundle");
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? Parse(File.ReadAllText(path), Path.GetFileName(path)) : null;
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => Done(new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) });
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => Done(new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) });

        static T Done<T>(T request) where T : AsyncOperation
        {
            request.MarkDone();
            return request;
        }

        internal static AssetBundle Parse(string json, string name)
        {
            try
            {
                var data = JsonConvert.DeserializeObject<Data>(json);
                if (data?.assets != null)
                {
                    return new AssetBundle { name = name, assets = new Dictionary<string, List<string>>(data.assets, StringComparer.OrdinalIgnoreCase) };
                }
            }
            catch (JsonException)
            {
            }
            Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
            return null;
        }

        internal IEnumerable<string> Scripts(string assetName) => assets.TryGetValue(assetName, out var scripts) ? scripts : null;

        public string[] GetAllAssetNames() => assets.Keys.ToArray();
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public Object LoadAsset(string name, Type type)
        {
            if (!assets.TryGetValue(name, out var scripts))
            {
                return null;
            }
            var key = (name.ToLowerInvariant(), type);
            if (!loaded.TryGetValue(key, out var asset) || !asset)
            {
                asset = Placeholders.Asset(type, name, scripts);
                loaded[key] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => Done(new AssetBundleRequest { asset = LoadAsset(name, type) });

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in loaded.Values)
                {
                    Destroy(asset);
                }
            }
            destroyed = true;
        }
    }
}
