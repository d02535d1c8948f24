/// <summary>
/// Path kinds numbered 0 to 4, from NONE to LOBBY.
/// </summary>
public enum PATH_KIND
{
    NONE,
    FISH,
    PARADE_FISH,
    BOSS,
    LOBBY
}
