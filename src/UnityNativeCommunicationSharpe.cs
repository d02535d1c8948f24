/// <summary>
/// Bridge to the native side of the app; the store page opens outside the game.
/// </summary>
public class UnityNativeCommunicationSharpe
{
    private static UnityNativeCommunicationSharpe _api;
    public static UnityNativeCommunicationSharpe Api
    {
        get
        {
            if (_api == null)
            {
                _api = new UnityNativeCommunicationSharpe();
            }
            return _api;
        }
    }

    public void ShowStore(string url)
    {
        UnityEngine.Application.OpenURL(url);
    }
}
