/*
 * Lazily creates a single BCBattleClient component on its own GameObject and returns it through
 * Api. DontDestroyOnLoad keeps it alive across scene loads.
 */
using Studio.BC;
using UnityEngine;

public class BCBattleClient : SmartfoxServerClient
{
    private static BCBattleClient _api;
    public static BCBattleClient Api
    {
        get
        {
            if (_api == null)
            {
                GameObject g = new GameObject("_BCBattleClient");
                _api = g.AddComponent<BCBattleClient>();
                GameObject.DontDestroyOnLoad(_api);
            }
            return _api;
        }
    }
}
