/// <summary>
/// Commands of the external (challenge/tournament) socket.
/// </summary>
public static class BCExternalEvent
{
    /// <summary>
    /// In BCTournamentController the GET_USER_INFO reply completes the login: it switches the
    /// secret keys and shows the floating tournament panel.
    /// </summary>
    public const string GET_USER_INFO = "GET_USER_INFO";
    /// <summary>
    /// The LOGIN_BATTLE reply sets up the battle and may carry battle_point and num_buy.
    /// </summary>
    public const string LOGIN_BATTLE = "LOGIN_BATTLE";
    public const string CHANGE_WING = "CHANGE_WING";
    public const string GET_LIST_CHALLENGE = "GET_LIST_CHALLENGE";
    public const string CHALLENGE_REGISTER = "CHALLENGE_REGISTER";
    public const string CHALLENGE_ENTER = "CHALLENGE_ENTER";
    public const string CHALLENGE_ROOM_INFO = "CHALLENGE_ROOM_INFO";
    public const string CHALLENGE_BATTLE_INFO = "CHALLENGE_BATTLE_INFO";
    public const string CHALLENGE_BATTLE_END = "CHALLENGE_BATTLE_END";
    public const string CHALLENGE_GET_LEADERBOARD = "CHALLENGE_GET_LEADERBOARD";
    /// <summary>
    /// CHALLENGE_QUICK_BUY is sent with the tournament id, and its reply may carry battle_gold and
    /// num_buy.
    /// </summary>
    public const string CHALLENGE_QUICK_BUY = "CHALLENGE_QUICK_BUY";
    public const string CHALLENGE_UPDATE_RESOURCE = "CHALLENGE_UPDATE_RESOURCE";
    /// <summary>
    /// The tournament controller routes the fire, catch and resource replies by these names to the
    /// battle controller.
    /// </summary>
    public const string CHALLENGE_USER_FIRE = "CHALLENGE_USER_FIRE";
    public const string CHALLENGE_USER_FIRE_SKILL = "CHALLENGE_USER_FIRE_SKILL";
    public const string CHALLENGE_USER_CATCH_FISH = "CHALLENGE_USER_CATCH_FISH";
    public const string CHALLENGE_USER_CATCH_SPECIAL_FISH = "CHALLENGE_USER_CATCH_SPECIAL_FISH";
    public const string CHALLENGE_USE_SKILL_CATCH_FISH = "CHALLENGE_USE_SKILL_CATCH_FISH";
    public const string CHALLENGE_USER_CHAT = "CHALLENGE_USER_CHAT";
    public const string CHALLENGE_USER_QUIT_BATTLE = "CHALLENGE_USER_QUIT_BATTLE";
}
