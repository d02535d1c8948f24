/// <summary>
/// Fish states numbered from 1: DIE is 1, DISAPEAR is 2 and SKILL is 3.
/// </summary>
public enum FISH_STATE
{
    DIE = 1,
    DISAPEAR,
    SKILL
}
