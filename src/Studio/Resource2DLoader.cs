using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Studio
{
    /// <summary>
    /// Runs the web requests of Resource2D; each answer reaches the handlers on a later frame.
    /// </summary>
    public class Resource2DLoader : MonoBehaviour
    {
        /// <summary>
        /// POSTs to url (any query stays in the url). Set the handlers on the result right away.
        /// </summary>
        public Resource2DLoaderInfo Post(string url)
        {
            var info = new Resource2DLoaderInfo(url);
            StartCoroutine(Send(info));
            return info;
        }

        private IEnumerator Send(Resource2DLoaderInfo info)
        {
            using (var request = UnityWebRequest.Post(info.Url, string.Empty))
            {
                yield return request.SendWebRequest();

                if (string.IsNullOrEmpty(request.error))
                {
                    if (info.CompleteAction != null) info.CompleteAction(request.downloadHandler.text, info);
                }
                else
                {
                    DebugX.LogError("Resource2D " + info.Url + ": " + request.error);
                    if (info.ErrorAction != null) info.ErrorAction(request.error, info);
                }
            }
        }
    }
}
