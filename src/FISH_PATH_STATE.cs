/// <summary>
/// Fish path states numbered 0 to 3: NONE, SWIM, FUN, SKILL.
/// </summary>
public enum FISH_PATH_STATE
{
    NONE,
    SWIM,
    FUN,
    SKILL
}
