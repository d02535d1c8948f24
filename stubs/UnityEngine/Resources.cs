// Stand-in for UnityEngine.Resources: any path gives a blank placeholder; the host's resource list may name the scripts on a prefab's root.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // Script lists by resource path, set by the host: the asset bundle format's "assets" map.
        internal static AssetBundle list;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path.ToLowerInvariant(), systemTypeInstance);
            if (!loaded.TryGetValue(key, out var asset) || !asset)
            {
                asset = Placeholders.Asset(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1), list?.Scripts(path));
                loaded[key] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { asset = Load(path, type) };
            request.MarkDone();
            return request;
        }

        public static Object[] LoadAll(string path) => new Object[0];
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.MarkDone();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
