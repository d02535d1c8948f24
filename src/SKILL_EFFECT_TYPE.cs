/// <summary>
/// Has no members, so every value cast to this type is unnamed.
/// </summary>
public enum SKILL_EFFECT_TYPE
{
}
