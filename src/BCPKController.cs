using Studio.BC;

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

    /// <summary>
    /// A Central screen that shows later finds PKID set and shows the button itself.
    /// </summary>
    public void ShowPKButton()
    {
        if (BCGameController.Api.CentralView != null)
        {
            BCGameController.Api.CentralView.ShowPKButton(true);
        }
    }

    public void Leave()
    {
        // TODO: pk
    }
}
