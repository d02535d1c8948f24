/// <summary>
/// In-game skill types numbered from GUN_SKILL at 1 to MULTI_SHOT at 4.
/// </summary>
public enum EnumIngameSkillType
{
    GUN_SKILL = 1,
    EFFECT_SKILL,
    EFFECT_SKILL_CONTROLLER,
    MULTI_SHOT
}
