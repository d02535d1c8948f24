/// <summary>
/// Client of the feature server.
/// </summary>
public class BCFeatureClient
{
    private static BCFeatureClient _api;
    public static BCFeatureClient Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCFeatureClient();
            }
            return _api;
        }
    }

    public void LogOut()
    {
        // TODO: lobby
    }

    public void Disconnect()
    {
        // TODO: lobby
    }
}
