/// <summary>
/// Client of the chat server.
/// </summary>
public class BCChatClient
{
    private static BCChatClient _api;
    public static BCChatClient Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCChatClient();
            }
            return _api;
        }
    }

    public void Init()
    {
        // TODO: lobby
    }

    public void Disconnect()
    {
        // TODO: lobby
    }
}
