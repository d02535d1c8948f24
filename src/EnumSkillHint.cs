/// <summary>
/// Skill hints numbered 1 to 6, LOCK_FISH first and GLOBAL_EXPLOSION last.
/// </summary>
public enum EnumSkillHint
{
    LOCK_FISH = 1,
    GUN_MULTIPLE_X2,
    GUN_MULTIPLE_X3,
    LASER,
    EXPLOSION,
    GLOBAL_EXPLOSION
}
