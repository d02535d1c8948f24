/// <summary>
/// Fish sizes numbered 0 to 5, from NONE up to BOSS.
/// </summary>
public enum FISH_SIZE
{
    NONE,
    SMALL,
    MEDIUM,
    BIG,
    GOLD,
    BOSS
}
