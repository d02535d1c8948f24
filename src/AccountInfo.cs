using System;

/// <summary>
/// The account of the session: login name and type, the Facebook link, the login token and the
/// chosen server, and the ad counters of the day.
/// </summary>
public class AccountInfo
{
    public int UserId;
    public string BaseUserName = string.Empty;
    public string BasePassword = string.Empty;
    public EnumUserType UserLoginType;
    public string LoginToken;
    public string FBId;
    public string FBAccessToken;
    public DateTime FBTokenExpiredTime;
    public ServerData CurrentServer = new ServerData();
    public int TotalAdViewToday;
    public float CountDownViewAd;
}
