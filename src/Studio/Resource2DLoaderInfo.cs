using System;

namespace Studio
{
    /// <summary>
    /// One request of Resource2D.Loader with its handlers: OnComplete gets the body, OnError the
    /// error text.
    /// </summary>
    public class Resource2DLoaderInfo
    {
        public readonly string Url;
        internal Action<string, Resource2DLoaderInfo> CompleteAction;
        internal Action<string, Resource2DLoaderInfo> ErrorAction;

        public Resource2DLoaderInfo(string url)
        {
            Url = url;
        }

        public Resource2DLoaderInfo OnComplete(Action<string, Resource2DLoaderInfo> onComplete)
        {
            CompleteAction = onComplete;
            return this;
        }

        public Resource2DLoaderInfo OnError(Action<string, Resource2DLoaderInfo> onError)
        {
            ErrorAction = onError;
            return this;
        }
    }
}
