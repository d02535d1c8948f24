/// <summary>
/// Game states numbered 0 to 5, with LOBBY first and DEMO last.
/// </summary>
public enum GAME_STATE
{
    LOBBY,
    BATTLE,
    CHALLENGE,
    TOURNAMENT,
    PK,
    DEMO
}
