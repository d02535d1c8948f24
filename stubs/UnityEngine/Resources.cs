// Stand-in for UnityEngine.Resources: any path gives a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            var key = (path.ToLowerInvariant(), typeof(T));
            if (!loaded.TryGetValue(key, out var asset) || !asset)
            {
                asset = Placeholders.Asset(typeof(T), path.Substring(path.LastIndexOf('/') + 1), null);
                loaded[key] = asset;
            }
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here; Unity frees assets no longer referenced.
            var op = new AsyncOperation();
            op.MarkDone();
            return op;
        }
    }
}
