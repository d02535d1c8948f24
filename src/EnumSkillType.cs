/// <summary>
/// Skill types: GunSkill is 0 and EffectSkill is 1.
/// </summary>
public enum EnumSkillType
{
    GunSkill,
    EffectSkill
}
