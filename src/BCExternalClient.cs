using UnityEngine;

/// <summary>
/// Socket client of the external (challenge/tournament) server, made on first use and kept alive
/// across scene loads.
/// </summary>
public class BCExternalClient : SmartfoxServerClient
{
    private static BCExternalClient _api;
    public static BCExternalClient Api
    {
        get
        {
            if (_api == null)
            {
                GameObject g = new GameObject("_BCExternalClient");
                _api = g.AddComponent<BCExternalClient>();
                GameObject.DontDestroyOnLoad(g);
            }
            return _api;
        }
    }
}
