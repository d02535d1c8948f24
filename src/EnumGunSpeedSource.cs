/// <summary>
/// Gun speed sources; SKILL_SPEED, numbered 0, is the only member.
/// </summary>
public enum EnumGunSpeedSource
{
    SKILL_SPEED
}
