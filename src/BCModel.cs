using UnityEngine;

/// <summary>
/// The signed-in account and its player, plus the server clock taken at login.
/// </summary>
public class BCModel
{
    private static BCModel _api;
    public static BCModel Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCModel();
            }
            return _api;
        }
    }

    public AccountInfo AccountInfo = new AccountInfo();
    public PlayerInfo Player = new PlayerInfo();

    /// <summary>
    /// Server time in milliseconds at the client moment StartTimeClient (realtimeSinceStartup).
    /// </summary>
    public long TimeServer;
    public float StartTimeClient;

    /// <summary>
    /// Whole seconds from a server timestamp (milliseconds) to the server's time now.
    /// </summary>
    public long GetLatency(long timeServer)
    {
        long serverNow = TimeServer + (long)((Time.realtimeSinceStartup - StartTimeClient) * 1000);
        return (serverNow - timeServer) / 1000;
    }

    public void Logout()
    {
        AccountInfo = new AccountInfo();
        Player = new PlayerInfo();
    }
}
