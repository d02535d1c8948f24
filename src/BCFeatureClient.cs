using UnityEngine;

/// <summary>
/// Socket client of the feature server, made on first use and kept alive across scene loads;
/// LogOut and Disconnect are those of SmartfoxServerClient.
/// </summary>
public class BCFeatureClient : SmartfoxServerClient
{
    private static BCFeatureClient _api;
    public static BCFeatureClient Api
    {
        get
        {
            if (_api == null)
            {
                GameObject g = new GameObject("_BCFeatureClient");
                _api = g.AddComponent<BCFeatureClient>();
                GameObject.DontDestroyOnLoad(g);
            }
            return _api;
        }
    }
}
