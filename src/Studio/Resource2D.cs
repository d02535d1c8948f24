using UnityEngine;

namespace Studio
{
    /// <summary>
    /// Entry point of the web loader used for small text resources such as the service config.
    /// </summary>
    public static class Resource2D
    {
        private static Resource2DLoader _loader;

        /// <summary>
        /// Created on first use on its own object, kept across scene loads.
        /// </summary>
        public static Resource2DLoader Loader
        {
            get
            {
                if (!_loader)
                {
                    var go = new GameObject("_Resource2DLoader");
                    _loader = go.AddComponent<Resource2DLoader>();
                    Object.DontDestroyOnLoad(go);
                }
                return _loader;
            }
        }
    }
}
