/// <summary>
/// The PK event: its id and data, the lobby button and leaving.
/// </summary>
public class BCPKController
{
    private static BCPKController _api;
    public static BCPKController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCPKController();
            }
            return _api;
        }
    }

    public int PKID;
    public BCPKData CurrentPKData;

    public void ShowPKButton()
    {
        // TODO: pk
    }

    public void Leave()
    {
        // TODO: pk
    }
}
